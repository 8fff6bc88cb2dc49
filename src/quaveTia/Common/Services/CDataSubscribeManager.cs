/*
 * Runs a data subscription sync into local tables, using request tables passed as serialized byte
 * arrays. GetLocalTableLastTime first checks any schema carried in the request against the local
 * database. It then stamps each requested table row with that table's highest local m_row_version.
 * UpdateLocalData takes the downloaded data set and, for each requested table it contains, calls
 * UpdateSpecifityTable, which deletes, inserts or updates rows keyed by the local m_sync_id
 * column. All SQL is built from bracket-quoted names made by QuoteName and positional ?
 * parameters. GetLocalTableLastTime and UpdateLocalData dispose the data service when they finish.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Remoting;
using System.Data;
using System.Data.OleDb;
using System.EnterpriseServices;
using quaveTia.Common;
using quaveTia.Common.Data;


namespace quaveTia.Common.Services
{
    /// <summary>
    /// 数据订阅服务控制器
    /// </summary>
    public class CDataSubscribeManager : CBaseDBManager
    {
        /// <summary>
        /// 表类型表
        /// </summary>
        private Dictionary<String, DbType> m_DataTableTypeList;
        /// <summary>
        /// 构造函数
        /// </summary>
        public CDataSubscribeManager()
        {
            m_DataTableTypeList = CCommonOperation.GetDataTableTypeTable();
        }

        /// <summary>
        /// 获取本地表的最有时间
        /// </summary>
        public virtual void GetLocalTableLastTime(CDBInfo ADBInfo, ref byte[] ARequestTableData)
        {
            // Nothing happens, and ARequestTableData stays as passed, unless
            // CCommonOperation.CheckMethodParameters accepts the array.
            if (CCommonOperation.CheckMethodParameters(ARequestTableData))
            {
                // The instance read here from DataSvc is the one disposed in the finally, whether
                // the loop completes or throws.
                IDataAccess DataAccess = DataSvc;
                try
                {
                    ExDataTable ExTable = new ExDataTable();
                    ExTable.Vdata = ARequestTableData;
                    // The optional SchemaInfo property holds a serialized data set. Each of its
                    // tables is passed to CheckTableSchemaBySync before any version query runs
                    // below.
                    if (ExTable.FindProperty("SchemaInfo"))
                    {
                        ExDataSet ExDataSet = ExDataSet.SetData(ExTable.GetDataPropertyValue("SchemaInfo"));
                        foreach (ExDataTable xTable in ExDataSet.Tables)
                        {
                            DataSvc.CheckTableSchemaBySync(xTable, ref m_ErrorObj);
                        }
                    }
                    foreach (DataRow row in ExTable.Rows)
                    {
                        String TableName = row[TDataRequestTableField.Name].ToString();
                        // An aggregate without GROUP BY returns one row even for an empty table,
                        // with a NULL maximum in that case. Example: a table whose rows have
                        // m_row_version 5 and 9 yields m_lasttime 9, which is copied into the
                        // request row's LastRowVersion column.
                        String cmdText = String.Format("select max(m_row_version) as m_lasttime from {0} ", QuoteName(TableName));
                        DataTable Table = null;
                        IDataParameter[] DBParams = null;
                        Int64 RecCount = DataSvc.GetDataTable(cmdText, ref Table, ref m_ErrorObj, DBParams);
                        // A positive count from GetDataTable keeps the row with its stamped
                        // version. Otherwise the row is marked deleted, and the AcceptChanges
                        // after the loop removes it, so that table drops out of the returned
                        // request.
                        if (RecCount > 0)
                        {
                            DataRow Rowns = Table.Rows[0];
                            row[TDataRequestTableField.LastRowVersion] = Rowns["m_lasttime"];
                            row.AcceptChanges();
                        }
                        else
                        {
                            row.Delete();
                        }
                    }
                    // AcceptChanges removes the rows marked deleted above. The result is then
                    // serialized back through the ref parameter, so the caller's array lists only
                    // tables whose query counted above zero.
                    ExTable.AcceptChanges();
                    ARequestTableData = ExTable.Vdata;
                }
                finally
                {
                    if (DataAccess != null)
                        DataAccess.Dispose();
                }
            }
        }

        /// <summary>
        /// 获取DB相关参数
        /// </summary>
        /// <param name="ARow"></param>
        /// <returns></returns>
        private String GetDBName(DataRow ARow)
        {
            return ARow[TDBDataPackField.DBName].ToString();
        }

        /// <summary>
        /// 更新本地数据
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ARequestTableData"></param>
        public virtual void UpdateLocalData(byte[] AData, ref byte[] ARequestTableData)
        {
            //变成数据集
            if (CCommonOperation.CheckMethodParameters(AData, ARequestTableData))
            {
                // Both inputs are deserialized up front. The request table lists which tables to
                // apply and in what order, and the data set holds the downloaded rows under each
                // table name.
                ExDataTable ExTable = ExDataTable.SetData(ARequestTableData);
                ExDataSet ExDataSet = ExDataSet.SetData(AData);
                String TableName = String.Empty;
                // An empty request table skips all work, including any use of the data service.
                if (ExTable.Rows.Count > 0)
                {
                    IDataAccess DataAccess = DataSvc;
                    try
                    {
                        foreach (DataRow Row in ExTable.Rows)
                        {
                            TableName = Row[TDataRequestTableField.Name].ToString();
                            // Requested tables absent from the data set are skipped, and data set
                            // tables not named in the request are never applied. The first table
                            // whose update returns false stops the loop, so later tables stay
                            // untouched.
                            if (ExDataSet.Tables.Contains(TableName))
                            {
                                ExDataTable ExDataTable = (ExDataTable)ExDataSet.Tables[TableName];
                                if (!UpdateSpecifityTable(ExDataTable, ref ARequestTableData))
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        if (DataAccess != null)
                            DataAccess.Dispose();
                    }
                }            
            }
        }



        /// <summary>
        /// Returns the FieldName of the first schema row whose IsIdentity converts to true, or an
        /// empty string when no row does.
        /// </summary>
        private String GetPKFieldName(DataTable ASchemaTable)
        {
            String Result = String.Empty;
            foreach (DataRow Row in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(Row["IsIdentity"]))
                {
                    Result = Row["FieldName"].ToString();
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// 将表名或字段名作为标识符引用
        /// </summary>
        /// <param name="AName"></param>
        /// <returns></returns>
        private static String QuoteName(String AName)
        {
            // Closing brackets are doubled so the name stays one bracketed identifier; for
            // example, a]b becomes [a]]b].
            return "[" + AName.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 更新特定数据表
        /// </summary>
        /// <param name="ATable"></param>
        /// <param name="ARequestTableData"></param>
        public virtual bool UpdateSpecifityTable(ExDataTable ATable, ref byte[] ARequestTableData)
        {
            // Applies each row of ATable to the local table of the same name, one statement per
            // row. It returns false as soon as one statement's result is not above zero, leaving
            // later rows unapplied. The source key column named by the PK property maps to the
            // local m_sync_id column.
            Boolean Result = true;
            Int64 ID = 0;
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            StringBuilder StrFields = new StringBuilder();
            StringBuilder StrValues = new StringBuilder();
            IDataParameter[] Params = null;
            List<IDataParameter> DataParams = new List<IDataParameter>();
            String sql = String.Empty;
            String PKFieldName = String.Empty;
            // The PK property carries the source key column name as bytes. Every row reads its ID
            // from the column so named.
            if (ATable.FindProperty("PK"))
            {
                Byte[] bytes = ATable.GetDataPropertyValue("PK");
                PKFieldName = StringHelper.ToString(bytes);
            }
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                // The parameter list and both builders are reused across rows, so they are reset
                // at the start of each row.
                DataParams.Clear();
                DataRow Row = ATable.Rows[i];
                ID = ExConvert.ToInt64(Row[PKFieldName]);
                StrFields.Remove(0, StrFields.Length);
                StrValues.Remove(0, StrValues.Length);
                int State = 0;
                // Rows in a table without a record state column count as state 0. Only the delete
                // status takes the delete path.
                if (ATable.Columns.Contains(GlobalNameDef.RecStateColName))
                {
                    State = ExConvert.ToInt32(Row[GlobalNameDef.RecStateColName]);
                }
                if (State == CBaseEntity.RecStatusDelete)
                {
                    // Deletion matches the local m_sync_id against the row's source key. A result
                    // that is not above zero ends the whole table with false.
                    sql = String.Format("delete from {0}  where {1} = ? ", QuoteName(ATable.TableName), "m_sync_id");
                    DataSvc.CreateDBParameters(1, out Params);
                    Params[0].Value = ID;
                    Int64 RecordsAffected = 0;
                    Result = (DataSvc.Execute(sql, out RecordsAffected, ref AErrorObj, Params) > 0);
                    if (!Result)
                        break;
                    else
                        continue;
                }
                // IsNew checks whether a local row with this m_sync_id exists. Its answer picks
                // INSERT or UPDATE text for every column below.
                Boolean IsNew = this.IsNew(ATable.TableName, ID);
                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    String AFieldName = ATable.Columns[j].ColumnName;
                    if (IsNew)
                    {
                        // The key column is written as m_sync_id, and other columns under their
                        // own bracketed names. A comma follows every column but the last, so field
                        // list, value list and parameters stay in the same positional order.
                        if (CCommonOperation.StringEquals(AFieldName, PKFieldName))
                        {
                            StrFields.Append("m_sync_id");
                            IDataParameter param = new OleDbParameter();
                            param.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            param.Value = Row[PKFieldName];
                            DataParams.Add(param);
                            StrValues.Append("?");
                            if (j < ATable.Columns.Count - 1)
                            {
                                StrFields.Append(",");
                                StrValues.Append(",");
                            }
                        }
                        else
                        {
                            StrFields.Append(QuoteName(AFieldName));
                            IDataParameter param = new OleDbParameter();
                            DataParams.Add(param);
                            param.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            param.Value = Row[j];
                            StrValues.Append("?");
                            if (j < ATable.Columns.Count - 1)
                            {
                                StrFields.Append(",");
                                StrValues.Append(",");
                            }
                        }
                    }
                    else
                    {
                        // For updates, each column becomes name = ? with its parameter appended in
                        // column order. The value list built alongside is not used in the UPDATE
                        // text.
                        if (CCommonOperation.StringEquals(AFieldName, PKFieldName))
                        {
                            StrFields.Append(String.Format("{0} = ?", "m_sync_id"));
                            IDataParameter param = new OleDbParameter();
                            DataParams.Add(param);
                            param.Value = Row[PKFieldName];
                            if (j < ATable.Columns.Count - 1)
                            {
                                StrFields.Append(",");
                                StrValues.Append(",");
                            }
                        }
                        else
                        {
                            StrFields.Append(String.Format("{0} = ?", QuoteName(AFieldName)));
                            IDataParameter param = new OleDbParameter();
                            DataParams.Add(param);
                            param.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            param.Value = Row[j];
                            if (j < ATable.Columns.Count - 1)
                            {
                                StrFields.Append(",");
                                StrValues.Append(",");
                            }
                        }
                    }
                }

                // Example, with columns id and name and PK id. A new row gives insert into
                // [T](m_sync_id,[name]) values(?,?). An existing row gives update [T] set
                // m_sync_id = ?,[name] = ? where m_sync_id = ?, with the ID parameter appended
                // last to match the final placeholder.
                if (IsNew)
                    sql = String.Format("insert into {0}({1}) values({2}) ",
                        QuoteName(ATable.TableName),
                        StrFields.ToString(),
                        StrValues.ToString());
                else
                {
                    sql = String.Format("update {0} set {1} where m_sync_id = ? ",
                        QuoteName(ATable.TableName),
                        StrFields.ToString());
                    IDataParameter param = new OleDbParameter();
                    param.Value = ID;
                    DataParams.Add(param);
                }
                Int64 RecordsSaved = 0;

                // Any result of Execute that is not above zero ends the loop with false.
                Result = (DataSvc.Execute(sql, out RecordsSaved, ref m_ErrorObj, DataParams.ToArray()) > 0);
                if (!Result)
                    break;
            }
            // An empty table leaves Result true, so UpdateLocalData continues with the next table.
            return Result;
        }

        private Boolean IsNew(String ATableName, Int64 ASyncID)
        {
            // Counts local rows with the given m_sync_id. The result is true only when the query
            // returned data and the count is zero; for example, count 0 gives true and count 2
            // gives false. If GetDataTable reports no rows, the result stays false and the caller
            // builds an UPDATE.
            Boolean Result = false;
            String sql = String.Format("select count(1) as m_count from {0} where m_sync_id = ?",
                QuoteName(ATableName));
            IDataParameter[] DBParams = null;
            DataSvc.CreateDBParameters(1, out DBParams);
            DBParams[0].Value = ASyncID;
            DataTable Table = null;
            Result = DataSvc.GetDataTable(sql, ref Table, ref m_ErrorObj, DBParams) > 0;
            if (Result && Table.Rows.Count > 0)
            {
                DataRow Row = Table.Rows[0];
                
                if (ExConvert.ToInt32(Row["m_count"]) > 0)
                    Result = false;
                else
                    Result = true;
            }
            return Result;
        }

        /// <summary>
        /// 获取DataAccess对象
        /// </summary>
        /// <returns>IDataAccess对象</returns>
        protected IDataAccess GetDataSvc(CDBInfo ADBInfo)
        {
            // Chooses the access class by DBMSID: Access gets AccessDataAccess, and every other
            // value gets SQLDataAccess. The new instance is also stored in m_DataSvc, overwriting
            // any earlier one.
            IDataAccess Result = null;
            if (ADBInfo.DBMSID == EDatabaseName.Access)
            {
                Result = new AccessDataAccess(ADBInfo, m_HelperContainer);
            }
            else
                Result = new SQLDataAccess(ADBInfo, m_HelperContainer); 

            m_DataSvc = Result;
            return Result;
        }
    }
}
