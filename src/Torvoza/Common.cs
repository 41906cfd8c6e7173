/*
 * Clears a DataTable's primary key, and returns the first row a Select filter matches, or null
 * when none does.
 */
using System.Data;
using System.Linq;

namespace Torvoza.Common
{
    public static class GenericCommon
    {
        public static void RemoveDataTableKey(DataTable table)
        {
            table.PrimaryKey = new DataColumn[0];
        }

        public static DataRow GetDataRowByDataTableSelect(DataTable table, string filter)
        {
            return table.Select(filter).FirstOrDefault();
        }
    }
}
