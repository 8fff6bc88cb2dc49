using System.Data;

namespace quaveTia.Common.Data
{
    /// <summary>
    /// The keyed access 028 CProductCatalogManager uses on a brand schema table.
    /// </summary>
    public partial class ExDataTable
    {
        /// <summary>
        /// ATable itself when it is an ExDataTable (as ExDataSet's tables are), else a copy of it.
        /// </summary>
        public static ExDataTable CreateInstance(DataTable ATable)
        {
            ExDataTable result = ATable as ExDataTable;
            if (result == null && ATable != null)
            {
                result = new ExDataTable(ATable.TableName);
                result.Merge(ATable);
            }
            return result;
        }

        /// <summary>Keys the table by the named columns, their text compared with or without case.</summary>
        public void SetPrimaryKey(bool AIsCaseSensitive, string[] AFieldNames)
        {
            CaseSensitive = AIsCaseSensitive;
            DataColumn[] columns = new DataColumn[AFieldNames.Length];
            for (int i = 0; i < AFieldNames.Length; i++)
            {
                columns[i] = Columns[AFieldNames[i]];
            }
            PrimaryKey = columns;
        }

        /// <summary>The row with this key, or null.</summary>
        public DataRow FindRow(params object[] AKeys)
        {
            return Rows.Find(AKeys);
        }
    }
}
