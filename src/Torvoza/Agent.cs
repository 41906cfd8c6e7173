/*
 * Moves whole database tables between PostgreSQL and DataSets through Npgsql adapters on the "Wms"
 * connection string; a table is loaded and saved under its database table name.
 */
using System.Configuration;
using System.Data;
using Npgsql;

namespace Torvoza.Fgs.Agent
{
    public static class Generic
    {
        public static DataTable GetTableData(string tableName)
        {
            DataSet dataSet = new DataSet();
            CreateAdapter(tableName).Fill(dataSet, tableName);
            return dataSet.Tables[tableName];
        }

        public static void SaveDataSet(DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
            {
                NpgsqlDataAdapter adapter = CreateAdapter(table.TableName);
                // The builder registers itself on the adapter, so Update can derive INSERT, UPDATE
                // and DELETE commands from the SELECT.
                new NpgsqlCommandBuilder(adapter);
                adapter.Update(table);
            }
        }

        static NpgsqlDataAdapter CreateAdapter(string tableName)
        {
            return new NpgsqlDataAdapter("SELECT * FROM " + tableName, ConfigurationManager.ConnectionStrings["Wms"].ConnectionString);
        }
    }
}
