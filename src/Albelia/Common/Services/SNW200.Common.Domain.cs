/*
 * Two service classes read and write right-object records and application-definition records
 * through the DataSvc data-access object inherited from CBaseDBManager. Each public entry point
 * follows the same steps: it opens a system-data scope with BeginTransactSystemData, sends any
 * exception to ErrorTransact, and returns the final error state through ASysData in a finally
 * block. Query results leave as byte arrays through Vdata. Saving goes through
 * CBatchCommitManager.BatchSaveEntry, which receives the master object and one child manager,
 * while the master's BatchAddToDB, BatchRemoveFormDB, BatchSaveToDB and GetChildBatchCommit
 * members implement IBatchCommitMaster. InitService must run before any query, because it passes
 * the same user, config and data access to the nested managers.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;
using quaveTia.Common.Interfaces;
using System.Collections.Generic;

namespace Albelia.Common.Services
{
    /// <summary>
    /// Manages right objects, each joined to its detail rows through RightObjectCode. The query
    /// helpers return a dataset whose first table is named TRightObjectTable.TableName. When the
    /// detail query returns a table, a second table named TRightListTable.TableName is added.
    /// </summary>
    public class CRightObjectDBManager : CBaseDBManager, IRightObjectQueryService, IRightObjectManagerService, IBatchCommitMaster
    {
        #region fields
        /// <summary>
        /// Receives the same InitService arguments as this manager, but no method below calls it.
        /// </summary>
        private CRoleRightRelationDBManager m_RoleRightObjRelManager;
        /// <summary>
        /// Runs batch saves for this master; InitService gives it the data access.
        /// </summary>
        private CBatchCommitManager m_BatchCommitManager;
        /// <summary>
        /// The single child in batch commits; the same instance is passed to BatchSaveEntry and
        /// returned by GetChildBatchCommit.
        /// </summary>
        private CRightDBManager m_RightManager;
        #endregion

        #region ctors and dispose
        /// <summary>
        /// Creates the nested managers only. They have no user, config or data access until
        /// InitService runs.
        /// </summary>
        public CRightObjectDBManager()
            : base()
        {
            this.m_BatchCommitManager = new CBatchCommitManager();
            this.m_RightManager = new CRightDBManager();
            this.m_RoleRightObjRelManager = new CRoleRightRelationDBManager();
        }
        /// <summary>
        /// Calls base first so this object's DataSvc is set, then passes the identical arguments to
        /// each nested manager so all of them share one data-access object.
        /// </summary>
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            this.m_RightManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            this.m_RoleRightObjRelManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);
            this.m_BatchCommitManager.Init(ADataSvc);
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Reads every right object (empty where clause, all fields). Returns null when Select
        /// reports zero rows, so callers must check for null. In that case the detail query is
        /// never run.
        /// </summary>
        internal ExDataSet _QueryAllRightObject()
        {
            ExDataSet ADataSet = null;
            string AWhere = "";
            IDataParameter[] ADBParameter = null;
            string AFieldsList = "*";
            ExDataTable ADataTable = null;
            if (DataSvc.Select(TRightObjectTable.TableName, AFieldsList, AWhere, out ADataTable, ADBParameter) > 0)
            {
                ADataTable.TableName = TRightObjectTable.TableName;
                ADataSet = new ExDataSet();
                ADataSet.Tables.Add(ADataTable);
                // The detail table is fetched in a separate query and added only if it is not
                // null. An empty detail table is still added.
                ExDataTable DetailTable = this._QueryAllRightDetail();
                if (DetailTable != null)
                {
                    DetailTable.TableName = TRightListTable.TableName;
                    ADataSet.Tables.Add(DetailTable);
                }
            }
            return ADataSet;
        }
        /// <summary>
        /// Ignores Select's row count and returns whatever table the out parameter holds, which may
        /// be null or empty.
        /// </summary>
        private ExDataTable _QueryAllRightDetail()
        {
            ExDataTable ADataTable = null;
            string AWhere = "";
            IDataParameter[] ADBParameter = null;
            string AFieldsList = "*";
            DataSvc.Select(TRightListTable.TableName, AFieldsList, AWhere, out ADataTable, ADBParameter);
            return ADataTable;
        }
        /// <summary>
        /// Filters right objects on an exact AppID match through a single positional "?" parameter.
        /// For example, AppID "A1" gives "(AppID column = ?)" with parameter value "A1". Zero
        /// matches return null without a detail lookup.
        /// </summary>
        internal ExDataSet _QueryRightObjectByApp(string AppID)
        {
            ExDataSet ADataSet = null;
            string AWhere = string.Empty;
            AWhere = string.Format("({0} = ?)", TRightObjectTable.AppID);
            IDataParameter[] ADBParameter = null;
            DataSvc.CreateDBParameters(1, out ADBParameter);
            ADBParameter[0].Value = AppID;
            string AFieldsList = "*";
            ExDataTable ADataTable = null;
            if (DataSvc.Select(TRightObjectTable.TableName, AFieldsList, AWhere, out ADataTable, ADBParameter) > 0)
            {
                ADataTable.TableName = TRightObjectTable.TableName;
                ADataSet = new ExDataSet();
                ADataSet.Tables.Add(ADataTable);
                ExDataTable DetailTable = this._QueryRightDetailByApp(AppID);
                if (DetailTable != null)
                {
                    DetailTable.TableName = TRightListTable.TableName;
                    ADataSet.Tables.Add(DetailTable);
                }
            }
            return ADataSet;
        }
        /// <summary>
        /// Joins right objects to their detail rows on RightObjectCode. It keeps rows whose object
        /// has the given AppID or has a null or empty AppID. The detail table can therefore also
        /// hold rows for app-less objects, which _QueryRightObjectByApp does not return in its
        /// object table.
        /// </summary>
        private ExDataTable _QueryRightDetailByApp(string AppID)
        {
            ExDataTable ADataTable = null;
            string ASQL = @"select t2.* from {0}  as t1 
                                                  inner join {1} as t2 
                                                     on t1.{2} = t2.{3}
                                                     where (t1.{4} = ?) or (t1.{5} is null or t1.{6} = '')";
            // Placeholders {4}, {5} and {6} all receive the AppID column. The SQL has only one
            // "?", so only one parameter is created.
            string ASQLString = string.Format(ASQL,
                TRightObjectTable.TableName, TRightListTable.TableName, TRightObjectTable.RightObjectCode,
                TRightListTable.RightObjectCode, TRightObjectTable.AppID, TRightObjectTable.AppID, TRightObjectTable.AppID);
            IDataParameter[] ADBParameter = null;
            this.DataSvc.CreateDBParameters(1, out ADBParameter);
            ADBParameter[0].Value = AppID;
            // GetDataTable fills the table through the ref argument; its return value is not
            // checked.
            this.DataSvc.GetDataTable(ASQLString, ref ADataTable, ADBParameter);
            return ADataTable;
        }
        /// <summary>
        /// Selects right objects for one platform type. A null or empty AppID selects objects with
        /// no app; otherwise only that app's objects are selected. Example: (3, "") gives one
        /// parameter, 3; (3, "X") gives two parameters, 3 and "X", in placeholder order.
        /// </summary>
        private ExDataSet _QueryRightObjectForEditor(int APlatformTypeID, string AppID)
        {
            ExDataSet ADataSet = null;
            string AWhere = string.Empty;
            IDataParameter[] ADBParameter = null;
            if (string.IsNullOrEmpty(AppID))
            {
                AWhere = string.Format("({0} = ?) and ({1} is null or {2} = '')", TRightObjectTable.PlatformType, TRightObjectTable.AppID, TRightObjectTable.AppID);
                this.DataSvc.CreateDBParameters(1, out ADBParameter);
                ADBParameter[0].Value = APlatformTypeID;
            }
            else
            {
                // Parameter order must follow the "?" order in the where clause: platform type
                // first, then AppID.
                AWhere = string.Format("({0} = ?) and ({1} = ?)", TRightObjectTable.PlatformType, TRightObjectTable.AppID);
                this.DataSvc.CreateDBParameters(2, out ADBParameter);
                ADBParameter[0].Value = APlatformTypeID;
                ADBParameter[1].Value = AppID;
            }

            string AFieldsList = "*";
            ExDataTable ADataTable = null;
            bool AResult = DataSvc.Select(TRightObjectTable.TableName, AFieldsList, AWhere, out ADataTable, ADBParameter) > 0;
            if (AResult)
            {
                if (ADataTable != null)
                {
                    ADataTable.TableName = TRightObjectTable.TableName;
                    ADataSet = new ExDataSet();
                    ADataSet.Tables.Add(ADataTable);
                    // Details are filtered again by platform type and app inside the join. They
                    // are not limited to the codes just read.
                    ExDataTable DetailTable = this._QueryRightDetailForEditor(APlatformTypeID, AppID);
                    if (DetailTable != null)
                    {
                        DetailTable.TableName = TRightListTable.TableName;
                        ADataSet.Tables.Add(DetailTable);
                    }
                }
            }
            return ADataSet;
        }
        /// <summary>
        /// Details for the editor: rows whose object matches the platform type and either has the
        /// given AppID or has no app. This query always uses two parameters, even when AppID is
        /// null or empty; in that case the "is null or = ''" branch still returns the app-less
        /// rows.
        /// </summary>
        private ExDataTable _QueryRightDetailForEditor(int APlatformTypeID, string AppID)
        {
            ExDataTable ADataTable = null;
            string ASQL = @"select t2.* from {0}  as t1 
                                                  inner join {1} as t2 
                                                     on t1.{2} = t2.{3}
                                                     where ({4} = ?) and (({5} = ?) or ({6} is null or {7} = ''))";
            string ASQLString = string.Format(ASQL,
                TRightObjectTable.TableName, TRightListTable.TableName, TRightObjectTable.RightObjectCode,
                TRightListTable.RightObjectCode, TRightObjectTable.PlatformType, TRightObjectTable.AppID,
                TRightObjectTable.AppID, TRightObjectTable.AppID);
            IDataParameter[] ADBParameter = null;
            this.DataSvc.CreateDBParameters(2, out ADBParameter);
            ADBParameter[0].Value = APlatformTypeID;
            ADBParameter[1].Value = AppID;
            this.DataSvc.GetDataTable(ASQLString, ref ADataTable, ADBParameter);
            return ADataTable;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns every right object with its details as bytes, or null when there are no rows or
        /// an error occurs. Errors are not thrown to the caller; they come back in the ASysData
        /// replaced in finally.
        /// </summary>
        public byte[] Load(ref byte[] ASysData)
        {
            byte[] AData = null;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // The using block disposes the shared DataSvc when the query ends, including when
                // it throws.
                using (IDataAccess ADataSvc = this.DataSvc)
                {
                    ExDataSet ADataSet = this._QueryAllRightObject();
                    if (ADataSet != null)
                    {
                        AData = ADataSet.Vdata;
                    }
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return AData;
        }
        /// <summary>
        /// Same wrapper as Load around the editor query. This method has no using block, so DataSvc
        /// is not disposed here.
        /// </summary>
        public byte[] QueryRightObject(int APlatformTypeID, string AppID, ref byte[] ASysData)
        {
            byte[] AData = null;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                ExDataSet ADataSet = this._QueryRightObjectForEditor(APlatformTypeID, AppID);
                if (ADataSet != null)
                {
                    AData = ADataSet.Vdata;
                }
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return AData;
        }
        /// <summary>
        /// Returns true as soon as BatchSaveEntry returns without throwing. AErrorObj.IsOK is not
        /// checked, so errors recorded without an exception still give true. The error state
        /// travels back only in ASysData.
        /// </summary>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool AResult = false;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                this.BatchSaveEntry(ref AData, ref AErrorObj);
                AResult = true;
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return AResult;
        }
        /// <summary>
        /// Inserts every row of ATable, without filtering by row state. Each row gets a new
        /// sequence number written into RightObjectCode. NewIDTable must already exist with
        /// m_OldRID, m_NewRID and m_ID columns, because this method only adds rows to it. An empty
        /// table returns false.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
        {
            bool AResult = false;
            IDataParameter[] ADBParameter;
            long AID;
            string ASequence;
            DataRow ADataRow;
            foreach (DataRow row in ATable.Rows)
            {
                ADBParameter = null;
                AID = 0;
                // MakeSequence returns a string. If it is empty, not numeric, or "0", AID stays 0
                // and the whole batch stops with false. For example, "1024" gives AID 1024, and ""
                // stops the batch.
                ASequence = DataSvc.MakeSequence(UserSequenceDefine.RightObjectID, "", 0, DBFieldDataType.AUTOINC);
                long.TryParse(ASequence, out AID);
                if (AID == 0)
                {
                    AResult = false;
                    break;
                }
                row[TRightObjectTable.RightObjectCode] = AID;
                ADBParameter = DataSvc.GetInsertFields(TRightObjectTable.TableName, row);
                // If GetInsertFields yields no fields, the row is skipped silently: no insert, no
                // ID mapping, and AResult keeps its previous value.
                if (ADBParameter.Length > 0)
                {
                    AResult = DataSvc.Insert(TRightObjectTable.TableName, ADBParameter) > 0;
                    if (!AResult)
                        break;
                    ADataRow = NewIDTable.NewRow();
                    ADataRow["m_OldRID"] = row[TRightObjectTable.RID];
                    // The identity is read right after the insert, in local scope, so it belongs
                    // to the row just inserted. It is paired with the client-side RID so the
                    // caller can remap references.
                    ADataRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TRightObjectTable.TableName, Identity_Scope.lcLocal);
                    ADataRow["m_ID"] = AID;
                    NewIDTable.Rows.Add(ADataRow);
                }
            }
            return AResult;
        }
        /// <summary>
        /// Deletes each row by its RID. The first delete that affects zero rows stops the loop and
        /// returns false; an empty table also returns false. One parameter array is reused, with
        /// only its value changing per row.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool AResult = false;
            string AWhere = string.Format("{0} = ?", TRightObjectTable.RID);
            IDataParameter[] ADBParameter = null;
            DataSvc.CreateDBParameters(1, out ADBParameter);
            long ARID;
            foreach (DataRow row in ATable.Rows)
            {
                // The Original version is read because a row in the Deleted state has no Current
                // values, and reading them would throw in ADO.NET.
                ARID = ExConvert.ToInt64(row[TRightObjectTable.RID, DataRowVersion.Original]);
                ADBParameter[0].Value = ARID;
                AResult = DataSvc.Delete(TRightObjectTable.TableName, AWhere, ADBParameter) > 0;
                if (!AResult)
                    break;
            }
            return AResult;
        }
        /// <summary>
        /// Updates only the changed fields of each row, keyed by RID. ATable must actually be an
        /// ExDataTable, or the cast throws. Rows with no changed fields are skipped, so the result
        /// reflects the last update done. Example: if row A has changes and row B has none, the
        /// result is true; if only row B is present, the result is false.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool AResult = false;
            string AWhere = string.Format("{0} = ?", TRightObjectTable.RID);
            IDataParameter[] ADBParameter = null;
            DataSvc.CreateDBParameters(1, out ADBParameter);
            long ARID;
            IDataParameter[] AModifiedField = null;
            foreach (DataRow row in ATable.Rows)
            {
                ARID = ExConvert.ToInt64(row[TRightObjectTable.RID]);
                ADBParameter[0].Value = ARID;
                AModifiedField = ((ExDataTable)ATable).GetModifiedField(row, ARID);
                if (AModifiedField.Length > 0)
                {
                    AResult = DataSvc.Update(TRightObjectTable.TableName, AWhere, AModifiedField, ADBParameter) > 0;
                    if (!AResult)
                        break;
                }
            }
            return AResult;
        }
        /// <summary>
        /// Hands the batch to the commit manager with this object as master and m_RightManager as
        /// the only child, then disposes DataSvc.
        /// </summary>
        public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            using (DataSvc)
            {
                m_BatchCommitManager.BatchSaveEntry(this, m_RightManager, ref AData, ref  AErrorObj);
            }
        }
        /// <summary>
        /// Returns a new list holding only the rights manager, the same instance used in
        /// BatchSaveEntry.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            List<IBatchCommitChild> ALst = new List<IBatchCommitChild>();
            ALst.Add(this.m_RightManager);
            return ALst;
        }
        #endregion

        #region IService Members
        /// <summary>
        /// Explicit IService member that forwards to the inherited Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return this.Nothing();
        }
        #endregion
    }
    /// <summary>
    /// 系统定义管理业务逻辑控制器。
    /// </summary>
    public class CAppDefineDBManager : CBaseDBManager, IAppLicensesService, IAppDefineManagerService, IAppDefineQueryService, IBatchCommitMaster
    {
        #region fields
        #region variables
        /// <summary>
        /// Child in batch commits. Its definitions are also removed before their parent app in
        /// BatchRemoveFormDB.
        /// </summary>
        private CAppModuleDefineDBManager m_ModuleManager = null;
        /// <summary>
        /// Runs batch saves. BatchSaveEntry re-initialises it with the current DataSvc on every
        /// save.
        /// </summary>
        private CBatchCommitManager m_BatchCommitManager = null;
        #endregion
        #endregion

        #region ctors and dispose
        /// <summary>
        /// Creates the nested managers; InitService must run before they can reach the database.
        /// </summary>
        public CAppDefineDBManager()
        {
            this.m_ModuleManager = new CAppModuleDefineDBManager();
            this.m_BatchCommitManager = new CBatchCommitManager();
        }
        /// <summary>
        /// Calls base first, then gives the module manager and the batch manager the same data
        /// access.
        /// </summary>
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            this.m_ModuleManager.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            this.m_BatchCommitManager.Init(ADataAccess);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Reads all application definitions ordered by AppID ascending and returns the serialized
        /// table. Returns null when no rows come back. Errors are recorded into AErrorObj by this
        /// GetDataTable overload.
        /// </summary>
        private byte[] LoadAppDefine(ref IErrorMsg AErrorObj)
        {
            byte[] AData = null;
            string ASQLString = string.Format("select * from {0} order by {1} asc", TAppDefineTable.TableName, TAppDefineTable.AppID);
            IDataParameter[] ADBParameter = null;
            ExDataTable ADataTable = null;
            if (DataSvc.GetDataTable(ASQLString, ref ADataTable, ref AErrorObj, ADBParameter) > 0)
            {
                AData = ADataTable.Vdata;
            }
            return AData;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Unlike BatchSave in CRightObjectDBManager, the result comes from AErrorObj.IsOK. Errors
        /// that BatchSaveEntry records without throwing therefore still give false.
        /// </summary>
        public bool SaveAppDefine(ref byte[] AVdata, ref byte[] ASysData)
        {
            bool AResult = false;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                this.BatchSaveEntry(ref AVdata, ref AErrorObj);
                AResult = AErrorObj.IsOK;
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return AResult;
        }
        /// <summary>
        /// 加载系统定义。
        /// </summary>
        /// <param name="ASysData">ASysData</param>
        /// <returns>byte[]</returns>
        public byte[] Load(ref byte[] ASysData)
        {
            byte[] AData = null;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // DataSvc is disposed once LoadAppDefine returns or throws.
                using (IDataAccess ADataSvc = this.DataSvc)
                {
                    AData = LoadAppDefine(ref AErrorObj);
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return AData;
        }
        /// <summary>
        /// Re-initialises the module manager with this manager's current DataSvc before every
        /// select. Transaction and error handling are left to the module manager's Select.
        /// </summary>
        public byte[] QueryModuleList(string AAppDefineID, ref byte[] ASysData)
        {
            m_ModuleManager.InitService(this.DataSvc);
            return this.m_ModuleManager.Select(AAppDefineID, ref ASysData);
        }

        /// <summary>
        /// Both nested managers are re-initialised with the current DataSvc before each batch, so
        /// they use the same connection that the using block disposes afterwards.
        /// </summary>
        public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            using (this.DataSvc)
            {
                this.m_BatchCommitManager.Init(this.DataSvc);
                this.m_ModuleManager.InitService(this.DataSvc);
                m_BatchCommitManager.BatchSaveEntry(this, this.m_ModuleManager, ref AData, ref  AErrorObj);
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// ANewIDTable is always replaced with a fresh schema, whatever the caller passed in. Only
        /// rows in the Added state are inserted; GetChanges returns a copy, so ATable is not
        /// modified. A null table or one with no added rows returns false with an empty ID table.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool AResult = false;
            ANewIDTable = GetNewIDSchema("NewIDFieldDefine");
            if (ATable != null)
            {
                DataTable AChanges = ATable.GetChanges(DataRowState.Added);
                if ((AChanges != null) && (AChanges.Rows.Count > 0))
                {
                    IDataParameter[] ADBParameter = null;
                    IDataParameter AParameter = null;

                    // Five parameters are reused for every row in a fixed order: AppID, NameCN,
                    // NameEN, HasModule and GroupPolicy.
                    DataSvc.CreateDBParameters(5, out ADBParameter);

                    String AID;
                    DataRow ADataRow;
                    foreach (DataRow row in AChanges.Rows)
                    {
                        try
                        {
                            //生成AppID作为主键
                            AID = Guid.NewGuid().ToString("N");
                            AParameter = ADBParameter[0];
                            AParameter.ParameterName = TAppDefineTable.AppID;
                            AParameter.DbType = DbType.String;
                            AParameter.Value = AID;

                            AParameter = ADBParameter[1];
                            SetValue(TAppDefineTable.NameCN, DbType.String, row, ref AParameter);
                            AParameter = ADBParameter[2];
                            SetValue(TAppDefineTable.NameEN, DbType.String, row, ref AParameter);
                            AParameter = ADBParameter[3];
                            SetValue(TAppDefineTable.HasModule, DbType.Boolean, row, ref AParameter);
                            AParameter = ADBParameter[4];
                            SetValue(TAppDefineTable.GroupPolicy, DbType.Binary, row, ref AParameter);

                            // A failed insert stops the loop. Rows inserted before it remain
                            // recorded in ANewIDTable.
                            AResult = DataSvc.Insert(TAppDefineTable.TableName, ADBParameter, ref AErrorObj) > 0;
                            if (!AResult)
                                break;
                            ADataRow = ANewIDTable.NewRow();
                            // Each entry links the client-side RID to the database identity and
                            // the new AppID, so the caller can remap child rows.
                            ADataRow[TPublicDefine.OldRID] = row[TAppDefineTable.RID];
                            ADataRow[TPublicDefine.NewRID] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TAppDefineTable.TableName, Identity_Scope.lcLocal);
                            ADataRow[TPublicDefine.ID] = AID;
                            ANewIDTable.Rows.Add(ADataRow);
                            // Marks the mapping row Unchanged straight after it is added.
                            ADataRow.AcceptChanges();
                        }
                        catch (Exception E)
                        {
                            // Any exception is recorded, makes the result false, and ends the
                            // loop.
                            this.ErrorTransact(E, ref AErrorObj);
                            AResult = false;
                            break;
                        }
                    }
                }
            }
            return AResult;
        }
        /// <summary>
        /// For each deleted row, the module definitions under the row's original AppID are removed
        /// first, then the app row itself by its original RID. The loop stops as soon as either
        /// step fails. An empty table returns false.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool AResult = false;
            IDataParameter[] ADBParameter = null;
            string AWhere = string.Format("({0} = ?) ", TAppDefineTable.RID);
            DataSvc.CreateDBParameters(1, out ADBParameter);
            String AID;
            long ARID;
            foreach (DataRow row in ATable.Rows)
            {
                try
                {
                    // Original versions are read because deleted rows have no Current values.
                    AID = row[TAppDefineTable.AppID, DataRowVersion.Original].ToString();
                    AResult = this.m_ModuleManager.RemoveByAppDefine(AID, ref AErrorObj);
                    if (AResult)
                    {
                        ARID = ExConvert.ToInt64(row[TAppDefineTable.RID, DataRowVersion.Original]);
                        ADBParameter[0].Value = ARID;
                        AResult = DataSvc.Delete(TAppDefineTable.TableName, AWhere, ADBParameter, ref AErrorObj) > 0;
                        if (!AResult)
                            break;
                    }
                    else
                        break;
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref AErrorObj);
                    AResult = false;
                    break;
                }
            }
            return AResult;
        }
        /// <summary>
        /// Updates only rows in the Modified state, taken from a GetChanges copy, and writes only
        /// their changed fields, keyed by RID. Rows with no changed fields are skipped. If all rows
        /// are skipped, the result stays false.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool AResult = false;
            if (ATable != null)
            {
                DataTable AChanges = ATable.GetChanges(DataRowState.Modified);
                if ((AChanges != null) && (AChanges.Rows.Count > 0))
                {
                    IDataParameter[] AModified = null;
                    IDataParameter[] AWhereParameter = null;
                    string AWhere = string.Format("{0} = ?", TAppDefineTable.RID);
                    DataSvc.CreateDBParameters(1, out AWhereParameter);
                    long ARID;
                    foreach (DataRow row in AChanges.Rows)
                    {
                        try
                        {
                            ARID = ExConvert.ToInt64(row[TAppDefineTable.RID]);
                            // GetModifiedField is called on the original ATable, cast to
                            // ExDataTable, but with a row from the AChanges copy.
                            AModified = ((ExDataTable)ATable).GetModifiedField(row, ARID);
                            if (AModified == null || AModified.Length == 0)
                            {
                                continue;
                            }
                            AWhereParameter[0].Value = ARID;
                            AResult = DataSvc.Update(TAppDefineTable.TableName, AWhere, AModified, AWhereParameter, ref AErrorObj) > 0;
                            if (!AResult)
                                break;
                        }
                        catch (Exception E)
                        {
                            this.ErrorTransact(E, ref AErrorObj);
                            AResult = false;
                            break;
                        }
                    }
                }
            }
            return AResult;
        }

        /// <summary>
        /// Returns a new list holding only the module manager, the same instance passed to
        /// BatchSaveEntry.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            List<IBatchCommitChild> ALst = new List<IBatchCommitChild>();
            ALst.Add(this.m_ModuleManager);
            return ALst;
        }
        #endregion

        #region IAppLicensesService Members

        /// <summary>
        /// Writes the AData bytes into the Attach column of the application whose AppID matches.
        /// Returns true only if at least one row was updated. An unknown AppID gives false without
        /// throwing.
        /// </summary>
        public bool SaveLicenses(string AppID, byte[] AData, ref byte[] ASysData)
        {
            bool AResult = false;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                string AWhere = string.Format("{0} = ?", TAppDefineTable.AppID);
                IDataParameter[] ADBParameter = null;
                IDataParameter[] AWhereParameter = null;
                IDataParameter AParameter = null;
                DataSvc.CreateDBParameters(1, out ADBParameter);
               
                AParameter = ADBParameter[0];
                AParameter.ParameterName = TAppDefineTable.Attach;
                AParameter.DbType = DbType.Binary;
                AParameter.Value = AData;

                // A separate parameter array holds the where-clause value, so the set values and
                // the key are passed to Update separately.
                DataSvc.CreateDBParameters(1, out AWhereParameter);
                AWhereParameter[0].Value = AppID;

                AResult = DataSvc.Update(TAppDefineTable.TableName, AWhere, ADBParameter, AWhereParameter) > 0;
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return AResult;
        }

        #endregion
        #region IService Members

        /// <summary>
        /// IAppDefineQueryService and IService both declare Nothing; each explicit implementation
        /// forwards to the same inherited method.
        /// </summary>
        int IAppDefineQueryService.Nothing()
        {
            return this.Nothing();
        }

        int IService.Nothing()
        {
            return this.Nothing();
        }

        #endregion
    }
}
