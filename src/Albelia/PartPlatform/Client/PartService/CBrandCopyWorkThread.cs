/*
 * Runs one brand copy on a dedicated background thread and reports the outcome through a callback.
 * BeginBrandCopy stores the source and target IDs and the callback, then starts
 * StartBrandCopyTask. That task resolves the cached IBrandCopyService, checks the user and calls
 * CopyBrand. Its finally block hands the result and a simplified error message to OnCopyCompleted,
 * which clears the IDs and fires the callback asynchronously with the worker's managed thread ID.
 * CallResults later ends that asynchronous call, and Cancel aborts the worker only while it is
 * plainly running.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    internal class CBrandCopyWorkThread : CBasePartServer {
        /// <summary>
        /// Static, so completions from every instance of this class are serialised on one lock, not
        /// just per worker.
        /// </summary>
        private static readonly object m_obj = new object();

        private string m_SourceBrandID = string.Empty;
        private string m_TargetBrandID = string.Empty;
        private BrandCopyCompletedCallBack CopyCompletedCallBack;
        private IBrandCopyService m_Svc;
        private Thread m_CommThread;

        internal CBrandCopyWorkThread(ISysConfigRole ASysConfigRole) : base(ASysConfigRole, null)
        {}

        private IBrandCopyService FindService()
        {
            if (m_Svc == null) {
                m_Svc = (IBrandCopyService) GetServiceObject(typeof (IBrandCopyService));
            }
            return m_Svc;
        }

        /// <summary>
        /// 厂牌复制全部完成.
        /// </summary>
        /// <param name="IsOk"></param>
        /// <param name="AMsg"></param>
        protected virtual void OnCopyCompleted(bool IsOk,string AMsg) {
            lock (m_obj) {
                m_SourceBrandID = "";
                m_TargetBrandID = "";
                // The callback runs on a thread-pool thread through BeginInvoke, so the worker
                // does not wait for it; CallResults is the completion routine that calls
                // EndInvoke.
                AsyncCallback cb = CallResults;
                var state = new System.Object();
                CopyCompletedCallBack.BeginInvoke(IsOk, AMsg,GetThreadID(), cb, state);
            }
        }

        /// <summary>
        /// 处理异步结果集.
        /// </summary>
        [OneWay]
        public void CallResults(IAsyncResult ar) {
            BrandCopyCompletedCallBack del = (BrandCopyCompletedCallBack) ((AsyncResult) ar).AsyncDelegate;
            del.EndInvoke(ar);
        }

        /// <summary>
        /// 开始厂牌复制.
        /// </summary>
        /// <param name="ASourceBrandID">被复制的桌面厂牌库ID.</param>
        /// <param name="ATargetBrandID">复制后的桌面厂牌库ID</param>
        /// <param name="ACompletedEvent">回调函数.</param>
        internal void BeginBrandCopy(string ASourceBrandID,string ATargetBrandID, BrandCopyCompletedCallBack ACompletedEvent)
        {
            m_SourceBrandID = ASourceBrandID;
            m_TargetBrandID = ATargetBrandID;
            CopyCompletedCallBack = ACompletedEvent;
            ThreadStart startThread = StartBrandCopyTask;
            m_CommThread = new Thread(startThread);
            m_CommThread.Priority = ThreadPriority.Normal;
            m_CommThread.IsBackground = true;
            m_CommThread.Name = "BrandCopyThread";
            m_CommThread.Start();
        }

        /// <summary>
        /// Returns 0 until BeginBrandCopy has created the thread, and the worker's managed ID after
        /// that, including once the thread has ended.
        /// </summary>
        internal int GetThreadID()
        {
            if (m_CommThread != null) {
                return m_CommThread.ManagedThreadId;
            }
            return 0;
        }

        /// <summary>
        /// 取消厂牌复制.
        /// </summary>
        /// <param name="ACancelEvent"></param>
        public void Cancel(CancelBrandCopyEvent ACancelEvent) {
            if (m_CommThread != null) {
                // Acts only when ThreadState, the thread's Background flag aside, is exactly Running.
                if ((m_CommThread.ThreadState & ~ThreadState.Background) == ThreadState.Running) {
                    // Example: a worker blocked in a wait has Background|WaitSleepJoin, and
                    // masking leaves WaitSleepJoin, not Running, so it is neither aborted nor
                    // reported as cancelled. Once a worker is aborted, StartBrandCopyTask's
                    // finally block still runs, so OnCopyCompleted fires with false.
                    m_CommThread.Abort();
                    ACancelEvent(m_CommThread.ManagedThreadId);
                    m_SourceBrandID = "";
                    m_TargetBrandID = "";
                }
            }
        }

        private void StartBrandCopyTask()
        {
            IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
            var svc = FindService();
            // When no service object is found, nothing is attempted and OnCopyCompleted is never
            // reached, so no completion callback fires.
            if (svc != null) {
                var t = typeof(IBrandCopyService);
                var param = GetSysData(t);
                var bResult = false;
                try {
                    if (CheckUser(ESysUserType.utDeveloper, t)) {
                        bResult = svc.CopyBrand(m_SourceBrandID, m_TargetBrandID, ref param);
                    }     
                }
                catch (ThreadAbortException) {
                }
                catch (Exception exception) {
                    ErrorTransact(exception, ref errorObj);
                }
                finally {
                    // Runs on success, error or abort: the sys data is written back, then
                    // completion is reported with bResult, which stays false unless CopyBrand
                    // returned true.
                    TransactSysData(t, param);
                    errorObj = DataWrapSvc.GetErrorObj();
                    OnCopyCompleted(bResult, m_ErrorManager.GetSimplifyErrorInfo(errorObj));
                }
            }
        }

    }
}
