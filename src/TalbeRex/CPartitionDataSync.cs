/*
 * Publishes one brand's partition data from a publish server to a subscribe server.
 * PublishPartitionData stores the brand and both servers, then shows a dialog that receives this
 * object as the IAsyncExecute to run. PublishPartitionDataToNext stores the same values and calls
 * DoExecute directly. DoExecute reads the brand version from the subscriber and the update amount
 * from the publisher, keeping its T_Brand_Milestone table. It then reads the subscriber's table
 * times and starts a CDataSyncEngine over the brand's table. Each table completion enters
 * On_PublishDataCompleted under a static lock. After the last one, it sends the saved milestone
 * data to the subscriber and either chains to the next callback or ends the task.
 */
namespace TalbeRex
{
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using quaveTia.Common.Interfaces;
    using quaveTia.Client.Common;
    using System;

    public class CPartitionDataSync : CBaseClientDataManager, IAsyncExecute, IDataSyncServiceFactory
    {
        private CPartitionDataPublishCS m_DataPublishCS;
        /// <summary>
        /// Static, so one lock is shared by every instance. It serializes the service-factory calls
        /// made from engine threads and the completion counting.
        /// </summary>
        private static readonly object m_obj = new object();
        private SBrandInfo m_CurrBrandInfo;
        /// <summary>
        /// Count of completion callbacks received so far. It is reset to 0 by both publish entry
        /// points and by DoExecute before the engine starts.
        /// </summary>
        private int m_CurrCount;
        /// <summary>
        /// Milestone table captured from the publisher's update-amount reply. Its Vdata is pushed
        /// to the subscriber only after every table has completed.
        /// </summary>
        private ExDataTable m_BrandVersion;
        /// <summary>
        /// Called with the subscribe server once the publish finishes. When it is null, the task is
        /// ended instead.
        /// </summary>
        private OnNextPublishEvent On_NextPublish;
        private CRemoteServerInfo m_PublishServer;
        private CRemoteServerInfo m_SubscribeServer;
        /// <summary>
        /// Row count of the brand's table in the subscriber's last-time reply. It is the number of
        /// completion callbacks that counts as finished.
        /// </summary>
        private int m_TotalCount;

        public CPartitionDataSync(ISysConfigRole ASysConfigRole) : base(ASysConfigRole)
        {
        }

        public void Cancel()
        {
        }

        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.Cancel;
        }

        /// <summary>
        /// Creates the publish client on first use and reuses it afterwards. The factory methods
        /// call it inside the m_obj lock, so concurrent engine threads do not race on that
        /// creation.
        /// </summary>
        private CPartitionDataPublishCS FindDataSyncSvc()
        {
            if (this.m_DataPublishCS == null)
            {
                this.m_DataPublishCS = new CPartitionDataPublishCS(this.m_SysConfigRole);
            }
            return this.m_DataPublishCS;
        }

        private void GetBrandVersion(CRemoteServerInfo AServerInfo, ref byte[] ARequestData)
        {
            CPartitionDataPublishCS cs = this.FindDataSyncSvc();
            if (cs != null)
            {
                cs.GetBrandVersion(AServerInfo, this.m_CurrBrandInfo.BrandID, ref ARequestData);
            }
        }

        private void GetPartitionPublishTableLastTime(CRemoteServerInfo AServerInfo, ref byte[] ARequestData)
        {
            CPartitionDataPublishCS cs = this.FindDataSyncSvc();
            if (cs != null)
            {
                cs.GetPartitionPublishTableLastTime(AServerInfo, this.m_CurrBrandInfo.BrandID, ref ARequestData);
            }
        }

        private byte[] GetTableList(CRemoteServerInfo APublishServer)
        {
            byte[] ARequestData = null;
            CPartitionDataPublishCS cs = this.FindDataSyncSvc();
            if (cs != null)
            {
                ARequestData = cs.GetTableList(APublishServer);
            }
            return ARequestData;
        }

        private bool GetUpdateAmount(CRemoteServerInfo APublishServer, ref byte[] ARequestData)
        {
            bool flag = false;
            CPartitionDataPublishCS cs = this.FindDataSyncSvc();
            if (cs != null)
            {
                flag = cs.GetUpdateAmount(APublishServer, ref ARequestData);
            }
            return flag;
        }

        private void GetSubscribeTableLastTime(CRemoteServerInfo AServerInfo, ref byte[] ARequestData)
        {
            CPartitionDataPublishCS cs = this.FindDataSyncSvc();
            if (cs != null)
            {
                cs.GetSubscribeTableLastTime(AServerInfo, ref ARequestData);
            }
        }

