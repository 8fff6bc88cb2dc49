/*
 * Answers the publishing side of a table sync: it lists server tables and their schemas, counts
 * the rows newer than each requester's last version, and packs those rows for sending. Callers
 * pass serialised request tables (one row per table name, last version and amount) that are
 * rewritten in place. GetUpdateAmount fills each row's Amount, and GetSourceData then uses that
 * Amount as the row cap. Both delete request rows that yield nothing, so the returned request
 * lists only tables that produced data. All queries go through DataSvc and share m_ErrorObj.
 */
using System;
using System.Data;
using System.Text;
using quaveTia.Common.Data;

namespace quaveTia.Common.Services
{
    public class CDataPublishManager : CBaseDBManager
    {
        /// <summary>
        /// Holds the names excluded from GetTableList. CreateFilterTable reloads it and keys it on
        /// its first column so CheckTableName can use Rows.Find.
        /// </summary>
        private ExDataTable m_FilterTable = new ExDataTable();

        public CDataPublishManager()
        {

        }

        /// <summary>
        /// Builds an empty pack table with a string DBName column and a byte[] Data column.
        /// </summary>
        protected ExDataTable CreateDBPackSchema()
        {
            ExDataTable dt = new ExDataTable();
            dt.Columns.Add(TDBDataPackField.DBName, typeof(string));
            dt.Columns.Add(TDBDataPackField.Data, typeof(byte[]));
            dt.TableName = TDBDataPackField.TableName;
            return dt;
        }
        /// <summary>
        /// 创建发布对象用于指定发布数据的表格
        /// </summary>
        /// <returns></returns>
        protected ExDataTable CreateInfoTable()
        {
            ExDataTable dataTable = GetSyncRequestTable();
            dataTable.TableName = TDataRequestTableField.TableName;
            return dataTable;
        }

        /// <summary>
        /// Returns false and leaves AData untouched when the parameter check fails. Otherwise every
        /// row gets an Amount, and rows counting zero are removed before the table is serialised
        /// back into AData.
        /// </summary>
        public virtual bool GetUpdateAmount(ref byte[] AData)
        {
            bool Result = false;
            if (CCommonOperation.CheckMethodParameters(AData))
            {
                ExDataTable RequestTable = ExDataTable.SetData(AData);

                foreach (DataRow row in RequestTable.Rows)
                {
                    long AVersion = this.GetAmount(row);
                    if (AVersion == 0)
                    {
                        // Delete only marks the row, so the enumeration continues. The
                        // AcceptChanges after the loop drops the marked rows.
                        row.Delete();
                    }
                }
                RequestTable.AcceptChanges();
                AData = RequestTable.Vdata;
                Result = true;
            }
            return Result;
        }

        /// <summary>
        /// Counts the rows whose version column is greater than the requested LastRowVersion and
        /// writes that count to Amount. A failed or empty query leaves Amount unchanged and returns
        /// 0, so the caller drops the row.
        /// </summary>
        private long GetAmount(DataRow ARow)
        {
            long ACount = 0;
            string ATableName = ARow[TDataRequestTableField.Name].ToString();
            //版本号
            long AVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            ExDataTable schemaTable = null;
            this.DataSvc.GetSpecifyTableSchemaInfo(ATableName, out schemaTable);
            string ARowVersion = string.Empty;
            //当时rowversion类型时
            if (IsExistsRowversion(schemaTable))
            {
                ARowVersion = "m_row_version";
            }
            else
            {
                ARowVersion = "m_time";
            }
            string SQL = string.Empty;
            IDataParameter[] parameters = null;
            // The version is passed as a positional parameter. Only the table name is formatted
            // in, and it is bracket-quoted.
            SQL = string.Format("select count(1) as m_count from {0} where ({1} > ?) ", QuoteName(ATableName), ARowVersion);
            this.DataSvc.CreateDBParameters(1, out parameters);
            parameters[0].Value = AVersion;
            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            DataTable AValue = null;
            long ARecords = this.DataSvc.GetDataTable(SQL, ref AValue, ref m_ErrorObj, parameters);
            if (ARecords> 0)
            {
                if (AValue != null && AValue.Rows.Count > 0)
                {
                    ACount = ExConvert.ToInt64(AValue.Rows[0]["m_count"]);
                    ARow[TDataRequestTableField.Amount] = ACount;
                }
                else
                {
                    ARow[TDataRequestTableField.Amount] = 0;
                }
                // Accepting the row keeps the Amount edit from leaving it modified, so a later
                // Delete and AcceptChanges treat it like the other rows.
                ARow.AcceptChanges();
            }
            return ACount;
        }

