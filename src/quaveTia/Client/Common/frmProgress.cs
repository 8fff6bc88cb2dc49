/*
 * A progress dialog that worker code drives from other threads, with most calls handed to the UI
 * thread by BeginInvoke and dropped while the form is not Visible. WorkMsg sends a Status that
 * sets the button text, the spinner colour, the looping progress timer and the page shown in the
 * embedded browser. m_CurrStatus, m_WorkFinished and m_IsShowed carry that state into
 * m_btnClose_Click, which cancels, resumes or closes the dialog with OK or Cancel. UpdateADView
 * dereferences m_WebList and m_AsyncExecute, and only the ShowDialog overloads and the manager
 * constructor assign them, so status messages that load pages need those set first. Pages load
 * through one lazily created CLoadWebPageWorkThread.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using quaveTia.Common;

namespace quaveTia.Client.Common
{
    public partial class frmProgress : Form, IViewNotify
    {
        /// <summary>
        /// Runs the designer setup, then changes a few designer values: the window shows in the
        /// taskbar, the placeholder label text is cleared, and the button gets converted "取消" text.
        /// m_Timer is created disabled and wired to m_Timer_Tick.
        /// </summary>
        public frmProgress()
        {
            this.InitializeComponent();
            
            this.ShowInTaskbar = true;
            m_lblWorkMsg.Text = "";
            m_btnClose.Text = CCommonOperation.LanguageConvert("取消");

            m_Timer = new System.Windows.Forms.Timer();
            m_Timer.Enabled = false;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
        }

        /// <summary>
        /// The same object is stored twice: once as the manager (GetOPKey, InitProcessCallback,
        /// Cancel) and once cast to IAsyncExecute. The cast throws InvalidCastException if the
        /// object does not implement IAsyncExecute.
        /// </summary>
        public frmProgress(IPlatformInitManager APlatformInitManager)
            :this()
        { 
            m_PlatformInitManager = APlatformInitManager; 
            m_AsyncExecute = (IAsyncExecute)APlatformInitManager;
        }

        private bool m_IsShowed;
        private bool m_WorkFinished;

        /// <summary>
        /// True while the dialog is showing or working. It gates OnWorkProcess and decides whether
        /// ShowDialog(title, AppRole) shows the form or calls BeginWork. The close button,
        /// FormClosing and OnCloseTask(true) clear it.
        /// </summary>
        public bool IsShowed
        {
            get { return m_IsShowed; }
            set { m_IsShowed = value; }
        }

        IAppRole m_AppRole;
        private IAppRole AppRole
        {
            get { return m_AppRole; }
        }

        /// <summary>
        /// The count, labels and cancel flag change nothing here. The call makes the form
        /// top-level, records ProcessBarView in m_DlgType and refreshes the operation key.
        /// </summary>
        private void InitUI(int ACount, List<string> ALabels, bool IsVisibleCacel)
        {
            this.TopLevel = true;
            m_DlgType = DlgType.ProcessBarView;
            this.InitView();
        }

        /// <summary>
        /// The message and cancel flag are not shown anywhere. The call only records WaitView and
        /// refreshes the operation key.
        /// </summary>
        private void InitUI(string AMessage, bool IsVisibleCacel)
        {
            m_DlgType = DlgType.WaitView;
            this.InitView();
        }

       /// <summary>
       /// Without a manager, m_CurOperateKey keeps its initial Login value.
       /// </summary>
       private void InitView()
        {
            if (m_PlatformInitManager != null)
            {
                m_CurOperateKey = m_PlatformInitManager.GetOPKey();
            }
        }

        private string m_ViewTitle = "";
        private string sBrandID = "";

        private EDialogOPKey m_CurOperateKey = EDialogOPKey.Login;
        /// <summary>
        /// Returned unchanged by ProcessMessage; nothing in this class assigns it again.
        /// </summary>
        private uint m_ProcessMessage = 1026;
        /// <summary>
        /// Blocks until the dialog closes and returns true only for DialogResult OK. The close
        /// button and OnCloseTask(true) give OK once m_WorkFinished is set. Any exception, such as
        /// AppRole not implementing IWebList, is shown in a message box and yields false.
        /// </summary>
        public bool ShowDialog(string ATitle, IAsyncExecute AAsyncExecute)
        {
            bool lresult = false;
            try
            {
                m_AppRole = AAsyncExecute.AppRole;

                //设置任务栏闪烁
                CFormSysMenuContorl.FlashWindow(this.Handle, true);

                m_ViewTitle = ATitle;
                this.Text = ATitle;
                m_WebList = (IWebList)AAsyncExecute.AppRole;
                m_AsyncExecute = AAsyncExecute;

                this.InitView();
                m_IsShowed = true;

                // frmProgress_Shown starts the manager's work once the form is visible.
                DialogResult ldr = this.ShowDialog();
                lresult = ldr == DialogResult.OK;

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return lresult;
        }

        /// <summary>
        /// The first call shows the form modally and returns true however it ends, even if the show
        /// throws, because the inner catch also sets true. A call made while m_IsShowed is already
        /// true only queues BeginWork on the open dialog. This overload does not assign
        /// m_AsyncExecute, so that value must come from the manager constructor or the other
        /// overload.
        /// </summary>
        public bool ShowDialog(string ATitle, IAppRole AppRole)
        {
            bool lresult = false;
            try
            {
                m_AppRole = AppRole;

                //设置任务栏闪烁
                CFormSysMenuContorl.FlashWindow(this.Handle, true);

                m_ViewTitle = ATitle;
                this.Text = ATitle;
                m_WebList = (IWebList)AppRole;
                this.InitView();
                if (!m_IsShowed)
                {
                    m_IsShowed = true;
                    try
                    {
                        this.ShowDialog();
                        lresult = true;
                    }
                    catch (Exception ex)
                    {
                        string msg = ex.Message;
                        lresult = true; ;
                    }

                }
                else
                {
                    this.BeginWork();
                    lresult = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return lresult;
        }

        delegate void DisplayProcessBarEvent(int ACount, List<string> ALables, bool IsVisibleCacel);
        /// <summary>
        /// BeginInvoke returns at once, so the worker never waits for the UI; the call is silently
        /// dropped while the form is hidden.
        /// </summary>
        public void DisplayProcessBar(int ACount, List<string> ALables, bool IsVisibleCacel)
        {
            if (this.Visible)
            {
                DisplayProcessBarEvent deleg = new DisplayProcessBarEvent(this.OnDisplayProcessBar);
                this.BeginInvoke(deleg, new object[] { ACount, ALables, IsVisibleCacel });
            }
        }
        public void OnDisplayProcessBar(int ACount, List<string> ALables, bool IsVisibleCacel)
        {
            // Repaints before and after the state change so the form is not left half drawn.
            this.Refresh();
            this.InitUI(ACount, ALables, IsVisibleCacel);
            this.Refresh();
        }

        delegate void SetProcessBarEvent(int ACount);
        /// <summary>
        /// ACount is not used. Each call advances the bar by exactly one.
        /// </summary>
        public void SetProcessBar(int ACount)
        {
            if (this.Visible)
            {

                SetProcessBarEvent deleg = new SetProcessBarEvent(this.OnSetProcessBar);
                this.BeginInvoke(deleg, new object[] { ACount });
 
            }
        }
        private void OnSetProcessBar(int ACount)
        {
            // Callers must not step past Maximum, because ProgressBar throws
            // ArgumentOutOfRangeException for a Value above it.
            m_ProgressBar.Value = m_ProgressBar.Value + 1;
            int c = m_ProgressBar.Value;
        }

        delegate void BeginWorkEvent();
        public void BeginWork()
        {
            if (this.Visible)
            {
                BeginWorkEvent deleg = new BeginWorkEvent(this.OnBeginWork);
                this.BeginInvoke(deleg);
            }
        }

        /// <summary>
        /// Resets the range to 0–100 and restarts the manager's callback. m_PlatformInitManager is
        /// dereferenced without a null check, so the form must have been built with a manager.
        /// </summary>
        private void OnBeginWork()
        {
            m_ProgressBar.Minimum = 0;
            m_ProgressBar.Maximum = 100;
            this.InitView();

            m_PlatformInitManager.InitProcessCallback();
        }

        delegate void CloseViewEvent(bool IsOk);
        /// <summary>
        /// AIsOk false marks the work finished and leaves the dialog open. AIsOk true closes it.
        /// </summary>
        public void EndTask(bool AIsOk)
        {
            if (this.Visible)
            {
                CloseViewEvent deleg = new CloseViewEvent(this.OnCloseTask);
                this.BeginInvoke((deleg), new object[] { AIsOk });
            }
        }

        private void OnCloseTask(bool AIsOk)
        {
            // Mirrors the Worked status: it loads the finished page, turns the spinner green,
            // fills the bar, sets m_WorkFinished and shows "下一步" on the button.
            if (!AIsOk)
            {
                //加载广告页面
                this.UpdateADView(true);
                m_Wait.Active = false;
                m_Wait.Color = Color.Green;

                m_ProgressBar.Value = m_ProgressBar.Maximum;
                m_WorkFinished = true;
                m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                m_btnClose.Enabled = true;

                CFormSysMenuContorl.FlashWindow(this.Handle, true);
            }
            else
            {
                m_lblWorkMsg.Text = string.Empty;
                m_ProgressBar.Maximum = 100;
                m_ProgressBar.Value = 0;
                // Setting DialogResult ends the modal loop. Unfinished work is cancelled first and
                // returns Cancel; finished work returns OK.
                if (!m_WorkFinished)
                {
                    m_AsyncExecute.Cancel();
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                m_IsShowed = false;
            }
        }

        delegate void DisplayWaitEvent(string AMessage, bool IsVisibleCacel);
        public void DisplayWait(string AMessage, bool IsVisibleCacel)
        {
            if (this.Visible)
            {
                DisplayWaitEvent deleg = new DisplayWaitEvent(this.OnDisplayWait);
                this.BeginInvoke(deleg, new object[] { AMessage,IsVisibleCacel });
            }
        }

        /// <summary>
        /// Exceptions are swallowed so a failed repaint cannot escape into the message loop.
        /// </summary>
        public void OnDisplayWait(string AMessage, bool IsVisibleCacel)
        {
            try
            {
                this.Refresh();
                this.InitUI(AMessage, IsVisibleCacel);
                m_Wait.Active = true;
                this.Refresh();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Not the target of DisplayWaitEvent, whose two-parameter signature selects the public
        /// overload.
        /// </summary>
        private void OnDisplayWait()
        {
            if (this.Visible)
            {
                this.Refresh();
                m_Wait.Active = true;
                this.Refresh();
            }
        }

        delegate void EndWaitEvent();
        public void EndWait()
        {
            if (this.Visible)
            {
                EndWaitEvent deleg = new EndWaitEvent(this.OnEndWait);
                this.BeginInvoke(deleg);
            }
        }
        /// <summary>
        /// Stops only the spinner; the bar, label and button stay as they are.
        /// </summary>
        public void OnEndWait()
        {
            m_Wait.Active = false;
        }

        /// <summary>
        /// Enter and Esc also reach this handler, because m_btnClose is both AcceptButton and
        /// CancelButton. A real click presets DialogResult to Cancel, because that is the button's
        /// DialogResult, so the dialog closes unless a branch sets OK or None. FailWork calls this
        /// directly with null arguments, and no preset applies there.
        /// </summary>
        private void m_btnClose_Click(object sender, EventArgs e)
        {
            // Cleared first; the Pause branch sets it back because the dialog stays open there.
            m_IsShowed = false;

            #region CLoadWebPage
            {
                // Aborts any page load that is still running before the work itself is handled.
                CLoadWebPageWorkThread cw = this.GetThread();
                if (cw != null)
                {
                    cw.Cancel();
                }
               
            }
            #endregion

            // While work is running, only the manager is cancelled, and the dialog closes with
            // Cancel.
            if (m_CurrStatus == Status.Working || m_CurrStatus == Status.BeignWork)
            {
                if (m_PlatformInitManager != null)
                {
                    m_PlatformInitManager.Cancel();
                }
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            else if (m_CurrStatus == Status.Pause)
            {
                //暂停状态
                m_IsShowed = true;
                // In Pause, "下一步" resumes by running m_AsyncExecute again with this view. Setting
                // None cancels the button's Cancel preset, so the modal dialog stays open.
                m_AsyncExecute.DoExecute(this);
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                
            }
            else
            {
                // Every other status, including Default, Wait, Worked, LoginFail and FailWork,
                // ends up here. Worked and LoginFail set m_WorkFinished and so close with OK.
                // FailWork clears it, so both the manager and m_AsyncExecute are cancelled.
                this.m_lblWorkMsg.Text = string.Empty;
                this.m_ProgressBar.Maximum = 100;
                this.m_ProgressBar.Value = 0;

                this.m_Timer.Enabled = false;

                if (!m_WorkFinished)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    if (this.m_PlatformInitManager != null)
                    {
                        this.m_PlatformInitManager.Cancel();
                    }
                    if (this.m_AsyncExecute != null)
                    {
                        this.m_AsyncExecute.Cancel();
                    }
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                
            }
            
        }

        /// <summary>
        /// Work is started only after the form is visible, because the notify methods that check
        /// Visible would otherwise drop the worker's first calls.
        /// </summary>
        private void frmProgress_Shown(object sender, System.EventArgs e)
        {
            this.Refresh();
            if (m_PlatformInitManager != null)
            {
                m_PlatformInitManager.InitProcessCallback();
                this.Refresh();
            }
        }

        /// <summary>
        /// ALogined picks the "&amp;state=ok" or "&amp;state=start" suffix. The operation key picks
        /// the login or brand-download URL. Any other key leaves ADURL null, and nothing loads.
        /// </summary>
        private void UpdateADView(bool ALogined)
        {
            int li_pos=0;
            if (this.webBrowser1 != null)
            {
                string ADURL = null;
                EDialogOPKey CurOPKey;
                if (ALogined)
                {
                    CurOPKey = m_AsyncExecute.GetOPKey();
                    switch (CurOPKey)
                    {
                        case EDialogOPKey.Login:
                            ADURL = m_WebList.GetLoginADURL()+"&state=ok";
                            break;
                        case EDialogOPKey.UpdateData:

                            ADURL = m_WebList.GetBrandDownloadDlgADURl()+"&state=ok";
                            break;
                    }
                }
                else
                {
                    CurOPKey = m_AsyncExecute.GetOPKey();
                    switch (CurOPKey)
                    {
                        case EDialogOPKey.Login:
                            ADURL = m_WebList.GetLoginADURL() + "&state=start"; ;
                            break;
                        case EDialogOPKey.UpdateData:
                            ADURL = m_WebList.GetBrandDownloadDlgADURl() + "&state=start";
                            break;
                    }
                }
                if (!string.IsNullOrEmpty(ADURL))
                {
                    string sConfigValue = "";
                    // Reads the LoginPicture appSetting from MILETEC.Config, whose folder comes from
                    // the registry Path value. The keys are opened writable under LocalMachine. A
                    // missing key or value, or denied access, throws and leaves the setting empty.
                    try
                    {
                        string sConfigFileValue = "";
                        string sConfigKey;

                        sConfigKey = "LoginPicture";
                        Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.LocalMachine;
                        Microsoft.Win32.RegistryKey software = myKey.OpenSubKey("SOFTWARE", true);
                        Microsoft.Win32.RegistryKey SunSoft = software.OpenSubKey("PridaLin", true);
                        Microsoft.Win32.RegistryKey MILETEC = SunSoft.OpenSubKey("MILETEC", true);
                        sConfigFileValue = MILETEC.GetValue("Path").ToString();
                        sConfigFileValue += @"\MILETEC.Config";
                        System.Configuration.ExeConfigurationFileMap configFile = new System.Configuration.ExeConfigurationFileMap();

                        configFile.ExeConfigFilename = sConfigFileValue;

                        System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(configFile, System.Configuration.ConfigurationUserLevel.None);
                        // A missing LoginPicture entry makes the indexer return null, so reading
                        // .Value throws into the same catch.
                        sConfigValue = config.AppSettings.Settings[sConfigKey].Value;
                    }
                    catch(Exception ex)
                    {
                        sConfigValue = "";
                    }

                    if (sConfigValue != "")
                    {
                        // Only the first occurrence is used. For example, with setting "_x",
                        // "a/brandupdate.aspx?s=1" becomes "a/brandupdate_x.aspx?s=1". A URL
                        // without the marker is left as it is.
                        li_pos = ADURL.IndexOf("brandupdate");
                        if (li_pos >= 0)
                        {
                            li_pos = li_pos + "brandupdate".Length;
                            ADURL = ADURL.Insert(li_pos, sConfigValue);
                        }
                    }
                    
                    //加载页面
                    try
                    {
                        // Any exception from starting the load is ignored.
                        CLoadWebPageWorkThread cw = this.GetThread();
                        cw.BeginLoadWebPage(ADURL);
                        
                    }
                    catch
                    { }

                }
            }
        }

        
        /// <summary>
        /// Used by Pause and LoginFail. It appends AParams to the raw "expire" URL after "&amp;",
        /// so "code=3" gives raw + "&amp;code=3". Empty params load nothing.
        /// </summary>
        private void UpdatePauseADView(string AParams)
        {
            if (this.webBrowser1 != null && !string.IsNullOrEmpty(AParams))
            {
                string lRawURL = this.m_WebList.FindRawURL("expire");
                string ADURL = lRawURL + "&" + AParams;

                CLoadWebPageWorkThread cw = this.GetThread();
                cw.BeginLoadWebPage(ADURL);
            }
        }

        CLoadWebPageWorkThread m_WorkThread;
        /// <summary>
        /// One loader per form, bound to webBrowser1. Each load on it starts a fresh thread, and
        /// Cancel reaches only the latest one.
        /// </summary>
        private CLoadWebPageWorkThread GetThread()
        {
            if (m_WorkThread == null)
            {
                m_WorkThread = new CLoadWebPageWorkThread(this.webBrowser1);
            }
            return m_WorkThread;
        }

        //显示滚动条,自动增长
        private void timerProgress_Tick(object sender, EventArgs e)
        {
            // Makes the bar loop once per timer tick (1000 ms). OnWorkProcess sets value+1 and
            // PerformStep adds one more, so each tick adds 2. At 94 the tick gives 96, and the
            // next tick sees ≥95, resets to 1 and ends at 3.
            if (this.m_ProgressBar.Value >= 95)
            {
                this.m_ProgressBar.Value = 1;
            }
            OnWorkProcess(this.m_ProgressBar.Value + 1, 100);
        }

        private void m_ProgressBar_Click(object sender, EventArgs e)
        {

        }

        #region IViewCore Members

        #region IViewNotify Members

        delegate void WorkMsgEvent(Status ACurStatus, string AParam1, string AParam2);
        /// <summary>
        /// Unlike most notify methods, this does not check Visible. If BeginInvoke throws, for
        /// example because no handle exists yet, the message is lost silently.
        /// </summary>
        public void WorkMsg(Status ACurStatus, string AParam1, string AParam2)
        {
            try
            {
                WorkMsgEvent deleg = new WorkMsgEvent(OnWorkMsg);
                this.BeginInvoke(deleg, new object[] { ACurStatus, AParam1, AParam2 });
            }
            catch { }

        }
        private void OnWorkMsg(Status ACurStatus, string AParam1, string AParam2)
        {
            // An empty AParam1 keeps the previous label text.
            if (!string.IsNullOrEmpty(AParam1))
            {
                this.m_lblWorkMsg.Text = AParam1;
            }

            // Stored before the switch so that m_btnClose_Click, called directly by FailWork, sees
            // the new status.
            m_CurrStatus = ACurStatus;

            if (!string.IsNullOrEmpty(AParam2))
            {
                // Replace removes every "web@", so "web@a=1" becomes "a=1". Only unprefixed values
                // become the title, but both forms reach UpdatePauseADView.
                if (AParam2.StartsWith("web@"))
                {
                    AParam2 = AParam2.Replace("web@", "");
                }
                else
                {
                    this.Text = AParam2;
                }

            }

            switch (ACurStatus)
            {
                // Default, BeignWork and Wait all restart the bar at 1 and run the looping timer.
                // Only BeignWork and Wait also load the start page.
                case Status.Default: //初始化客户端状态,重新做！
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    m_ProgressBar.Value = 1;
                    m_Wait.Active = true;
                    this.timerProgress.Enabled = true;
                    break;
                case Status.BeignWork:
                    //加载广告页面
                    this.UpdateADView(false);
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    m_ProgressBar.Value = 1;
                    m_Wait.Active = true;
                    this.timerProgress.Enabled = true;
                    break;
                case Status.Wait:
                    //加载广告页面
                    this.UpdateADView(false);
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    m_ProgressBar.Value = 1;
                    m_Wait.Active = true;
                    this.timerProgress.Enabled = true;
                    break;
                // Stops the looping timer so real values from WorkProcess drive the bar.
                case Status.Working:
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    this.timerProgress.Enabled = false;
                    break;
                // Setting m_WorkFinished makes the following "下一步" click close with OK.
                case Status.Worked:
                    //加载广告页面
                    this.UpdateADView(true);
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Green;

                    this.timerProgress.Enabled = false;
                    m_ProgressBar.Value = m_ProgressBar.Maximum;
                    m_WorkFinished = true;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                    m_btnClose.Enabled = true;

                    CFormSysMenuContorl.FlashWindow(this.Handle, true);
                    break;
                // Leaves m_WorkFinished and the bar untouched, so the click resumes the work
                // through DoExecute instead of closing.
                case Status.Pause:
                    this.UpdatePauseADView(AParam2);
                    m_btnClose.Enabled = true;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                    this.timerProgress.Enabled = false;
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Green;
                    CFormSysMenuContorl.FlashWindow(this.Handle, true);
                    break;
                // Also sets m_WorkFinished, so the "关闭" click closes with OK just as after Worked.
                case Status.LoginFail:
                    this.UpdatePauseADView(AParam2);
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Red;

                    this.timerProgress.Enabled = false;
                    m_ProgressBar.Value = m_ProgressBar.Maximum;
                    m_WorkFinished = true;
                    m_btnClose.Enabled = true;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("关闭");
                    m_btnClose.Enabled = true;

                    CFormSysMenuContorl.FlashWindow(this.Handle, true);
                    break;

                // Clears m_WorkFinished and then clicks the button itself, so the dialog closes at
                // once with Cancel and both the manager and m_AsyncExecute are cancelled.
                case Status.FailWork:
                    CFormSysMenuContorl.FlashWindow(this.Handle, true);
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Red;
                    this.timerProgress.Enabled = false;
                    m_ProgressBar.Value = m_ProgressBar.Maximum;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                    m_btnClose.Enabled = true;
                    m_WorkFinished = false;
                    this.m_btnClose_Click(null,null);
                    break;
            }

            // Repaints the label at once instead of waiting for the next paint.
            this.m_lblWorkMsg.Refresh();
        }

        delegate void WorkProcessEvent(int ACurValue, int AMaxCount);
        /// <summary>
        /// Dropped while the form is hidden; exceptions from BeginInvoke are ignored.
        /// </summary>
        public void WorkProcess(int ACurValue, int AMaxCount)
        {
            WorkProcessEvent deleg = new WorkProcessEvent(OnWorkProcess);
            try
            {
                if (this.Visible)
                {
                    this.BeginInvoke(deleg, new object[] { ACurValue, AMaxCount });
                }
            }
            catch { }
        }
        /// <summary>
        /// Ignored unless m_IsShowed is set. The value is clamped to the maximum and PerformStep
        /// then adds one, capped at Maximum: (50,100) shows 51, and (120,100) shows 100. Negative
        /// values are not clamped, and ProgressBar rejects them.
        /// </summary>
        private void OnWorkProcess(int ACurValue, int AMaxCount)
        {
            if (m_IsShowed)
            {
                m_ProgressBar.Maximum = AMaxCount;
                if (ACurValue > AMaxCount)
                {
                    ACurValue = AMaxCount;
                }
                m_ProgressBar.Value = ACurValue;
                this.m_ProgressBar.Step = 1;
                this.m_ProgressBar.PerformStep();
                m_ProgressBar.Refresh();
            }
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {

        }


        #endregion

        #endregion

        /// <summary>
        /// Static, so the getters on every frmProgress instance serialize on this one object.
        /// </summary>
        private static readonly object m_Obj = new object();
        public IntPtr WinHandle
        {
            get 
            {
                lock (m_Obj)
                {
                    return this.Handle;
                }
            }
        }

        public uint ProcessMessage
        {
            get 
            {
                lock (m_Obj)
                {
                    return m_ProcessMessage;
                }
            }
        }

        private System.Windows.Forms.Timer m_Timer;
        private bool m_IsLoadedAD = false;
        /// <summary>
        /// One-shot: the first tick loads the start page and disables the timer. m_IsLoadedAD then
        /// stays true, so any later tick does nothing.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (!m_IsLoadedAD)
            {
                this.UpdateADView(false);
                m_IsLoadedAD = true;
                this.m_Timer.Enabled = false;
            }
        }

        private void frmProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs on every close, so OnWorkProcess stops updating and the next ShowDialog(title,
        /// AppRole) shows the form again instead of calling BeginWork.
        /// </summary>
        private void frmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_IsShowed = false; 
        }
    }
}