        private bool PublishBrandVersion(CRemoteServerInfo AServerInfo, byte[] ABrandVersionData)
        {
            bool flag = false;
            CPartitionDataPublishCS cs = this.FindDataSyncSvc();
            if (cs != null)
            {
                flag = cs.PublishBrandVersion(AServerInfo, ABrandVersionData);
            }
            return flag;
        }

        public void DoExecute(IViewNotify AViewNotify)
        {
            // One buffer is reused as the in/out data for each remote call in turn. It holds the
            // subscriber's brand version, then the publisher's update amount, then the
            // subscriber's table last times.
            byte[] ARequestData = null;
            this.GetBrandVersion(this.m_SubscribeServer, ref ARequestData);
            // Any failed check reports an error status and ends the task without contacting the
            // publisher.
            if (base.CheckMethodParameters(new object[] { ARequestData }))
            {
                ExDataTable table;
                ExDataSet set = ExDataSet.SetData(ARequestData);
                string str = CCommonOperation.LanguageConvert(string.Format("开始向{0}发布厂牌{1}", this.m_SubscribeServer.IP, this.m_CurrBrandInfo.BrandName));
                AViewNotify.WorkMsg(Status.Ready, CCommonOperation.LanguageConvert("开始发布数据"), str);
                // Ends with an error status when the call returns false, or when it returns true
                // but leaves the buffer null.
                if (this.GetUpdateAmount(this.m_PublishServer, ref ARequestData))
                {
                    if (ARequestData == null)
                    {
                        str = CCommonOperation.LanguageConvert("服务器发生错误");
                        AViewNotify.WorkMsg(Status.Done, CCommonOperation.LanguageConvert("错误"), "");
                        this.EndTask(false);
                    }
                    else
                    {
                        set = ExDataSet.SetData(ARequestData);
                        // The as cast yields null if the table is missing or of another type. That
                        // table's Vdata is read only at completion.
                        this.m_BrandVersion = set.Tables["T_Brand_Milestone"] as ExDataTable;
                        this.GetSubscribeTableLastTime(this.m_SubscribeServer, ref ARequestData);
                        set = ExDataSet.SetData(ARequestData);
                        // The reply must contain a table named by the brand ID. A missing table
                        // and an empty table are both reported as having nothing to publish, and
                        // both end the task.
                        if ((set != null) && set.Tables.Contains(this.m_CurrBrandInfo.BrandID))
                        {
                            table = set.Tables[this.m_CurrBrandInfo.BrandID] as ExDataTable;
                            if (table.Rows.Count == 0)
                            {
                                str = CCommonOperation.LanguageConvert("没有需要发布的数据");
                                AViewNotify.WorkMsg(Status.Done, CCommonOperation.LanguageConvert("完成"), "");
                                this.EndTask(false);
                            }
                            else
                            {
                                // Each row of the brand's table counts as one completion. For
                                // example, with 3 rows, the progress reads 1/3 and then 2/3, and
                                // the third callback triggers the final version push.
                                this.m_TotalCount = table.Rows.Count;
                                this.m_CurrCount = 0;
                                // The engine receives a single string parameter named BrandID,
                                // carrying the current brand's ID.
                                IDataParameterList AParameterList = new CDataParameterList();
                                IExDataParameter item = new CExDataParameter();
                                item.DbTypeName = typeof(string).Name;
                                item.ParameterName = "BrandID";
                                item.Value = this.m_CurrBrandInfo.BrandID;
                                AParameterList.Add(item);
                                IUserInfo localUserInfo = base.FindLocalUserInfo();
                                CDataSyncEngine engine = new CDataSyncEngine(this.m_SysConfigRole, localUserInfo, AParameterList);
                                engine.SetMaxThread(10);
                                // Registers this object as the factory for remote services. The
                                // engine can therefore obtain the subscribe-side service for
                                // m_SubscribeServer and the paging query service for
                                // m_PublishServer, using up to 10 threads.
                                engine.RegisterDataSyncService(this);
                                engine.RegisterSyncCompletedEvent(new TableSyncCompletedEvent(this.On_PublishDataCompleted));
                                engine.Start(table, false);
                            }
                        }
                        else
                        {
                            str = CCommonOperation.LanguageConvert("没有需要发布的数据");
                            AViewNotify.WorkMsg(Status.Done, CCommonOperation.LanguageConvert("完成"), "");
                            this.EndTask(false);
                        }
                    }
                }
                else
                {
                    AViewNotify.WorkMsg(Status.Done, CCommonOperation.LanguageConvert("错误"), "");
                    this.EndTask(false);
                }
            }
            else
            {
                AViewNotify.WorkMsg(Status.Done, CCommonOperation.LanguageConvert("错误"), "");
                this.EndTask(false);
            }
        }

        public void EndTask(bool AIsExit)
        {
            IViewNotify viewNotify = this.GetViewNotify();
            viewNotify.EndTask(AIsExit);
        }

