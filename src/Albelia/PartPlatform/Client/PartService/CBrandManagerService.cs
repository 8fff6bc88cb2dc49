/*
 * Lists brands, adds and saves one through the brand manager service, creates a brand's Access
 * database file and copies a brand behind a progress dialog. GetBrandInfo loads the list once and
 * caches it, from the service for web-client users, else by scanning local .dat files opened
 * through Jet. Add, Save and GetRemoteBrandList fetch the user's passport, call the service,
 * restore the passport in finally and deserialize error bytes on failure. CopyBrand stores the IDs
 * and shows the dialog; DoExecute then starts a CBrandCopyWorkThread, which m_Threads tracks until
 * OnBrandCopyCompleted.
 */
using System;
using System.Collections;
using System.Data;
using Albelia.Common.AppServices;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    public class CBrandManagerService : CBasePartServer, IAsyncExecute
    {
        private IBrandManagerService m_BrandManagerSvc;
        /// <summary>
        /// Running copy workers keyed by managed thread ID; DoExecute fills it, and
        /// OnBrandCopyCompleted and Cancel empty it.
        /// </summary>
        private readonly Hashtable m_Threads = new Hashtable();
        private readonly Hashtable m_DataSvcList = new Hashtable();
        /// <summary>
        /// Static, so every instance shares this lock when resolving and re-initialising the brand
        /// manager service.
        /// </summary>
        private static readonly object m_Obj = new object();
        private IViewNotify m_ViewNotify;
        /// <summary>
        /// Cache of the brand list. It is set on the first non-null load and returned from then on,
        /// so later changes to brand files or the server are not seen by this instance.
        /// </summary>
        private DataTable m_BrandTable;

        public CBrandManagerService() {}

        public CBrandManagerService(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// Describes a brand's Access database with the brand ID as its database name;
        /// CreateConnectionString is called last, after name, DBMS and provider are set.
        /// </summary>
        internal static CDBInfo GetBrandDBInfo(string ABrandID)
        {
            var dbInfo = new CDBInfo();
            dbInfo.DBName = ABrandID;
            dbInfo.DBMSID = EDatabaseName.msAccess;
            dbInfo.DBMSName = EDatabaseName.msAccess.ToString();
            dbInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
            dbInfo.ConnectionString = dbInfo.CreateConnectionString();
            return dbInfo;
        }

        #region 内部方法

        /// <summary>
        /// Outside BS mode the cached service is re-initialised with the data service for the
        /// current BrandID on every call, so m_BrandID must be set before calling.
        /// </summary>
        private IBrandManagerService FindBrandManagerService()
        {
            lock (m_Obj) {
                if (m_BrandManagerSvc == null) {
                    m_BrandManagerSvc = (IBrandManagerService) GetServiceObject(typeof (IBrandManagerService));
                }

                // Web clients use the service as obtained. Other apps bind it to the data service
                // for BrandID, and when that lookup returns null the service keeps its previous
                // binding.
                if (m_BrandManagerSvc != null && AppRole.AppType != EAppType.WebClient) {
                    var remoteObj = GetRemoteObjectConfig(typeof (IBrandDataService));
                    var dataObjSvc = GetDataSvc(BrandID, m_SysConfigRole, remoteObj, ref m_ErrorObj);
                    if (dataObjSvc != null) {
                        m_BrandManagerSvc.InitService(m_SysConfigRole, dataObjSvc);
                    }
                }

                return m_BrandManagerSvc;
            }
        }

        #endregion

        #region public methods.

        /// <summary>
        /// 更新本地品牌库版本.
        /// </summary>
        /// <param name="ABrandID">厂牌ID</param>
        /// <param name="AVersion">最新版本号.</param>
        /// <returns>bool</returns>
        public bool UpdateLocalBrandVersion(string ABrandID, long AVersion)
        {
            var result = false;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            // The version is written in this brand's own file, by the in-process brand data service
            // (a brand manager too) bound to it: the brand manager service is the server's.
            m_BrandID = ABrandID;
            m_DataSvc = null;

            var svc = (IBrandManagerService) GetServiceObject(typeof (IBrandDataService));

            if (svc != null) {
                var dataSvcType = typeof (IBrandDataService);
                // Sys data is fetched under the data service type and written back under the same
                // type in finally, even when the update throws. In that case the exception is
                // recorded in the error object and false is returned.
                var sysData = GetSysData(dataSvcType);
                try {
                    result = svc.UpdateLocalBrandVersion(ABrandID, AVersion, ref sysData);
                }
                catch (Exception exception) {
                    ErrorTransact(exception, ref AErrorObj);
                }
                finally {
                    TransactSysData(dataSvcType, sysData);
                }
            }

            return result;
        }

        public bool Add(string ABrandCode, string ABrandName, out string ANewBrandID) {
            // The remote user is looked up first so that its passport can be sent with the call
            // and updated afterwards.
            var userInfo = GetRemoteUser(typeof(IBrandManagerService));

            bool result = false;
            ANewBrandID = string.Empty;
            var svc = FindBrandManagerService();

            if (svc != null) {

                var BrandInfo = new ExDataTable();
                BrandInfo.Columns.Add("m_brand_id", typeof(string));
                BrandInfo.Columns.Add("m_name_en", typeof(string));
                BrandInfo.Columns.Add("m_brand_name", typeof(string));
                // This column is declared but never set, so the row carries DBNull in it.
                BrandInfo.Columns.Add("m_is_beforehandload", typeof(bool));

                DataRow r;
                r = BrandInfo.NewRow();
                // A fresh GUID is generated here and returned through ANewBrandID even if the
                // server rejects the add.
                ANewBrandID = Guid.NewGuid().ToString();
                r["m_brand_id"] = ANewBrandID;
                r["m_name_en"] = ABrandCode;
                r["m_brand_name"] = ABrandName;
                BrandInfo.Rows.Add(r);
                // AcceptChanges marks the single row Unchanged before the table is turned into the
                // byte form sent as Param.
                BrandInfo.AcceptChanges();
                var Param = BrandInfo.Vdata;
                var ErrorObj = new byte[] { };

                var passportData = GetPassport(userInfo);
                try {
                    // Only the passport is guarded by finally; an exception from Add reaches the
                    // caller after the passport is restored.
                    result = svc.Add(ref passportData, Param, out ErrorObj);
                }
                finally {
                    SetPassport(userInfo, passportData);
                }

                // The error bytes are deserialized only on failure and are ignored on success.
                if (!result) {
                    var errObj = CCommonOperation.DeserializeErrorObj(ErrorObj);
                    ErrorTransact(errObj);
                }
            }

            return result;
        }

        public bool Save(IBrand ABrand) {
            var userInfo = GetRemoteUser(typeof(IBrandManagerService));

            bool result = false;
            var svc = FindBrandManagerService();

            if (svc != null) {

                // Same single-row shape as Add, plus product-type, display, test and order
                // columns, all filled from ABrand.
                var BrandInfo = new ExDataTable();
                BrandInfo.Columns.Add("m_brand_id", typeof(string));
                BrandInfo.Columns.Add("m_name_en", typeof(string));
                BrandInfo.Columns.Add("m_brand_name", typeof(string));
                BrandInfo.Columns.Add("m_brand_product_type", typeof(string));
                BrandInfo.Columns.Add("m_is_display", typeof(bool));
                BrandInfo.Columns.Add("m_is_test", typeof(bool));
                BrandInfo.Columns.Add("m_is_beforehandload", typeof(bool));
                BrandInfo.Columns.Add("m_order", typeof(int));
                DataRow r;
                r = BrandInfo.NewRow();
                r["m_brand_id"] = ABrand.BrandID;
                r["m_name_en"] = ABrand.Code;
                r["m_brand_name"] = ABrand.Name;
                r["m_brand_product_type"] = ABrand.BrandProductType;
                r["m_is_display"] = ABrand.IsDisplay;
                r["m_is_test"] = ABrand.IsTest;
                r["m_is_beforehandload"] = ABrand.IsBeforehandLoad;
                r["m_order"] = ABrand.Order;
                BrandInfo.Rows.Add(r);
                BrandInfo.AcceptChanges();
                var Param = BrandInfo.Vdata;
                var ErrorObj = new byte[] { };

                var passportData = GetPassport(userInfo);
                try {
                    result = svc.Save(ref passportData, Param, out ErrorObj);
                }
                finally {
                    SetPassport(userInfo, passportData);
                }

                if (!result) {
                    var errObj = CCommonOperation.DeserializeErrorObj(ErrorObj);
                    ErrorTransact(errObj);
                }
            }

            return result;
        }

        /// <summary>
        /// 获取用户登录的品牌信息.
        /// </summary>
        /// <param name="AErrorObj">IErrorMsg</param>
        /// <returns>DataTable</returns>
        public DataTable GetBrandInfo(ref IErrorMsg AErrorObj)
        {
            try {
                if (m_BrandTable == null) {
                    // The app type comes from the local user record for this app, not from AppRole
                    // as in FindBrandManagerService.
                    IUserInfo userInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                    var appType = userInfo.AppType;
                    if (appType == EAppType.WebClient) {
                        m_BrandTable = GetRemoteBrandList(ref AErrorObj);
                    }
                    else {
                        m_BrandTable = GetLocalBrandList(ref AErrorObj);
                    }
                }
            }
            catch (Exception exception) {
                // Any exception leaves m_BrandTable as it was, so a first failure leaves it null
                // and the list is reloaded on the next call.
                ErrorTransact(exception, ref AErrorObj);
            }
            return m_BrandTable;
        }

        /// <summary>
        /// 根据品牌ID获取品牌信息
        /// </summary>
        /// <param name="ABrandID">厂牌ID</param>
        /// <returns>DataRow</returns>
        public DataRow FindBrand(string ABrandID)
        {
            DataRow result = null;
            // Example: ABrandID abc gives the filter m_brand_id = 'abc'. The first matching row is
            // returned, or null when none matches or no list could be loaded.
            var filter = string.Format("{0} = '{1}'","m_brand_id", ABrandID);
            // Loads the cache if needed; errors go into the shared m_ErrorObj rather than back to
            // the caller.
            GetBrandInfo(ref m_ErrorObj);
            if (m_BrandTable != null) {
                var drs = m_BrandTable.Select(filter);
                if (drs.Length > 0) {
                    result = drs[0];
                }
            }
            return result;
        }

        /// <summary>
        /// 获取本地用户的品牌信息
        /// </summary>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private DataTable GetLocalBrandList(ref IErrorMsg AErrorObj)
        {
            DataTable dt = null;
            var hasLog = false;

            new DranoMexPathConfigHelper();
            // An empty ID yields the brand directory itself, where each brand database is a .dat
            // file.
            var brandPath = GetBrandPath("");

            if (System.IO.Directory.Exists(brandPath)) {
                var brandFiles = System.IO.Directory.GetFiles(brandPath, string.Format("*.{0}", "dat"));
                DataTable dataTable = null;
                foreach (var fp in brandFiles) {
                    var fileName = System.IO.Path.GetFileName(fp);
                    // temp.dat and CustomerBrand (in any case) are skipped, so they never appear
                    // in the list.
                    if (CCommonOperation.SameText(fileName, "temp.dat")) {
                        continue;
                    }

                    string dbName = System.IO.Path.GetFileNameWithoutExtension(fp);
                    if (dbName.Equals("CustomerBrand", StringComparison.OrdinalIgnoreCase)) {
                        continue;
                    }

                    string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source= " + fp + ";Persist Security Info=True";
                    // Each file is opened as an Access database through the Jet provider, with
                    // logging off.
                    IDataAccess dataSvc = new AccessDataAccess(m_SysConfigRole.AppName, "", connStr, EDatabaseName.msAccess,hasLog, ref AErrorObj, m_HelperContainer);
                    dataSvc.StartService(ref AErrorObj);
                    ErrorTransact(AErrorObj);
                    // A file that fails to start, or whose error object is not OK, is skipped and
                    // the scan moves on to the next file.
                    if (dataSvc.Activated && AErrorObj.IsOK) {
                        dataTable = GetBrandList(dataSvc, ref AErrorObj);

                        if (dataTable != null) {
                            if (AErrorObj.IsOK && dataTable.Rows.Count > 0) {
                                // The first row's brand ID becomes the service's catalog, and the
                                // stopped service is registered with the app's data service
                                // manager.
                                var brandID = dataTable.Rows[0]["m_brand_id"].ToString();
                                dataSvc.Catalog = brandID;
                                dataSvc.HasLog = false;
                                dataSvc.ConnectionString = connStr;
                                dataSvc.StopService(ref AErrorObj);
                                m_SysConfigRole.AppRole.DataSvcManager.Add(dataSvc, ref AErrorObj);

                                // The first usable file's whole table becomes the result. Columns
                                // it lacks are added, and its existing rows get DBNull in them,
                                // not the defaults used below.
                                if (dt == null) {
                                    dt = dataTable;
                                    if (!dt.Columns.Contains("m_is_display")) {
                                        dt.Columns.Add("m_is_display",typeof(bool));
                                    }
                                    if (!dt.Columns.Contains("m_is_test")) {
                                        dt.Columns.Add("m_is_test", typeof(bool));
                                    }
                                    if (!dt.Columns.Contains("m_is_beforehandload")) {
                                        dt.Columns.Add("m_is_beforehandload", typeof(bool));
                                    }
                                    if (!dt.Columns.Contains("m_brand_product_type")) {
                                        dt.Columns.Add("m_brand_product_type", typeof(string));
                                    }
                                    if (!dt.Columns.Contains("m_order")) {
                                        dt.Columns.Add("m_order", typeof(int));
                                    }
                                    
                                }
                                else {
                                    // Later files contribute only their first row. Missing flag
                                    // columns default to false, product type to an empty string
                                    // and order to 0; for example, a file without m_order adds a
                                    // row with m_order 0.
                                    DataRow dr = dataTable.Rows[0];
                                    DataRow newRow = dt.NewRow();
                                    newRow["m_brand_id"] = dr["m_brand_id"];
                                    newRow["m_name_en"] = dr["m_name_en"];
                                    newRow["m_brand_name"] = dr["m_brand_name"];
                                    newRow["m_publish_version"] = dr["m_publish_version"];

                                    if (dataTable.Columns.Contains("m_is_display")) {
                                        newRow["m_is_display"] = dr["m_is_display"];
                                    }
                                    else {
                                        newRow["m_is_display"] = false;
                                    }
                                    if (dataTable.Columns.Contains("m_is_test")) {
                                        newRow["m_is_test"] = dr["m_is_test"];
                                    }
                                    else {
                                        newRow["m_is_test"] = false;
                                    }
                                    if (dataTable.Columns.Contains("m_is_beforehandload")) {
                                        newRow["m_is_beforehandload"] = dr["m_is_beforehandload"];
                                    }
                                    else {
                                        newRow["m_is_beforehandload"] = false;
                                    }
                                    if (dataTable.Columns.Contains("m_brand_product_type")) {
                                        newRow["m_brand_product_type"] = dr["m_brand_product_type"];
                                    }
                                    else {
                                        newRow["m_brand_product_type"] = "";
                                    }
                                    if (dataTable.Columns.Contains("m_order")) {
                                        newRow["m_order"] = dr["m_order"];
                                    }
                                    else {
                                        newRow["m_order"] = 0;
                                    }
                                    dt.Rows.Add(newRow);
                                    // The appended row is marked Unchanged so the table holds no
                                    // pending additions.
                                    newRow.AcceptChanges();
                                }
                            }
                        }
                    }
                }
            }
            // Null when the directory is missing or no file yielded a row.
            return dt;
        }

        private DataTable GetBrandList(IDataAccess ADataSvc, ref IErrorMsg AErrorObj)
        {
            var dtBrand = (DataTable) null;

            try {
                // The left join keeps brands that have no milestone row, and their
                // m_publish_version is DBNull.
                var sqlString = "select t1.* ,t2.m_publish_version from T_BrandList as t1 left join T_Brand_Milestone as t2\r\n                                        on t1.m_brand_id = t2.m_brand_id ";

                ADataSvc.GetDataTable(sqlString, ref dtBrand, null);
            }
            catch {
            }

            // Query exceptions are swallowed and all errors are cleared, so a failed query does
            // not leave the shared error object failed for the rest of the scan.
            m_ErrorManager.ClearAllError(ref AErrorObj);

            // The service is stopped here in every case; GetLocalBrandList stops it again after
            // setting the catalog.
            ADataSvc.StopService(ref AErrorObj);

            return dtBrand;
        }

        public void CreateUserBrandDB(string ABrandID)
        {
            IDataAccess dataSvc = null;
            // The file path comes from the brand ID; an existing file is left untouched and only a
            // missing one is created.
            var filePath = GetBrandPath(ABrandID);
            var dbInfo = new CDBInfo();
            dbInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
            dbInfo.DBMSID = EDatabaseName.msAccess;
            dbInfo.FileName = filePath;
            dbInfo.DBName = ABrandID;
            dbInfo.HostName = string.Empty;
            dbInfo.UserName = string.Empty;
            dbInfo.PassWord = string.Empty;
            dbInfo.ConnectionString = dbInfo.CreateConnectionString();
            dataSvc = new AccessDataAccess(dbInfo, m_HelperContainer);

            // The using block disposes the data access object whether or not a file was created.
            using (dataSvc) {
                if (!System.IO.File.Exists(filePath)) {
                    dataSvc.CheckDataBaseAndCreate(dbInfo.FileName);
                }
            }
        }

        #endregion

        private DataTable GetRemoteBrandList(ref IErrorMsg AErrorObj)
        {
            IUserInfo userInfo = GetRemoteUser(typeof (IBrandManagerService));
            
            ExDataTable result = null;
            
            var svc = FindBrandManagerService();
            
            byte[] ErrorObj = {};
            if (svc != null) {
                byte[] param;
                var passportData = GetPassport(userInfo);
                try {
                    // The service returns the list as bytes, or null with the error bytes filled.
                    param = svc.GetBrandInfo(ref passportData, out ErrorObj);
                }
                finally 
                {
                    SetPassport(userInfo, passportData);
                }

                if (param != null) {
                    result = new ExDataTable();
                    result.Vdata = param;
                }
                else {
                    // On failure the caller's error object is replaced by the deserialized one and
                    // null is returned. When no service is found, null is returned with no error
                    // recorded.
                    AErrorObj = CCommonOperation.DeserializeErrorObj(ErrorObj);
                    ErrorTransact(AErrorObj);
                }
            }
            
            return result;
        }

        #region 复制厂牌库
        public bool CopyBrand(string ASourceID,string ATargetBrandID) {
            var bResult = false;
            // The dialog is created once and reused for later copies.
            CreateDlg();
            // 厂牌数据量来到时进行异步操作.
            DataWrapSvc.Add("ASourceID", ASourceID);
            // DoExecute reads both IDs back from DataWrapSvc under these same keys, so the names
            // must match.
            DataWrapSvc.Add("ATargetBrandID", ATargetBrandID);
            // This object is handed to the dialog as its IAsyncExecute, and the copy's result is
            // whatever ShowDialog returns.
            bResult = m_ViewNotify.ShowDialog(GetLocalString("正在复制厂牌库，请稍候..."), this);
            return bResult;
        }
        /// <summary>
        /// 厂牌复制完成 
        /// </summary>
        /// <param name="IsOk"></param>
        /// <param name="AMsg"></param>
        /// <param name="AThreadID"></param>
        public void OnBrandCopyCompleted(bool IsOk, string AMsg, int AThreadID)
        {
            // Runs on a thread-pool thread, since the worker raises it through BeginInvoke.
            // AThreadID is the worker's managed thread ID, the key DoExecute stored.
            if (m_Threads.Contains(AThreadID)) {
                m_Threads.Remove(AThreadID);
            }
            // The stored copy IDs are cleared once the copy ends.
            DataWrapSvc.ClearUserData(); 
            // The copy's end ends the dialog's work (Next closes it with OK); a failed copy fails it.
            m_ViewNotify.WorkMsg(IsOk ? Status.Worked : Status.FailWork, "", GetLocalString("复制完成"));
            m_ViewNotify.WorkProcess(100, 100);
        }
        /// <summary>
        /// 创建进度对话框.
        /// </summary>
        private void CreateDlg()
        {
            if (m_ViewNotify == null) {
                m_ViewNotify = CProgressDlgManager.GetProcessDlg(false);
            }
        }

        /// <summary>
        /// 取消厂牌复制.
        /// </summary>
        public void Cancel() {
            // Each worker is asked to cancel, but only those still plainly running are aborted;
            // m_Threads is emptied either way.
            foreach (var ThreadID in m_Threads.Keys) {
                var vThread = ((CBrandCopyWorkThread)m_Threads[ThreadID]);
                vThread.Cancel(CancelBrandCopyEvent);
            }
            m_Threads.Clear();
        }
        /// <summary>
        /// 开启厂牌复制线程.
        /// </summary>
        /// <param name="AViewNotify"></param>
        public void DoExecute(IViewNotify AViewNotify) {
            // A new worker is made for each copy. Its thread starts inside BeginBrandCopy, so
            // GetThreadID already returns the real ID when the worker is stored.
            var thread = new CBrandCopyWorkThread(m_SysConfigRole);
            var SourceID = DataWrapSvc.ToString("ASourceID");
            var TargetID = DataWrapSvc.ToString("ATargetBrandID");
            thread.BeginBrandCopy(SourceID, TargetID, OnBrandCopyCompleted);
            m_Threads.Add(thread.GetThreadID(), thread);
        }
        /// <summary>
        /// 取消厂牌复制线程.
        /// </summary>
        /// <param name="AThreadID"></param>
        internal void CancelBrandCopyEvent(int AThreadID)
        {}
        /// <summary>
        /// 获取操作方式.
        /// </summary>
        /// <returns></returns>
        public EDialogOPKey GetOPKey() {
            return EDialogOPKey.md_Cancel;
        }

        /// <summary>
        /// Exposes the inherited AppRole through the interface.
        /// </summary>
        IAppRole IAsyncExecute.AppRole
        {
            get
            {
                return AppRole;
            }
        }
        #endregion
         
    }
}