        /// <summary>
        /// 获取服务器端表格清单
        /// </summary>
        /// <returns></returns>
        public byte[] GetTableList(string AFilterTableName)
        {
            // The filter table must be loaded before the loop, because CheckTableName looks names
            // up in it.
            byte[] retvalue = null;
            this.CreateFilterTable(AFilterTableName);

            ExDataSet dataSet = new ExDataSet();
            ExDataTable dataTable = this.CreateInfoTable();
            // Lists user tables from SQL Server's sysobjects catalog, so this listing depends on
            // that catalog.
            string SQL = "select name as TableName from sysobjects where xtype='U' and name<>'dtproperties'";
            IDataParameter[] parameters = null;
            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            DataTable AValue = null;
            long ARecords = this.DataSvc.GetDataTable(SQL, ref AValue, ref m_ErrorObj, parameters);
            if (ARecords > 0)
            {
                if (AValue != null && AValue.Rows.Count > 0)
                {
                    foreach (DataRow row in AValue.Rows)
                    {
                        string ATableName = row["TableName"].ToString();
                        if (this.CheckTableName(ATableName))
                        {
                            DataRow infoRow = dataTable.NewRow();
                            infoRow[TDataRequestTableField.Name] = ATableName;
                            dataTable.Rows.Add(infoRow);

                            ExDataTable schemaInfo = null;
                            if (this.DataSvc.GetSpecifyTableSchemaInfo(ATableName, out schemaInfo, ref m_ErrorObj))
                            {
                                dataSet.Tables.Add(schemaInfo);
                            }
                        }
                    }
                    dataTable.AcceptChanges();
                    // Every table's schema travels in one serialised data set under the SchemaInfo
                    // property. GetLocalTableLastTime on the subscriber reads it back from the
                    // same property.
                    dataTable.AddProperty("SchemaInfo", dataSet.Vdata);
                }
                // When the catalog query returns no records, the result is null rather than an
                // empty table.
                retvalue = dataTable.Vdata;
            }
            return retvalue;
        }

        protected bool CheckTableName(string ATableName)
        {
            // A table is published only when its name is absent from the filter table.
            return (this.m_FilterTable.Rows.Find(ATableName) == null);
        }
        private void CreateFilterTable(string AFilterTableName)
        {
            if (m_FilterTable == null)
            {
                this.m_FilterTable = new ExDataTable();
            }
            if (!this.m_FilterTable.Columns.Contains("m_tablename"))
            {
                this.m_FilterTable.Columns.Add("m_tablename", typeof(string));
            }
            string SQL = string.Format("select m_tablename from {0}", QuoteName(AFilterTableName));
            IDataParameter[] parameters = null;
            long ARecords = this.DataSvc.GetDataTable(SQL, ref m_FilterTable, ref m_ErrorObj, parameters);
            if (this.m_FilterTable.Columns.Count > 0)
            {
                // Rows.Find in CheckTableName needs this primary key.
                m_FilterTable.PrimaryKey = new DataColumn[] { this.m_FilterTable.Columns[0] };
            }
        }

        public byte[] CollectData(ref byte[] ARequestData)
        {
            return this.GetSourceData(ref ARequestData);
        }
        /// <summary>
        /// 获取请求数据包
        /// </summary>
        /// <param name="ARequestData"></param>
        /// <returns></returns>
        public virtual byte[] GetSourceData(ref byte[] ARequestData)
        {
            byte[] retvalue = null;

            ExDataSet dataSet = new ExDataSet();
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                ExDataTable ARequestTable = new ExDataTable();
                ARequestTable.Vdata = ARequestData;

                ExDataTable AResultTable = null;
                foreach (DataRow row in ARequestTable.Rows)
                {
                    AResultTable = this.GetSpecifityTableData(row);
                    if (AResultTable == null || AResultTable.Rows.Count == 0)
                    {
                        row.Delete();
                    }
                    else
                    {
                        dataSet.Tables.Add(AResultTable);
                    }
                }
                ARequestTable.AcceptChanges();
                if (dataSet.Tables.Count > 0)
                {
                    retvalue = dataSet.Vdata;
                    ARequestData = ARequestTable.Vdata;
                }
            }
            return retvalue;
        }

        /// <summary>
        /// Returns null when the table has no schema, so GetSourceData drops the row. A query with
        /// no records raises the recorded error rather than returning an empty table.
        /// </summary>
        protected ExDataTable GetSpecifityTableData(DataRow ARow)
        {
            ExDataTable ResultTable = null;
            string ATableName = ARow[TDataRequestTableField.Name].ToString();
            //版本号
            long AVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            //记录数
            long ACount = ExConvert.ToInt64(ARow[TDataRequestTableField.Amount]);
            IDataParameter[] parameters = null;
            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            string SQL = string.Empty;
            ExDataTable schemaTable =null;
            this.DataSvc.GetSpecifyTableSchemaInfo(ATableName, out schemaTable);
            string ARowVersion = string.Empty;
            if (IsExistsRowversion(schemaTable))
            {
                ARowVersion = "m_row_version";
            }
            else
            {
                ARowVersion = "m_time";
            }
            if (schemaTable != null && schemaTable.Rows.Count > 0)
            {
                string AFieldNameList = this.GetFieldNameList(schemaTable);
                // Amount becomes the TOP limit, so it should already hold the count from
                // GetUpdateAmount. For example, Amount 50 and version 1200 fetch at most 50 rows
                // with a version above 1200.
                SQL = string.Format("select top {0} {1} from {2} where ({3} > ?)  ", ACount.ToString(), AFieldNameList, QuoteName(ATableName), ARowVersion);
                this.DataSvc.CreateDBParameters(1, out parameters);
                parameters[0].Value = AVersion;
                long ARecords = this.DataSvc.GetDataTable(SQL, ref ResultTable, ref m_ErrorObj, parameters);
                if (ARecords > 0)
                {
                    ResultTable.TableName = ATableName;
                    this.SetPKFieldName(ATableName, ResultTable);
                    // Amount is overwritten with the rows actually fetched.
                    ARow[TDataRequestTableField.Amount] = ResultTable.Rows.Count;
                    ARow.AcceptChanges();
                }
                else
                {
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                }
            }
            return ResultTable;
        }

