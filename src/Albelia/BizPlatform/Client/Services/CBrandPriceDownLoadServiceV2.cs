/*
 * Downloads one brand's price data into the local store and restores a brand's series prices,
 * reporting progress to the platform init manager or to a progress dialog. DownloadBrandData
 * stores the brand and the callback and reads the per-table last-download times from the local
 * data manager. It then hands the request table to a CDataSyncEngine that runs up to 10 threads;
 * the engine uses this object as its factory for subscribe and paging-query services and reports
 * each finished table back through On_PublishDataCompleted. A static lock serializes those
 * callbacks, the shared counter and the BrandID set on the data manager. RevertBrandPrice follows
 * a separate work-thread path.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Windows.Forms;
using System.Threading;
using Albelia.PartPlatform.Client.PartService;


using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;
using quaveTia.Common.Data;
using System.Runtime.Remoting.Messaging;
using Albelia.PartPlatform.Client;
using System.Collections;
using quaveTia.Common.Interfaces;
using WelneTix;


namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// 客户现场品牌资料下载服务
    /// </summary>
    public class CBrandPriceDownLoadServiceV2 : CBaseClientManager, IInitProc, IDataSyncServiceFactory
    {
 
        /// <summary>
        /// Keys passed to RegisterMessage; GetUpdateList is mapped to a status template with one
        /// {0} placeholder.
        /// </summary>
        struct SMessageKey
        {

            internal const string GetUpdateList = "GetUpdateList";
        }
        /// <summary>
        /// m_BrandDataManagerSvc is created before Initialize, and both run before any download or
        /// revert method, all of which use that service.
        /// </summary>
        public CBrandPriceDownLoadServiceV2(ISysConfigRole ASysConfigRole) 
            : base(ASysConfigRole,null)
        {
            this.m_IsOutputLog = true;
            this.m_BrandDataManagerSvc = new CBrandPriceDataManagerService(ASysConfigRole);
            Initialize();
        }


        #region  属性定义

        /// <summary>
        /// The cast runs on each access, so an AppRole that does not implement IPlatformInitManager
        /// throws InvalidCastException at the first progress report.
        /// </summary>
        protected IPlatformInitManager PlatformInitManager
        {
            get { return (IPlatformInitManager)AppRole; }
        }

        #endregion

        /// <summary>
        /// Registers the template for the GetUpdateList key; its {0} takes a library name.
        /// </summary>
        private void Initialize()
        {
            RegisterMessage(SMessageKey.GetUpdateList, "正在获取\"{0}资料库\"可下载更新的列表");
        }

        /// <summary>
        /// 服务代理
        /// </summary>
        private CBrandPriceDataManagerService m_BrandDataManagerSvc;

        /// <summary>
        /// 下载服务哈希表
        /// </summary>
        private Hashtable m_ThreadList = new Hashtable();

        /// <summary>
        /// Set only by FindBrandDownloadService on its first lookup and reused for the rest of this
        /// object's life.
        /// </summary>
        private IPricePublishService m_DataDownSvc;
        /// <summary>
        /// The table passed to the latest download, later handed to the sync engine's Start.
        /// </summary>
        private ExDataTable m_RequestDataTable;

        /// <summary>
        /// 总记录数
        /// </summary>
        private int m_TotalCount;
        private int m_TotalBrandTableCount;
        /// <summary>
        /// Number of finished tables in the current run; each completion callback adds one under
        /// m_Obj and fires the brand callback when it reaches m_TotalCount.
        /// </summary>
        private int m_CurrCount;

        /// <summary>
        /// 下载完成后的事件
        /// </summary>
        BrandDownLoadCompletedEvent OnBrandDownLoadCompleted;

        /// <summary>
        /// The brand being processed, set by DownloadBrandData or RevertBrandPrice and read by the
        /// factory methods and callbacks, so a new run replaces it for every later callback.
        /// </summary>
        SBrandInfo m_BrandInfo;
        /// <summary>
        /// Progress dialog for the revert path, created once by CreateDlg.
        /// </summary>
        IWithoutADViewNotify m_ViewNotify;
        bool m_IsRevertPrice = false;

        int m_PageAmount = 100;

        //分页总记录数
        private int m_TotalPageCount;
        //当前页码
        private int m_CurrPage;

        /// <summary>
        /// Created on the first download and reused; later downloads end its running task before
        /// reconfiguring it.
        /// </summary>
        private CDataSyncEngine m_DataSyncEngine;
        ExDataSet m_ResultDataSet = new ExDataSet();

        /// <summary>
        /// Objects registered through RegisterObServer; Cancel cancels and removes each of them,
        /// while AbortDownload removes only the caller.
        /// </summary>
        List<IInitProc> m_ObServeres = new List<IInitProc>();
        private IComponentList m_ComponentList;
        /// <summary>
        /// Series whose component prices are reset once a revert succeeds.
        /// </summary>
        private CBrandPrice m_CurrBrand;


        /// <summary>
        /// 注册观察事件
        /// </summary>
        /// <param name="AObject"></param>
        public void RegisterObServer(IInitProc AObject)
        {
            // Duplicates are allowed, so an object added twice is cancelled twice by Cancel.
            m_ObServeres.Add(AObject);
        }

        /// <summary>
        /// 下载品牌资料
        /// </summary>
        public void DownloadBrandData(
            BrandDownLoadCompletedEvent ACallBack, 
            SBrandInfo ABrandInfo,
            ref ExDataTable AEnableTable, 
            int ATotalBrandTableCount)
        {

            // The callback and brand are stored first because the private overload may call the
            // callback at once, on this thread, when there is nothing to download.
            m_BrandInfo = ABrandInfo;
            OnBrandDownLoadCompleted = ACallBack;
            m_BrandID = m_BrandInfo.BrandID;

            // Counters restart for every run so progress reads from 0 of the new table count.
            m_CurrCount = 0;
            m_TotalCount = 0;
            m_TotalBrandTableCount = ATotalBrandTableCount;

            string barnName = GetLocalString(string.Format("{0}", m_BrandInfo.BrandName_CN));
            string message = GetLocalString(
                string.Format("正在初始化{0}用户数据", m_BrandInfo.BrandName_CN));

            PlatformInitManager.WorkMsg(
                this, Status.Normal,
                message,
                barnName);


            DownloadBrandData(ref AEnableTable);

        }           

        /// <summary>
        /// Static, so this one lock is shared by every instance of the class; it guards the
        /// counters, m_ThreadList, the observer list and the BrandID set on the data manager
        /// service.
        /// </summary>
        private static readonly object m_Obj = new object();


        private void DownloadBrandData(
            ref ExDataTable AEnableTable)
        {
            {
                m_RequestDataTable = AEnableTable;                

                //取得品牌版本号
                byte[] data = AEnableTable.Vdata;
                
                // The request table's bytes go in by ref and come back replaced by the local
                // last-download time of each table; each returned row is one table to fetch, so 12
                // rows means the brand callback fires on the 12th completion.
                m_BrandDataManagerSvc.GetLocalTableLastTime(m_BrandInfo.BrandID, ref data);

                ExDataTable tableTime = ExDataTable.SetData(data);
                m_TotalCount = tableTime.Rows.Count;

                // Results from an earlier run are dropped even when the early return below is
                // taken.
                m_ResultDataSet.Tables.Clear();

                // With no tables the brand callback fires at once on the calling thread and no
                // sync engine is started.
                if (m_TotalCount == 0)
                {
                    OnBrandDownLoadCompleted(m_BrandInfo.BrandID);
                    return;
                }

                m_ThreadList.Clear();       //下载列表
                m_CurrPage = 0;                     //下载的当前页
                m_TotalPageCount = 0;

                m_CurrCount = 0;

                //开始准备分页下载
                IDataParameterList AFiltrateParams = new CDataParameterList();
                // A BrandID filter is the only parameter; it goes both to a new engine's
                // constructor and through SetParams below, so a reused engine also gets the
                // current brand.
                IExDataParameter pr = new CExDataParameter();
                pr.DbTypeName = typeof(string).Name;
                pr.ParameterName = "BrandID";
                pr.Value = m_BrandInfo.BrandID;
                AFiltrateParams.Add(pr);

                IUserInfo AUser = FindLocalUserInfo();

                // An engine from an earlier download has its task ended before it is reconfigured
                // and started again.
                if (m_DataSyncEngine == null)
                {
                    m_DataSyncEngine = new CDataSyncEngine(m_SysConfigRole, AUser, AFiltrateParams);
                }
                else
                {
                    //先终结
                    m_DataSyncEngine.EndTask();
                }

                m_DataSyncEngine.SetParams(AFiltrateParams);
                // Up to 10 tables are fetched in parallel and their completions arrive on worker
                // threads, which is why the callbacks lock m_Obj.
                m_DataSyncEngine.SetMaxThread(10);

                //注册工作者
                m_DataSyncEngine.RegisterDataSyncService(this);

                //注册结束事件处理
                this.m_DataSyncEngine.RegisterSyncCompletedEvent(new TableSyncCompletedEvent(On_PublishDataCompleted));

                this.m_DataSyncEngine.Start(m_RequestDataTable,true);
            }
        }

        /// <summary>
        /// 数据修正completed(完成订阅数据)
        ///数据传输组件中的ReceiveDataList()方法数据接收完成后调用
        /// </summary>
        public void On_PublishDataCompleted(bool IsOk, IErrorMsg AErrorObj)
        {
            // Serializes completions from parallel workers so each increment and the equality test
            // see one consistent count; IsOk and AErrorObj are not read, so every call counts one
            // table.
            lock (m_Obj)
            {
                m_CurrCount++;
                string title = GetLocalString(
                    string.Format("正在初始化{0}",
                    m_BrandInfo.BrandName_CN));              

                PlatformInitManager.WorkMsg(this, Status.Normal,
                    GetLocalString(string.Format("{0}/{1}", m_CurrCount, m_TotalCount)),
                    title);

                //全表下载，确定下载数
                PlatformInitManager.WorkProcess(m_CurrCount ,m_TotalCount );
                
                // Equality fires the brand callback once per run: with m_TotalCount 3, the third
                // call reaches 3 of 3.
                if (m_CurrCount == m_TotalCount)
                {
                    PlatformInitManager.WorkProcess(m_CurrCount, m_TotalCount);
                    OnBrandDownLoadCompleted(m_BrandInfo.BrandID);
                }

            }
        }

        #region IDataSyncServiceFactory 成员

        /// <summary>
        /// 同步服务工厂要求创建out 对象
        /// </summary>
        public quaveTia.Common.Interfaces.IDataSubscribeService CreateDataSubscribeService()
        {
            quaveTia.Common.Interfaces.IDataSubscribeService obj;
            lock (m_Obj)
            {
                // BrandID is set and the service is fetched under one lock because
                // m_BrandDataManagerSvc is a single object shared by all worker threads.
                this.m_BrandDataManagerSvc.BrandID = m_BrandInfo.BrandID;
                obj = m_BrandDataManagerSvc.FindService();
            }

            return obj;
        }
        #endregion

        #region IDataSyncServiceFactory 成员


        public quaveTia.Common.Interfaces.IPagingQueryService CreatePagingQueryService()
        {
            quaveTia.Common.Interfaces.IPagingQueryService obj;
            lock (m_Obj)
            {
                // Returns the download service proxy, which is created on first use and then
                // cached.
                obj = FindBrandDownloadService();
            }

            return obj;
        }

        #endregion

        /// <summary>
        /// 获下载表的最后下载标识
        /// </summary>
        public ExDataSet GetUpdateList(ref Hashtable ABrandInfoList)
        {
            // An empty brand list returns an empty ExDataSet without creating a work thread.
            ExDataSet AResult = new ExDataSet();
            if (ABrandInfoList.Count > 0)
            {
                //获取本地的版本号
                AResult = CreateRequestDataSet(ref ABrandInfoList);

                // The returned set is the one from GetBrandVersion, which replaces the request set
                // assigned just above.
                CBrandPriceWorkThread BrandPriceThread = new CBrandPriceWorkThread(m_SysConfigRole, m_BrandID);
                AResult = BrandPriceThread.GetBrandVersion(ABrandInfoList);

            }

            return AResult;
        }       

        /// <summary>
        /// 获得需下载的明细表信息
        /// </summary>
        private ExDataSet CreateRequestDataSet(ref Hashtable ABrandInfoList)
        {
            // Builds a data set holding one empty T_Brand_Milestone table.
            ExDataSet AResult = new ExDataSet();

            ExDataTable table = this.CreateBrandVersion();
            AResult.Tables.Add(table);

            return AResult;
        }

        /// <summary>
        /// Defines the brand ID as a string column and the publish version as a long column; no
        /// rows are added here.
        /// </summary>
        private ExDataTable CreateBrandVersion()
        {
            //品牌ID 主键
            //m_brand_id varchar(15) ,
            //m_publish_version decimal(15) ,	--服务器端的主数据版本
                  
            ExDataTable table = new ExDataTable();

            table.Columns.Add("m_brand_id", typeof(string));
            table.Columns.Add("m_publish_version", typeof(long));

            table.TableName = "T_Brand_Milestone";
            
            return table;
        }

        public void SyncDBSchema(byte[] ASchemaData)
        {
            // Passes the schema bytes straight to the data manager service.
            m_BrandDataManagerSvc.SyncDBSchema(ASchemaData);
        }

        public void UpdateLocalBrand(byte[] AData,ref byte[] ARequestData)
        {
            // Holding m_Obj keeps the BrandID on the shared service matched to the brand being
            // written; OnDownLoadCompleted calls this while it already holds m_Obj, which C# lock
            // allows again on the same thread.
            lock (m_Obj)
            {
                m_BrandDataManagerSvc.BrandID = m_BrandInfo.BrandID;
                m_BrandDataManagerSvc.UpdateLocalBrand(AData,ref ARequestData);
                         
            }
        }

        #region 恢复系列价格

        /// <summary>
        /// Stores the series and its component list, looks up the brand info, shows the dialog at
        /// 50 of 100 and starts a work thread whose callback is OnBrandPriceRevertCompleted.
        /// </summary>
        public void RevertBrandPrice(CBrandPrice ABrand, IComponentList AComponentList)
        {
            m_CurrBrand = ABrand;
            m_IsRevertPrice = true;
            m_ComponentList = AComponentList;
            m_BrandInfo = CBrandInfoFactory.GetBrandInfoSvc(m_SysConfigRole).FindBrandInfo(ABrand.BrandID);
            m_BrandID = m_BrandInfo.BrandID;

            // CreateDlg returns the cached dialog after the first call, so this call and the
            // assignment below yield the same object.
            CreateDlg();

            m_CurrCount = 0;
            m_TotalCount = 0;
            m_ViewNotify = CreateDlg();
            string title = this.GetLocalString(string.Format("准备下载：{0}资料库", m_BrandInfo.BrandName));
            string message = GetLocalString( string.Format("{0}资料库：下载中", m_BrandInfo.BrandName));
            m_ViewNotify.WorkProcess(50, 100);
            new CBrandPriceWorkThread(m_SysConfigRole, m_BrandID).RevertBrandPriceData(m_BrandID, AComponentList, new BrandPriceRevertCompletedEvent(OnBrandPriceRevertCompleted));
        }
        /// <summary>
        /// 重新计算系列中各部件的部件价格
        /// </summary>
        /// <param name="AList"></param>
        private void ResetComponentPrice(IComponentList AList)
        {
            for (int i = 0; i < AList.Count; i++)
            {
            }
        }

        #endregion

        /// <summary>
        /// 创建视图对象
        /// </summary>
        public IWithoutADViewNotify CreateDlg()
        {
            // Created once and reused by later reverts; false is passed to GetProcessDlg.
            if (m_ViewNotify == null)
            {
                m_ViewNotify = (IWithoutADViewNotify)CProgressDlgManager.GetProcessDlg(false);
            }

            return m_ViewNotify;
        }

        /// <summary>
        /// 品牌资料下载线完成时调用
        /// </summary>
        ///数据传输组件中的ReceiveDataList()方法数据接收完成后调用
        public void OnDownLoadCompleted(byte[] AResultData, byte[] ARequestData)
        {
            // Completions are serialized as in On_PublishDataCompleted, and progress is reported
            // before the table is written locally.
            lock (m_Obj)
            {
                m_CurrCount++;
                string title = GetLocalString(
                    string.Format("正在初始化{0}",
                    m_BrandInfo.BrandName_CN)); 

                PlatformInitManager.WorkMsg(this, Status.Normal,
                    GetLocalString(string.Format("{0}/{1}", m_CurrCount, m_TotalCount)),
                    title);

                //全表下载，确定下载数
                PlatformInitManager.WorkProcess(m_CurrCount ,m_TotalCount );

                // A null result still counts toward m_TotalCount but writes nothing locally.
                if (AResultData != null)
                {
                    ExDataSet ds = new ExDataSet();
                    // Assigning Vdata loads the serialized data set; only its first table is
                    // processed.
                    ds.Vdata = AResultData;

                    if (ds.Tables.Count > 0)
                    {
                        ExDataTable table = (ExDataTable)ds.Tables[0];
                        string tableName = table.TableName;
                        string pk = string.Empty;

                        // For every table except T_Brand_Res, the PK property is read as a string
                        // and, when it is non-empty, written back as bytes before ds.Vdata is
                        // passed on.
                        if (!CCommonOperation.StringEquals(tableName, "T_Brand_Res"))
                        {
                            pk = StringHelper.ToString(table.GetDataPropertyValue("PK"));
                        }

                        if (!string.IsNullOrEmpty(pk))
                        {
                            table.AddProperty("PK", StringHelper.ToByteArray(pk));
                        }

                        UpdateLocalBrand(ds.Vdata, ref ARequestData);
                    }
                }

                // The same completion rule as On_PublishDataCompleted: the callback fires when the
                // count equals m_TotalCount.
                if (m_CurrCount == m_TotalCount)
                {
                    PlatformInitManager.WorkProcess(m_CurrCount, m_TotalCount);

                    OnBrandDownLoadCompleted(m_BrandInfo.BrandID);
                    
                }

            }
        }

        /// <summary>
        /// 恢复系列价格
        /// </summary>
        /// <param name="AData"></param>
        public void OnBrandPriceRevertCompleted(byte[] AData)
        {
            // The reverted prices are written locally and, only if that succeeds, applied to
            // m_CurrBrand's components; the dialog is finished in both cases.
            lock (m_Obj)
            {
                m_BrandDataManagerSvc.BrandID = m_BrandInfo.BrandID;
                if (m_BrandDataManagerSvc.RevertLocalBrandPrice(AData))
                {
                    m_CurrBrand.ResetComponentPrice(AData);
                }              
                
                m_ViewNotify.WorkProcess(100, 100);
                m_ViewNotify.WorkMsg(Status.Operated, this.GetLocalString("下载完成"), this.GetLocalString(m_BrandInfo.BrandName_CN));
                // Pauses the callback thread for 500 ms after the final message, before
                // EndTask(true).
                System.Threading.Thread.Sleep(500);
                m_ViewNotify.EndTask(true);

            }

        }


        /// <summary>
        /// 取消请求
        /// </summary>
        public void Cancel()
        {
            // Cancels every tracked worker thread and then every observer, all under m_Obj.
            lock (m_Obj)
            {
                //取消线程

                foreach (int threadid in m_ThreadList.Keys)
                {
                    CBrandPriceWorkThread item = (CBrandPriceWorkThread)m_ThreadList[threadid];
                    item.Cancel();
                }
                m_ThreadList.Clear();

                //通知其他服务

                for (int i = m_ObServeres.Count - 1; i >= 0; i--)
                {
                    // Walking from the end lets each item be removed without shifting the ones
                    // still to visit; each is removed before its Cancel is called.
                    IInitProc item = m_ObServeres[i];
                    m_ObServeres.Remove(item);
                    item.Cancel();
                }


            }
        }

        /// <summary>
        /// 工作线程的通知(通知执行者终止操作)
        /// </summary>
        /// <param name="AObject">通知者</param>
        public void AbortDownload(IInitProc AObject)
        {
            // Cancels workers as Cancel does, but without taking m_Obj, and drops only the
            // notifying observer without calling its Cancel.
            foreach (int threadid in m_ThreadList.Keys)
            {
                CBrandPriceWorkThread item = (CBrandPriceWorkThread)m_ThreadList[threadid];
                item.Cancel();
            }

            m_ThreadList.Clear();
            m_ObServeres.Remove(AObject);
        }


        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.Sys_Operation;
        }
        
        public void DoExecute(byte[] AES)
        {

        }

        public string GetCaption()
        {
            return string.Empty;
        }

        /// <summary>
        /// 获得品牌ID
        /// </summary>
        public string GetBrandID()
        {
            return string.Empty;
        }

        /// <summary>
        /// 授权码更新
        /// </summary>
        public Byte[] AESEByte()
        {
            myAES emyAES = new myAES();
            Byte[] AES = emyAES.bGetEncryptAES("<AES_KEY>", "<AES_SECRET>");
            return AES;
        }

        #region 获取服务端资料数据访问服务代理

        /// <summary>
        /// 查找资料下载服务
        /// </summary>
        private IPricePublishService FindBrandDownloadService()
        {
            if (m_DataDownSvc == null)
            {
                CRemoteServerInfo AConfig = null;
                IUserInfo userInfo=FindLocalUserInfo();
                if (userInfo != null)
                {
                    if (userInfo.LocalUserKind == ELocalUserKind.PhysicalFactory)
                    {
                        AConfig = ((IServerList)AppRole).FindUsableRemoteServer(this.m_SysConfigRole.PlatformType, EServerBizType.FactoryPriceData );
                    }
                    else
                    {
                        AConfig = ((IServerList)AppRole).FindUsableRemoteServer(this.m_SysConfigRole.PlatformType, EServerBizType.BrandPriceData);
                    }
                }

                if (AConfig == null)
                {
                    m_DataDownSvc = (IPricePublishService)GetServiceObject(typeof(IPricePublishService));
                }
                else
                {
                    string ServiceAddress = string.Format("{0}://{1}:{2}", AConfig.Protocol, AConfig.IP, AConfig.Port);
                    m_DataDownSvc = (IPricePublishService)GetServiceObject(typeof(IPricePublishService), ServiceAddress);
                }

            }

            return m_DataDownSvc;
        }

        #endregion

        /// <summary>
        /// Explicit implementation that exposes the base AppRole through IInitProc.
        /// </summary>
        quaveTia.Common.IAppRole IInitProc.AppRole
        {
            get { return this.AppRole; }
        }
    }
}
