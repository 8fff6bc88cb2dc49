/*
 * Publishes one brand's data. It first fetches the brand version, then asks the publish service
 * for update amounts, keeps the milestone table, fetches last publish times and hands the rows of
 * the table named after the brand to a CDataSyncEngine. Each completion comes back through
 * On_PublishDataCompleted, which counts calls under a lock. When the count reaches the row total,
 * it publishes the kept version if no copy failed, then fires the next-publish callback. Every
 * path that starts no engine calls ExecNextPublish directly, so the publish chain still moves on.
 * RegisterDataSyncService must run first, because every service lookup dereferences
 * m_DataSyncService.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

using Albelia.PartPlatform.Common.Interfaces;
namespace Albelia.PartPlatform.Services
{
    public class CBrandDataSync : CBaseManagerEx, IDataSyncServiceFactory
    {
        /// <summary>
        /// Static, so one lock is shared by every instance: completion handling and the two Create
        /// methods of all instances run one at a time.
        /// </summary>
        private static readonly object m_obj = new object();

        /// <summary>
        /// Invoked exactly once per publish, either directly on an early exit or by the completion
        /// handler after the last row.
        /// </summary>
        private OnNextPublishEvent On_NextPublish;

        /// <summary>
        /// 数据同步服务
        /// </summary>
        private SDataSyncService m_DataSyncService;

        /// <summary>
        /// 总数目
        /// </summary>
        private int m_TotalCount;
        /// <summary>
        /// 当前数目
        /// </summary>
        private int m_CurrCount;
        /// <summary>
        /// Set when any copy in the current run completes with a failure flag.
        /// </summary>
        private bool m_RunFailed;
        /// <summary>
        /// 下载的版本号
        /// </summary>
        private ExDataTable m_BrandVersion;

        public CBrandDataSync(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
        }

        internal void RegisterDataSyncService(SDataSyncService ADataSyncervice)
        {
            this.m_DataSyncService = ADataSyncervice;
        }

        internal bool PublishFactoryBrandData(string ABrandID, OnNextPublishEvent ANextPublishEvent, out string AMessage)
        {
            bool result = false;
            AMessage = string.Empty;
            byte[] requestData = null;

            // Stored before any remote call, so the early-exit branches and later engine callbacks
            // both see this run's callback.
            this.On_NextPublish = ANextPublishEvent;

            //1、首先获得品牌的版本信息
            this.GetBrandVersion(ABrandID, ref requestData);

            //2、判断是否更新数据
            if (this.CheckMethodParameters(requestData))
            {
                ExDataSet dataSet = ExDataSet.SetData(requestData);
                // A false result, whether from the service, a missing service or a caught
                // exception, skips straight to the next publish.
                if (this.GetUpdateAmount(ref requestData))
                {
                    // A true result with no returned buffer means nothing needs updating.
                    if (requestData == null)
                    {
                        result = this.ExecNextPublish();
                        return result;
                    }
                    else
                    {
                        dataSet = ExDataSet.SetData(requestData);
                        // Kept until every row has finished, then published as the brand's new
                        // version if every row succeeded.
                        this.m_BrandVersion = (ExDataTable)dataSet.Tables["T_Brand_Milestone"];

                        if (this.m_BrandVersion != null && this.m_BrandVersion.Rows.Count > 0)
                        {
                            this.GetSubscribeTableLastTime(ref requestData);

                            dataSet = ExDataSet.SetData(requestData);
                            // The rows to sync come from the table whose name equals the brand ID;
                            // without it the publish moves on.
                            if (dataSet != null && dataSet.Tables.Contains(ABrandID))
                            {
                                ExDataTable table = (ExDataTable)dataSet.Tables[ABrandID];
                                if (table.Rows.Count == 0)
                                {
                                    result = this.ExecNextPublish();
                                    return result;
                                }
                                // These counters are reset before the engine starts, so the
                                // completion handler can only see this run's values.
                                this.m_TotalCount = table.Rows.Count;
                                this.m_CurrCount = 0;
                                this.m_RunFailed = false;

                                IDataParameterList ADataParameterList = new CDataParameterList();

                                IExDataParameter par = new CExDataParameter();
                                par.DbTypeName = typeof(string).Name;
                                par.ParameterName = "BrandID";
                                par.Value = ABrandID;
                                ADataParameterList.Add(par);

                                // The engine gets the local user for this app and a single BrandID
                                // parameter. Because this class is registered as the engine's
                                // service factory, the engine can reach the subscribe and publish
                                // services through the Create methods.
                                IUserInfo AEntryInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                                CDataSyncEngine AEngine = new CDataSyncEngine(m_SysConfigRole, AEntryInfo, ADataParameterList);
                                AEngine.SetMaxThread(10);
                                AEngine.RegisterDataSyncService(this);
                                AEngine.RegisterSyncCompletedEvent(this.On_PublishDataCompleted);
                                AEngine.Start(table, false);

                                // True here means the sync was started, not finished. The
                                // next-publish callback fires later, from On_PublishDataCompleted.
                                result = true;
                            }
                            else
                            {
                                result = this.ExecNextPublish();
                            }
                        }
                        else
                        {
                            result = this.ExecNextPublish();
                        }

                    }
                }
                else
                {
                    result = this.ExecNextPublish();
                }
            }
            else
            {
                result = this.ExecNextPublish();
            }

            return result;
        }

        /// <summary>
        /// Returns false when no callback was registered, so PublishFactoryBrandData reports false
        /// for that path.
        /// </summary>
        private bool ExecNextPublish()
        {
            bool result = false;
            
            if (this.On_NextPublish != null)
            {
                this.On_NextPublish();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Counts completions under the static lock, since the engine may run up to ten threads.
        /// For example, with 3 rows, the third call makes the count equal the total; the version is
        /// published only if none of the three reported a failure. The next-publish callback fires
        /// either way.
        /// </summary>
        public void On_PublishDataCompleted(bool IsOk, IErrorMsg AErrorObj)
        {
            lock (m_obj)
            {
                this.m_CurrCount++;
                if (!IsOk)
                {
                    this.m_RunFailed = true;
                }
                // Clamps the count at the total, so extra calls cannot push it past the row count.
                if (this.m_CurrCount > this.m_TotalCount)
                {
                    this.m_CurrCount = this.m_TotalCount;
                }

                if (this.m_TotalCount == this.m_CurrCount)
                {
                    IPartitionSubscribeServiceV2 svc = this.m_DataSyncService.SubscribeSvc;
                    if(svc != null && this.m_BrandVersion != null && !this.m_RunFailed)
                    {
                        byte[] sysData = null;
                        byte[] dBuffer = this.m_BrandVersion.Vdata;
                        svc.PublishBrandVersion(dBuffer, ref sysData);
                    }

                    if (this.On_NextPublish != null)
                    {
                        this.On_NextPublish();
                    }
                }
            }
        }

        /// <summary>
        /// 数据订阅服务引用
        /// </summary>
        /// <returns>
        /// 返回 IRemotePartitionSubscribeService 实例
        /// </returns>
        public IRemotePartitionSubscribeService FindDataSubscribehService()
        {
            // Throws NullReferenceException if RegisterDataSyncService has not been called.
            return m_DataSyncService.SubscribeSvc;
        }

        /// <summary>
        /// 数据发布服务引用
        /// </summary>
        /// <returns>
        /// 返回 IBaseBrandPublishService 实例
        /// </returns>
        public IBaseBrandPublishService FindDataPublishService()
        {
            return m_DataSyncService.PublishSvc;
        }

        /// <summary>
        /// 请求BrandVersion下载数据
        /// </summary>
        private void GetBrandVersion(string ABrandID, ref byte[] ARequestData)
        {
            // An exception from the remote call goes to ErrorTransact. The finally block then
            // passes the returned sysData to TransactSysData, which throws when it reports an
            // error, and PublishFactoryBrandData does not catch that.
            IErrorMsg anErrorObj = GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService svc = this.FindDataSubscribehService();

            if (svc != null)
            {
                byte[] sysData = null;

                try
                {
                    svc.GetBrandVersion(ABrandID, ref ARequestData, ref sysData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref anErrorObj);
                }
                finally
                {
                    // When the remote call threw before filling sysData, null is passed here.
                    TransactSysData(typeof(IRemotePartitionSubscribeService), sysData);
                }
            }
        }

        /// <summary>
        /// 请求更新数据,返回是否有数据返回
        /// </summary>
        private bool GetUpdateAmount(ref byte[] ARequestData)
        {
            bool result = false;

            IErrorMsg anErrorObj = GetErrorObj(ref m_ErrorObj);
            IBaseBrandPublishService svc = this.FindDataPublishService();

            if (svc != null)
            {
                byte[] sysData = null;

                try
                {
                    // ARequestData is sent as the request and replaced by the service's reply.
                    result = svc.GetUpdateAmount(ref ARequestData, ref sysData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref anErrorObj);
                }
                finally
                {
                    TransactSysData(typeof(IBaseBrandPublishService), sysData);
                }
            }

            return result;
        }

        /// <summary>
        /// 获得已发布数据信息
        /// </summary>
        private void GetSubscribeTableLastTime(ref byte[] ARequestData)
        {
            IErrorMsg anErrorObj = GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService svc = this.FindDataSubscribehService();

            if (svc != null)
            {
                byte[] sysData = null;

                try
                {
                    // On return, ARequestData holds the last-publish-time data in place of the
                    // milestone request.
                    svc.GetPublishTableLastTime(ref ARequestData, ref sysData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref anErrorObj);
                }
                finally
                {
                    TransactSysData(typeof(IRemotePartitionSubscribeService), sysData);
                }
            }
        }

        /// <returns>
        /// IDataSubscribeService实例
        /// </returns>
        public IDataSubscribeService CreateDataSubscribeService()
        {
            // Takes the same static lock as the completion handler, so this waits while a run is
            // finishing its publish and callback.
            lock (m_obj)
            {
                return m_DataSyncService.SubscribeSvc;
            }
        }

        /// <returns>
        /// IPagingQueryService实例
        /// </returns>
        public IPagingQueryService CreatePagingQueryService()
        {
            lock (m_obj)
            {
                return m_DataSyncService.PublishSvc;
            }
        }

        /// <summary>
        /// Loads the remote call's system data into DataWrapSvc and reads its error object. A
        /// non-OK error becomes an Exception carrying the error manager's message text.
        /// </summary>
        protected override void TransactSysData(Type ARemoteObjectTeype, byte[] ASysData)
        {
            base.DataWrapSvc.SystemData = ASysData;
            IErrorMsg anErrorObj = base.DataWrapSvc.GetErrorObj();
            if (anErrorObj != null && !anErrorObj.IsOK)
                throw new Exception(this.m_ErrorManager.GetErrorInfo(anErrorObj));
        }
    }
}
