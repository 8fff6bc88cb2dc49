/*
 * Manages brand version data on the client and runs brand publishing. It fetches the milestone
 * table of inner and publish versions from the brand manager service and caches it by brand id. It
 * also merges into that cache the version bytes returned by the edit, edit-check and publish
 * calls. A successful publish stores the brand id and version bytes and opens the progress dialog
 * with this object. DoExecute then asks the partition publish service which rows may be
 * downloaded, refreshes them through the subscribe service, and hands the brand's table to a data
 * sync engine. Each finished table calls On_PublishDataCompleted, which counts progress under the
 * shared lock and, after the last table, publishes the stored version data.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;
using quaveTia.Common.Attribute;

using quaveTia.Client.Common;


using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    internal delegate void PublishCompletedEvent(bool IsOk, Int32 AThreadID);

    /// <summary>
    /// Members used here but not declared here, such as GetServiceObject, GetSysData,
    /// TransactSysData, ErrorTransact and m_IsLoaded, come from CBaseClientManager. This class is
    /// also the factory that the sync engine receives in DoExecute.
    /// </summary>
    [CPlatformAttribute(EPlatformType.PartPlatform)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CBrandAppProvider : CBaseClientManager, IAsyncExecute, IBrandAppProvider ,IDataSyncServiceFactory
    {
        /// <summary>
        /// Counts finished tables in the current publish. It is reset to 0 in DoExecute and
        /// compared against m_TotalCount in each completion callback.
        /// </summary>
        private Int32 m_CurrCount = 0;
        /// <summary>
        /// Holds the row count of the brand's download table, set just before the sync engine
        /// starts.
        /// </summary>
        private Int32 m_TotalCount = 0;
        /// <summary>
        /// Keeps the publish result bytes from BrandPublish until the last completion callback
        /// publishes them to the subscribe service.
        /// </summary>
        private byte[] m_BrandVersionData;

        private Hashtable m_Threads = new Hashtable();
        /// <summary>
        /// Because the lock is static, every provider instance shares it. It guards the brand
        /// manager service setup, the progress counters, cancellation and the final status calls.
        /// </summary>
        private static readonly object m_Obj = new object();

        /// <summary>
        /// The brand manager service is fetched lazily on the first FindBrandManagerService call
        /// and reused after that.
        /// </summary>
        private IBrandManagerService m_BrandManagerSvc;
        /// <summary>
        /// A cached copy of the T_Brand_Milestone table, keyed on m_brand_id. It stays null until a
        /// load or merge supplies it.
        /// </summary>
        private DataTable m_BrandVersion;
        /// <summary>
        /// Maps a brand id to its IDataAccess so that each brand's database service is resolved
        /// once. Only non-null services are stored, so a failed lookup is tried again on the next
        /// call.
        /// </summary>
        private Hashtable m_DataSvcList = new Hashtable();
        /// <summary>
        /// The sync engine is created on the first DoExecute that has rows to publish and is reused
        /// afterwards. Cancel ends its task.
        /// </summary>
        private CDataSyncEngine m_DataSyncEngine;
        /// <summary>
        /// This separate static lock serialises the two factory methods without contending with
        /// m_Obj.
        /// </summary>
        private static readonly object m_FactoryLock = new object();

        /// <summary>
        /// Resolves the config role once. GetDataSvc and the sync engine use it later, and log
        /// output is switched on for this provider.
        /// </summary>
        public CBrandAppProvider(IAppRole AppRole)
        {
            m_IsOutputLog = true;
            m_SysConfigRole = AppRole.PlatformConfigManager.QueryConfigRole(AppRole);
        }

        #region 私有方法
        /// <summary>
        /// Unlike the brand manager service, these lookups are not cached and go through
        /// GetServiceObject on every call.
        /// </summary>
        IPartitionPublishService FindPartitionPublishService()
        {
            return (IPartitionPublishService)GetServiceObject(typeof(IPartitionPublishService));
        }

        IPartitionSubscribeServiceV2 FindPartitionSubscribeService()
        {
            return (IPartitionSubscribeServiceV2)GetServiceObject(typeof(IPartitionSubscribeServiceV2));
        }

        /// <summary>
        /// Clearing the flag and the cached rows forces the next LoadBrandVersion to fetch the
        /// table again. The table object is kept until a new one replaces it.
        /// </summary>
        void RefreshBrandVersion()
        {
            m_IsLoaded = false;
            if (m_BrandVersion != null)
            {
                m_BrandVersion.Clear();
            }
            LoadBrandVersion();
        }

        /// <summary>
        /// Fetches the table at most once per load cycle. m_IsLoaded is set to true even when the
        /// service is missing or the call throws, so no further attempt is made until
        /// RefreshBrandVersion.
        /// </summary>
        void LoadBrandVersion()
        {
            if (!m_IsLoaded)
            {
                IErrorMsg m_oErrorObj = GetErrorObj(ref m_ErrorObj);
                Type eType = typeof(IBrandManagerService);
                // Declared outside the try block so that the finally block can pass back whatever
                // the service left in it.
                byte[] eSysData = null;
                IBrandManagerService re_Svc = FindBrandManagerService();
                if (re_Svc != null)
                {
                    try
                    {
                        eSysData = GetSysData(eType);//访问本机存储的通行证信息
                        // The system data is passed by ref, so the service may replace it. The
                        // finally block hands those possibly updated bytes to TransactSysData.
                        byte[] bData = re_Svc.GetAllVersionData(ref eSysData);
                        if (bData != null)
                        {
                            ExDataSet objDataSet = ExDataSet.SetData(bData);
                            // When the returned set lacks the table, m_BrandVersion keeps its
                            // previous content.
                            if (objDataSet.Tables.Contains("T_Brand_Milestone"))
                            {
                                m_BrandVersion = (ExDataTable)objDataSet.Tables["T_Brand_Milestone"];
                                // Rows.Find in FindBrandVersion and DataToDataTable depends on
                                // this primary key.
                                SetPrimaryKey(m_BrandVersion, "m_brand_id");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorTransact(e, ref m_oErrorObj);
                    }
                    finally
                    {
                        TransactSysData(eType, eSysData);
                    }
                }
                m_IsLoaded = true;
            }
        }

        #endregion
        #region IBrandAppProvider 成员

        //根据厂牌的标记获得厂牌的内部和发布版本
        public IBrandVersion FindBrandVersion(string ABrandID)
        {
            // Returns null when nothing is loaded, when the table is empty or when the brand id
            // has no row. Version cells are converted with ExConvert.ToInt64.
            CBrandVersion re_BrandVersion = null;
            LoadBrandVersion();//加载本机的所有厂牌的版本信息
            if (m_BrandVersion != null && m_BrandVersion.Rows.Count > 0)
            {
                DataRow eRow = m_BrandVersion.Rows.Find(ABrandID);
                if (eRow != null)
                {
                    #region 获得厂牌行的内部和发布版本生成对象返回
                    re_BrandVersion = new CBrandVersion();
                    re_BrandVersion.BrandID = ABrandID;
                    re_BrandVersion.InnerVersion = ExConvert.ToInt64(eRow["m_inner_version"]);
                    re_BrandVersion.PublishVersion = ExConvert.ToInt64(eRow["m_publish_version"]);
                    #endregion
                }
            }
            return re_BrandVersion;
        }

        //先直接获得本机保存的厂牌管理的服务对象(IBrandManagerService - E0A7FDC5-7DB2-40c3-8CFC-305F4BFC008F)
        //以及对应配置文件的数据操作服务对象，初始化服务对象
        private IBrandManagerService FindBrandManagerService()
        {
            // Both the lazy creation and the data binding run under the shared static lock, so
            // concurrent callers do not bind the service twice at once.
            lock (m_Obj)//进入当前PartPltform对象的锁
            {
                if (m_BrandManagerSvc == null)
                {
                    m_BrandManagerSvc = (IBrandManagerService)GetServiceObject(typeof(IBrandManagerService));
                }
                //初始化厂牌维护的主控管理服务一定是CS模式，因此这里直接查找对应系统数据库的服务
                #region 用厂牌维护的主控管理服务对象绑定系统数据库数据操作服务节点
                if (this.AppRole.AppType != EAppType.WinForm)
                {
                    //根据厂牌管理服务名称获得厂牌管理服务配置信息 (relatedData\QuaveTiaDataStructV1_0.xml的E0A7FDC5-7DB2-40c3-8CFC-305F4BFC008F)
                    CRemoteObjectConfig re_RemoteObj = GetRemoteObjectConfig(typeof(IBrandDataService));
                    //根据厂牌及对应的根节点查找对应的数据库数据操作服务
                    IDataAccess m_DataAccess = GetDataSvc(BrandID, m_SysConfigRole, re_RemoteObj, ref m_ErrorObj);
                    // When the brand's database file is missing, the service is returned without a
                    // call to InitService.
                    if (m_DataAccess != null && m_BrandManagerSvc != null)
                    {
                        m_BrandManagerSvc.InitService(m_SysConfigRole, m_DataAccess);//用返回的对象调用厂牌操作函数，绑定厂牌维护的主控管理服务
                    }
                }
                #endregion
                return m_BrandManagerSvc;
            }
        }

        /// <summary>
        /// Builds the brand's database path and caches the resulting data service. The result is
        /// also written to the inherited m_DataSvc field.
        /// </summary>
        protected IDataAccess GetDataSvc(string ABrandID, ISysConfigRole ASysConfigRole, CRemoteObjectConfig ARemoteObjConfig, ref IErrorMsg AErrorObj)
        {
            CDBInfo eDBInfo = null;
            // 如果已经创建过了
            if (m_DataSvcList.Contains(ABrandID))
            {
                m_DataSvc = (IDataAccess)m_DataSvcList[ABrandID];
            }
            else
            {
                // Web clients skip the file-based lookup entirely.
                if (ASysConfigRole.AppRole.AppType != EAppType.WebClient)
                {
                    eDBInfo = GetDBInfo(ARemoteObjConfig);
                    string eDir = Path.GetDirectoryName(eDBInfo.FileName);
                    // For example, a config file C:\data\sys.mdb and the brand B01 give
                    // C:\data\B01.mdb, with B01 as the database name.
                    eDBInfo.FileName = string.Format("{0}\\{1}.mdb", eDir, ABrandID);
                    eDBInfo.DBName = ABrandID;
                    if (File.Exists(eDBInfo.FileName))
                    {
                        // 本级所用的数据服务必须分开
                        m_DataSvc = m_SysConfigRole.AppRole.DataSvcManager.GetDataSvc(m_SysConfigRole.AppName, eDBInfo.DBName, ref AErrorObj);
                        if (m_DataSvc == null)
                        {
                            m_DataSvc = m_SysConfigRole.AppRole.DataSvcManager.CreatePrivateDataSvc(m_SysConfigRole.AppName, eDBInfo.DBName, eDBInfo.ConnectionString, eDBInfo.DBMSID, false, ref AErrorObj);
                        }
                    }
                    else
                    {
                        m_DataSvc = null;
                    }
                }
                if (m_DataSvc != null && !m_DataSvcList.Contains(ABrandID))
                {
                    m_DataSvcList.Add(ABrandID, m_DataSvc);
                }
            }
            return m_DataSvc;
        }

        public bool EditBrand(string ABrandID)
        {
            bool blnRe = false;    //返回值
            // Records the brand as current before any service call.
            m_BrandID = ABrandID;
            IErrorMsg mErrorObj = GetErrorObj(ref m_ErrorObj);

            IBrandManagerService re_Svc = FindBrandManagerService();
            if (re_Svc != null)
            {
                Type type = typeof(IBrandDataService);
                byte[] bSysData = GetSysData(type);
                try
                {
                    byte[] versiondata = null;
                    // The service fills versiondata only through the out parameter. The cache is
                    // merged only when the service reports success.
                    blnRe = re_Svc.EditBrand(ABrandID, out versiondata, ref bSysData);
                    if (blnRe)
                    {
                        DataToDataTable(versiondata);
                    }
                }
                catch (Exception er)
                {
                    ErrorTransact(er, ref mErrorObj);
                }
                finally
                {
                    TransactSysData(type, bSysData);
                }
            }
            return blnRe;
        }

        /// <summary>
        /// Merges incoming milestone rows into the cache, row by row. For example, if the cache
        /// holds B01 with inner version 3 and the input holds B01 with 4 and also B02, then B01 is
        /// updated in place and B02 is added. Null input or input without the table leaves the
        /// cache untouched.
        /// </summary>
        private void DataToDataTable(byte[] AData)
        {
            DataTable eTable = null;
            if (AData != null)
            {
                ExDataSet objDataSet = ExDataSet.SetData(AData);
                if (objDataSet.Tables.Contains("T_Brand_Milestone"))
                {
                    eTable = (ExDataTable)objDataSet.Tables["T_Brand_Milestone"];
                    if (eTable != null)
                    {
                        SetPrimaryKey(eTable, "m_brand_id");
                        if (m_BrandVersion == null)
                        {
                            // Clone copies the schema without rows, so the first merge starts from
                            // an empty table shaped like the input.
                            m_BrandVersion = eTable.Clone();
                            SetPrimaryKey(m_BrandVersion, "m_brand_id");
                        }
                        foreach (DataRow srow in eTable.Rows)
                        {
                            string eBrandID = srow["m_brand_id"].ToString();
                            DataRow eRow = m_BrandVersion.Rows.Find(eBrandID);
                            if (eRow == null)
                            {
                                eRow = m_BrandVersion.NewRow();
                                eRow["m_brand_id"] = eBrandID;
                                m_BrandVersion.Rows.Add(eRow);
                            }
                            eRow["m_inner_version"] = srow["m_inner_version"];
                            eRow["m_publish_version"] = srow["m_publish_version"];
                            // AcceptChanges leaves each merged row Unchanged, so the cache does
                            // not carry pending edits.
                            eRow.AcceptChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The return value comes from the service call alone. Publishing starts only when the
        /// service succeeds and returns version bytes.
        /// </summary>
        public bool BrandPublish(string ABrandID)
        {
            bool blnRe = false;    //返回值
            m_BrandID = ABrandID;
            IErrorMsg mErrorObj = GetErrorObj(ref m_ErrorObj);

            IBrandManagerService re_Svc = FindBrandManagerService();
            if (re_Svc != null)
            {
                Type type = typeof(IBrandDataService);
                byte[] bSysData = GetSysData(type);
                try
                {
                    byte[] versiondata = null;
                    blnRe = re_Svc.BrandPublish(ABrandID, out versiondata, ref bSysData);
                    if (blnRe && versiondata != null)
                    {
                        DataToDataTable(versiondata);

                        // Must follow the merge. DoExecPublish stores these bytes for the final
                        // completion callback.
                        DoExecPublish(ABrandID, versiondata);
                    }
                }
                catch (Exception er)
                {
                    ErrorTransact(er, ref mErrorObj);
                }
                finally
                {
                    TransactSysData(type, bSysData);
                }
            }
            return blnRe;
        }

        public bool IsEnableEdit(string ABrandID)
        {
            bool blnRe = false;    //返回值
            m_BrandID = ABrandID;
            IErrorMsg mErrorObj = GetErrorObj(ref m_ErrorObj);

            IBrandManagerService re_Svc = FindBrandManagerService();
            if (re_Svc != null)
            {
                Type type = typeof(IBrandDataService);
                byte[] bSysData = GetSysData(type);
                try
                {
                    byte[] versiondata = null;
                    blnRe = re_Svc.IsEnableEdit(ABrandID, out versiondata, ref bSysData);
                    // On success any returned rows are merged into the cache. On failure the cache
                    // is loaded instead, which does nothing if it is already loaded.
                    if (blnRe)
                    {
                        if (versiondata != null)
                        {
                            DataToDataTable(versiondata);
                        }
                    }
                    else
                    {
                        LoadBrandVersion();
                    }
                }
                catch (Exception er)
                {
                    ErrorTransact(er, ref mErrorObj);
                }
                finally
                {
                    TransactSysData(type, bSysData);
                }
            }
            return blnRe;
        }

        #endregion

        #region 厂牌版本的发布
        private IViewNotify FindView()
        {
            // Every progress update in this class goes through this dialog and is skipped when it
            // returns null.
            return CProgressDlgManager.GetProcessDlg(false);
        }

        /// <summary>
        /// DoExecute and the completion callback take no brand arguments, so the brand id and bytes
        /// are passed to them through fields.
        /// </summary>
        private void DoExecPublish(string ABrandID, byte[] ABrandVersionData)
        {
            m_BrandID = ABrandID;
            m_BrandVersionData = ABrandVersionData;
            IViewNotify View = FindView();
            if (View != null)
            {
                View.ShowDialog(GetLocalString("准备发布厂牌库，请稍候..."), this);
            }
        }

        private void OnWorkMessage(Status AStatus, string AMessage, string ATitle)
        {
            IViewNotify View = FindView();
            if (View != null)
            {
                View.WorkMsg(AStatus, AMessage, ATitle);
            }
        }

        /// <summary>
        /// Satisfies IAsyncExecute by exposing the base class's AppRole.
        /// </summary>
        IAppRole IAsyncExecute.AppRole
        {
            get { return base.AppRole; }
        }

        /// <summary>
        /// Builds a one-row request for the brand and serialises it with Vdata. The publish service
        /// may rewrite the bytes in place, and the method returns null when that call reports
        /// false.
        /// </summary>
        private byte[] GetBrandVersion(string ABrandID)
        {
            byte[] re_Data = null;
            /// 组织数据包
            ExDataTable objT_Brand_Milestone = GetBrandVersionTableSchema();
            DataRow eRow = objT_Brand_Milestone.NewRow();
            eRow["m_brand_id"] = ABrandID;
            eRow["m_publish_version"] = 0;//使用0版本的，表示该厂牌从服务器下载0版本的数据
            objT_Brand_Milestone.Rows.Add(eRow);
            objT_Brand_Milestone.AcceptChanges();
            ExDataSet objExDataSet = new ExDataSet();
            objExDataSet.Tables.Add(objT_Brand_Milestone);

            byte[] bData = objExDataSet.Vdata;
            if (GetEnableDownloadBrandList(ref bData))//bData有值返回，这样返回值取的是TPartitionPublish里面的版本数据
            {
                re_Data = bData;
            }
            return re_Data;
        }

        private ExDataTable GetBrandVersionTableSchema()
        {
            //基础数据
            ExDataTable T_Brand_Milestone = new ExDataTable();
            T_Brand_Milestone.Columns.Add("m_brand_id", typeof(string));
            // The publish version column is a string column, so the request's 0 is stored as "0".
            T_Brand_Milestone.Columns.Add("m_publish_version", typeof(string));
            T_Brand_Milestone.TableName = "T_Brand_Milestone";
            return T_Brand_Milestone;
        }

        /// <summary>
        /// 行版本服务控制发布的厂牌的可以下载的版本列表
        /// </summary>
        /// <param name="ABrandVersionData">客户端存储厂牌行版本数据的对象</param>
        internal bool GetEnableDownloadBrandList(ref byte[] ABrandVersionData)
        {
            // ABrandVersionData is both the request and the reply. The method returns false, and
            // records the error, if anything throws.
            bool blnRe = false;
            IErrorMsg mErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                blnRe = GetUpdateAmount(ref ABrandVersionData);
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref mErrorObj);
            }
            return blnRe;
        }

        /// <summary>
        /// 获得本次更新有多少个收藏夹？在跟服务器进行比较后，服务器端的版本比客户端大的，就返回这些有更新的服务器端收藏夹信息？
        /// </summary>
        private bool GetUpdateAmount(ref byte[] ARequestData)
        {
            // Returns false without touching the bytes when no publish service is available.
            IPartitionPublishService m_oSvc = FindPartitionPublishService();
            bool blnRet = false;
            if (m_oSvc != null)
            {
                IErrorMsg mErrorObj = GetErrorObj(ref m_ErrorObj);
                Type type = typeof(IPartitionPublishService);
                byte[] bSysData = GetSysData(type);
                try
                {
                    blnRet = (m_oSvc).GetUpdateAmount(ref ARequestData, ref bSysData);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref mErrorObj);
                }
                finally
                {
                    TransactSysData(type, bSysData);
                }
            }
            return blnRet;
        }

        private void SyncSubscribeService(string ABrandID, ref byte[] BrandResourceData)
        {
            // The subscribe service may rewrite the bytes in place. DoExecute treats a null result
            // as a failed publish.
            GetPartitionPublishTableLastTime(ref BrandResourceData);
        }

        internal void GetPartitionPublishTableLastTime(ref byte[] ARequestData)
        {
            // When the parameter check fails or no subscribe service is found, the bytes are left
            // unchanged.
            if (CheckMethodParameters(ARequestData))
            {
                IPartitionSubscribeServiceV2 m_Svc = FindPartitionSubscribeService();
                if (m_Svc != null)
                {
                    Type eType = typeof(IPartitionSubscribeServiceV2);
                    byte[] eSysData = GetSysData(eType);
                    ((IBaseSubscribeService)m_Svc).GetPublishTableLastTime(ref ARequestData, ref eSysData);
                }
            }
        }

        /// <summary>
        /// The sync engine calls this once per finished table. Every call advances the count
        /// whatever IsOk holds. For example, with 3 tables the calls show 1/3 and 2/3 as Working
        /// and 3/3 as Completed. The final version publish is inside the view check, so it runs
        /// only when a progress dialog exists.
        /// </summary>
        public void On_PublishDataCompleted(bool IsOk, IErrorMsg AErrorObj)
        {
            lock (m_Obj)//进入本对象的锁
            {
                m_CurrCount = m_CurrCount + 1;
                string eTitle = string.Empty;
                string eMessage = string.Format("{0}/{1}", m_CurrCount, m_TotalCount);

                Status eStatus = Status.Default;
                IViewNotify m_View = FindView();
                if (m_View != null)
                {
                    if (m_CurrCount == m_TotalCount)
                    {
                        eStatus = Status.Completed;
                        eTitle = GetLocalString("厂牌发布完成");

                        #region 发布行版本
                        if (m_BrandVersionData != null)
                        {
                            ExDataSet objDataSet = ExDataSet.SetData(m_BrandVersionData);
                            // The extracted table serves only as a presence check. The full stored
                            // byte array is what gets published.
                            if (objDataSet.Tables.Contains("T_Brand_Milestone"))
                            {
                                ExDataTable objT_Brand_Milestone = (ExDataTable)objDataSet.Tables["T_Brand_Milestone"];

                                IPartitionSubscribeServiceV2 m_PartitionSubscribeSvc = FindPartitionSubscribeService();
                                if (m_PartitionSubscribeSvc != null)
                                {
                                    Type eType = typeof(IPartitionSubscribeServiceV2);
                                    byte[] eSysData = GetSysData(eType);
                                    m_PartitionSubscribeSvc.PublishBrandVersion(m_BrandVersionData, ref eSysData);//这里面使用发布时应该要改变客户端自己的厂牌，使编辑时从自己的生成库下载数据
                                    if (eSysData != null)
                                    {
                                        TransactSysData(eType, eSysData);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        eStatus = Status.Working;
                    }
                    m_View.WorkMsg(eStatus, eMessage, eTitle);
                    m_View.WorkProcess(m_CurrCount, m_TotalCount);//修改这个进度后，View会绑定对应发布的日志的显示
                }
            }
        }

        /// <summary>
        /// 这个调用应该是强行结束下载用的，例如界面上ESC键按下时使用
        /// 不过一般来说，这个会有对应的界面运行线程来控制，这里似乎用不到。
        /// </summary>
        public void Cancel()
        {
            lock (m_Obj)//进入本对象的锁
            {
                // Nothing happens if no publish has started the engine yet.
                if (m_DataSyncEngine != null)
                {
                    m_DataSyncEngine.EndTask();
                }
            }
        }

        #region DoExecute
        public void DoExecute(IViewNotify AViewNotify)
        {
            string eMessage = string.Empty;
            string eTitle = string.Empty;

            //先直接获得将要处理的发布厂牌的版本信息
            byte[] bData = GetBrandVersion(m_BrandID);
            if (bData == null)
            {
                WriteErrorLog("厂牌版本数据是空的");
            }
            if (bData != null)
            {
                WriteErrorLog("厂牌版本数据正确");
                //服务器端数据保存完成后，同步服务节点的数据
                SyncSubscribeService(m_BrandID, ref bData);

                if (bData == null)
                {
                    CheckFail();
                    return;
                }
                //将下载的厂牌版本数据转发序列化成发布厂牌的数据
                ExDataSet objDataSet = ExDataSet.SetData(bData);
                if (objDataSet == null || objDataSet.Tables.Count == 0) //如果转回的数据为空说明发布的版本数据有错误
                {
                    WriteErrorLog("厂牌数据集是空的");
                    CheckFail();
                    return;
                }
                WriteErrorLog("DoExecute 1");
                //取得发布厂牌 的 发布收藏夹表
                ExDataTable exDataTable = (ExDataTable)objDataSet.Tables[m_BrandID];//需要发版的厂牌
                if (exDataTable == null)
                {
                    WriteErrorLog("DoExecute 2");
                    CheckFail();
                    return;
                }
                WriteErrorLog("DoExecute 3");
                WriteErrorLog("下载列表数量：" + exDataTable.Rows.Count.ToString());
                // With no rows to publish, the run ends as completed without starting the engine.
                if (exDataTable.Rows.Count == 0) //如果没有收藏夹的版本可发版
                {
                    CheckCompleted();
                    return;
                }
                eMessage = GetLocalString("开始发布");
                eTitle = GetLocalString("厂牌发布");
                OnWorkMessage(Status.Working, eMessage, eTitle);

                // The counters are reset before Start because callbacks compare against the total
                // from the moment the engine runs.
                m_CurrCount = 0;
                m_TotalCount = exDataTable.Rows.Count;

                // The only parameter passed to the engine is BrandID as a string.
                IDataParameterList m_Param = new CDataParameterList();
                IExDataParameter m_ExData = new CExDataParameter();
                m_ExData.DbTypeName = typeof(String).Name;
                m_ExData.ParameterName = "BrandID";
                m_ExData.Value = m_BrandID;
                m_Param.Add(m_ExData);
                IUserInfo m_User = FindLocalUserInfo();
                if (m_DataSyncEngine == null)
                {
                    // The engine is created once with the first run's parameters. SetParams
                    // refreshes them on every later run.
                    m_DataSyncEngine = new CDataSyncEngine(m_SysConfigRole, m_User, m_Param);
                }
                m_DataSyncEngine.SetParams(m_Param);
                m_DataSyncEngine.SetMaxThread(10);
                // Registering this object lets the engine use CreateDataSubscribeService and
                // CreatePagingQueryService.
                m_DataSyncEngine.RegisterDataSyncService(this);
                m_DataSyncEngine.RegisterSyncCompletedEvent(new TableSyncCompletedEvent(this.On_PublishDataCompleted));
                m_DataSyncEngine.Start(exDataTable, false);
            }
        }
        #endregion

        private void CheckCompleted()
        {
            lock (m_Obj)//进入本对象的锁
            {
                string eTitle = GetLocalString("厂牌发布完成");
                IViewNotify m_View = FindView();
                if (m_View != null)
                {
                    // Setting progress to 1 of 1 fills the bar, whatever count was shown before.
                    m_View.WorkProcess(1, 1);
                    OnWorkMessage(Status.Completed, "", eTitle);
                }
            }
        }

        /// <summary>
        /// Same as CheckCompleted but reports the Fail status.
        /// </summary>
        private void CheckFail()
        {
            lock (m_Obj)//进入本对象的锁
            {
                string eTitle = GetLocalString("厂牌发布失败");
                IViewNotify m_View = FindView();
                if (m_View != null)
                {
                    m_View.WorkProcess(1, 1);
                    OnWorkMessage(Status.Fail, "", eTitle);
                }
            }
        }

        public EDialogOPKey GetOPKey()
        {
            // Always returns Cancel.
            return EDialogOPKey.Cancel;
        }

        #endregion

        #region IDataSyncServiceFactory 成员

        public IDataSubscribeService CreateDataSubscribeService()
        {
            IDataSubscribeService re_svc;
            lock (m_FactoryLock)
            {
                // The subscribe service is returned as IDataSubscribeService and the publish
                // service as IPagingQueryService.
                re_svc = FindPartitionSubscribeService();
            }
            return re_svc;
        }

        public IPagingQueryService CreatePagingQueryService()
        {
            IPagingQueryService re_svc;
            lock (m_FactoryLock)
            {
                re_svc = FindPartitionPublishService();
            }
            return re_svc;
        }

        #endregion
    }
}
