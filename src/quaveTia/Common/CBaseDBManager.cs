/*
 * Provides shared database helpers for manager classes: schema-table lookups of column names,
 * duplicate-code and key-existence counts, batched delete and update in one transaction, system
 * logging, and a byte-array query entry point. The schema lookups need the schema table's
 * field-name column to be its primary key, which IsExistsFieldName and GetRowVerColName set before
 * any Rows.Find. Raw SQL enters through the public Select overloads, where named ':param' markers
 * are rewritten into positional '?' markers and matching OLE DB parameters are built in the same
 * order. The list-based public Select runs between BeginTransactSystemData and
 * EndTransactSystemData, so the caller gets the system data back even after an error.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// Base class for database-backed managers; derived services such as the online-user manager
    /// build their table access on these helpers and the inherited data service.
    /// </summary>
    public class CBaseDBManager : CBaseManagerEx
    {
        /// <summary>
        /// Log controller created on first use by FindLogController and reused by later calls.
        /// </summary>
        private CSystemLogController m_LogSvc;

        #region 构造
        public CBaseDBManager()
            : base() { }

        public CBaseDBManager(ISysConfigRole ARole)
            : base(ARole) { }

        public CBaseDBManager(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc) { }

        public CBaseDBManager(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc) { }
        #endregion

        #region 业务逻辑方法
        /// <summary>
        /// Returns true when the schema table lists a column named AFieldName; a null or empty
        /// schema table gives false. It also leaves the table keyed on field name, which the
        /// IsExists* checks below rely on.
        /// </summary>
        public bool IsExistsFieldName(DataTable ASchemaTable, string AFieldName)
        {
            bool lvRet = false;
            if (ASchemaTable != null && ASchemaTable.Rows.Count > 0)
            {
                // Rows.Find throws when the table has no primary key, so the field-name column is
                // made the key before searching.
                SetPrimaryKey(ASchemaTable, new string[] { SchemaTableFieldDefine.FieldName });
                DataRow lvFind = ASchemaTable.Rows.Find(AFieldName);
                if (lvFind != null)
                    lvRet = true;
            }
            return lvRet;
        }

        /// <summary>
        /// Scans in schema order and returns the name of the first column whose identity flag is
        /// true, or an empty string when no column is flagged.
        /// </summary>
        public string GetPKFieldName(DataTable ASchemaTable)
        {
            string lvRet = string.Empty;
            foreach (DataRow dr in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(dr[SchemaTableFieldDefine.IsIdentity]))
                {
                    lvRet = dr[SchemaTableFieldDefine.FieldName].ToString();
                    break;
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Same scan as GetPKFieldName: the first column with the identity flag set, or an empty
        /// string.
        /// </summary>
        public string GetIdentityFieldName(DataTable ASchemaTable)
        {
            string lvRet = string.Empty;
            foreach (DataRow dr in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(dr[SchemaTableFieldDefine.IsIdentity]))
                {
                    lvRet = dr[SchemaTableFieldDefine.FieldName].ToString();
                    break;
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Picks the concurrency column for a table: 'm_row_version' when the schema lists it,
        /// otherwise 'm_time'. A null or empty schema table yields an empty string. Example: a
        /// schema with columns m_id and m_time gives 'm_time'.
        /// </summary>
        public string GetRowVerColName(DataTable ASchemaTable)
        {
            string lvRet = string.Empty;
            if (ASchemaTable != null && ASchemaTable.Rows.Count > 0)
            {
                // The key must be set before IsExistsRowversion, because its Rows.Find needs it.
                SetPrimaryKey(ASchemaTable, new string[] { SchemaTableFieldDefine.FieldName });
                if (IsExistsRowversion(ASchemaTable))
                {
                    lvRet = "m_row_version";
                }
                else
                {
                    lvRet = "m_time";
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Precondition: the schema table's field-name column must already be its primary key, set
        /// by IsExistsFieldName or GetRowVerColName; otherwise Rows.Find throws. IsExistsTimestamp
        /// and IsExistsRecState have the same precondition.
        /// </summary>
        public bool IsExistsRowversion(DataTable ASchemaTable)
        {
            bool lvRet = false;
            DataRow lvFind = ASchemaTable.Rows.Find("m_row_version");
            if (lvFind != null)
                lvRet = true;
            return lvRet;
        }

        /// <summary>
        /// Checks for the 'm_time' column under the same primary-key precondition.
        /// </summary>
        public bool IsExistsTimestamp(DataTable ASchemaTable)
        {
            bool lvRet = false;
            DataRow lvFind = ASchemaTable.Rows.Find("m_time");
            if (lvFind != null)
                lvRet = true;
            return lvRet;
        }

        /// <summary>
        /// Checks for the 'm_rec_state' column under the same primary-key precondition.
        /// </summary>
        public bool IsExistsRecState(DataTable ASchemaTable)
        {
            bool lvRet = false;
            DataRow lvFind = ASchemaTable.Rows.Find("m_rec_state");
            if (lvFind != null)
                lvRet = true;
            return lvRet;
        }

        /// <summary>
        /// Returns true when no row of ATableName satisfies AConditionExp, so the checked code is
        /// still free. AParams fill the condition's positional parameters in order, so their count
        /// and order must match its '?' markers. A select result that is not positive gives false;
        /// a count of 3 gives false and a count of 0 gives true. If the select succeeds but returns
        /// no rows, the result stays true.
        /// </summary>
        public bool CheckCode(string ATableName, string AConditionExp, ref IErrorMsg AErrorObj, params object[] AParams)
        {
            bool lvRet = false;
            IDataParameter[] lvDBParams = null;
            int lvParamCount = AParams.Length;
            DataSvc.CreateDBParameters(lvParamCount, out lvDBParams);
            for (int i = 0; i < lvParamCount; i++)
                lvDBParams[i].Value = AParams[i];
            string lvFieldName = "count(1) as m_count";
            DataTable lvData = null;
            lvRet = DataSvc.Select(ATableName, lvFieldName, AConditionExp, out lvData, lvDBParams, ref AErrorObj) > 0;
            if (lvRet && lvData != null && lvData.Rows.Count > 0)
            {
                DataRow lvRow = lvData.Rows[0];
                lvRet = (ExConvert.ToInt64(lvRow["m_count"]) == 0);
            }
            return lvRet;
        }

        /// <summary>
        /// Takes the value from the row column of the same name, so ParameterName must also be a
        /// column of drCurr.
        /// </summary>
        protected void SetValue(string ParameterName, DbType ADBType, DataRow drCurr, ref IDataParameter AParameter)
        {
            AParameter.ParameterName = ParameterName;
            AParameter.DbType = ADBType;
            AParameter.Value = drCurr[ParameterName];
        }

        /// <summary>
        /// Clears the table's rows and cancels the open transaction, reporting cancellation errors
        /// through AErrorObj; a null table or missing DataSvc skips that step.
        /// </summary>
        protected void RollBack(ExDataTable ATable, ref IErrorMsg AErrorObj)
        {
            if (ATable != null)
                ATable.Clear();
            if (DataSvc != null)
                DataSvc.CancelTrans(ref AErrorObj);
        }

        /// <summary>
        /// Same as the other overload, but without an error object.
        /// </summary>
        protected void RollBack(ExDataTable ATable)
        {
            if (ATable != null)
                ATable.Clear();
            if (DataSvc != null)
                DataSvc.CancelTrans();
        }

        /// <summary>
        /// Deletes each row of ATable from the database table of the same name, matched on the
        /// ARIDName column, in one transaction. It stops at the first Delete whose result is not
        /// positive and cancels the transaction; otherwise it commits and returns whether the
        /// commit result was positive. A null or empty table returns false without starting a
        /// transaction.
        /// </summary>
        protected virtual bool BatchRemoveFormDB(DataTable ATable, string ARIDName)
        {
            bool lvRet = false;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string lvConditionKey = string.Format("{0} = ?", ARIDName);
                IDataParameter[] lvDBParam = null;
                // One parameter is created once and reused for every row; only its value changes
                // per pass.
                DataSvc.CreateDBParameters(1, out lvDBParam);
                DataSvc.BeginTrans();
                long lvRID = 0;
                foreach (DataRow dr in ATable.Rows)
                {
                    lvRID = ExConvert.ToInt64(dr[ARIDName]);
                    lvDBParam[0].Value = lvRID;
                    lvRet = DataSvc.Delete(ATable.TableName, lvConditionKey, lvDBParam) > 0;
                    if (!lvRet)
                        break;
                }
                if (lvRet)
                    lvRet = DataSvc.CommitAndReserveService() > 0;
                else
                    RollBack(null);
            }
            return lvRet;
        }

        /// <summary>
        /// Writes the changed columns of each row back to the table of the same name, keyed by
        /// ARIDName, in one transaction. ATable must be an ExDataTable, since GetModifiedField is
        /// called through a cast. Rows with no modified fields count as success; the first Update
        /// whose result is not positive stops the loop and cancels the transaction. With no rows
        /// the result stays false, so the transaction is cancelled.
        /// </summary>
        protected virtual bool BatchSaveToDB(DataTable ATable, string ARIDName)
        {
            bool lvRet = false;
            string lvConditionKey = string.Format("{0} = ?", ARIDName);
            IDataParameter[] lvDBParam = null;
            DataSvc.CreateDBParameters(1, out lvDBParam);
            IDataParameter[] lvParams = null;
            DataSvc.BeginTrans();
            long lvRID = 0;
            foreach (DataRow dr in ATable.Rows)
            {
                lvRID = ExConvert.ToInt64(dr[ARIDName]);
                lvDBParam[0].Value = lvRID;
                // Gets the set-list parameters for this row's changed columns; an empty array
                // means the row has nothing to update.
                lvParams = ((ExDataTable)ATable).GetModifiedField(dr, lvRID);
                if (lvParams.Length > 0)
                {
                    lvRet = DataSvc.Update(ATable.TableName, lvConditionKey, lvParams, lvDBParam) > 0;
                    if (!lvRet)
                        break;
                }
                else lvRet = true;
            }
            if (lvRet)
                lvRet = DataSvc.CommitAndReserveService() > 0;
            else
                RollBack(null);
            return lvRet;
        }

        /// <summary>
        /// Creates the controller once, but on every call sets its system data again and re-runs
        /// InitService with the current user, so a reused controller still gets the current
        /// context.
        /// </summary>
        protected CSystemLogController FindLogController()
        {
            if (m_LogSvc == null)
            {
                m_LogSvc = new CSystemLogController(m_SysConfigRole);
            }
            m_LogSvc.SysData = DataWrapSvc.SystemData;
            m_LogSvc.InitService(m_UserInfo);
            return m_LogSvc;
        }

        /// <summary>
        /// Writes a log entry for the operation key AOPKey and returns the controller's result, or
        /// false when no controller is available.
        /// </summary>
        protected bool WriteSystemLog(string AOPKey)
        {
            bool lvRet = false;
            CSystemLogController lvLog = FindLogController();
            if (lvLog != null)
            {
                lvRet = lvLog.WriteSystemLog(AOPKey);
            }
            return lvRet;
        }

        /// <summary>
        /// Builds a data-access object for the database configured for AType: the Access
        /// implementation when the configured DBMS is Access, the SQL implementation otherwise.
        /// Returns null when the type has no remote-object configuration.
        /// </summary>
        protected IDataAccess GetDataSvc(Type AType)
        {
            IDataAccess lvOut = null;
            CRemoteObjectConfig lvConfig = m_SysConfigRole.PlatformConfigManager.GetRemoteObjectConfig(m_SysConfigRole, AType);
            if (lvConfig != null)
            {
                CDBInfo lvDB = lvConfig.DBInfo;
                if (lvDB.DBMSID == EDatabaseName.Access)
                {
                    lvOut = new AccessDataAccess(lvDB, m_HelperContainer);
                }
                else
                {
                    lvOut = new SQLDataAccess(lvDB, m_HelperContainer);
                }
            }
            return lvOut;
        }

        /// <summary>
        /// 得到表中最后的修改时间
        /// </summary>
        protected long GetMaxRowversion(string ATableName)
        {
            long lvRet = 0;
            string lvCondition = "";
            IDataParameter[] lvDBParam = null;
            // Selects max(m_row_version) over the whole table with no condition; the result stays
            // 0 when the select result is not positive or no row comes back.
            string lvFielldName = string.Format(" max({0}) as m_lasttime", "m_row_version");
            DataTable lvDT = null;
            if (DataSvc.Select(ATableName, lvFielldName, lvCondition, out lvDT, lvDBParam) > 0 && lvDT != null && lvDT.Rows.Count > 0)
            {
                lvRet = ExConvert.ToInt64(lvDT.Rows[0]["m_lasttime"]);
            }
            return lvRet;
        }

        /// <summary>
        /// Loads every row and column of ATableName with no condition; the result is whatever
        /// Select produces, which may be null.
        /// </summary>
        protected ExDataTable LoadFormDB(string ATableName)
        {
            ExDataTable lvDT = null;
            string lvCondition = "";
            IDataParameter[] lvDBParam = null;
            string lvFielldName = "*";

            DataSvc.Select(ATableName, lvFielldName, lvCondition, out lvDT, lvDBParam);
            return lvDT;
        }

        /// <summary>
        /// 数据库操作
        /// </summary>
        public byte[] Select(string ASQL, byte[] AParamData, ref byte[] ASysData)
        {
            // The parameter list arrives serialized as bytes and is rebuilt here before the
            // list-based overload runs.
            IDataParameterList lvDBParams = CDataParameterList.SetData(AParamData);
            return Select(ASQL, lvDBParams, ref ASysData);
        }

        /// <summary>
        /// 数据库操作
        /// </summary>
        public byte[] Select(string ASQL, IDataParameterList AParams, ref byte[] ASysData)
        {
            // Stays null on error or when DataSvc is missing; the caller learns of errors through
            // ASysData.
            byte[] lvRetData = null;
            IErrorMsg lvSysErr = GetErrorObj(ref m_ErrorObj);
            // The error object and system data are set up before the try, so the finally block can
            // always pack them back into ASysData.
            BeginTransactSystemData(ASysData);
            try
            {
                if (DataSvc != null)
                {
                    // The using block disposes DataSvc once the query finishes.
                    using (DataSvc)
                    {
                        ExDataTable lvData = Select(ASQL, AParams);
                        if (lvData != null)
                        {
                            // The result goes back serialized through Vdata rather than as a table
                            // object.
                            lvRetData = lvData.Vdata;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; ErrorTransact records it in the error object,
                // which EndTransactSystemData then packs into ASysData.
                ErrorTransact(ex, ref lvSysErr);
            }
            finally
            {
                ASysData = EndTransactSystemData(lvSysErr);
            }
            return lvRetData;
        }

        /// <summary>
        /// Rewrites named markers in ASQL to positional ones and runs the query; returns null when
        /// DataSvc is missing.
        /// </summary>
        protected ExDataTable Select(string ASQL, IDataParameterList AParams)
        {
            ExDataTable lvResult = null;
            if (DataSvc != null)
            {
                IDataParameter[] lvDBParams = PreTransactSQL(ref ASQL, AParams);
                long lvRes = DataSvc.GetDataTable(ASQL, ref lvResult, lvDBParams);
            }
            return lvResult;
        }

        /// <summary>
        /// Turns ':name' markers in ASQL into OLE DB positional '?' markers and returns the
        /// parameters in marker order, as positional binding requires. Each marker is looked up in
        /// AParams by name, and a missing one raises an exception. Example: 'where a = :id and b =
        /// :name' becomes 'where a =  ? and b =  ? ' with parameters [id, name]. A name used twice
        /// gives two markers and two parameters with the same value.
        /// </summary>
        private IDataParameter[] PreTransactSQL(ref string ASQL, IDataParameterList AParams)
        {
            List<IDataParameter> lvRetParams = new List<IDataParameter>();
            string[] lvConditionKeys = ParseSQLString(ASQL);
            if (lvConditionKeys != null && lvConditionKeys.Length > 0)
            {
                string lvParamName;
                IExDataParameter lvTemp;
                IDataParameter lvPararmeter;
                foreach (string lvKey in lvConditionKeys)
                {
                    // A match can carry a leading colon and trailing whitespace; for example ':id
                    // ' becomes 'id' for the lookup.
                    lvParamName = lvKey.Trim(new char[] { ':' });
                    lvTemp = AParams.Find(lvParamName.Trim());
                    if (lvTemp != null)
                    {
                        lvPararmeter = new OleDbParameter();
                        // For Access, date and time values are passed as strings; other databases
                        // get the converted DbType.
                        if (CCommonOperation.SameText(lvTemp.DbTypeName, DbType.DateTime.ToString()) ||
                            CCommonOperation.SameText(lvTemp.DbTypeName, DbType.Date.ToString()) ||
                            CCommonOperation.SameText(lvTemp.DbTypeName, DbType.Time.ToString()))
                        {
                            if (DataSvc.CurrDataBase == EDatabaseName.Access)
                                lvPararmeter.DbType = DbType.String;
                            else
                                lvPararmeter.DbType = CCommonOperation.ConvertDBType(lvTemp.DbTypeName);
                        }
                        else
                            lvPararmeter.DbType = CCommonOperation.ConvertDBType(lvTemp.DbTypeName);
                        lvPararmeter.ParameterName = lvTemp.ParameterName;
                        lvPararmeter.Value = lvTemp.Value;
                        lvRetParams.Add(lvPararmeter);
                        // Replaces only the first remaining occurrence of this marker, so repeated
                        // markers are used up one per pass, in order. The (?!\w) lookahead stops
                        // ':id' from matching inside ':idx'.
                        ASQL = new Regex(Regex.Escape(lvKey.TrimEnd()) + @"(?!\w)\s*").Replace(ASQL, " ? ", 1);
                    }
                    else
                        ErrorManager.RaiseException(GetLocalString("SQL语句语法错误"));
                }
            }
            return lvRetParams.ToArray();
        }

        /// <summary>
        /// Builds an OLE DB parameter from an extended parameter's name, converted type and value;
        /// unlike PreTransactSQL it has no Access date-as-string case.
        /// </summary>
        protected IDataParameter ConvertDBParameter(IExDataParameter AParam)
        {
            IDataParameter lvPararmeter = new OleDbParameter();
            lvPararmeter.ParameterName = AParam.ParameterName;
            lvPararmeter.DbType = CCommonOperation.ConvertDBType(AParam.DbTypeName);
            lvPararmeter.Value = AParam.Value;
            return lvPararmeter;
        }

        /// <summary>
        /// Returns each ':word' marker in order of appearance, with any trailing whitespace the
        /// pattern captured.
        /// </summary>
        private string[] ParseSQLString(string ASQL)
        {
            List<string> lvRetKeys = new List<string>();
            string pattern = @"(:\w+)\s*";
            MatchCollection lvMatches = Regex.Matches(ASQL, pattern);
            foreach (Match math in lvMatches)
                lvRetKeys.Add(math.ToString());
            return lvRetKeys.ToArray();
        }

        //----------------------------多主键相关接口
        protected bool IsExistsKey(string ATableName, IDataParameterList AParamList)
        {
            // Returns true when at least one row of ATableName matches every key column in
            // AParamList by equality. Example: keys m_a and m_b build 'select count(1) as m_count
            // from T  where  m_a = ? and m_b = ?' with parameters in list order. An empty list
            // counts the whole table.
            bool lvRet = false;
            StringBuilder lvSql = new StringBuilder(string.Format("select count(1) as m_count from {0} ", ATableName));
            List<IDataParameter> lvList = new List<IDataParameter>();
            if (AParamList.Count > 0)
            {
                int lvCount = 0;
                string lvKey;
                IDataParameter lvParam;
                foreach (IExDataParameter lvPR in AParamList)
                {
                    lvKey = lvPR.ParameterName;
                    if (lvCount == 0)
                        lvSql.Append(string.Format(" where  {0} = ?", lvKey));
                    else
                        lvSql.Append(string.Format(" and {0} = ?", lvKey));
                    lvCount++;
                    lvParam = new OleDbParameter();
                    if (CCommonOperation.SameText(lvPR.DbTypeName, DbType.DateTime.ToString()) ||
                        CCommonOperation.SameText(lvPR.DbTypeName, DbType.Date.ToString()) ||
                        CCommonOperation.SameText(lvPR.DbTypeName, DbType.Time.ToString()))
                    {
                        // Same Access rule as PreTransactSQL: date and time keys are bound as
                        // strings.
                        if (DataSvc.CurrDataBase == EDatabaseName.Access)
                            lvParam.DbType = DbType.String;
                        else
                            lvParam.DbType = CCommonOperation.ConvertDBType(lvPR.DbTypeName);
                    }
                    else
                        lvParam.DbType = CCommonOperation.ConvertDBType(lvPR.DbTypeName);
                    lvParam.ParameterName = lvPR.ParameterName;
                    lvParam.Value = lvPR.Value;
                    lvList.Add(lvParam);
                }
            }
            DataTable lvValue = null;
            lvRet = (DataSvc.GetDataTable(lvSql.ToString(), ref lvValue, lvList.ToArray()) > 0);
            // A query result that is not positive gives false; otherwise the count decides.
            if (lvRet && lvValue.Rows.Count > 0)
            {
                DataRow lvRow = lvValue.Rows[0];
                lvRet = (ExConvert.ToInt32(lvRow["m_count"]) > 0);
            }

            return lvRet;
        }
        #endregion
    }
}
