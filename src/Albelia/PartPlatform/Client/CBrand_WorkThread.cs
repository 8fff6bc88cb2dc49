/*
 * Posts usage-frequency data for a list of brands in the background while a progress dialog counts
 * the completions. CBrandWriteBack holds the list and the counters, and it shows the dialog
 * through a notifier that it creates once. In DoExecute it hands the list to a
 * CPostBrandDataWorkThread. That worker starts up to ten background threads, which drain the
 * shared list one brand at a time and report each result through an asynchronously invoked
 * callback. CBrandWriteBack.OnSaveCompleted counts those reports under a lock and closes the
 * dialog when the count reaches the total.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 後台工作執行單元
    /// </summary>
    internal class CBrandWriteBack : CBaseClientManager, IAsyncExecute
    {
        #region 方法

        /// <summary>
        /// The role is only passed on to the base class; the list and counters stay unset until
        /// PostUseFrequency runs.
        /// </summary>
        public CBrandWriteBack(ISysConfigRole ASysConfigRole) : base(ASysConfigRole) { }

        #region Private Function

        /// <summary>
        /// 新建实例
        /// </summary>
        private IViewNotify CreateDlg()
        {
            // Creates the notifier once and caches it, so PostUseFrequency, DoExecute and
            // OnSaveCompleted all update the same dialog object.
            if (m_ViewNotify == null)
            {
                m_ViewNotify = CProgressDlgManager.GetProcessDlg(false);
            }

            return m_ViewNotify;
        }

        #endregion

        #region Public Function

        /// <summary>
        /// 提交品牌使用頻率數據
        /// </summary>
        /// <param name="ABrandList">要發送的品牌列表</param>
        internal void PostUseFrequency(List<CBrand> ABrandList)
        {
            // Keeps a reference to the caller's list, not a copy; the worker threads later remove
            // brands from this same list, so it is empty once every brand has been taken.
            m_BrandList  = ABrandList;
            // The total is captured before the list is drained because OnSaveCompleted compares
            // its counter against it to detect the last brand.
            m_TotalCount = ABrandList.Count;
            //处理个数
            m_CurrCount = 0;

            //显示对话框
            IViewNotify Dlg = CreateDlg();
            string strMsg = GetLocalString("正在保存用户数据，请稍候...");

            // Passes this object to the dialog as its IAsyncExecute, whose DoExecute starts the
            // save.
            Dlg.ShowDialog(strMsg, this);
            m_ViewNotify.WorkProcess(0, 100);
        }

        #endregion

        #endregion

        #region IAsyncExecute 成员

        public void Cancel()
        {

        }

        /// <summary>
        /// Uses the cached notifier from CreateDlg rather than the AViewNotify argument.
        /// </summary>
        public void DoExecute(IViewNotify AViewNotify)
        {
            //提示窗口
            IViewNotify Dlg = CreateDlg();
            string strExit = GetLocalString("退出");
            //设置进度条
            m_ViewNotify.WorkMsg(Status.Waitting, GetLocalString("正在退出，请稍候..."), GetLocalString(strExit));
            // Progress runs from 0 to the brand count, one step per completed brand. An empty list
            // ends the task at once because StartSave would start no threads and no callback would
            // ever arrive to close the dialog.
            Dlg.WorkProcess(0, m_TotalCount);
            if (m_TotalCount == 0)
            {
                Dlg.EndTask(true);
                return;
            }

            //開啟工作線程，開始保存
            if (m_WorkThread == null)
                m_WorkThread = new CPostBrandDataWorkThread(m_SysConfigRole);
            // The worker is created on the first call and reused afterwards; StartSave returns
            // after starting its threads, so the dialog is closed later by OnSaveCompleted.
            m_WorkThread.StartSave(m_BrandList, OnSaveCompleted);
        }

        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.None;
        }

        #endregion

        #region 處理線程回調事件

        /// <summary>
        /// Runs once per brand on a thread-pool thread, so calls can overlap; the lock serializes
        /// the counter update and the dialog calls. Failed brands (IsOk false) count like
        /// successful ones. Example: with 3 brands, the first two calls show progress 1/3 and 2/3,
        /// and the third sets 3/3, marks Completed and ends the task.
        /// </summary>
        public void OnSaveCompleted(bool IsOk, int AThreadCount)
        {
            lock (m_Obj)
            {
                m_CurrCount++;
                IViewNotify Dlg = CreateDlg();

                if (m_CurrCount == m_TotalCount)
                {
                    string StrMsg = GetLocalString("完成");
                    //performing prompt
                    Dlg.WorkProcess(m_CurrCount, m_TotalCount);
                    Dlg.WorkMsg(Status.Completed, GetLocalString(""), GetLocalString(StrMsg));

                    //Finish thread
                    Dlg.EndTask(true);
                }
                else
                {
                    //performing prompt
                    Dlg.WorkMsg(Status.Completed, GetLocalString("操作成功"), "");
                    Dlg.WorkProcess(m_CurrCount, m_TotalCount);
                }
            }
        }

        #endregion

        #region 私有變量

        private IViewNotify m_ViewNotify = null;

        private CPostBrandDataWorkThread m_WorkThread = null;
        /// <summary>
        /// Static, so one lock is shared by every CBrandWriteBack instance.
        /// </summary>
        private static readonly object m_Obj = new object();

        //定義待發送數據隊列
        private List<CBrand> m_BrandList;

        private int m_TotalCount;
        private int m_CurrCount;

        #endregion

        #region 属性

        /// <summary>
        /// Exposes the base class AppRole through the interface.
        /// </summary>
        IAppRole IAsyncExecute.AppRole
        {
            get
            {
                return AppRole;
            }
        }

        #endregion
    }

    /// <summary>
    /// Runs the per-brand PostUseFrequency calls on its own threads and reports each brand through
    /// the callback given to StartSave.
    /// </summary>
    internal class CPostBrandDataWorkThread : CBaseClientManager
    {
        #region 代理對象

        //后台线程
        private OnSaveCompletedBackCall OnSaveCompletedEvent;

        /// <summary>
        /// 保存回調函數
        /// </summary>
        private OnSaveCompletedBackCall OnSaveCompletedBackCall;

        #endregion

        #region 數據結構

        struct SDataObject
        {
            public byte[] Data;
        }

        #endregion

        /// <summary>
        /// 運行線程數
        /// </summary>
        private const Int32 m_MaxPoolSize = 10;

        /// <summary>
        /// 存儲等待傳輸數據
        /// </summary>
        private List<CBrand> m_CommitDataQueue = new List<CBrand>();

        /// <summary>
        /// 線程池
        /// </summary>
        private Thread m_SaveThread;
        private Thread m_MainThread;

        /// <summary>
        /// 數據操作同步對象
        /// </summary>
        private static readonly object m_obj = new object();

        private Int32 m_CurrSize;

        internal CPostBrandDataWorkThread(ISysConfigRole ASysConfigRole) : base(ASysConfigRole, "", null) { }

        public void Cancel()
        {

        }

        /// <summary>
        /// 開始啓動保存任務
        /// </summary>
        internal void StartSave(List<CBrand> ABrandList, OnSaveCompletedBackCall AOnSaveCompleted)
        {
            //發送數據的回調事件
            this.OnSaveCompletedBackCall = AOnSaveCompleted;
            // The list is used directly and drained by the threads; a null or empty list starts no
            // threads and so produces no callbacks.
            m_CommitDataQueue = ABrandList;
            if (m_CommitDataQueue != null && m_CommitDataQueue.Count > 0)
            {
                Int32 ThreadSize = 0;

                // The thread count is the brand count capped at m_MaxPoolSize: 4 brands start 4
                // threads, while 25 brands start 10 threads that share the 25 brands between them.
                if (m_CommitDataQueue.Count > m_MaxPoolSize)
                {
                    ThreadSize = m_MaxPoolSize;
                }
                else
                {
                    ThreadSize = m_CommitDataQueue.Count;
                }

                for (Int32 i = 0; i < ThreadSize; i++)
                {
                    ThreadStart BeginStart = new ThreadStart(BeginCommitBrandData);
                    Thread MainThread = new Thread(BeginStart);
                    MainThread.Priority = ThreadPriority.Normal;
                    MainThread.IsBackground = true;
                    // These are background threads, so they do not keep the process alive, and
                    // they are not stored in any field.
                    MainThread.Start();
                }
            }
        }

        /// <summary>
        /// 線程操作函數
        /// </summary>
        private void BeginCommitBrandData()
        {
            CBrand ABrand = null;
            try
            {
                while (true)
                {
                    // Taking and removing the head under m_obj ensures each brand goes to exactly
                    // one thread; a thread exits when it finds the list empty.
                    lock (m_obj)
                    {
                        ABrand = null;
                        if (m_CommitDataQueue != null && m_CommitDataQueue.Count > 0)
                        {
                            ABrand = m_CommitDataQueue[0];
                            m_CommitDataQueue.RemoveAt(0);
                        }
                        else
                            break;
                    }

                    if (ABrand == null)
                        break;

                    #region 執行提交header queue Data

                    bool IsOk = true;
                    try
                    {
                        // Any exception here becomes IsOk false, including a failed cast when
                        // PartDefineManager is not a CClientPartDefineManager, and the loop moves
                        // on to the next brand.
                        CClientPartDefineManager manager = (CClientPartDefineManager)ABrand.PartDefineManager;
                        manager.PostUseFrequency();
                    }
                    catch (ThreadAbortException)
                    {
                        // A thread abort is rethrown so the loop ends; the outer catch then
                        // swallows it and the thread exits quietly.
                        throw;
                    }
                    catch (Exception)
                    {
                        IsOk = false;
                    }
                    //通知用户数据界面
                    OnSaveCompleted(IsOk, 1);

                    #endregion
                }
            }
            catch (ThreadAbortException ex)
            {
                //Interrupt 正常攔截不做處理！
            }
        }
        /// <summary>
        /// 保存完成回调
        /// </summary>
        /// <param name="IsOk"></param>
        /// <param name="AThreadCount"></param>
        public void OnSaveCompleted(Boolean IsOk, Int32 AThreadCount)
        {
            AsyncCallback Callback = new AsyncCallback(SaveDataCompletedCallResults);
            object State = new object();//初始化传输对象
            // BeginInvoke queues the callback onto a thread-pool thread and returns immediately,
            // so the worker does not wait for the dialog update; AThreadCount is passed through
            // unchanged, always 1 from the loop.
            OnSaveCompletedBackCall.BeginInvoke(IsOk, AThreadCount, Callback, State);
        }
        //非同步运行方法最好设置一个空的返回结果。参考SimpleAsync中代码
        [System.Runtime.Remoting.Messaging.OneWay]
        public void SaveDataCompletedCallResults(IAsyncResult ar)
        {
            //获得传递过来的调用对象，从中使用EndInvoke来获得结果
            OnSaveCompletedBackCall Caller = (OnSaveCompletedBackCall)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            // EndInvoke finishes the asynchronous call started in OnSaveCompleted; an exception
            // thrown by the callback is rethrown here, on the thread-pool thread.
            Caller.EndInvoke(ar);
        }


    }

    /// <summary>
    /// 提交保存
    /// </summary>
    /// <param name="IsOk"></param>
    /// <param name="AThreadCount"></param>
    public delegate void OnSaveCompletedBackCall(Boolean IsOk, Int32 AThreadCount);
}
