/*
 * Runs price-upload calls to IPriceCommitService on background threads and reports back through
 * delegates invoked asynchronously. RequestBrandData starts a thread that fetches the list of
 * tables the server accepts, removes the T_PropertyKeyWord entry and hands the list to the stored
 * callback. CommitBrandPriceData starts a thread that sends one data package with ExecCommit and
 * then raises the stored completion callback. Each service call is bracketed by GetSysData and
 * TransactSysData, with TransactSysData in a finally block. Each instance holds only one callback
 * and one payload in its fields, so one instance serves one request or one commit.
 */
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using System;
using System.Threading;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 厂牌价格工作线程
    /// </summary>
    internal class CBrandPriceWorkThread : CBasePriceManager
    {
        /// <summary>
        /// 分割线程同步变更的标识
        /// </summary>
        private static readonly object m_obj = new object();

        /// <summary>
        /// 请求完成事件
        /// </summary>
        private CommitPriceCompletedEvent OnCommitPriceCompleted;

        /// <summary>
        /// 请求完成事件
        /// </summary>
        private Albelia.PartPlatform.Client.PartService.RequestDataCompletedEvent OnRequestDataCompleted;

        /// <summary>
        /// 获取请求的数据库列表服务
        /// </summary>
        private IPriceCommitService m_PriceCommitSvc;

        /// <summary>
        /// 数据包数据
        /// </summary>
        private byte[] m_CommitData;

        /// <summary>
        /// 请求列表包数据
        /// </summary>
        private byte[] m_RequestData;

        /// <summary>
        /// 计算的线程
        /// </summary>
        private Thread m_CommThread;

        /// <summary>
        /// 构建CBrandPriceWorkThread类的一个新实例。
        /// </summary>
        internal CBrandPriceWorkThread(quaveTia.Common.ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
            // The service proxy is resolved once at construction and reused by both kinds of call.
            m_PriceCommitSvc = (IPriceCommitService)GetServiceObject(typeof(IPriceCommitService));
        }

        /// <summary>
        /// 请求具体的内容
        /// </summary>
        /// <param name="ABrandID">厂牌ID</param>
        /// <param name="ARequestDataCallBack">请求数据的回调</param>
        internal void RequestBrandData(string ABrandID, Albelia.PartPlatform.Client.PartService.RequestDataCompletedEvent ARequestDataCallBack)
        {
            OnRequestDataCompleted = ARequestDataCallBack;
            m_BrandID = ABrandID;
            ThreadStart RefreshDelegate = new ThreadStart(RequestUpdateList);
            // The thread is kept in a field so that Cancel can abort it. Only this request thread
            // is kept; commit threads are local to CommitBrandPriceData.
            m_CommThread = new Thread(RefreshDelegate);
            //设置线程为后台线程,优先级为正常
            m_CommThread.Priority = System.Threading.ThreadPriority.Normal;
            // As a background thread it does not keep the process alive if the application exits
            // while the request is pending.
            m_CommThread.IsBackground = true;
            m_CommThread.Name = "RequestUpdateListThread";
            m_CommThread.Start();
        }

        /// <summary>
        /// 取消正在执行的线程
        /// </summary>
        public void Cancel()
        {
            // RequestBrandData must have run first, because m_CommThread is only assigned there.
            m_CommThread.Abort();
        }

        /// <summary>
        /// 执行报价包提工作
        /// </summary>
        /// <param name="AData">包数据</param>
        /// <param name="ARequestData">请求到的清单</param>
        /// <param name="ACommitPriceCallBack">提交完成事件</param>
        internal void CommitBrandPriceData(byte[] AData, byte[] ARequestData, CommitPriceCompletedEvent ACommitPriceCallBack)
        {
            OnCommitPriceCompleted = ACommitPriceCallBack;
            m_RequestData = ARequestData;
            // The payload is stored in fields that the new thread reads later, so a second call on
            // the same instance before that read would replace it.
            m_CommitData = AData;
            ThreadStart RefreshDelegate = new ThreadStart(BeginCommitBrandPriceData);
            Thread lCommitThread = new Thread(RefreshDelegate);
            //设置线程为后台线程,优先级为正常
            lCommitThread.Priority = System.Threading.ThreadPriority.Normal;
            lCommitThread.IsBackground = true;
            lCommitThread.Name = "DownloadBrandDataThread";
            lCommitThread.Start();
        }

        /// <summary>
        /// 请求包列表
        /// </summary>
        private void RequestUpdateList()
        {
            ExDataTable lEnableTable = GetTableList(m_BrandID);
            if (lEnableTable != null)
            {
                #region 删除不需要的数据项
                #region 按照表名建立索引
                ExDataTable lIndex = lEnableTable;
                // Makes the table-name column the primary key, so that Rows.Find below can look a
                // row up by table name. lIndex is the same table object, not a separate index.
                base.SetPrimaryKey(lIndex, new string[] { TDataRequestTableField.Name });
                #endregion

                //查找是否有物料属性
                System.Data.DataRow mDr = lEnableTable.Rows.Find("T_PropertyKeyWord");
                if (mDr != null)
                    mDr.Delete();
                #endregion
                // Delete only marks the row as deleted. AcceptChanges removes it from Rows, so the
                // caller's row count no longer includes T_PropertyKeyWord.
                lEnableTable.AcceptChanges();
            }

            //请求完成
            OnRequestCompleted(ref lEnableTable);

        }

        /// <summary>
        /// 获取服务器端最后一次的时间列表
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private ExDataTable GetTableList(String ABrandID)
        {
            ExDataTable lResult = null;
            byte[] AData = null;
            quaveTia.Common.IErrorMsg nErrorInfo = base.GetErrorObj(ref m_ErrorObj);
            Type nObjectType = typeof(IPriceCommitService);
            byte[] nSysData = GetSysData(nObjectType);
            try
            {
                // The server writes the serialized table list into AData. A result that
                // CheckMethodParameters rejects leaves lResult null.
                this.m_PriceCommitSvc.GetServerTableLastTime(ABrandID, ref AData, ref nSysData);
                if (CheckMethodParameters(AData))
                {
                    lResult = ExDataTable.SetData(AData);
                }
            }
            catch (Exception AExp)
            {
                // An exception from the service is passed to ErrorTransact instead of leaving the
                // method, and lResult then stays null.
                ErrorTransact(AExp, ref nErrorInfo);
            }
            finally
            {
                // The session data the service returned is handed back whether the call succeeded
                // or failed.
                TransactSysData(nObjectType, nSysData);
            }
            return lResult;
        }

        /// <summary>
        /// 启动上传请求清单
        /// </summary>
        private void BeginCommitBrandPriceData()
        {
            CommitPriceData(m_CommitData, ref m_RequestData);
            // The completion callback runs on the same background thread once CommitPriceData has
            // returned.
            OnCommitCompleted();
        }

        /// <summary>
        /// 提交报价操作
        /// </summary>
        /// <param name="AData">报价包</param>
        /// <param name="ARequestData">请求包列表，请求成功后的内容存储在此</param>
        private void CommitPriceData(byte[] AData, ref byte[] ARequestData)
        {
            quaveTia.Common.IErrorMsg nErrorInfo = base.GetErrorObj(ref m_ErrorObj);
            Type nObjectType = typeof(IPriceCommitService);
            byte[] nSysData = GetSysData(nObjectType);
            try
            {
                // ARequestData is passed by ref, so the service can write its result back into
                // m_RequestData.
                this.m_PriceCommitSvc.ExecCommit(AData, ref ARequestData, ref nSysData);
            }
            catch (Exception AExp)
            {
                ErrorTransact(AExp, ref nErrorInfo);
            }
            finally
            {
                TransactSysData(nObjectType, nSysData);
            }
        }

        /// <summary>
        /// 完成委托回调
        /// </summary>
        /// <param name="AEnableTable">完成后的返回值</param>
        protected virtual void OnRequestCompleted(ref quaveTia.Common.Data.ExDataTable AEnableTable)
        {
            lock (m_obj)
            {
                //异步回调信息
                AsyncCallback abk = new AsyncCallback(RequestCompletedCallResults);
                //当前状态值，供开始调用
                object state = AEnableTable;
                //开始异步回调过程
                OnRequestDataCompleted.BeginInvoke(ref AEnableTable, abk, state);
            }
        }

        /// <summary>
        /// 被调用方法的名称，该方法用来处理异步回调信息
        /// </summary>
        /// <param name="ar"></param>
        [System.Runtime.Remoting.Messaging.OneWay]
        public void RequestCompletedCallResults(IAsyncResult ar)
        {
            // The delegate and the state are recovered from the AsyncResult. EndInvoke is needed
            // to finish the asynchronous call, and it is where an exception thrown by the handler
            // would surface.
            Albelia.PartPlatform.Client.PartService.RequestDataCompletedEvent d = (Albelia.PartPlatform.Client.PartService.RequestDataCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            ExDataTable lRequestList = (ExDataTable)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncState;
            d.EndInvoke(ref lRequestList, ar);
        }

        /// <summary>
        /// 完成委托回调
        /// </summary>
        protected virtual void OnCommitCompleted()
        {
            lock (m_obj)
            {
                //异步回调信息
                AsyncCallback abk = new AsyncCallback(CommitCompletedCallResults);
                //当前状态值，供开始调用
                object state = new object();
                //开始异步回调过程
                OnCommitPriceCompleted.BeginInvoke(abk, state);
            }
        }

        /// <summary>
        /// 被调用方法的名称，该方法用来处理异步回调信息
        /// </summary>
        /// <param name="ar"></param>
        [System.Runtime.Remoting.Messaging.OneWay]
        public void CommitCompletedCallResults(IAsyncResult ar)
        {
            // EndInvoke finishes the completion call started in OnCommitCompleted.
            CommitPriceCompletedEvent d = (CommitPriceCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            d.EndInvoke(ar);
        }
    }
}
