/*
 * Downloads one brand's data tables into local storage by driving a CDataSyncEngine and reporting
 * progress through the platform init manager. A caller passes a table listing what to load, either
 * through the public DownloadBrandData overload that takes a table or through
 * OnRequestBrandDataCompleted. The private overload has the local data manager stamp that list
 * with local last-load times, takes the row count as the expected total, and starts the engine
 * with this object registered as its service factory and completion handler. Each sync-completed
 * event raises the progress count, and the stored callback fires with the brand ID once the count
 * reaches the total. Most entry points serialize on one static lock that every instance shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Client.Common;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    public partial class CBrandDownLoadServiceV2 : CBasePartServer, IInitProc, IDataSyncServiceFactory
    {
        /// <summary>
        /// Static, so the lock is shared by every instance of the class. UpdateLocalBrand, both
        /// factory methods, the page and publish handlers and Cancel all serialize on it.
        /// </summary>
        private static readonly object m_Obj = new object();
        private ExDataSet m_ResultDataSet = new ExDataSet();
        private CBrandDataManagerService m_BrandDataManagerSvc;
        private CBrandManagerService m_BrandManagerSvc;

        /// <summary>
        /// Holds the list passed to the private DownloadBrandData overload as it was before the
        /// last-load times were stamped into it.
        /// </summary>
        private ExDataTable m_RequestDataTable;
        /// <summary>
        /// Expected number of completion events: the row count of the stamped request table.
        /// m_CurrCount counts the events seen so far, and both are reset at the start of each
        /// download.
        /// </summary>
        private int m_TotalCount = 0;
        private int m_CurrCount = 0;
        private int m_TotalPageCount;
        /// <summary>
        /// OnPageDownLoadCompleted increments this and caps it at m_TotalPageCount, which the
        /// private download start resets to 0.
        /// </summary>
        private int m_CurrPage;
        /// <summary>
        /// Keys are ints and values are CBrandDownloadWorkThread objects. The table is cleared when
        /// a download starts and in AbortDownload.
        /// </summary>
        private Hashtable m_ThreadList = new Hashtable();
        private List<IInitProc> m_ObServeres = new List<IInitProc>();

        /// <summary>
        /// Takes the brand ID. It fires when a download ends with a null or empty request, or when
        /// every expected completion event has been counted.
        /// </summary>
        private BrandDownLoadCompletedEvent OnBrandDownLoadCompleted;
        private SBrandInfo m_BrandInfo;
        private CDataSyncEngine m_DataSyncEngine = null;
        /// <summary>
        /// Resolved on first use by FindBrandDownloadService and reused afterwards, so later
        /// changes to the user kind or server list do not affect this instance.
        /// </summary>
        private IBrandDownloadService m_DataDownSvc = null;

        /// <summary>
        /// Handed to DoExecute by the first DownloadBrandData overload and returned unchanged by
        /// AESEByte.
        /// </summary>
        protected byte[] EncrptAES;
        /// <summary>
        /// Casts AppRole on every access. An InvalidCastException results if the role does not
        /// implement IPlatformInitManager.
        /// </summary>
        protected IPlatformInitManager PlatformInitManager
        {
            get
            {
                return (IPlatformInitManager)AppRole;
            }
        }

        private struct SMessageKey
        {
            internal const string GetUpdateList = "GetUpdateList";

        }

        /// <summary>
        /// Passes null data access to the base class and creates its own data-manager and
        /// brand-manager services bound to the brand ID before registering its status messages.
        /// </summary>
        public CBrandDownLoadServiceV2(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, (IDataAccess)null)
        {
            m_IsOutputLog = true;
            m_BrandDataManagerSvc = new CBrandDataManagerService(ASysConfigRole, ABrandID);
            m_BrandManagerSvc = new CBrandManagerService(ASysConfigRole);
            Initialize();
        }
    
        /// <summary>
        /// Local users of kind Vistor get a PackDataDownLoad server and all other users get a
        /// StdDataDownLoad server. With no local user, or no usable server, it falls back to
        /// GetServiceObject without a URL. The result is cached in m_DataDownSvc.
        /// </summary>
        private IBrandDownloadService FindBrandDownloadService()
        {
            if (m_DataDownSvc == null)
            {
                CRemoteServerInfo ARemoteServerInfo = null;
                IUserInfo user = FindLocalUserInfo();

                if (user != null)
                {
                    if (user.LocalUserKind == ELocalUserKind.Vistor)
                    {
                        ARemoteServerInfo = ((IServerList)AppRole).FindUsableRemoteServer(m_SysConfigRole.PlatformType, EServerBizType.PackDataDownLoad);
                    }
                    else
                    {
                        ARemoteServerInfo = ((IServerList)AppRole).FindUsableRemoteServer(m_SysConfigRole.PlatformType, EServerBizType.StdDataDownLoad);
                    }
                }
            
                if (ARemoteServerInfo != null)
                {
                    string ARemoteUrl = string.Format("{0}://{1}:{2}", ARemoteServerInfo.Protocol, ARemoteServerInfo.IP, ARemoteServerInfo.Port);
                    m_DataDownSvc = (IBrandDownloadService)GetServiceObject(typeof(IBrandDownloadService), ARemoteUrl);
                }
                else
                {
                    m_DataDownSvc = (IBrandDownloadService)GetServiceObject(typeof(IBrandDownloadService));
                }
            }
            return m_DataDownSvc;
        }

        private void Initialize()
        {
            // The template's {0} placeholder is filled later with a library name when the message
            // is shown.
            RegisterMessage(SMessageKey.GetUpdateList, "正在获取\"{0}资料库\"可加载的列表");   
        }

        public void RegisterObServer(IInitProc AObject)
        {
            // Observers are kept in a List, so the same object can be added twice. They are
            // removed only by AbortDownload.
            m_ObServeres.Add(AObject);
        }

        private int m_PageAmount = 100;	//每页的大小

        /// <summary>
        /// Stores the brand and callback, resets the counters, posts an initializing status, then
        /// hands EncrptAES to DoExecute. This overload does not start the sync engine itself.
        /// </summary>
        public void DownloadBrandData(BrandDownLoadCompletedEvent ACallBack, SBrandInfo ABrandInfo)
        {
            m_BrandInfo = ABrandInfo;
            OnBrandDownLoadCompleted = ACallBack;
            m_BrandID = m_BrandInfo.BrandID;
            m_CurrCount = 0;
            m_TotalCount = 0;
            string tmpStr = GetLocalString(string.Format("{0}", m_BrandInfo.BrandName_CN));
            string NotifyInfo = GetLocalString(string.Format("正在初始化{0}", m_BrandInfo.BrandName_CN));
            PlatformInitManager.WorkMsg(this, Status.Running, NotifyInfo, tmpStr);

            DoExecute(EncrptAES);     
        }

        /// <summary>
        /// Does the same preparation as the other overload, then passes the caller's table straight
        /// to the private overload, so syncing starts right away.
        /// </summary>
        public void DownloadBrandData(BrandDownLoadCompletedEvent ACallBack, SBrandInfo ABrandInfo, ref ExDataTable AEnableTable)
        {
            m_BrandInfo = ABrandInfo;
            OnBrandDownLoadCompleted = ACallBack;
            m_BrandID = m_BrandInfo.BrandID;
            m_CurrCount = 0;
            m_TotalCount = 0;
            string tmpStr = GetLocalString(string.Format("{0}", m_BrandInfo.BrandName_CN));
            string NotifyInfo = GetLocalString(string.Format("正在初始化{0}", m_BrandInfo.BrandName_CN));
            PlatformInitManager.WorkMsg(this, Status.Running, NotifyInfo, tmpStr);
            DownloadBrandData(ref AEnableTable);
        }

        /// <summary>
        /// 得到大于当前加载时间可更新的表
        /// </summary>
        /// <param name="ABrandInfoList"></param>
        /// <returns></returns>
        public ExDataSet GetUpdateList(ref Hashtable ABrandInfoList)
        {
            // Returns null for an empty hashtable, and a null hashtable throws at Count. Otherwise
            // the value returned is GetBrandVersion's result from a fresh work thread built for
            // the current m_BrandID.
            ExDataSet result = null;
            if (ABrandInfoList.Count > 0)
            {
                result = CreateRequestDataSet(ref ABrandInfoList);
                CBrandDownloadWorkThread thread = new CBrandDownloadWorkThread(m_SysConfigRole, m_BrandID, m_BrandDataManagerSvc);
                result = thread.GetBrandVersion(ABrandInfoList);
            }
            return result;
        }

        /// <summary>
        /// Vdata bytes are rewritten by ref in GetLocalTableLastTime and then deserialized into
        /// TempTable. TempTable's row count becomes the number of completion events to wait for.
        /// </summary>
        private void DownloadBrandData(ref ExDataTable AEnableTable)
        {
          m_RequestDataTable = AEnableTable;

            byte[] ARequestData = AEnableTable.Vdata;
            m_BrandDataManagerSvc.GetLocalTableLastTime(m_BrandInfo.BrandID, ref ARequestData);
            ExDataTable TempTable = ExDataTable.SetData(ARequestData);

            m_TotalCount = TempTable.Rows.Count;
            m_ResultDataSet.Tables.Clear();
            // An empty request completes at once through the callback and never touches the
            // engine.
            if (m_TotalCount == 0)
            {
                OnBrandDownLoadCompleted(m_BrandInfo.BrandID);
                return;
            }

            m_ThreadList.Clear();

            m_CurrPage = 0;
            m_TotalPageCount = 0;
            m_CurrCount = 0;

            IDataParameterList DataParams = new CDataParameterList();
            IExDataParameter param = new CExDataParameter();
            param.DbTypeName = typeof(String).Name;
            param.ParameterName = "BrandID";
            param.Value = m_BrandInfo.BrandID;

            DataParams.Add(param);

            IUserInfo AUserInfo = this.FindLocalUserInfo();

            // The engine is created once per instance and reused. On reuse, EndTask stops the
            // previous task before the new parameters and registrations are applied.
            if (m_DataSyncEngine == null)
            {
                m_DataSyncEngine = new CDataSyncEngine(m_SysConfigRole, AUserInfo, DataParams);
            }
            else
            {
                m_DataSyncEngine.EndTask();
            }

            // The only parameter is BrandID, typed as String, carrying the current brand's ID.
            m_DataSyncEngine.SetParams(DataParams);
            m_DataSyncEngine.SetMaxThread(10);
            m_DataSyncEngine.RegisterDataSyncService(this);
            m_DataSyncEngine.RegisterSyncCompletedEvent(new TableSyncCompletedEvent(On_PublishDataCompleted));
            // The engine starts with the table after GetLocalTableLastTime, the same table the
            // expected count came from.
            m_DataSyncEngine.Start(TempTable, true);
        }

        /// <summary>
        /// Under the shared lock, points the data manager at the current brand before writing, so a
        /// concurrent call cannot switch its BrandID midway. ARequestData may be rewritten by the
        /// callee.
        /// </summary>
        public void UpdateLocalBrand(byte[] AData, ref byte[] ARequestData)
        {
            lock (m_Obj)
            {
                m_BrandDataManagerSvc.BrandID = m_BrandInfo.BrandID;
                m_BrandDataManagerSvc.UpdateLocalBrand(m_BrandInfo.BrandID, AData, ref ARequestData);
            }
        }

        /// <summary>
        /// Unlike the other entry points, this uses the caller's brand ID rather than m_BrandInfo
        /// and does not take the shared lock.
        /// </summary>
        public void SyncDBSchema(string ABrandID, byte[] ASchemaData)
        {
            m_BrandDataManagerSvc.BrandID = ABrandID;
            m_BrandDataManagerSvc.SyncDBSchema(ABrandID, ASchemaData);
        }

        #region 分页操作事件

        /// <summary>
        /// A non-empty table shows progress 0/n and starts the private download while the lock is
        /// held, including the engine start. A null or empty table completes immediately.
        /// </summary>
        public void OnRequestBrandDataCompleted(ref ExDataTable AEnableTable)
        {
            lock (m_Obj)
            {
                if (AEnableTable != null)
                {
                    int tmpCount = AEnableTable.Rows.Count;
                    if (tmpCount > 0)
                    {
                        m_BrandDataManagerSvc.BrandID = m_BrandInfo.BrandID;
                        string NotifyInfo = GetLocalString(string.Format("开始加载{0}", m_BrandInfo.BrandName));
                        // For example, a table of 12 rows shows "0/12" and sets the progress range
                        // to 0..12.
                        PlatformInitManager.WorkMsg(this, Status.Running, GetLocalString(string.Format("0/{0}",tmpCount.ToString())), NotifyInfo);
                        PlatformInitManager.WorkProcess(0, tmpCount);

                        DownloadBrandData(ref AEnableTable);

                    }
                    else
                    {
                        OnBrandDownLoadCompleted(m_BrandInfo.BrandID);
                    }
                }
                else
                {
                    OnBrandDownLoadCompleted(m_BrandInfo.BrandID);
                }
            }
        }

        #endregion


        #region IDataSyncServiceFactory 成员

        /// <summary>
        /// Takes the shared lock so setting BrandID and fetching the service cannot interleave with
        /// UpdateLocalBrand.
        /// </summary>
        public IDataSubscribeService CreateDataSubscribeService()
        {
            lock (m_Obj)
            {
                m_BrandDataManagerSvc.BrandID = m_BrandInfo.BrandID;
                return m_BrandDataManagerSvc.FindService(m_BrandInfo.BrandID);
            }
        }

        /// <summary>
        /// IBrandDownloadService converts implicitly to IPagingQueryService, so the cached download
        /// service also serves paging queries.
        /// </summary>
        public IPagingQueryService CreatePagingQueryService()
        {
            lock (m_Obj)
            {
                return FindBrandDownloadService();
            }
        }
        #endregion

        /// <summary>
        /// Ignores both arguments and counts pages itself.
        /// </summary>
        public void OnPageDownLoadCompleted(int ACurrPage, int ATotalPage)
        {
            lock (m_Obj)
            {
                m_CurrPage++;
                if (m_CurrPage > m_TotalPageCount)
                {
                    m_CurrPage = m_TotalPageCount;
                }
            }
        }

        /// <summary>
        /// IsOk and AErrorObj are ignored, so a failed table still counts toward completion. With a
        /// total of 3, the events show 1/3, 2/3 and 3/3, and the callback fires on the third. The
        /// equality test keeps any extra event from firing it again.
        /// </summary>
        public void On_PublishDataCompleted(bool IsOk, IErrorMsg AErrorObj)
        {
            lock (m_Obj)
            {
                m_CurrCount++;
                string MessageInfo = GetLocalString(string.Format("正在初始化{0}", m_BrandInfo.BrandName_CN));
                PlatformInitManager.WorkMsg(this, Status.Running, GetLocalString(string.Format("{0}/{1}", m_CurrCount, m_TotalCount)), MessageInfo);
                this.PlatformInitManager.WorkProcess(m_CurrCount, m_TotalCount);
                if (m_CurrCount == m_TotalCount)
                {
                    this.PlatformInitManager.WorkProcess(m_CurrCount, m_TotalCount);
                    OnBrandDownLoadCompleted(m_BrandInfo.BrandID);
                }
            }
        }

        #region IInitProc 成员

        public void DoExecute(byte[] AES)
        {

        }

        /// <summary>
        /// Only ends the engine's task. The completion callback is not invoked.
        /// </summary>
        public void Cancel()
        {
            lock (m_Obj)
            {
                if (m_DataSyncEngine != null)
                {
                    m_DataSyncEngine.EndTask();
                }
            }
        }

        /// <summary>
        /// Clears all tracked threads and removes the given observer.
        /// </summary>
        public void AbortDownload(IInitProc AObject)
        {
            foreach (int key in m_ThreadList.Keys)
            {
                CBrandDownloadWorkThread ADataThread = (CBrandDownloadWorkThread)m_ThreadList[key];
            }
            m_ThreadList.Clear();
            m_ObServeres.Remove(AObject);
        }

        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.CVM110_Update;
        }

        public string GetCaption()
        {
            return string.Empty;
        }

        #endregion

        public string GetBrandID()
        {
            return string.Empty;
        }

        public byte[] AESEByte()
        {
            return EncrptAES;
        }

        IAppRole IInitProc.AppRole { get { return base.AppRole; } }
    }
}
