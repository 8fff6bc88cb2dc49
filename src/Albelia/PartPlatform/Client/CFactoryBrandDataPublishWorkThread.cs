/*
 * Publishes a brand's data to the factory publish service on a background thread and reports
 * completion asynchronously. PublishBrandData stores the callback and starts a thread that runs
 * BeginPublishBrandData. That method finds the service once, sends the system data for the service
 * type by ref and routes any exception to ErrorTransact. In finally it processes the returned
 * system data and server messages, then calls OnCommitCompleted, which starts the callback with
 * BeginInvoke; CommitCompletedCallResults ends that call with EndInvoke.
 */
using System;
using quaveTia.Common;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.Remoting;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 品牌资料发布线程
    /// </summary>
    class CFactoryBrandDataPublishWorkThread : CBasePriceManager
    {
        CommitPriceCompletedEvent OnCommitPriceCompleted;

        /// <summary>
        /// 数据发布服务代理
        /// </summary>
        IFactoryDataPublishService m_Svc;

        /// <summary>
        /// The thread started by the latest PublishBrandData call; Cancel aborts it.
        /// </summary>
        Thread m_CommThread;

        /// <summary>
        /// 构造函数
        /// </summary>
        internal CFactoryBrandDataPublishWorkThread(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole,ABrandID,null)
        {
        }

        /// <summary>
        /// 查找 数据提交服务
        /// </summary>
        private IFactoryDataPublishService FindPublishService()
        {
            if (m_Svc == null)
            {
                // Created on first use and cached for later publishes by this object.
                m_Svc = (IFactoryDataPublishService)GetServiceObject(typeof(IFactoryDataPublishService));
            }

            return m_Svc;
        }

        /// <summary>
        /// 取消发布
        /// </summary>
        public void Cancel()
        {
            //取消发布线程

            if (m_CommThread != null)
                m_CommThread.Abort();

        }

        internal void PublishBrandData(string ABrandID,CommitPriceCompletedEvent ACommitPriceCallBack)
        {                                    
            this.OnCommitPriceCompleted = ACommitPriceCallBack;
            ThreadStart threadStart = new ThreadStart(this.BeginPublishBrandData);
            Thread thread = new Thread(threadStart);
            m_CommThread = thread;
            thread.Priority = ThreadPriority.Normal;
            // As a background thread it does not keep the process alive if the application exits
            // during publishing.
            thread.IsBackground = true;
            thread.Name = "DownloadBrandDataThread";
            thread.Start();
        }
        

        /// <summary>
        /// 开始发布品牌资料
        /// </summary>
        public void BeginPublishBrandData()
        {
            IErrorMsg err = GetErrorObj(ref m_ErrorObj);

            Type AType = typeof(IFactoryDataPublishService);
            IFactoryDataPublishService svc = this.FindPublishService();
            // When no service is found, nothing is sent and the completion callback is not
            // invoked.
            if (svc != null)
            {
                byte[] data = GetSysData(AType);

                try
                {
                    //请求发布
                    svc.PublishData(this.m_BrandID, ref data);
                }
                catch (Exception err2)
                {
                    this.ErrorTransact(err2, ref err);
                }
                finally
                {
                    // The finally block runs after success or a handled exception, so completion
                    // is reported in both cases.
                    this.TransactSysData(AType, data);
                    TransactServerMessage();
                    OnCommitCompleted();
                }
            }
        }

        protected virtual void OnCommitCompleted()
        {                        
            lock (m_obj)
            {
                // The callback is started asynchronously so the publishing thread does not wait
                // for it to finish; the state object is a plain placeholder.
                AsyncCallback RemoteCallback = new AsyncCallback(CommitCompletedCallResults);

                // 定义对象状态信息。
                object ar2 = new object();

                // 异步调用客户代理的回掉函数.
                OnCommitPriceCompleted.BeginInvoke(RemoteCallback, ar2);
            }
        }

        /// <summary>
        /// 获得异步调用的结果
        /// </summary>
        /// <param name="ar"></param>
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CommitCompletedCallResults(IAsyncResult ar)
        {

            // 提取委托。
            CommitPriceCompletedEvent del = (CommitPriceCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;

            // 调用EndInvoke来获得回调方法的返回值（内容）。
            del.EndInvoke(ar);

        }

        /// <summary>
        /// Static, so every instance starts its callback under this one lock.
        /// </summary>
        private static readonly object m_obj = new object();
    }
}
