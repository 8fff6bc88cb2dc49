/*
 * Reads and writes the module definitions of an application in T_Base_ModuleDefine. Select runs a
 * query by application id between BeginTransactSystemData and EndTransactSystemData, so errors
 * come back in ASysData rather than as exceptions. For batch commits, BatchAdd, BatchRemove and
 * BatchSave initialise one shared CBatchCommitChildManager with Name and the current DataSvc, then
 * hand this object to it. BatchAddToDB, BatchRemoveFormDB and BatchSaveToDB work through the rows
 * of a table one at a time and stop at the first row that fails.
 */
using System;
using System.Data;
using System.Collections.Generic;
using quaveTia.Common;
using System.Runtime.InteropServices;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
    /// <summary>
    /// The table name is fixed, and both GetChildBatchCommit overloads return null, so this class
    /// has no child tables in a batch commit.
    /// </summary>
    public class CAppModuleDefineDBManager : CBaseDBManager, IAppModuleQueryService, IBatchCommitChild
    {
        #region 私有变量
        /// <summary>
        /// A single instance serves every batch call for the life of this object. It is initialised
        /// in InitService and again at the start of each batch entry point.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager = new CBatchCommitChildManager();
        #endregion

        public CAppModuleDefineDBManager()
        {
        }

        #region 重载
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole,
            IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Runs after the base call so the manager is keyed by Name and gets the data access
            // object the service was given.
            m_BatchCommitManager.Init(Name, ADataAccess);
        }

        #endregion

        #region 内部函数

        /// <summary>
        /// Returns null when the application has no modules or the query fails. In that case
        /// AErrorObj holds the query's error object.
        /// </summary>
        private byte[] QuerySpecifityModuleList(string AAppDefineID, ref IErrorMsg AErrorObj)
        {
            byte[] v_Result = null;
            string v_SQL = string.Format("select * from {0} where {1} = ?",
                "T_Base_ModuleDefine", "m_app_id");
            IDataParameter[] v_Params = null;
            // One parameter, matching the single "?" in the where clause.
            DataSvc.CreateDBParameters(1, out v_Params);
            v_Params[0].Value = AAppDefineID;
            ExDataTable v_Table = null;
            // Vdata is copied only when GetDataTable reports a positive count; zero rows or a
            // failed query leave the result null.
            if (DataSvc.GetDataTable(v_SQL, ref v_Table, ref AErrorObj, v_Params) > 0)
            {
                v_Result = v_Table.Vdata;
            }
            return v_Result;
        }
        #endregion

        #region IBatchCommitChild 成员

        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, 
            out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            // Stays null unless the batch manager supplies a result table.
            AResultTable = null;
            // The manager is initialised again on each batch call, so it always uses the DataSvc
            // current at that moment.
            m_BatchCommitManager.Init(Name, DataSvc);
            v_Result = m_BatchCommitManager.BatchAdd(this, AParentTable,
                AParentIDTable, out AResultTable, ref AErrorObj);
            return v_Result;
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            m_BatchCommitManager.Init(Name, DataSvc);
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            m_BatchCommitManager.Init(Name, DataSvc);
            return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
        }

        /// <summary>
        /// A null or empty ATable returns false without touching the database. For each inserted
        /// module, ANewIDTable gains a row mapping the client's m_rid to the new identity, the
        /// generated module id and the remapped app id. The result is true only if the last insert
        /// in the loop succeeded.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                IDataParameter[] v_Params = null;
                IDataParameter v_Param = null;
                // The seven parameters are created once and reused for every row. Each slot is set
                // again before each insert.
                DataSvc.CreateDBParameters(7, out v_Params);
                foreach (DataRow v_Row in ATable.Rows)
                {
                    try
                    {
                        // Replaces the client-side app id with the id the parent batch assigned to
                        // it. This remapped value is what gets inserted and recorded as
                        // m_ParentID.
                        v_Row["m_app_id"] =
                            m_BatchCommitManager.GetParentID(AParentIDTable, v_Row["m_app_id"]);
                        //处理空中文字段
                        string v_Name_CN = v_Row["m_name_cn"].ToString();
                        string v_Name_EN = v_Row["m_name_en"].ToString();
                        // If the Chinese name is empty, it takes the English name; for example,
                        // m_name_cn "" with m_name_en "Orders" is stored with both set to
                        // "Orders". A DBNull English name turns into an empty string here.
                        if (string.IsNullOrEmpty(v_Name_CN))
                        {
                            v_Row["m_name_cn"] = v_Name_EN;
                        }
                        // A fresh GUID in "N" format is used as the module id: 32 hex digits with
                        // no hyphens, for example 3f2504e04f8941d39a0c0305e82c3301.
                        string v_ModuleID = Guid.NewGuid().ToString("N");
                        // Slots 0 to 6 hold app id, module id, English name, Chinese name,
                        // summary, hascheck and isauthorize, in that order.
                        v_Param = v_Params[0];
                        SetValue("m_app_id", DbType.String, v_Row, ref v_Param);
                        v_Param = v_Params[1];
                        // The module id is set by hand because it comes from the new GUID, not
                        // from a column of the row.
                        v_Param.ParameterName = "m_module_id";
                        v_Param.DbType = DbType.String;
                        v_Param.Value = v_ModuleID;
                        v_Param = v_Params[2];
                        SetValue("m_name_en", DbType.String, v_Row, ref v_Param);
                        v_Param = v_Params[3];
                        SetValue("m_name_cn", DbType.String, v_Row, ref v_Param);
                        v_Param = v_Params[4];
                        SetValue("m_summarize", DbType.String, v_Row, ref v_Param);
                        v_Param = v_Params[5];
                        // A null flag is stored as false instead of DBNull.
                        if (Convert.IsDBNull(v_Row["m_hascheck"]))
                        {
                            v_Row["m_hascheck"] = false;
                        }
                        SetValue("m_hascheck", DbType.Boolean, v_Row, ref v_Param);
                        v_Param = v_Params[6];
                        if (Convert.IsDBNull(v_Row["m_isauthorize"]))
                        {
                            v_Row["m_isauthorize"] = false;
                        }
                        SetValue("m_isauthorize", DbType.Boolean, v_Row, ref v_Param);
                        v_Result = DataSvc.Insert("T_Base_ModuleDefine", v_Params
                            , ref AErrorObj) > 0;
                        // A failed insert stops the loop before any id mapping is added for that
                        // row, and false is returned.
                        if (!v_Result)
                            break;

                        DataRow v_NewRow = ANewIDTable.NewRow();
                        v_NewRow["m_OldRID"] = v_Row["m_rid"];
                        // The identity is read straight after this row's insert, before the next
                        // row is inserted.
                        v_NewRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, "T_Base_ModuleDefine");
                        v_NewRow["m_ID"] = v_ModuleID;
                        v_NewRow["m_ParentID"] = v_Row["m_app_id"];
                        ANewIDTable.Rows.Add(v_NewRow);
                        // Marks the mapping row as unchanged, so it does not show up as an added
                        // row in later change tracking.
                        v_NewRow.AcceptChanges();
                    }
                    catch (Exception E)
                    {
                        // Any exception from a row is written into AErrorObj, ends the loop and
                        // makes the result false.
                        ErrorTransact(E, ref AErrorObj);
                        v_Result = false;
                        break;
                    }
                }
            }

            return v_Result;
        }
        
        /// <summary>
        /// Deletes every module of the application. Returns false when none was deleted.
        /// </summary>
        public bool RemoveByAppDefine(string AppID, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            IDataParameter[] v_Params = null;
            string v_WhereSQL = string.Format("({0} = ?) ", "m_app_id");
            DataSvc.CreateDBParameters(1, out v_Params);
            v_Params[0].Value = AppID;
            v_Result = DataSvc.Delete("T_Base_ModuleDefine", v_WhereSQL,
                v_Params, ref AErrorObj) > 0;
            return v_Result;
        }

        /// <summary>
        /// An empty table returns false. The loop stops at the first row whose delete affects no
        /// record.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;
            IDataParameter[] v_Params = null;
            string v_WhereSQL = String.Format("({0} = ?) ", "m_rid");
            // The single parameter is created once and its value is replaced for each row.
            DataSvc.CreateDBParameters(1, out v_Params);
            foreach (DataRow v_Row in ATable.Rows)
            {
                try
                {
                    // Deleted rows expose only their Original version, so the RID is read from
                    // that version.
                    long v_OldRID = ExConvert.ToInt64(v_Row["m_rid", DataRowVersion.Original]);
                    v_Params[0].Value = v_OldRID;
                    // Each row's result overwrites the last one, so after a full pass the result
                    // reflects the final delete.
                    v_Result = DataSvc.Delete("T_Base_ModuleDefine", v_WhereSQL
                        , v_Params, ref AErrorObj) > 0;
                    if (!v_Result)
                        break;
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                    v_Result = false;
                    break;
                }
            }

            return v_Result;
        }

        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool v_Result = false;

            if (ATable != null)
            {
                // Only modified rows are saved. When no row was modified, GetChanges returns null
                // and the result is false.
                DataTable v_ModifiedTable = ATable.GetChanges(DataRowState.Modified);

                // An empty change set leaves the result false, the same as a null ATable.
                if (v_ModifiedTable != null && v_ModifiedTable.Rows.Count > 0)
                {
                    IDataParameter[] v_Params = null, v_ModParms = null;
                    string v_WhereSQL = string.Format("{0} = ?", "m_rid");
                    DataSvc.CreateDBParameters(1, out v_ModParms);

                    long v_OldRID = 0;
                    foreach (DataRow v_Row in v_ModifiedTable.Rows)
                    {
                        try
                        {
                            // Here the current m_rid is used, since modified rows still have a
                            // current version.
                            v_OldRID = ExConvert.ToInt64(v_Row["m_rid"]);
                            // ATable must be an ExDataTable. Any other DataTable makes this cast
                            // throw, and the exception is caught below and reported in AErrorObj.
                            v_Params = ((ExDataTable)ATable).GetModifiedField(v_Row, v_OldRID);
                            // A row with no changed fields is skipped and leaves the result
                            // unchanged.
                            if (v_Params == null || v_Params.Length == 0)
                                continue;
                            v_ModParms[0].Value = v_OldRID;

                            // Only the changed fields are written, and only to the row whose m_rid
                            // matches. If every modified row is skipped, the result stays false.
                            v_Result = DataSvc.Update("T_Base_ModuleDefine", v_WhereSQL, v_Params,
                                v_ModParms, ref AErrorObj) > 0;
                            if (!v_Result)
                                break;
                        }
                        catch (Exception E)
                        {
                            ErrorTransact(E, ref AErrorObj);
                            v_Result = false;
                            break;
                        }
                    }
                }
            }

            return v_Result;
        }
        #endregion
        #region CAppModuleDefineManager 成员
        public byte[] Select(string AAppDefineID, ref byte[] ASysData)
        {
            byte[] v_Result = null;
            IErrorMsg v_ErrorObj = GetErrorObj(ref m_ErrorObj);

            // Starts the system-data context before the try, so the finally block always closes it
            // and writes ASysData, even after an exception.
            BeginTransactSystemData(ASysData);
            try
            {
                // The data access object is disposed as soon as the query ends.
                using (DataSvc)
                {
                    v_Result = QuerySpecifityModuleList(AAppDefineID, ref v_ErrorObj);
                }
            }
            catch (Exception E)
            {
                // An exception here leaves the result null, and the error reaches the caller
                // through the ASysData built in the finally block.
                ErrorTransact(E, ref v_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(v_ErrorObj);
            }
            return v_Result;
        }
        #endregion
        #region IBatchCommitChild 成员


        public IBatchCommitChild GetChildBatchCommit(string AName)
        {
            // Modules have no child batch tables. Note that the overload below returns null, not
            // an empty list.
            return null;
        }

        #endregion

        /// <summary>
        /// Returns null as well, the same as the named overload above.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            return null;
        }

        #region IBatchCommitChild 成员


        public string Name
        {
            // This is also the name the batch manager is initialised with.
            get { return "T_Base_ModuleDefine"; }
        }

        public void SetCommitData(ExDataTable ATable)
        {
            // Hands the table to the shared batch manager together with this object.
            m_BatchCommitManager.SetCommitData(this, ATable);
        }

        #endregion

        #region IService 成员

        int IService.Nothing()
        {
            // Explicit interface member that forwards to the base class's Nothing.
            return base.Nothing();
        }

        #endregion
    }
}