        /// <summary>
        /// The key, m_sync_id and version columns are left out of the plain list and re-added at
        /// the end under fixed names. For example, columns a, b, the key id, m_sync_id and
        /// m_row_version in a rowversion table give "a,b,m_sync_id as id,m_row_version".
        /// </summary>
        protected virtual string GetFieldNameList(DataTable ATable)
        {
            string fieldName = string.Empty;
            StringBuilder fieldNameList = new StringBuilder();

            string APkFieldName = GetPKFieldName(ATable);


            m_IsOutputLog = true;
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                DataRow row = ATable.Rows[i];
                string AName = row[SchemaTableFieldDefine.FieldName].ToString();
                if (!CCommonOperation.StringEquals(AName, "m_sync_id") &&
                   !CCommonOperation.StringEquals(AName, APkFieldName) &&
                   !CCommonOperation.StringEquals(AName, "m_time") &&
                   !CCommonOperation.StringEquals(AName, "m_row_version"))
                {
                    fieldNameList.Append(AName + ",");
                }
            }

            if (IsExistsRowversion(ATable))
            {
                if (!fieldNameList.ToString().EndsWith(","))
                {
                    fieldNameList.Append(",");
                }
                // The local m_sync_id is selected under the key column's name, so the subscriber
                // sees it as the key value.
                fieldNameList.Append(String.Format("{0} as {1},{2}",
                    "m_sync_id",
                    APkFieldName,
                    "m_row_version"));
                fieldName = fieldNameList.ToString();
            }
            else
            {
                //对如果存在m_time列
                DataRow row = ATable.Rows.Find("m_time");
                if (row != null)
                {
                    if (!fieldNameList.ToString().EndsWith(","))
                    {
                        fieldNameList.Append(",");
                    }
                    fieldNameList.Append(APkFieldName + ",");
                    // Without a rowversion column but with m_time, the key is kept as is and
                    // m_time + 0 is exposed as m_row_version. For example, columns a and id give
                    // "a,id,(m_time + 0) as m_row_version".
                    fieldNameList.Append("(m_time + 0) as m_row_version");
                    fieldName = fieldNameList.ToString();
                }
                else
                {
                    if (fieldNameList.ToString().EndsWith(","))
                    {
                        // With neither version column, only the trailing comma is trimmed.
                        fieldName = fieldNameList.ToString().Substring(0, fieldNameList.Length - 1);
                    }
                    else
                    {
                        fieldName = fieldNameList.ToString();
                    }
                }
            }
            return fieldName;
        }
        /// <summary>
        /// Marks the result with the first identity column's name as the PK property.
        /// UpdateSpecifityTable on the subscriber reads it to map that column to m_sync_id. Tables
        /// without an identity column get no PK property.
        /// </summary>
        protected void SetPKFieldName(string  ATableName, ExDataTable AResultTable)
        {
            ExDataTable schemaTable =null;
            if (this.DataSvc.GetSpecifyTableSchemaInfo(ATableName, out schemaTable, ref m_ErrorObj))
            {
                foreach (DataRow row in schemaTable.Rows)
                {
                    //查询自增字段
                    if (ExConvert.ToBoolean(row["IsIdentity"]))
                    {
                        string APK = row["FieldName"].ToString();
                        AResultTable.AddProperty("PK", StringHelper.ToByteArray(APK));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates AccessDataAccess only for Access and SQLDataAccess for any other DBMS, and
        /// stores it as this manager's data service.
        /// </summary>
        protected IDataAccess GetDataSvc(CDBInfo ADBInfo)
        {
            IDataAccess AnObj = null;
            //如果是Access
            if (ADBInfo.DBMSID == EDatabaseName.Access)
            {
                AnObj = new AccessDataAccess(ADBInfo, this.m_HelperContainer);
            }
            else
            {
                AnObj = new SQLDataAccess(ADBInfo, this.m_HelperContainer);
            }
            this.m_DataSvc = AnObj;
            return AnObj;
        }

        private static string QuoteName(string AName)
        {
            // A null name becomes "[]", and each closing bracket is doubled, so "x]" becomes
            // "[x]]]".
            return "[" + (AName ?? string.Empty).Replace("]", "]]") + "]";
        }
    }
}
