/*
 * Loads a URL into a WebBrowser by starting a background thread whose only job is to Invoke
 * Navigate on the browser's own thread. One instance per browser keeps the latest URL and thread,
 * and Cancel aborts that thread only while it is Running.
 */
using System.Windows.Forms;
using System.Threading;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 加载服务器网页
    /// </summary>
    internal class CLoadWebPageWorkThread : CBaseClientManager
    {
        private static readonly object m_obj = new object();

        private Thread m_CommThread;

        private WebBrowser m_WebBrowser;
        /// <summary>
        /// Shared by BeginLoadWebPage and the worker thread; it holds only the most recent URL.
        /// </summary>
        private string m_URL = string.Empty;

        private CLoadWebPageWorkThread()
        { }

        internal CLoadWebPageWorkThread(WebBrowser AWebBrowser)
        {
            m_WebBrowser = AWebBrowser;
        }

        #region thread

        #region Public Method

        /// <summary>
        /// 开始工作线程
        /// </summary>
        internal void BeginLoadWebPage(string AUrl)
        {
            // Each call starts a new thread and replaces m_CommThread. IsBackground keeps the
            // thread from holding the process open.
            m_URL = AUrl;
            ThreadStart td = new ThreadStart(LoadWebPage);
            m_CommThread = new Thread(td);
            m_CommThread.Priority = ThreadPriority.Normal;
            m_CommThread.IsBackground = true;
            m_CommThread.Name = "LoadWebPageThread";
            m_CommThread.Start();
        }

        /// <summary>
        /// 取消线程
        /// </summary>
        public void Cancel()
        {
            // Only a Running thread is aborted; one that has not started, has finished, or is
            // waiting is left alone.
            if (m_CommThread != null && m_CommThread.ThreadState == System.Threading.ThreadState.Running)
            {
                m_CommThread.Abort();
            }
        }

        /// <summary>
        /// Returns 0 before the first load.
        /// </summary>
        internal int GetThreadID()
        {
            if (m_CommThread != null)
            {
                return m_CommThread.ManagedThreadId;
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region Private Method

        private void LoadWebPage()
        {
            try
            {
                // An empty URL starts no navigation.
                if (!string.IsNullOrEmpty( m_URL))
                {
                    WebPageEvent deleg = new WebPageEvent(On_LoadWebPage);
                    // Invoke blocks this thread until Navigate has run on the browser's thread.
                    m_WebBrowser.Invoke(deleg);
                }
            }
            catch (ThreadAbortException ex)
            {
                // Only an abort from Cancel is caught and passed to the inherited ErrorTransact.
                ErrorTransact(ex);
            }
        }

        public void On_LoadWebPage()
        {
            m_WebBrowser.Navigate(m_URL);
        }


        #endregion

        #endregion
    }
}
