/*
 * Manages the client's list of product brands and drives the startup download that brings each
 * brand's data up to date. The brand list is loaded lazily from CBrandManagerService the first
 * time Count is read, filtered for one app by the remote user's activated-brand table, and then
 * served by lookups such as Open, which caches the last opened brand. InitBrandManager must run
 * first, since it stores the config role and creates the service that the other calls use.
 * DoExecute builds the set of brands to update, writes the brand schema and starts one download,
 * and OnDownLoadCompleted chains the rest one at a time, reporting progress through the app role's
 * init manager. Cancel and the completion handler coordinate through two static lock objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Albelia.Framework.Client.Common;
using quaveTia.Client.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client.PartService;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Client.Attribute;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 产品配件系统配置管理单元
    /// </summary>
    [Serializable, ClassInterface(ClassInterfaceType.None)]
    public class CBrandManager : CBasePartServer, IBrandManager, IInitProc, IDisposable
    {
        /// <summary>
        /// 品牌配置ID列表
        /// </summary>
        protected ArrayList m_BrandList;
        protected string m_BrandDBPath = string.Empty;

        /// <summary>
        /// Last brand returned by Open; it is checked first so repeated opens of the same ID skip
        /// the list scan.
        /// </summary>
        protected CBrand m_CurrBrand;
        protected IUserBrand m_UserBrand = null;

        /// <summary>
        /// 错误信息对象声称器
        /// </summary>
        protected IErrorMsg m_ErrorObj = new CErrorMsg();
        protected CBrandManagerService m_BrandManagerSvc;
        /// <summary>
        /// Activated brands of the remote user, keyed on m_brand_id once loaded so that Rows.Find
        /// works in IsActivateBrand and GetBrandName; null until InitUserActivateBrand finds the
        /// table.
        /// </summary>
        protected DataTable m_UserActivateBrandTable;

        /// <summary>
        /// AES key bytes handed to DoExecute, kept so AESEByte can return them later; null before
        /// the first DoExecute.
        /// </summary>
        protected byte[] EncrptAES;

        /// <summary>
        /// Null when AppRole does not implement IPlatformInitManager.
        /// </summary>
        private IPlatformInitManager PlatformInitManager
        {
            get
            {
                return AppRole as IPlatformInitManager;
            }
        }

        /// <summary>
        /// Reading Count first loads the brand list if it is empty; an out-of-range index then
        /// yields null instead of throwing.
        /// </summary>
        public CBrand this[int AIndex]
        {
            get
            {
                CBrand result = null;
                if (AIndex >= 0 && AIndex < Count)
                    result = m_BrandList[AIndex] as CBrand;
                return result;
            }
        }
        public CBrandManager()
            : base()
        {
            m_BrandList = new ArrayList();
            // Registers the progress messages used during initialization.
            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each entry is cast to CBrand, so the list must hold only CBrand objects; the
                // list reference is nulled afterwards, so the manager is not meant to be used
                // after disposal.
                for (int i = 0; i < m_BrandList.Count; i++)
                {
                    ((CBrand)m_BrandList[i]).Dispose();
                }
                m_BrandList.Clear();
                m_BrandList = null;
                GC.SuppressFinalize(this);
            }
        }

        private void Initialize()
        {
            RegisterMessage("Init", "正在初始化...");
            RegisterMessage("BeginDownload", "开始初始化");
            RegisterMessage("EndDownload", "初始化完成");
            RegisterMessage("DownloadFail", "初始化失败");
        }
                
        /// <summary>
        /// Must run before the brand members. It stores the config role, reads the logging flag
        /// from the platform config, creates the brand service and takes the error manager. Any
        /// exception is passed to ErrorTransact and the method returns false, though
        /// m_SysConfigRole may already be set.
        /// </summary>
        public bool InitBrandManager(ISysConfigRole ASysConfigRole)
        {
            bool result = false;

            try
            {
                m_SysConfigRole = ASysConfigRole;
                m_IsOutputLog = (ASysConfigRole.PlatformConfigManager as IClientConfigManager).GetPlatformConfig(ASysConfigRole).IsHasLog;

                m_BrandManagerSvc = new CBrandManagerService(ASysConfigRole);
                m_ErrorManager = m_HelperContainer.ErrorManager;
                //平台配置成功
                result = true;
            }
            catch (Exception e)
            {
                ErrorTransact(e.Message);
            }
            return result;

        }


        protected void InitLocalBrandList(ArrayList ABrandList, ref IErrorMsg AErrorObj)
        {
        }

        protected void InitServerBrandList(ArrayList ABrandList, ref IErrorMsg AErrorObj)
        {
        }

        /// <summary>
        /// Returns the first user of type Co registered for the current platform type, or null when
        /// there is none.
        /// </summary>
        protected IUserInfo FindRemoteUser()
        {
            IUserInfo result = null;
            List<IUserInfo> UserList = (m_SysConfigRole.UserAccountsManager as IClientUserManager).FindUserInfo(m_SysConfigRole.PlatformType);

            foreach (IUserInfo aItem in UserList)
            {
                if (aItem.UserType == ESysUserType.Co)
                {
                    result = aItem;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The body runs once per instance, because m_IsInit is set at the end whether login
        /// succeeded, failed or was cancelled; a failed login is therefore not retried on later
        /// calls.
        /// </summary>
        public virtual void InitUserActivateBrand()
        {
            if (!m_IsInit)
            {
                IUserInfo ARemoteUser = FindRemoteUser();
                byte[] AES = null;
                // With no logged-in Co user, the login dialog is shown unless a previous login was
                // cancelled; on success the method calls itself to repeat the lookup.
                if (ARemoteUser == null || !ARemoteUser.IsLogined)
                {
                    bool result = false;
                    if (!m_IsCancel)
                    {
                        result = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.Co, ref ARemoteUser, false, ref AES, ref m_IsCancel, "");
                    }
                    if (result)
                    {
                        InitUserActivateBrand();
                    }
                }
                else
                {
                    if (m_UserActivateBrandTable == null)
                    {
                        // The user's UserData is decoded into a dataset, and only a table named
                        // T_UserActivateBrands is kept, with its m_brand_id column made the
                        // primary key.
                        ExDataSet ADataSet = ExDataSet.SetData(ARemoteUser.UserData);
                        if (ADataSet != null && ADataSet.Tables.Count > 0
                            && ADataSet.Tables.Contains("T_UserActivateBrands"))
                        {
                            m_UserActivateBrandTable = ADataSet.Tables["T_UserActivateBrands"];
                            m_UserActivateBrandTable.PrimaryKey = new DataColumn[] { m_UserActivateBrandTable.Columns["m_brand_id"] };

                        }
                    }
                }
                m_IsInit = true;
            }
        }

        /// <summary>
        /// Returns false when the activated table is missing or empty; otherwise it does a
        /// primary-key lookup on m_brand_id, so the key set in InitUserActivateBrand is required.
        /// </summary>
        protected virtual bool IsActivateBrand(string ABrandID)
        {
            bool result = false;

            if (m_UserActivateBrandTable != null && m_UserActivateBrandTable.Rows.Count > 0)
            {
                DataRow ADataRow = m_UserActivateBrandTable.Rows.Find(ABrandID);

                if (ADataRow != null)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the progress form only once and reuses it afterwards.
        /// </summary>
        protected void CreateDlg()
        {
            if (m_ViewNotify == null)
            {
                m_ViewNotify = new frmProgress();
            }
        }

        /// <summary>
        /// Assumes m_UserActivateBrandTable is loaded, since it is used without a null check;
        /// returns an empty string when the ID is not found.
        /// </summary>
        internal string GetBrandName(string ABrandID)
        {
            string result = string.Empty;

            DataRow ADataRow = m_UserActivateBrandTable.Rows.Find(ABrandID);

            if (ADataRow != null)
            {
                result = ADataRow["m_brand_name"].ToString();
            }

            return result;
        }

        /// <summary>
        /// Loads only once per instance: m_IsInitBrandList is set even when the service call fails,
        /// so later calls return true with whatever the list then holds.
        /// </summary>
        protected virtual bool InitBrandList(ISysConfigRole ASysConfigRole)
        {
            bool result = false;
            if (!m_IsInitBrandList)
            {
                m_BrandList.Clear();
                string AOwnerID = string.Empty;
                try
                {
                    // Errors from the service are collected in m_ErrorObj, passed to CheckError
                    // and then cleared.
                    DataTable ABrandTable = m_BrandManagerSvc.GetBrandInfo(ref m_ErrorObj);
                    if (ABrandTable != null)
                    {
                        // The sort is applied to DefaultView, which InitBrandListByTable walks, so
                        // brands are added in ascending m_order.
                        ABrandTable.DefaultView.Sort = string.Format("{0} asc", "m_order");
                        result = InitBrandListByTable(ABrandTable);
                    }
                }
                catch (Exception e)
                {
                    result = false;
                    ErrorTransact(e, ref m_ErrorObj);
                }
                m_IsInitBrandList = true;
                CheckError(m_ErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 根据datatable初始化sys品牌列表
        /// </summary>
        /// <param name="ATable">sys品牌的datatable</param>
        protected virtual bool InitBrandListByTable(DataTable ATable)
        {
            // Returns false only for a null table; an empty view still returns true with nothing
            // added.
            bool result = false;
            if (ATable != null)
            {
                CBrand ABrand;
                DataRow ADataRow = null;
                // Walks the sorted view rather than ATable.Rows, so the list follows the view's
                // order.
                for (int i = 0; i < ATable.DefaultView.Count; i++)
                {
                    ADataRow = ATable.DefaultView[i].Row;
                    string ABrandId = ADataRow["m_brand_id"].ToString();
                    // For the MILETEC app only brands activated for the remote user are listed.
                    // InitUserActivateBrand must therefore run first, or the list stays empty.
                    if (CCommonOperation.StringEquals(m_SysConfigRole.AppName, "MILETEC"))
                    {
                        if (IsActivateBrand(ABrandId))
                        {
                            ABrand = new CBrand(m_SysConfigRole, ABrandId, null);
                            RowToObject(ABrand, ADataRow);
                            m_BrandList.Add(ABrand);
                        }
                    }
                    else
                    {
                        // Brands built here get a null data service, unlike those created by Add.
                        ABrand = new CBrand(m_SysConfigRole, ABrandId, null);
                        RowToObject(ABrand, ADataRow);
                        m_BrandList.Add(ABrand);
                    }
                }
                result = true;
            }
            return result;
        }

        protected void RowToObject(CBrand ABrand, DataRow ARow)
        {
            ABrand.RowToObject(ARow);
        }

        /// <summary>
        /// The service returns the new record's key in ADataKey, and that key, not ABrandID,
        /// becomes the brand's ID; ABrandID is stored as Code. When the service call fails, nothing
        /// is added and null is returned.
        /// </summary>
        public IBrand Add(string ABrandID, string ABrandName)
        {
            CBrand ABrand = null;
            string ADataKey = string.Empty;
            if (m_BrandManagerSvc.Add(ABrandID, ABrandName, out ADataKey))
            {
                ABrand = new CBrand(m_SysConfigRole, ADataKey, m_DataSvc);
                ABrand.Code = ABrandID;
                ABrand.Name = ABrandName;
                m_BrandList.Add(ABrand);
            }
            return ABrand;
        }

        /// <summary>
        /// Delegates to the service; the cached CBrand objects are not reloaded here.
        /// </summary>
        public bool Save(IBrand ABrand)
        {
            return m_BrandManagerSvc.Save(ABrand);
        }

        /// <summary>
        /// Reading Count makes sure the brand list is loaded before the user-brand object is
        /// created once and cached.
        /// </summary>
        public IUserBrand OpenUserBrand()
        {
            int iCount = Count;
            if (m_UserBrand == null)
            {
                m_UserBrand = new CUserBrand(m_SysConfigRole);
            }
            return m_UserBrand;
        }

        /// <summary>
        /// Matches Name case-insensitively; the first match wins, and null is returned if there is
        /// none.
        /// </summary>
        public IBrand OpenByName(string ABrandName)
        {
            int iCount = Count;
            foreach (CBrand Item in m_BrandList)
            {
                if (Item.Name.Equals(ABrandName, StringComparison.OrdinalIgnoreCase))
                {
                    return Item;
                }
            }
            return null;

        }

        /// <summary>
        /// Uses m_BrandList as it stands, without going through Count, so it finds nothing before
        /// the list has been loaded.
        /// </summary>
        protected CBrand FindBrand(string ABrandID)
        {
            CBrand result = null;
            foreach (CBrand ABrand in m_BrandList)
            {
                if (CCommonOperation.SameText(ABrand.BrandID, ABrandID))
                {
                    result = ABrand;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// ABrandID must be non-null once a brand is cached, since Equals is called on it; when no
        /// brand is cached, a null ID simply matches nothing.
        /// </summary>
        public virtual IBrand Open(string ABrandID)
        {
            CBrand result = null;
            int iCount = Count;
            if (m_CurrBrand != null && ABrandID.Equals(m_CurrBrand.BrandID, StringComparison.OrdinalIgnoreCase))
            {
                result = m_CurrBrand;
            }
            else
            {
                foreach (CBrand Item in m_BrandList)
                {
                    if (Item.BrandID.Equals(ABrandID, StringComparison.OrdinalIgnoreCase))
                    {
                        result = Item;
                        break;
                    }
                }
                // A hit becomes the cached current brand, so a later Open of a different ID
                // replaces it.
                if (result != null)
                {
                    m_CurrBrand = result;
                    int ACatalogCount = m_CurrBrand.ProductCatalogs.Count;
                }
            }
            return result;

        }

        /// <summary>
        /// Runs the download service's schema sync for the given brand with the supplied schema
        /// bytes.
        /// </summary>
        private void SyncBrandTable(string ABrandID, byte[] ASchemaData)
        {
            CBrandDownLoadServiceV2 SyncClient = FindDownloadSvc();
            if (SyncClient != null)
            {
                SyncClient.SyncDBSchema(ABrandID, ASchemaData);
            }
        }

        /// <summary>
        /// Joins the names of all listed brands except the given one, compared by reference; for
        /// brands A, B and C with B excluded, the result is "A,C". It reads m_BrandList directly
        /// and does not trigger loading.
        /// </summary>
        public string GetBrandNamesExcept(IBrand AExceptBrand)
        {
            string result = string.Empty;
            foreach (IBrand ABrand in m_BrandList)
            {
                if (ABrand != AExceptBrand)
                {
                    if (result != string.Empty)
                        result += ",";
                    result += ABrand.Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds two comma lists in the same order, so the n-th name pairs with the n-th ID; the
        /// separator is decided from ANames alone.
        /// </summary>
        public void GetBrandNameAndIDsExcept(IBrand AExceptBrand, ref string ANames, ref string AIDs)
        {
            ANames = string.Empty;
            AIDs = string.Empty;
            foreach (IBrand ABrand in m_BrandList)
            {
                if (ABrand != AExceptBrand)
                {
                    if (ANames != string.Empty)
                    {
                        ANames += ",";
                        AIDs += ",";
                    }
                    ANames += ABrand.Name;
                    AIDs += ABrand.BrandID;
                }
            }
        }

        /// <summary>
        /// The excluded brand is skipped by reference and names are compared case-insensitively, so
        /// a brand being renamed does not clash with itself.
        /// </summary>
        public bool CheckBrandNameIsExist(string ABrandName, IBrand AExceptBrand)
        {
            foreach (IBrand ABrand in m_BrandList)
            {
                if (ABrand != AExceptBrand)
                {
                    if (ABrand.Name.Equals(ABrandName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CheckBrandIDIsExist(string ABrandID, IBrand AExceptBrand)
        {
            foreach (IBrand ABrand in m_BrandList)
            {
                if (ABrand != AExceptBrand)
                {
                    if (ABrand.BrandID.Equals(ABrandID, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Delegates to the service; the target brand is not added to m_BrandList here.
        /// </summary>
        public bool CopyBrand(string ASourceBrandID, string ATargetBrandID)
        {
            return m_BrandManagerSvc.CopyBrand(ASourceBrandID, ATargetBrandID);
        }

        /// <summary>
        /// An empty list triggers InitBrandList, but that loads only once, so a list that came back
        /// empty stays empty.
        /// </summary>
        public int Count
        {
            get
            {
                int result = 0;
                if (m_BrandList.Count == 0)
                {
                    InitBrandList(m_SysConfigRole);
                }
                result = m_BrandList.Count;
                return result;
            }
        }

        public IBrand Brands(int AIndex)
        {
            CBrand result = null;
            if (AIndex >= 0 && AIndex < Count)
                result = m_BrandList[AIndex] as CBrand;
            return result;
        }

        /// <summary>
        /// Goes through Open, so looking up a name also makes that brand the current one.
        /// </summary>
        public string GetNameByID(string ABrandID)
        {
            string result = string.Empty;
            IBrand ABrand = Open(ABrandID);
            if (ABrand != null)
            {
                result = ABrand.Name;
            }
            return result;
        }

        #region 以下代码为异步下载

        /// <summary>
        /// Pending brand downloads, mapping brand ID to SBrandInfo; DoExecute fills it and
        /// OnDownLoadCompleted removes each finished ID.
        /// </summary>
        protected Hashtable m_BrandIDList = new Hashtable();
        protected List<string> m_DownloadedBrand = new List<string>();
        /// <summary>
        /// Brand whose download was last started, read by GetCaption and GetBrandID.
        /// </summary>
        private SBrandInfo m_CurrBrandInfo = new SBrandInfo();

        /// <summary>
        /// The service may change AList through the ref parameter; the result is null when no
        /// download service is found.
        /// </summary>
        protected ExDataSet GetEnableDownloadBrand(ref Hashtable AList)
        {
            ExDataSet result = null;

            CBrandDownLoadServiceV2 ASvc = FindDownloadSvc();


            if (ASvc != null)
            {
                result = ASvc.GetUpdateList(ref AList);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds AList from the activated table and marks each row with m_is_update = true,
        /// adding that column on first use. Because the table's primary key is m_brand_id, IDs are
        /// unique and Hashtable.Add never sees a duplicate key.
        /// </summary>
        private void SetBrandInfo(ref Hashtable AList)
        {
            AList.Clear();
            if (m_UserActivateBrandTable != null)
            {
                string ABrandId = string.Empty;
                SBrandInfo ABrandInfo = new SBrandInfo();
                foreach (DataRow ADataRow in m_UserActivateBrandTable.Rows)
                {
                    ABrandId = ADataRow["m_brand_id"].ToString();
                    ABrandInfo = new SBrandInfo();
                    ABrandInfo.BrandID = ABrandId;
                    ABrandInfo.BrandName_CN = GetBrandName(ABrandInfo.BrandID);
                    AList.Add(ABrandId, ABrandInfo);
                    if (!m_UserActivateBrandTable.Columns.Contains("m_is_update"))
                        m_UserActivateBrandTable.Columns.Add("m_is_update", typeof(System.Boolean));
                    ADataRow["m_is_update"] = true;
                    // Accepts the flag change so the row is not left in the Modified state.
                    ADataRow.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// OnDownLoadCompleted is passed as the completion callback, which is what chains the next
        /// brand's download.
        /// </summary>
        protected void DownloadBrand(SBrandInfo ABrandInfo, ExDataTable AEnableTable)
        {
            CBrandDownLoadServiceV2 ADownLoadSvc = FindDownloadSvc();
            if (ADownLoadSvc != null && AEnableTable != null)//如果可用列表为空表示没有满足的数据可用
            {//开始一个品牌的下载
                ADownLoadSvc.DownloadBrandData(new BrandDownLoadCompletedEvent(OnDownLoadCompleted), ABrandInfo, ref AEnableTable);
            }
        }

        /// <summary>
        /// Reads the downloaded publish version for the brand from T_Brand_Milestone and writes it
        /// locally only when it is above zero; returns false when the table, the row or a positive
        /// version is missing.
        /// </summary>
        private bool UpdateLocalBrandVersion(string ABrandID)
        {
            bool result = false;
            if (m_DownBrandDataSet.Tables.Contains("T_Brand_Milestone"))
            {
                ExDataTable ATable = (ExDataTable)m_DownBrandDataSet.Tables["T_Brand_Milestone"];

                // The key is set before Rows.Find, which needs a primary key.
                SetPrimaryKey(ATable, new string[] { "m_brand_id" });

                DataRow ARow = ATable.Rows.Find(ABrandID);
                if (ARow != null)
                {
                    long ABrandVersion = ExConvert.ToInt64(ARow["m_publish_version"]);
                    if (ABrandVersion > 0)
                    {//如果大于0才回写本地

                        // by a service of the brand: the manager's own stays on none, or its adds and saves
                        // would bind this brand's file to the brand manager at the server
                        result = new CBrandManagerService(m_SysConfigRole).UpdateLocalBrandVersion(ABrandID, ABrandVersion);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Handles one finished brand: it records the version, drops the ID from the pending list,
        /// then starts the next brand or, when the list is empty, writes the schema and reports
        /// completion.
        /// </summary>
        public void OnDownLoadCompleted(string ABrandID)
        {
            lock (m_CancelObj)
            {
                // After Cancel, completions return without touching the pending list, so no
                // further brand is started.
                if (m_IsInitCancel)
                {
                    int B = Count;
                    return;
                }
            }
            lock (m_Obj)
            {
                UpdateLocalBrandVersion(ABrandID);

                m_BrandIDList.Remove(ABrandID);
                IPlatformInitManager APlatfromManager = AppRole as IPlatformInitManager;

                if (m_BrandIDList.Count > 0)
                {
                    SBrandInfo ABrandInfo = new SBrandInfo();
                    // Takes the first remaining entry; Hashtable order is unspecified, so the
                    // download order is not tied to insertion order.
                    foreach (SBrandInfo Item in m_BrandIDList.Values)
                    {
                        ABrandInfo = Item;
                        m_CurrBrandInfo = Item;
                        break;
                    }
                    string t = GetLocalString(string.Format("正在初始化{0}", ABrandInfo.BrandName_CN));
                    APlatfromManager.WorkMsg(this, Status.EInfo, "", t);
                    CBrandDownLoadServiceV2 ASvc = FindDownloadSvc();
                    if (ASvc != null)
                    {
                        if (m_DownBrandDataSet.Tables.Contains(ABrandInfo.BrandID))
                        {
                            ExDataTable ADataTable = (ExDataTable)m_DownBrandDataSet.Tables[ABrandInfo.BrandID];
                            if (ADataTable != null && ADataTable.Rows.Count > 0)
                            {
                                DownloadBrand(ABrandInfo, ADataTable);
                            }
                            else
                            {//下载里列表为0
                                // A brand with nothing to download, or no table or service, is
                                // completed at once through a recursive call, which re-enters the
                                // lock on m_Obj; Monitor allows this on the same thread.
                                OnDownLoadCompleted(ABrandInfo.BrandID);
                            }
                        }
                        else
                        {
                            OnDownLoadCompleted(ABrandInfo.BrandID);
                        }
                    }
                    else
                    {
                        OnDownLoadCompleted(ABrandInfo.BrandID);
                    }
                }
                else
                {//品牌资料更新完成
                    // Once all brands are done, a copy of the milestone table replaces the one in
                    // the schema dataset before that dataset is written.
                    ExDataTable ADataTable = (ExDataTable)m_DownBrandDataSet.Tables["T_Brand_Milestone"];

                    if (ADataTable != null)
                    {
                        ExDataTable ANewDataTable = new ExDataTable();
                        ANewDataTable.CustomCopy(ADataTable);

                        m_BrandSchemaDataSet.Tables.Remove("T_Brand_Milestone");
                        m_BrandSchemaDataSet.Tables.Add(ANewDataTable);
                        WriteBrandSchema(m_BrandSchemaDataSet);
                    }
                    CheckCompleted();
                }
            }
        }

        /// <summary>
        /// Sets the cancel flag under m_CancelObj first so running handlers see it, then aborts the
        /// current download while holding m_Obj.
        /// </summary>
        public void Cancel()
        {
            lock (m_CancelObj)
            {
                m_IsInitCancel = true;
            }
            lock (m_Obj)
            {
                CBrandDownLoadServiceV2 ADownService = FindDownloadSvc();
                if (ADownService != null)
                {
                    ADownService.AbortDownload(this);
                }
            }
        }

        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.EDlgOPOK;
        }

        /// <summary>
        /// Entry point of the download run. The pending list is rebuilt from the activated-brand
        /// table only when that table is missing or empty, then narrowed to brands that have a
        /// milestone row and a non-empty data table. The first brand is downloaded and
        /// OnDownLoadCompleted chains the rest; no service or no download dataset reports failure,
        /// and nothing to download reports completion.
        /// </summary>
        public virtual void DoExecute(byte[] AES)
        {
            Hashtable ASwitchList = new Hashtable();
            EncrptAES = AES;
            m_BrandIDList.Clear();
            if (m_UserActivateBrandTable == null || m_UserActivateBrandTable.Rows.Count == 0)
            {
                m_DownloadedBrand.Clear();
                InitUserActivateBrand();
                SetBrandInfo(ref m_BrandIDList);
            }


            CBrandDownLoadServiceV2 ADownService = FindDownloadSvc();
            if (ADownService != null)
            {
                IPlatformInitManager APlatfromManager = AppRole as IPlatformInitManager;
                APlatfromManager.WorkMsg(this, Status.EWork, CCommonOperation.LanguageConvert("正在初始化应用环境"), CCommonOperation.LanguageConvert("初始化"));
                // Progress starts at 1 of 100 until the real total is known.
                APlatfromManager.WorkProcess(1, 100);
                m_DownBrandDataSet = GetEnableDownloadBrand(ref m_BrandIDList);

                if (m_DownBrandDataSet != null)
                {
                    int iTotal = 0;
                    SBrandInfo ABrandInfo = new SBrandInfo();
                    if (m_DownBrandDataSet.Tables.Contains("T_Brand_Milestone"))
                    {
                        ExDataTable ADataTable = (ExDataTable)m_DownBrandDataSet.Tables["T_Brand_Milestone"];
                        // The column is added before the CustomClone below, whose new rows set
                        // m_is_sync.
                        ADataTable.Columns.Add("m_is_sync", typeof(bool));
                        // A primary key on m_brand_id is needed by Rows.Contains and Rows.Find in
                        // the filtering loop.
                        SetPrimaryKey(ADataTable, new string[] { "m_brand_id" });

                        byte[] AChemaData = null;
                        if (ADataTable.FindProperty("SchemaInfo"))
                        {
                            AChemaData = ADataTable.GetDataPropertyValue("SchemaInfo");
                            ExDataSet ASchemaDataSet = ExDataSet.SetData(AChemaData);
                            if (ASchemaDataSet != null)
                            {
                                ExDataTable ANewMileStone = ADataTable.CustomClone();
                                // Each pending brand gets a milestone row with publish version 0
                                // and m_is_sync true. The cancel flag is checked per brand, and a
                                // cancel returns without reporting either completion or failure.
                                foreach (SBrandInfo Item in m_BrandIDList.Values)
                                {
                                    lock (m_CancelObj)
                                    {
                                        if (m_IsInitCancel)
                                        {
                                            return;
                                        }
                                    }
                                    DataRow ARow = ANewMileStone.NewRow();
                                    ARow["m_brand_id"] = Item.BrandID;
                                    ARow["m_publish_version"] = 0;
                                    ARow["m_is_sync"] = true;
                                    ANewMileStone.Rows.Add(ARow);
                                    if (m_SysConfigRole.AppRole.RunMode != ERunMode.EBSClient)//如果C/S模式直接在客户端完成数据库对象的创建
                                        ADownService.SyncDBSchema(Item.BrandID, AChemaData);
                                }
                                ANewMileStone.AcceptChanges();
                                m_BrandSchemaDataSet = ASchemaDataSet;
                                ANewMileStone.TableName = "T_Brand_Milestone";
                                // The new milestone table replaces the one in the decoded schema
                                // dataset, which is also kept as m_BrandSchemaDataSet for the
                                // final write in OnDownLoadCompleted.
                                ASchemaDataSet.Tables.Remove("T_Brand_Milestone");
                                ASchemaDataSet.Tables.Add(ANewMileStone);
                                WriteBrandSchema(ASchemaDataSet);
                            }
                        }

                        ExDataTable AResultTable = null;
                        if (ADataTable.Rows.Count > 0)
                        {
                            // Brands whose data table has rows go into ASwitchList and add their
                            // row count to iTotal, while brands with an empty table lose their
                            // milestone row. For example, two brands with 30 and 0 rows give
                            // iTotal 30 and one pending brand.
                            foreach (SBrandInfo Item in m_BrandIDList.Values)
                            {
                                if (ADataTable.Rows.Contains(Item.BrandID))
                                {
                                    if (m_DownBrandDataSet.Tables.Contains(Item.BrandID))
                                    {
                                        AResultTable = (ExDataTable)m_DownBrandDataSet.Tables[Item.BrandID];
                                        if (AResultTable.Rows.Count > 0)
                                        {
                                            ASwitchList.Add(Item.BrandID, Item);
                                            iTotal += AResultTable.Rows.Count;
                                        }
                                        else
                                        {
                                            DataRow ARow = ADataTable.Rows.Find(Item.BrandID);
                                            if (ARow != null)
                                            {
                                                ARow.Delete();
                                            }
                                        }
                                    }
                                }
                            }
                            // AcceptChanges removes the rows marked as deleted, so Rows.Count
                            // below counts only brands that still have data.
                            ADataTable.AcceptChanges();
                            // Brands with no table in the download dataset are dropped here as
                            // well, since only ASwitchList entries survive.
                            m_BrandIDList = ASwitchList;
                            if (ADataTable.Rows.Count > 0 && m_BrandIDList.Count > 0)
                            {
                                foreach (SBrandInfo Item in m_BrandIDList.Values)
                                {
                                    ABrandInfo = Item;
                                    m_CurrBrandInfo = Item;
                                    break;
                                }
                                APlatfromManager.WorkMsg(this, Status.EWork, "", "");
                                // Progress is reset to 0 of iTotal, the total row count across all
                                // pending brands.
                                APlatfromManager.WorkProcess(0, iTotal);
                                AResultTable = (ExDataTable)m_DownBrandDataSet.Tables[ABrandInfo.BrandID];
                                if (AResultTable != null && AResultTable.Rows.Count > 0)
                                {
                                    DownloadBrand(ABrandInfo, AResultTable);
                                }
                                else
                                {
                                    OnDownLoadCompleted(ABrandInfo.BrandID);
                                }

                            }
                            else
                            {
                                CheckCompleted();
                            }
                        }
                        else
                        {
                            CheckCompleted();
                        }
                    }
                    else
                    {
                        CheckCompleted();
                    }
                }
                else
                {
                    CheckFail();
                }
            }
            else
            {
                CheckFail();
            }
        }

        /// <summary>
        /// Reads Count so the brand list is loaded, then reports 2 of 2 with a completed status.
        /// </summary>
        private void CheckCompleted()
        {
            lock (m_Obj)
            {
                int ACount = this.Count;
                IPlatformInitManager APlatfromManager = AppRole as IPlatformInitManager;
                APlatfromManager.WorkProcess(2, 2);
                APlatfromManager.WorkMsg(this, Status.ECompleted, CCommonOperation.LanguageConvert("应用环境初始化完成"), CCommonOperation.LanguageConvert("初始化"));
            }
        }

        /// <summary>
        /// Same as CheckCompleted except for the message: failure is also sent with
        /// Status.ECompleted, so only the message text tells the two apart.
        /// </summary>
        private void CheckFail()
        {
            lock (m_Obj)
            {
                int ACount = this.Count;
                IPlatformInitManager APlatfromManager = AppRole as IPlatformInitManager;
                APlatfromManager.WorkMsg(this, Status.ECompleted, CCommonOperation.LanguageConvert("应用环境初始化失败"), CCommonOperation.LanguageConvert("初始化"));

                APlatfromManager.WorkProcess(2, 2);
            }
        }

        /// <summary>
        /// Returns a default SBrandInfo when the ID is not in the list.
        /// </summary>
        private SBrandInfo GetBrandInfo(string ABrandID, Hashtable AList)
        {
            SBrandInfo result = new SBrandInfo();
            if (AList.Contains(ABrandID))
            {
                result = (SBrandInfo)AList[ABrandID];
            }
            return result;
        }
        #endregion
        #region IInitProc Members
        IAppRole IInitProc.AppRole
        {
            get
            {
                return AppRole;
            }
        }

        /// <summary>
        /// Static, so this lock is shared by every CBrandManager instance, while the flag it guards
        /// belongs to each instance.
        /// </summary>
        static readonly object m_CancelObj = new object();
        bool m_IsInitCancel = false;
        /// <summary>
        /// Also static; it serializes completion handling, Cancel and the final progress reports
        /// across instances.
        /// </summary>
        protected static readonly object m_Obj = new object();

        /// <summary>
        /// Passed by ref to the login call; once it is true, InitUserActivateBrand no longer shows
        /// the login dialog.
        /// </summary>
        bool m_IsCancel = false;
        bool m_IsInit = false;
        /// <summary>
        /// This and GetBrandID both describe m_CurrBrandInfo, which is empty until a brand has been
        /// picked for download.
        /// </summary>
        public string GetCaption()
        {
            string result = string.Format("开始初始化{0}", m_CurrBrandInfo.BrandName_CN);
            return CCommonOperation.LanguageConvert(result);
        }

        public string GetBrandID()
        {
            string result = string.Format("{0}", m_CurrBrandInfo.BrandID);
            return CCommonOperation.LanguageConvert(result);
        }

        bool m_IsInitBrandList = false;

        /// <summary>
        /// 提供给客户端启动判断更新提供AES密钥
        /// </summary>
        /// <returns></returns>
        public byte[] AESEByte()
        {
            // Null until DoExecute has run.
            return this.EncrptAES;
        }
        #endregion

        protected quaveTia.Client.Common.IViewNotify m_ViewNotify;
        protected CBrandDownLoadServiceV2 m_UpdateBrandSvc;
        protected ExDataSet m_UpdateDataSet;
        private ExDataSet m_DownBrandDataSet;

        /// <summary>
        /// 把客户端的UseFrequency回写到服务器
        /// </summary>
        internal void PostUseFrequency()
        {
            // Runs only on non-server apps and only for brands flagged IsBeforehandLoad, so
            // nothing is sent when none are flagged. It reads m_BrandList directly, so a list that
            // has not been loaded sends nothing.
            if (AppRole.AppType != EAppType.Server && m_BrandList.Count > 0)
            {
                List<CBrand> AList = new List<CBrand>();
                foreach (CBrand ABrand in m_BrandList)
                {
                    if (ABrand.IsBeforehandLoad)
                    {
                        AList.Add(ABrand);
                    }
                }
                if (AList.Count > 0)
                {
                    CBrandWriteBack ABrandWriteBack = new CBrandWriteBack(m_SysConfigRole);
                    ABrandWriteBack.PostUseFrequency(AList);
                }
            }
        }

        protected CBrandDownLoadServiceV2 FindDownloadSvc()
        {
            // Created once and reused, so Cancel aborts through the same service instance that
            // started the download.
            if (m_UpdateBrandSvc == null)
            {
                m_UpdateBrandSvc = new CBrandDownLoadServiceV2(m_SysConfigRole, BrandID);
            }
            return m_UpdateBrandSvc;
        }
    }
}
