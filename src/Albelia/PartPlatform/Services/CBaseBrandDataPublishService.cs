/*
 * Serves brand data to clients for incremental sync: it works out which brands and tables have
 * newer rows, then hands the rows out in batches ordered by row version. GetUpdateAmount takes a
 * serialized data set holding the client's T_Brand_Milestone table and one request table per brand
 * ID, compares versions with GetBrandVersionTable, and returns, per updated brand, a table list
 * with each table's highest row version plus schema tables. GetSourceData then takes one
 * serialized request table, counts pending rows with SetSpecifityUpdateAmount and fetches a batch
 * with GetSpecifityTableData, writing the updated counters back into the request bytes. The user
 * table list and schema data set are cached in fields until Clear or Dispose empties them.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;

using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Subclasses supply the brand/table rules: which tables belong to a brand, the server's brand
    /// versions and the WHERE condition that picks rows newer than the client's.
    /// </summary>
    public abstract class CBaseBrandDataPublishService : CDataPublishManager
    {
        /// <summary>
        /// Cache filled by GetBrandFilterTable; reloaded only while null or empty.
        /// </summary>
        protected DataTable m_FilterTable;
        /// <summary>
        /// Cache of database table names filled by GetUserTable and reused by GetTableListTable and
        /// IsEnabledTable.
        /// </summary>
        protected DataTable m_UserTable;
        /// <summary>
        /// Only emptied by Clear here.
        /// </summary>
        protected ExDataTable m_EnableTable;
        /// <summary>
        /// Schema tables collected for the current GetUpdateAmount call and sent to the client as
        /// the "SchemaInfo" property.
        /// </summary>
        protected ExDataSet m_SchemaDataSet = new ExDataSet();

        /// <summary>
        /// Returns the WHERE condition for a request row and, through AParamList, the positional
        /// parameters it uses; callers append the brand parameter after them, so the condition's
        /// placeholders must come first in the SQL.
        /// </summary>
        protected abstract string CreateSQLExpress(string ARowVerColName, DataRow ARow, out List<IDataParameter> AParamList);

        /// <summary>
        /// Decides whether a table name belongs to a brand; GetTableListTable and IsEnabledTable
        /// both filter through it.
        /// </summary>
        protected abstract bool CheckTableName(string ABrandID, string ATableName);

        /// <summary>
        /// Server-side brand versions; CheckBrandVersion reads its m_brand_id and m_publish_version
        /// columns.
        /// </summary>
        protected abstract DataTable GetBrandVersionTable();

        public CBaseBrandDataPublishService()
        {
        }

        /// <summary>
        /// The base dispose runs first, then the cached tables are emptied.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            Clear();
        }

        /// <summary>
        /// Empties the cached tables but keeps the objects, so GetUserTable and GetBrandFilterTable
        /// see zero rows and reload on their next call.
        /// </summary>
        public void Clear()
        {
            if (m_FilterTable != null)
            {
                m_FilterTable.Clear();
            }
            if (m_SchemaDataSet != null)
            {
                m_SchemaDataSet.Tables.Clear();
            }
            if (m_UserTable != null)
            {
                m_UserTable.Clear();
            }

            if (m_EnableTable != null)
            {
                m_EnableTable.Clear();
            }

            WriteErrorLog("Clear: 1");
        }

        #region IBrandDataPublishService 成员

        /// <summary>
        /// Returns true and replaces AData with the serialized result set on success; on an
        /// exception AData keeps the request bytes and false is returned, while ASysData is always
        /// replaced in the finally block.
        /// </summary>
        public virtual bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData)
        {
            bool result = false;

            ExDataSet aResultDataSet = new ExDataSet();
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);

            try
            {
                // Paired with EndTransactSystemData in the finally block, which runs whether or
                // not the body throws.
                BeginTransactSystemData(ASysData);

                if (m_SchemaDataSet == null)
                {
                    m_SchemaDataSet = new ExDataSet();
                }

                //分析得到的版本数据是否存在
                ExDataSet aVersionDataSet = ExDataSet.SetData(AData);
                if ((aVersionDataSet != null) && (aVersionDataSet.Tables.Count > 0))
                {
                    m_IsOutputLog = true;

                    WriteErrorLog("GetUpdateAmount:price 1");

                    //分析品牌版本信息数据表
                    if (aVersionDataSet.Tables.Contains("T_Brand_Milestone"))
                    {
                        //得到品牌版本信息数据表
                        ExDataTable aClientBrandVersion = (ExDataTable)aVersionDataSet.Tables["T_Brand_Milestone"];

                        // Keying by brand ID lets CheckBrandVersion match server rows with
                        // Rows.Find.
                        SetPrimaryKey(aClientBrandVersion, new string[] { "m_brand_id" });

                        //删除版本信息数据表
                        aVersionDataSet.Tables.Remove("T_Brand_Milestone");

                        //加入结果集
                        aResultDataSet.Tables.Add(aClientBrandVersion);
                        // Loaded once before the brand loop; each brand's table list is filtered
                        // from this same name list.
                        DataTable aUserTable = GetUserTable();

                        //客户端请求数据表
                        ExDataTable aRequestTable = null;
                        DataTable AServerBrandVersion = GetBrandVersionTable();

                        // Keeps only client rows whose server version is higher, raised to the
                        // server's version; for example client 10 and server 12 keeps the row with
                        // 12, while client 12 and server 12 drops it.
                        CheckBrandVersion(AServerBrandVersion, ref aClientBrandVersion);

                        WriteErrorLog("GetUpdateAmount:price 2");

                        // An empty milestone table after the check means no brand has updates,
                        // which leads to the else branch that only sends schemas.
                        if (aClientBrandVersion != null)
                        {
                            if (aClientBrandVersion.Rows.Count > 0)
                            {
                                string aBrandID;
                                ExDataTable aEnableTable;

                                // Schemas are rebuilt for each request that has updated brands, so
                                // tables from an earlier call are not sent again.
                                m_SchemaDataSet.Tables.Clear();

                                //检查到品牌有更新。
                                foreach (DataRow aRow in aClientBrandVersion.Rows)
                                {
                                    // The brand ID also names the client's request table and the
                                    // enable table added to the result.
                                    aBrandID = aRow["m_brand_id"].ToString();

                                    #region

                                    aEnableTable = GetTableListTable(aUserTable, aBrandID);
                                    SetPrimaryKey(aEnableTable, new string[] { TDataRequestTableField.Name });

                                    // A brand with no matching tables is marked deleted; the row
                                    // is only flagged here, so the foreach keeps going, and
                                    // AcceptChanges after the loop removes it.
                                    if ((aEnableTable == null) || (aEnableTable.Rows.Count == 0))
                                    {
                                        aRow.Delete();

                                        continue;
                                    }

                                    // Added before TransactClientRequestTable runs; that call
                                    // edits the same table object, so the result set sees the row
                                    // versions it fills in and the rows it removes.
                                    aResultDataSet.Tables.Add(aEnableTable);

                                    // A brand without a request table, or one sent with no
                                    // columns, gets an empty request table, so every table is
                                    // treated as never synced.
                                    if (aVersionDataSet.Tables.Contains(aBrandID) == false)
                                    {
                                        aRequestTable = GetSyncRequestTable();
                                    }
                                    else
                                    {
                                        aRequestTable = (ExDataTable)aVersionDataSet.Tables[aBrandID];
                                        if (aRequestTable.Columns.Count == 0)
                                        {
                                            aRequestTable = GetSyncRequestTable();
                                        }
                                    }

                                    WriteErrorLog("GetUpdateAmount:price 3");

                                    ExDataSet aBrandSchemaDataSet = null;
                                    TransactClientRequestTable(aBrandID, ref aBrandSchemaDataSet, ref aRequestTable, ref aEnableTable);
                                    // Each table is removed from the per-brand set before it is
                                    // added, since a DataTable can belong to only one DataSet at a
                                    // time; a name already collected from an earlier brand keeps
                                    // its first copy.
                                    while ((aBrandSchemaDataSet != null) && (aBrandSchemaDataSet.Tables.Count > 0))
                                    {
                                        DataTable aBrandSchemaTable = aBrandSchemaDataSet.Tables[0];
                                        aBrandSchemaDataSet.Tables.RemoveAt(0);
                                        if (m_SchemaDataSet.Tables.Contains(aBrandSchemaTable.TableName) == false)
                                        {
                                            m_SchemaDataSet.Tables.Add(aBrandSchemaTable);
                                        }
                                    }

                                    #endregion
                                }

                                // Commits the deletions, so the client receives only brands that
                                // still have tables to sync.
                                aClientBrandVersion.AcceptChanges();
                            }
                            else
                            {
                                //检查里程碑表是否可用。
                                ExDataTable aMilestoneEnable = GetTableListTable(aUserTable, BrandID);
                                if ((aMilestoneEnable != null) && (aMilestoneEnable.Rows.Count > 0))
                                {
                                    string aTableName;
                                    ExDataTable aSchemaTable;

                                    //构建里程碑项架构信息。
                                    foreach (DataRow aRow in aMilestoneEnable.Rows)
                                    {
                                        aTableName = aRow[TDataRequestTableField.Name].ToString();
                                        aSchemaTable = null;
                                        if (m_SchemaDataSet.Tables.Contains(aTableName) == false)
                                        {
                                            DataSvc.GetSpecifyTableSchemaInfo(aTableName, out aSchemaTable);
                                            m_SchemaDataSet.Tables.Add(aSchemaTable);
                                        }
                                    }
                                }
                            }

                            // The schema set travels as a serialized property of the milestone
                            // table, so it is sent only when there are updated brands or milestone
                            // tables.
                            if ((m_SchemaDataSet != null ) && (m_SchemaDataSet.Tables.Count > 0))
                            {
                                aClientBrandVersion.AddProperty("SchemaInfo", m_SchemaDataSet.Vdata);
                            }
                        }
                    }
                }

                AData = aResultDataSet.Vdata;
                result = true;
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref AErrorObj);

                //设置输出错误日志
                m_IsOutputLog = true;
                WriteErrorLog(ex.Message);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return result;
        }

        /// <summary>
        /// Server rows with no matching client row are ignored, and client rows with no server row
        /// are left untouched; with no server table at all the client table is emptied or created
        /// empty, so no brand counts as updated.
        /// </summary>
        protected virtual void CheckBrandVersion(DataTable AServerBrandVersion, ref ExDataTable AClientBrandVersion)
        {
            #region

            if (AServerBrandVersion == null)
            {
                if (AClientBrandVersion != null)
                {
                    AClientBrandVersion.Clear();
                }
                else
                {
                    AClientBrandVersion = CreateBrandVersionTable();
                }

                return;
            }

            if (AClientBrandVersion == null)
            {
                AClientBrandVersion = CreateBrandVersionTable();
            }

            SetPrimaryKey(AServerBrandVersion, new string[] { "m_brand_id" });

            SetPrimaryKey(AClientBrandVersion, new string[] { "m_brand_id" });

            string aBrandID;
            DataRow aNewRow;
            long aVersion;
            long aOldVersion;
            foreach (DataRow aRow in AServerBrandVersion.Rows)
            {
                aBrandID = aRow["m_brand_id"].ToString();
                // Find works because both tables are keyed on m_brand_id just above.
                aNewRow = AClientBrandVersion.Rows.Find(aBrandID);
                if (aNewRow != null)
                {
                    aVersion = ExConvert.ToInt64(aRow["m_publish_version"]);
                    aOldVersion = ExConvert.ToInt64(aNewRow["m_publish_version"]);
                    if (aVersion > aOldVersion)
                    {
                        aNewRow["m_publish_version"] = aVersion;
                    }
                    else
                    {
                        // Marks a brand whose server version is not newer; AcceptChanges below
                        // removes it, so equal versions also count as up to date.
                        aNewRow.Delete();
                    }
                }
            }

            AClientBrandVersion.AcceptChanges();

            #endregion
        }

        /// <summary>
        /// 创建品牌版本信息结构
        /// </summary>
        /// <returns></returns>
        protected ExDataTable CreateBrandVersionTable()
        {
            CBrandDataSyncHelper aBrandDataSyncHelper = new CBrandDataSyncHelper();

            return aBrandDataSyncHelper.CreateBrandVersionTable();
        }

        /// <summary>
        /// 得到数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserTable()
        {
            // Reloads when the cache is null or holds no rows, so an empty result is queried again
            // on every call.
            if ((m_UserTable == null) || (m_UserTable.Rows.Count == 0))
            {
                m_UserTable = new DataTable();
                m_UserTable.Clear();

                // Reads SQL Server's sysobjects for user tables (xtype 'U') whose names begin with
                // "T_", leaving out dtproperties.
                string sql_text = "select name from sysobjects where xtype='U' and name<>'dtproperties' and LEFT(name,2)='T_' ";
                IDataParameter[] AParams = null;

                m_ErrorManager.ClearAllError(ref m_ErrorObj);
                DataSvc.GetDataTable(sql_text, ref m_UserTable, ref m_ErrorObj, AParams);
            }

            return m_UserTable;
        }

        /// <summary>
        /// Serializes the brand's table list built from the cached table names.
        /// </summary>
        public byte[] GetTableList(string ABrandID)
        {
            byte[] result = null;
            DataTable aUserTable = GetUserTable();

            ExDataTable aTableListTable = GetTableListTable(aUserTable, ABrandID);
            if (aTableListTable != null)
            {
                result = aTableListTable.Vdata;
            }

            return result;
        }

        /// <summary>
        /// Builds one row per table that CheckTableName accepts for the brand, with all counters
        /// set to 0; the result is named after the brand even when it has no rows.
        /// </summary>
        public virtual ExDataTable GetTableListTable(DataTable AUserTable, string ABrandID)
        {
            ExDataTable result = CreateInfoTable(); ;
            if ((AUserTable != null) && (AUserTable.Rows.Count > 0))
            {
                string aTableName;
                DataRow aRow;
                foreach (DataRow aUserRow in AUserTable.Rows)
                {
                    aTableName = aUserRow["name"].ToString();
                    if (CheckTableName(ABrandID, aTableName))
                    {
                        aRow = result.NewRow();
                        aRow[TDataRequestTableField.Name] = aTableName;
                        aRow[TDataRequestTableField.Amount] = 0;
                        aRow[TDataRequestTableField.TotalAmount] = 0;
                        aRow[TDataRequestTableField.LastRowVersion] = 0;
                        aRow[TDataRequestTableField.ProviderMaxRowVersion] = 0;
                        result.Rows.Add(aRow);
                    }
                }
                // Rows become Unchanged, so a later Delete in TransactClientRequestTable marks
                // them instead of removing them from the collection it is looping over.
                result.AcceptChanges();
            }

            result.TableName = ABrandID;

            return result;
        }

        /// <summary>
        /// Fills each enabled table's LastRowVersion from the client's row and
        /// ProviderMaxRowVersion from the server, and collects the tables' schemas; returns true
        /// only when the parameters pass the check and at least one table was enabled.
        /// </summary>
        protected virtual bool TransactClientRequestTable(string ABrandID, ref ExDataSet ASchemaDataSet, ref ExDataTable ARequestTable, ref ExDataTable AEnableTable)
        {
            bool result = false;

            int aCount = 0;

            if (ASchemaDataSet == null)
            {
                ASchemaDataSet = new ExDataSet();
            }
            // The schema set is emptied on every call. GetUpdateAmount's brand loop therefore
            // passes a separate set per brand and gathers its tables into m_SchemaDataSet before
            // it is attached as "SchemaInfo".
            ASchemaDataSet.Tables.Clear();

            #region   分析表架构

            if (CheckMethodParameters(ARequestTable, AEnableTable))
            {
                SetPrimaryKey(ARequestTable, new string[] { TDataRequestTableField.Name });

                SetPrimaryKey(AEnableTable, new string[] { TDataRequestTableField.Name });

                if ((AEnableTable != null) && (AEnableTable.Rows.Count > 0))
                {
                    string aTableName;
                    DataRow aClientRow;
                    long aMaxRowversion;
                    ExDataTable aSchemaTable;
                    foreach (DataRow aRow in AEnableTable.Rows)
                    {
                        aTableName = aRow[TDataRequestTableField.Name].ToString();

                        aClientRow = ARequestTable.Rows.Find(aTableName);
                        if (aClientRow != null)//存在
                        {
                            // Tables the client has never requested keep LastRowVersion 0 from
                            // GetTableListTable.
                            aRow[TDataRequestTableField.LastRowVersion] = aClientRow[TDataRequestTableField.LastRowVersion];
                        }

                        aMaxRowversion = GetMaxRowversion(ABrandID, aTableName);
                        // A table whose highest row version is 0, for instance one with no rows
                        // for the brand, is dropped from the list by AcceptChanges below; its
                        // schema is still collected.
                        if (aMaxRowversion > 0)
                        {
                            aRow[TDataRequestTableField.ProviderMaxRowVersion] = aMaxRowversion;
                        }
                        else
                        {
                            aRow.Delete();
                        }

                        aSchemaTable = null;
                        if (ASchemaDataSet.Tables.Contains(aTableName) == false)
                        {
                            DataSvc.GetSpecifyTableSchemaInfo(aTableName, out aSchemaTable);
                            ASchemaDataSet.Tables.Add(aSchemaTable);
                        }

                        aCount++;
                    }

                    AEnableTable.AcceptChanges();

                    result = true;
                }
            }

            #endregion

            return result;
        }

        /// <summary>
        /// Handles one table per call: tables that do not exist or that CheckTableName rejects are
        /// skipped, a table with TotalAmount 0 is counted first, and the first table with a
        /// positive count that returns rows gives the result. For example TotalAmount 0, counted as
        /// 350, then a batch of up to Amount rows (or 350 when Amount is 0) is read.
        /// </summary>
        public virtual byte[] GetSourceData(string ABrandID, ref byte[] ARequestData)
        {
            byte[] result = null;
            ExDataTable aResultTable = null;

            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                //转换成可以使用的请求表
                ExDataTable aRetuestTable = ExDataTable.SetData(ARequestData);
                foreach (DataRow aRow in aRetuestTable.Rows)
                {
                    if (!IsEnabledTable(ABrandID, aRow[TDataRequestTableField.Name].ToString()))
                    {
                        continue;
                    }

                    long aTotalAmount = ExConvert.ToInt64(aRow[TDataRequestTableField.TotalAmount]);
                    if (aTotalAmount == 0)
                    {
                        SetSpecifityUpdateAmount(ABrandID, aRow);
                    }

                    // Read again because SetSpecifityUpdateAmount may have just written the count
                    // into the row.
                    aTotalAmount = ExConvert.ToInt64(aRow[TDataRequestTableField.TotalAmount]);
                    if (aTotalAmount > 0)
                    {
                        // The returned bytes hold one table's batch, so the loop stops at the
                        // first table that delivers rows and later tables are left for the next
                        // request.
                        aResultTable = GetSpecifityTableData(ABrandID, aRow);
                        if (aResultTable != null)
                        {
                            break;
                        }
                    }
                }

                // The request table goes back to the caller with the counters and row versions
                // written during this call, so the next request can continue from there.
                aRetuestTable.AcceptChanges();
                //转换成返回请求表
                ARequestData = aRetuestTable.Vdata;
                if (aResultTable != null)
                {
                    result = aResultTable.Vdata;
                }
            }

            // Null when the request bytes fail the check or no table delivered rows; ARequestData
            // is left unchanged in the first case.
            return result;
        }

        /// <summary>
        /// The name must match a database table name exactly (ordinal, case-sensitive) before the
        /// brand rule is applied.
        /// </summary>
        private bool IsEnabledTable(string ABrandID, string ATableName)
        {
            DataTable aUserTable = GetUserTable();
            if ((aUserTable == null) || string.IsNullOrEmpty(ATableName))
            {
                return false;
            }

            foreach (DataRow aUserRow in aUserTable.Rows)
            {
                if (string.Equals(aUserRow["name"].ToString(), ATableName, StringComparison.Ordinal))
                {
                    return CheckTableName(ABrandID, ATableName);
                }
            }

            return false;
        }

        /// <summary>
        /// Reads at most Amount rows, or TotalAmount when Amount is 0, that match the subclass
        /// condition, ordered by ascending row version so top N takes the N smallest matching
        /// versions; on success Amount is set to the number of rows read.
        /// </summary>
        protected virtual ExDataTable GetSpecifityTableData(string ABrandID, DataRow ARow)
        {
            ExDataTable result = null;

            string aTableName = ARow[TDataRequestTableField.Name].ToString();
            long aAmount = ExConvert.ToInt64(ARow[TDataRequestTableField.Amount]);
            if (aAmount == 0)
            {
                aAmount = ExConvert.ToInt64(ARow[TDataRequestTableField.TotalAmount]);
            }

            long aLastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            long aMaxRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);

            string sql_text = string.Empty;
            IDataParameter[] AParams = null;
            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            //获取此表数据的sql
            ExDataTable aSchemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo(aTableName, out aSchemaTable);
            // Without schema rows no query runs and null is returned.
            if ((aSchemaTable != null) && (aSchemaTable.Rows.Count > 0))
            {
                SetPrimaryKey(aSchemaTable, new string[] { SchemaTableFieldDefine.FieldName });

                string aRowVerColName = GetRowVerColName(aSchemaTable);
                string aFieldNameList = GetFieldNameList(aSchemaTable);
                List<IDataParameter> aParamList = null;
                string aConditionSql = CreateSQLExpress(aRowVerColName, ARow, out aParamList);

                // The brand filter is added only when the table has an m_brand_id column and
                // IsWithoutBrandID does not exclude it.
                if (IsExistsBrand(aSchemaTable))
                {
                    if (IsWithoutBrandID(aTableName))
                    {
                        sql_text = string.Format("select  top {0} {1} from {2} where {3}", 
                            aAmount.ToString(), 
                            aFieldNameList, 
                            aTableName, 
                            aConditionSql);
                    }
                    else
                    {
                        sql_text = string.Format("select  top {0} {1} from {2} where {3}  and (m_brand_id = ?)", 
                            aAmount.ToString(), 
                            aFieldNameList, 
                            aTableName, 
                            aConditionSql);

                        IDataParameter aBrandID = new OleDbParameter();
                        aBrandID.Value = ABrandID;
                        // Added after the condition's parameters because OleDb binds "?"
                        // placeholders by position and the brand placeholder comes last in the
                        // SQL.
                        aParamList.Add(aBrandID);
                    }
                }
                else
                {
                    sql_text = string.Format("select  top {0} {1} from {2} where {3}", 
                        aAmount.ToString(), 
                        aFieldNameList, 
                        aTableName, 
                        aConditionSql);
                }

                sql_text = string.Format("{0} order by {1} asc", sql_text, aRowVerColName);

                AParams = aParamList.ToArray();
                // A query that returns no rows raises an exception built from m_ErrorObj, which
                // GetUpdateAmount-style callers would have to catch.
                if (DataSvc.GetDataTable(sql_text, ref result, ref m_ErrorObj, AParams) > 0)
                {
                    result.TableName = aTableName;
                    // Tells the client which column is the identity key of the batch.
                    SetPKFieldName(aTableName, result);
                    // Records the actual batch size, which can be less than requested on the last
                    // batch.
                    ARow[TDataRequestTableField.Amount] = result.Rows.Count;
                    ARow.AcceptChanges();
                }
                else
                {
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the name of the first identity column as the "PK" property; a table with no
        /// identity column gets no property.
        /// </summary>
        private void SetPKFieldName(string ATableName, ExDataTable AResultTable)
        {
            ExDataTable aSchemaTable = null;
            if (DataSvc.GetSpecifyTableSchemaInfo(ATableName, out aSchemaTable, ref m_ErrorObj))
            {
                string aField;
                foreach (DataRow aRow in aSchemaTable.Rows)
                {
                    if (ExConvert.ToBoolean(aRow["IsIdentity"]))
                    {
                        aField = aRow["FieldName"].ToString();
                        AResultTable.AddProperty("PK", StringHelper.ToByteArray(aField));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the rows the condition selects for the table and writes the count into
        /// TotalAmount; when the client has no LastRowVersion yet, the server's highest row version
        /// is filled in first so the condition has an upper bound to use.
        /// </summary>
        protected virtual void SetSpecifityUpdateAmount(string ABrandID, DataRow ARow)
        {
            string aTableName = ARow[TDataRequestTableField.Name].ToString();
            long aLastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            long aMaxRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);

            if (aLastRowVersion == 0)
            {
                //首次构建计算
                aMaxRowVersion = GetMaxRowversion(ABrandID, aTableName);
                ARow[TDataRequestTableField.ProviderMaxRowVersion] = aMaxRowVersion;
            }

            string sql_text = string.Empty;
            IDataParameter[] AParams = null;

            //获取此表数据的sql
            ExDataTable aSchemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo(aTableName, out aSchemaTable);
            if ((aSchemaTable != null) && (aSchemaTable.Rows.Count > 0))
            {
                SetPrimaryKey(aSchemaTable, new string[] { SchemaTableFieldDefine.FieldName });

                string aRowVerColName = GetRowVerColName(aSchemaTable);
                List<IDataParameter> aParamList = null;
                // Same condition and brand filter as GetSpecifityTableData, but it returns a count
                // instead of rows, so the total matches what the batches will later read.
                string aFieldNameList = "count(1) as m_count";
                string aConditionSql = CreateSQLExpress(aRowVerColName, ARow, out aParamList);

                if (IsExistsBrand(aSchemaTable))
                {
                    if (IsWithoutBrandID(aTableName))
                    {
                        sql_text = string.Format("select {0} from {1} where {2}", aFieldNameList, aTableName, aConditionSql);
                    }
                    else
                    {
                        sql_text = string.Format("select {0} from {1} where {2} and (m_brand_id = ?)", aFieldNameList, aTableName, aConditionSql);

                        IDataParameter aBrandID = new OleDbParameter();
                        aBrandID.Value = ABrandID;
                        aParamList.Add(aBrandID);
                    }
                }
                else
                {
                    sql_text = string.Format("select {0} from {1} where {2}", aFieldNameList, aTableName, aConditionSql);
                }

                #region

                DataTable aRowVersionTable = null;
                // Reset before the query, so a failed or empty query leaves 0 and GetSourceData
                // then skips the table.
                ARow[TDataRequestTableField.TotalAmount] = 0;
                AParams = aParamList.ToArray();
                if (DataSvc.GetDataTable(sql_text, ref aRowVersionTable, AParams) > 0)
                {
                    if (aRowVersionTable != null)
                    {
                        if (aRowVersionTable.Rows.Count > 0)
                        {
                            ARow[TDataRequestTableField.TotalAmount] = aRowVersionTable.Rows[0]["m_count"];
                        }
                    }
                }

                #endregion
            }
        }

        protected bool IsWithoutBrandID(string ATableName)
        {
            return CBrandDataSyncHelper.IsWithoutBrandID(ATableName);
        }

        /// <summary>
        /// 返回服务器端当前品牌的版本号(行版本号）
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        protected virtual long GetCurrentMaxRowversion(string ABrandID, string ATableName)
        {
            long result = 0;

            string aCondition = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_table_name");
            CCommonOperation.TransactSQLString(ref aCondition);
            //创建查询参数对象数组
            IDataParameter[] AParams = null;
            // Two positional parameters, in the same order as the brand and table placeholders in
            // the condition.
            DataSvc.CreateDBParameters(2, out AParams);
            AParams[0].Value = ABrandID;
            AParams[1].Value = ATableName;

            string aFieldNames = "m_publish_row_version";
            DataTable aResultTable = null;
            if (DataSvc.Select("T_Brand_MilestoneDetail", aFieldNames, aCondition, out aResultTable, AParams) > 0)
            {
                if ((aResultTable != null) && (aResultTable.Rows.Count > 0))
                {
                    DataRow aRow = aResultTable.Rows[0];
                    result = ExConvert.ToInt64(aRow["m_publish_row_version"]);
                }

                if (result == 0)
                {
                    result = GetMaxRowversion(ABrandID, ATableName);
                }
            }

            return result;
        }

        /// <summary>
        /// 返回服务器端当前品牌的最大行版本号(行版本号）
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        protected virtual long GetMaxRowversion(string ABrandID, string ATableName)
        {
            long result = 0;
            string sql_text = string.Empty;
            IDataParameter[] AParams = null;

            ExDataTable aSchemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo(ATableName, out aSchemaTable);
            string aRowVerColName = GetRowVerColName(aSchemaTable);

            if (IsExistsBrand(aSchemaTable))
            {
                if (IsWithoutBrandID(ATableName))
                {
                    sql_text = string.Format("select max({0} + 0) as m_row_version from {1} ", aRowVerColName, ATableName);
                    AParams = null;
                }
                else
                {
                    sql_text = string.Format("select max({0} + 0) as m_row_version from {1} where (m_brand_id = ?)", aRowVerColName, ATableName);
                    DataSvc.CreateDBParameters(1, out AParams);
                    AParams[0].Value = ABrandID;
                }
            }
            else
            {
                sql_text = string.Format("select  max({0} + 0) as m_row_version from {1}", aRowVerColName, ATableName);
                AParams = null;
            }

            DataTable aRowVersionTable = null;
            if (DataSvc.GetDataTable(sql_text, ref aRowVersionTable, AParams) > 0)
            {
                if (aRowVersionTable != null)
                {
                    if (aRowVersionTable.Rows.Count > 0)
                    {
                        result = ExConvert.ToInt64(aRowVersionTable.Rows[0]["m_row_version"]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads only while the cache is empty, so once rows are cached a call with a different
        /// table name still returns the first table's rows.
        /// </summary>
        protected DataTable GetBrandFilterTable(string ATableName)
        {
            if ((m_FilterTable == null) || (m_FilterTable.Rows.Count == 0))
            {
                string sql_text = string.Format("select distinct * from {0}", ATableName);
                IDataParameter[] AParams = null;

                long ARecordCount = DataSvc.GetDataTable(sql_text, ref m_FilterTable, AParams);
                if (ARecordCount > 0)
                {
                    // Keyed by the Name column only when rows were read.
                    SetPrimaryKey(m_FilterTable, new string[] { BrandDownloadFilterTableFieldDefine.Name });
                }
            }

            return m_FilterTable;
        }

        /// <summary>
        /// True when the table has an m_brand_id column; GetSpecifyTableSchemaInfo results are
        /// passed here to decide on the brand filter.
        /// </summary>
        public bool IsExistsBrand(DataTable ATable)
        {
            return IsExistsFieldName(ATable, "m_brand_id");
        }

        /// <summary>
        /// Returns serialized T_BrandList rows whose m_is_test is 0 or null, ordered by m_id; null
        /// when DataSvc is null or no rows come back.
        /// </summary>
        public byte[] QueryBrandListFormDB()
        {
            byte[] result = null;
            //查询
            string sql_text = string.Format("select * from {0} where (m_is_test = 0) or (m_is_test is null) order by {1} asc",
                "T_BrandList", "m_id");
            IDataParameter[] AParams = null;
            ExDataTable xTable = null;
            if ((DataSvc != null) &&
                (DataSvc.GetDataTable(sql_text, ref xTable, AParams) > 0))
            {
                result = xTable.Vdata;
            }

            return result;
        }

        #endregion
    }
}
