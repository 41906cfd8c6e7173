CREATE TABLE IF NOT EXISTS QCSetting ("QCID" varchar(20) PRIMARY KEY, "QCExplain" varchar(100), "QCType" varchar(20));