        public IDataSubscribeService CreateDataSubscribeService()
        {
            IDataSubscribeService service;
            // A null result is returned when no publish client is available. The lock guards the
            // lazy creation in FindDataSyncSvc.
            lock (m_obj)
            {
                IDataSubscribeService service2 = null;
                CPartitionDataPublishCS cs = this.FindDataSyncSvc();
                if (cs != null)
                {
                    service2 = cs.FindRemoteSubscribehService(this.m_SubscribeServer);
                }
                service = service2;
            }
            return service;
        }

        public IPagingQueryService CreatePagingQueryService()
        {
            IPagingQueryService service;
            lock (m_obj)
            {
                IPagingQueryService service2 = null;
                CPartitionDataPublishCS cs = this.FindDataSyncSvc();
                if (cs != null)
                {
                    service2 = cs.FindRemotePublishService(this.m_PublishServer);
                }
                service = service2;
            }
            return service;
        }

        internal void PublishPartitionData(OnNextPublishEvent AOnNextPublishEvent, SBrandInfo ABrandInfo, CRemoteServerInfo APublishServer, CRemoteServerInfo ASubscribeServer)
        {
            this.On_NextPublish = AOnNextPublishEvent;
            this.m_CurrBrandInfo = ABrandInfo;
            this.m_PublishServer = APublishServer;
            this.m_SubscribeServer = ASubscribeServer;
            this.m_TotalCount = 0;
            this.m_CurrCount = 0;
            string msg = CCommonOperation.LanguageConvert(string.Format("准备发布{0}", ABrandInfo.BrandName));
            IViewNotify viewNotify = base.GetViewNotify();
            // The dialog is handed this object, so the dialog drives DoExecute rather than this
            // method.
            viewNotify.ShowDialog(msg, this);
        }

        internal void PublishPartitionDataToNext(OnNextPublishEvent AOnNextPublishEvent, SBrandInfo ABrandInfo, CRemoteServerInfo APublishServer, CRemoteServerInfo ASubscribeServer)
        {
            this.On_NextPublish = AOnNextPublishEvent;
            this.m_CurrBrandInfo = ABrandInfo;
            this.m_PublishServer = APublishServer;
            this.m_SubscribeServer = ASubscribeServer;
            this.m_TotalCount = 0;
            this.m_CurrCount = 0;
            string msg = CCommonOperation.LanguageConvert(string.Format("准备发布{0}", ABrandInfo.BrandName));
            IViewNotify viewNotify = base.GetViewNotify();
            viewNotify.WorkMsg(Status.Ready, CCommonOperation.LanguageConvert("开始发布数据"), msg);
            // Runs synchronously on the caller's thread without a dialog. This lets one brand's
            // publish chain into the next through On_NextPublish.
            this.DoExecute(viewNotify);
        }

        public void On_PublishDataCompleted(bool IsOk, IErrorMsg AErrorObj)
        {
            byte[] datas;
            lock(m_obj)
            {
                IViewNotify viewNotify = this.GetViewNotify();
                // Every call is counted whether IsOk is true or false, and AErrorObj is not read.
                // A call after the total is reached is clamped back to the total, so it runs the
                // final branch again.
                this.m_CurrCount++;
                if (this.m_CurrCount > this.m_TotalCount)
                {
                    this.m_CurrCount = this.m_TotalCount;
                }
                // The brand version data is published to the subscriber only here, after all
                // tables have finished. Progress is then shown as full, for example 3 of 3.
                if (this.m_TotalCount == this.m_CurrCount)
                {
                    datas = this.m_BrandVersion.Vdata;
                    this.PublishBrandVersion(this.m_SubscribeServer, datas);
                    viewNotify.WorkProcess(this.m_CurrCount, this.m_TotalCount);
                    viewNotify.WorkMsg(Status.Done, base.GetLocalString("数据发布完成"), "");
                    // When a next-publish callback is set, it is responsible for continuing.
                    // EndTask is called only when no callback is set.
                    if (this.On_NextPublish != null)
                    {
                        this.On_NextPublish(this.m_SubscribeServer);
                    }
                    else
                    {
                        this.EndTask(false);
                    }
                }
                else
                {
                    viewNotify.WorkProcess(this.m_CurrCount, this.m_TotalCount);
                    string str = string.Format("{0}/{1}", this.m_CurrCount.ToString(), this.m_TotalCount.ToString());
                    viewNotify.WorkMsg(Status.Working, str, "");
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base class's AppRole to the dialog
        /// and engine through IAsyncExecute.
        /// </summary>
        IAppRole IAsyncExecute.AppRole
        {
            get
            {
                return base.AppRole;
            }
        }
    }
}
