/*
 * Loads the web catalog from the first remote login server on a background thread and hands the
 * outcome to a callback supplied by the caller. BeginLoadWebCatalog stores the callback and the
 * user, then starts LoadWebCatalog on a new thread. That method finds or reuses the remote catalog
 * service, loads the data and ends by raising the callback asynchronously with a success flag and
 * the returned bytes.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using System.Threading;
using quaveTia.Common.Interfaces;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// Web目录后台装载线程类(即：首次连接时使用)
    /// </summary>
    internal class CWebCatalogWorkThread : CBaseClientManager
    {
        #region 变量
        private IRemoteManagerLoginService m_Svc = null;
        private byte[] m_LoginInfo = null;
        /// <summary>
        /// 通讯线程
        /// </summary>
        private Thread m_CommThread;

        private LoadCatalogCompletedEvent OnLoadCompleted;

        private IWebCatalogQueryService m_WebCatalogSvc = null;
        #endregion

        #region 构造函数
        internal CWebCatalogWorkThread(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            Initialize();
        }
        #endregion

        #region 消息注册
        private struct MessageKey
        {
            internal const string NetError = "NetError";
        }

        private void Initialize()
        {
            // Registers the network-failure text under the NetError key with the base manager.
            RegisterMessage(MessageKey.NetError, "网络故障，请检查网络！");
        }
        #endregion

        #region 方法
        #region 公有方法
        /// <summary>
        /// 开始装载Web目录
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <param name="ALoadCatalogCompletedEvent"></param>
        public void BeginLoadWebCatalog(IUserInfo AUserInfo, LoadCatalogCompletedEvent ALoadCatalogCompletedEvent)
        {
            // Stored before the thread starts, because LoadWebCatalog reads them on that thread.
            this.OnLoadCompleted = ALoadCatalogCompletedEvent;
            this.m_UserInfo = AUserInfo;
            ThreadStart myThreadDelegate = new ThreadStart(LoadWebCatalog);
            m_CommThread = new Thread(myThreadDelegate);
            m_CommThread.Priority = System.Threading.ThreadPriority.Normal;
            // A background thread, so a load still running does not keep the process alive on
            // exit.
            m_CommThread.IsBackground = true;        //设置为后台线程
            m_CommThread.Name = "WebCatalogThread";
            m_CommThread.Start();
        }
        #endregion

        /// <summary>
        /// 查找Web目录服务
        /// </summary>
        /// <returns></returns>
        private IWebCatalogQueryService FindWebCatalogService()
        {
            // The proxy is cached after the first success; if no login server is listed it stays
            // null and the next call looks again.
            if (m_WebCatalogSvc == null)
            {
                CRemoteServerInfo lServer = null;
                List<CRemoteServerInfo> lServerInfoList = ((IServerList)this.AppRole).FindRemoteLoginServer();
                if (lServerInfoList.Count > 0)
                {
                    // Only the first listed server is used.
                    lServer = lServerInfoList[0];
                }
                if (lServer != null)
                {
                    string lRemoteSvrURL = this.GetServerURL(lServer);
                    string lObjectUri = string.Empty;
                    m_WebCatalogSvc = (IWebCatalogQueryService)this.CreatorRemoteObject(typeof(IWebCatalogQueryService), lRemoteSvrURL);
                }
            }
            return m_WebCatalogSvc;
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            try
            {
                // Any exception is swallowed, including the one raised when BeginLoadWebCatalog
                // has not yet created the thread.
                this.m_CommThread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// 异步装载Web目录
        /// </summary>
        public void LoadWebCatalog()
        {
            GetErrorObj(ref this.m_ErrorObj);
            bool lIsOk = false;
            byte[] lServerInfo = null;
            try
            {
                IWebCatalogQueryService lSvc = FindWebCatalogService();
                if (lSvc != null)
                {
                    byte[] lSysData = base.GetSysData(typeof(IWebCatalogQueryService));
                    lSvc.Nothing();
                    lServerInfo = lSvc.Load(ref lSysData);
                    // Set only after Load returns, so an exception from FindWebCatalogService,
                    // GetSysData or Load leaves it false and the bytes null.
                    lIsOk = true;
                }
            }
            catch (Exception e)
            {
                this.m_IsOutputLog = true;
                WriteErrorLog(e.Message);
            }
            // Runs whether or not the load succeeded, so the callback also hears about failures,
            // with false and null.
            this.OnLoadCatalogCompleted(lIsOk, lServerInfo);
        }

        protected virtual void OnLoadCatalogCompleted(bool AIsOk, byte[] AServerInfo)
        {
            lock (m_obj)
            {
                // BeginInvoke runs the callback on a thread-pool thread; the static lock keeps the
                // start of callbacks to one instance at a time, not the callbacks themselves.
                AsyncCallback callback = new AsyncCallback(LoadCatalogCallResults);
                object state = new object();
                this.OnLoadCompleted.BeginInvoke(AIsOk, AServerInfo, callback, state);
            }
        }
        #endregion

        #region Private Methods
        [System.Runtime.Remoting.Messaging.OneWay]
        public void LoadCatalogCallResults(IAsyncResult ar)
        {
            LoadCatalogCompletedEvent sender = (LoadCatalogCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            // EndInvoke finishes the asynchronous call and rethrows here any exception the
            // callback threw.
            sender.EndInvoke(ar);
        }
        #endregion

        #region Private Properties
        private static readonly object m_obj = new object();	//声明对象实例
        #endregion
    }
}
