/*
 * Navigates a WinForms WebBrowser to a URL from a background thread. BeginLoadWebPage stores the
 * URL and starts a background thread that runs LoadWebPage. LoadWebPage marshals On_LoadWebPage
 * onto the browser's owning thread through Invoke, so Navigate itself runs on the UI thread.
 * Cancel aborts the worker only while it is in the Running state.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Client;
using quaveTia.Client.Common;

namespace Albelia.Framework.Client.Common
{
    /// <summary>
    /// 加载网页工作线程
    /// </summary>
    class CLoadWebPageWorkThread : CBaseClientManager
    {

        #region Fields

        private readonly static object m_obj = new object();

        #endregion

        #region Private Variables

        /// <summary>
        /// A new thread is created by each BeginLoadWebPage call; GetThreadID and Cancel act on the
        /// most recent one.
        /// </summary>
        private Thread m_CommThread = null;
        private WebBrowser m_WebBrowser = null;
        private string m_URL = String.Empty;
        
        #endregion

        #region Private

        private CLoadWebPageWorkThread()
        {
        }

        #endregion

        #region Constructor

        /// <param name="AWebBrowser"></param>
        internal CLoadWebPageWorkThread(WebBrowser AWebBrowser)
        {
            this.m_WebBrowser = AWebBrowser;
        }

        #endregion

        /// <summary>
        /// 启动工作线程
        /// </summary>
        internal void BeginLoadWebPage(string AUrl)
        {
            this.m_URL = AUrl;
            ThreadStart ts = new ThreadStart(this.LoadWebPage);
            this.m_CommThread = new Thread(ts);
            this.m_CommThread.Priority = ThreadPriority.Normal;
            // A background thread does not keep the process alive when the application exits.
            this.m_CommThread.IsBackground = true;
            m_CommThread.Name = "LoadWebPageThread";
            this.m_CommThread.Start();
        }

        /// <summary>
        /// 读取工作线程的id
        /// </summary>
        /// <returns></returns>
        internal int GetThreadID()
        {
            if (this.m_CommThread != null)
            {
                return this.m_CommThread.ManagedThreadId;
            }
            // 0 means no load has been started yet.
            return 0;
        }

        /// <summary>
        /// 加载网页
        /// </summary>
        void LoadWebPage()
        {
            try
            {
                // An empty or null URL ends the thread without navigating.
                if (string.IsNullOrEmpty(m_URL))
                {
                    return;
                }
                WebPageEvent e = new WebPageEvent(this.On_LoadWebPage);
                // Invoke blocks this worker until the browser's thread has run On_LoadWebPage,
                // because a WebBrowser must be driven from the thread that created it.
                this.m_WebBrowser.Invoke(e);

            }
            catch (ThreadAbortException exp)
            {
                // An abort raised by Cancel goes to the inherited ErrorTransact handler, and the
                // runtime re-raises it after this block. Other exceptions are not caught here.
                ErrorTransact(exp);
            }
        }

        public void On_LoadWebPage()
        {
            this.m_WebBrowser.Navigate(this.m_URL);
        }


        /// <summary>
        /// 中断工作线程
        /// </summary>
        public void Cancel()
        {
            if (this.m_CommThread != null)
            {
                // Only a Running thread is aborted; a thread blocked in Invoke is in WaitSleepJoin
                // and is left alone.
                if (this.m_CommThread.ThreadState == ThreadState.Running)
                {
                    this.m_CommThread.Abort();
                }
            }
        }
    }
}
