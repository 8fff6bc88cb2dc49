/*
 * Writes the rows of a serialized table into a local database table of the same name over OLE DB,
 * inserting rows whose sync id is not yet stored and updating the rest. UpdateLocalData decodes
 * both byte arrays and, only when the request table has rows, passes the update table to the base
 * class's UpdateSpecifityTable inside a using block on DataSvc. The override below handles one row
 * at a time: IsNew picks INSERT or UPDATE, and the SQL text and the parameter list are built
 * together in the same column order. It stops at the first statement that affects no rows.
 */
namespace Albelia.PartPlatform.Services
{
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Runtime.InteropServices;
    using System.Text;

    [ComVisible(false)]
    public class CPriceDataInstallManager : CBaseBrandDataSubscribeService
    {
        public CPriceDataInstallManager()
        {
        }

        public override void UpdateLocalData(byte[] AData, ref byte[] ARequestTableData)
        {
            // Nothing happens unless both arrays pass the shared parameter check.
            if (CCommonOperation.CheckMethodParameters((new object[] { AData, ARequestTableData })))
            {
                ExDataTable exTable = ExDataTable.SetData(ARequestTableData);
                ExDataTable updateTable = ExDataTable.SetData(AData);
                if (exTable.Rows.Count > 0)
                {
                    // DataSvc is disposed when this block ends, so the call must finish its
                    // database work inside it.
                    using (this.DataSvc)
                    {
                        // The base keyword calls the base class's version directly, not the
                        // override in this class.
                        base.UpdateSpecifityTable(updateTable, ref ARequestTableData);
                    }
                }
            }
        }

        public override bool UpdateSpecifityTable(ExDataTable ATable, ref byte[] ARequestTableData)
        {
            // Stays false for a table with no rows, so an empty table counts as a failure.
            bool flag = false;
            long result = 0L;
            this.GetErrorObj(ref this.m_ErrorObj);
            StringBuilder builder = new StringBuilder();
            StringBuilder valuesBuilder = new StringBuilder();
            List<IDataParameter> list = new List<IDataParameter>();
            string sql = string.Empty;
            string keyColumnName = string.Empty;
            // The "PK" data property gives the name of the source key column, which is written to
            // the m_sync_id column in the target table.
            if (ATable.FindProperty("PK"))
            {
                byte[] dataPropertyValue = ATable.GetDataPropertyValue("PK");
                keyColumnName = StringHelper.ToString(dataPropertyValue);
            }
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                // The list and both builders are reused for each row, so they are cleared before
                // each row is built.
                list.Clear();
                DataRow row = ATable.Rows[i];
                result = ExConvert.ToInt64(row[keyColumnName]);
                builder.Remove(0, builder.Length);
                valuesBuilder.Remove(0, valuesBuilder.Length);
                if (ATable.Columns.Contains(GlobalNameDef.RecStateColName))
                {
                    ExConvert.ToInt32(row[GlobalNameDef.RecStateColName]);
                }
                bool isNewRow = this.IsNew(ATable.TableName, result);
                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    string columnName = ATable.Columns[j].ColumnName;
                    // Each "?" is matched by position, so a parameter is added in the same step as
                    // its column text. For example, with columns id (the PK) and name, a new row
                    // with id 5 builds "insert into T(m_sync_id,name) values(?,?)" with the
                    // parameters 5 and name.
                    if (isNewRow)
                    {
                        if (CCommonOperation.StringEquals(columnName, keyColumnName))
                        {
                            builder.Append("m_sync_id");
                            IDataParameter item = new OleDbParameter {
                                DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType),
                                Value = row[keyColumnName]
                            };
                            list.Add(item);
                            valuesBuilder.Append("?");
                            if (j < (ATable.Columns.Count - 1))
                            {
                                builder.Append(",");
                                valuesBuilder.Append(",");
                            }
                        }
                        else
                        {
                            builder.Append(columnName);
                            IDataParameter parameter2 = new OleDbParameter();
                            list.Add(parameter2);
                            parameter2.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            parameter2.Value = row[j];
                            valuesBuilder.Append("?");
                            if (j < (ATable.Columns.Count - 1))
                            {
                                builder.Append(",");
                                valuesBuilder.Append(",");
                            }
                        }
                    }
                    else
                    {
                        if (CCommonOperation.StringEquals(columnName, keyColumnName))
                        {
                            builder.Append(string.Format("{0} = ?", "m_sync_id"));
                            IDataParameter parameter3 = new OleDbParameter();
                            list.Add(parameter3);
                            parameter3.Value = row[keyColumnName];
                        }
                        else
                        {
                            builder.Append(string.Format("{0} = ?", columnName));
                            IDataParameter parameter4 = new OleDbParameter();
                            list.Add(parameter4);
                            parameter4.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            parameter4.Value = row[j];
                        }
                        if (j < (ATable.Columns.Count - 1))
                        {
                            builder.Append(",");
                            valuesBuilder.Append(",");
                        }
                    }
                }
                if (isNewRow)
                {
                    sql = string.Format("insert into {0}({1}) values({2}) ", ATable.TableName, builder.ToString(), valuesBuilder.ToString());
                }
                else
                {
                    sql = string.Format("update {0} set {1} where m_sync_id = ? ", ATable.TableName, builder.ToString());
                    IDataParameter parameter5 = new OleDbParameter {
                        Value = result
                    };
                    list.Add(parameter5);
                }
                long executeResult = 0L;
                // A row counts as written only when Execute returns more than zero. The first
                // failure ends the loop, and rows already written stay written.
                flag = this.DataSvc.Execute(sql, out executeResult, ref this.m_ErrorObj, list.ToArray()) > 0L;
                if (!flag)
                {
                    break;
                }
            }
            // Holds the result of the last row that was tried.
            return flag;
        }

        /// <summary>
        /// Finds out whether no row in ATableName has this sync id yet. The table name is formatted
        /// into the SQL text, and the id is passed as a parameter.
        /// </summary>
        private bool IsNew(string ATableName, long ASyncID)
        {
            bool result = false;
            string sql = string.Format("select count(1) as m_count from {0} where m_sync_id = ?", ATableName);
            IDataParameter[] parameters = null;
            this.DataSvc.CreateDBParameters(1, out parameters);
            parameters[0].Value = ASyncID;
            DataTable table = null;
            // If the query fails, the result is false, so the row is treated as existing and gets
            // an UPDATE.
            result = this.DataSvc.GetDataTable(sql, ref table, ref this.m_ErrorObj, parameters) > 0L;
            // A count of 0 gives true. If the query succeeds but returns no table or no rows, the
            // result stays true.
            if ((result && (table != null)) && (table.Rows.Count > 0))
            {
                DataRow row = table.Rows[0];
                if (ExConvert.ToInt32(row["m_count"]) > 0)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
