/*
 * Shows a modal progress dialog for a task run through IAsyncExecute and IPlatformInitManager, and
 * takes status and progress reports from worker threads. The worker-facing methods marshal onto
 * the UI thread with BeginInvoke, and all except WorkMsg drop the call while the form is not
 * Visible. The On* handlers then update the bar, the LoadingCircle, the label and the close
 * button. OnWorkMsg stores the last Status, which m_btnClose_Click reads to choose between
 * cancelling, resuming through DoExecute, or closing with OK or Cancel. A lazily created
 * CLoadWebPageWorkThread loads pages whose URLs come from IWebList into the embedded WebBrowser.
 */
using CNPOPSOFT.Controls;
using quaveTia.Client.Common;
using quaveTia.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Albelia.Framework.Client.Common
{
    public class frmProgress : Form, IViewNotify
    {
        #region Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns timerProgress, before the base form releases
        /// its window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton are both m_btnClose, whose DialogResult is Cancel, so
        /// Enter and Escape both run its Click handler. That handler then overwrites the form's
        /// DialogResult, and the CD_PAUSE branch sets None to keep the dialog open. ControlBox is
        /// off, so the button is the only close path the form offers. timerProgress ticks every
        /// 1000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProgress));
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_Wait = new CNPOPSOFT.Controls.LoadingCircle();
            this.m_lblWorkMsg = new System.Windows.Forms.Label();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnClose.Location = new System.Drawing.Point(607, 3);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(99, 27);
            this.m_btnClose.TabIndex = 0;
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.Location = new System.Drawing.Point(46, 6);
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Size = new System.Drawing.Size(323, 19);
            this.m_ProgressBar.TabIndex = 1;
            this.m_ProgressBar.Click += new System.EventHandler(this.m_ProgressBar_Click);
            // 
            // m_Wait
            // 
            this.m_Wait.Active = false;
            this.m_Wait.Color = System.Drawing.Color.RoyalBlue;
            this.m_Wait.InnerCircleRadius = 8;
            this.m_Wait.Location = new System.Drawing.Point(11, 5);
            this.m_Wait.Name = "m_Wait";
            this.m_Wait.NumberSpoke = 24;
            this.m_Wait.OuterCircleRadius = 9;
            this.m_Wait.RotationSpeed = 100;
            this.m_Wait.Size = new System.Drawing.Size(27, 23);
            this.m_Wait.SpokeThickness = 4;
            this.m_Wait.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.IE7;
            this.m_Wait.TabIndex = 6;
            this.m_Wait.Text = "loadingCircle1";
            // 
            // m_lblWorkMsg
            // 
            this.m_lblWorkMsg.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_lblWorkMsg.Location = new System.Drawing.Point(375, 6);
            this.m_lblWorkMsg.Name = "m_lblWorkMsg";
            this.m_lblWorkMsg.Size = new System.Drawing.Size(335, 20);
            this.m_lblWorkMsg.TabIndex = 7;
            this.m_lblWorkMsg.Text = "m_lblWaitMessage";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.webBrowser1.Location = new System.Drawing.Point(5, 37);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(704, 420);
            this.webBrowser1.TabIndex = 8;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // timerProgress
            // 
            this.timerProgress.Interval = 1000;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // frmProgress
            // 
            this.AcceptButton = this.m_btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(714, 461);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_ProgressBar);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.m_lblWorkMsg);
            this.Controls.Add(this.m_Wait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "任务执行中...";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProgress_FormClosed);
            this.Shown += new System.EventHandler(this.frmProgress_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmProgress_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
        #region 变量定义
        private System.ComponentModel.IContainer components;
        private String m_ViewTitle = "";
        private Button m_btnClose;
        private ProgressBar m_ProgressBar;

        private LoadingCircle m_Wait;
        private Label m_lblWorkMsg;
        private WebBrowser webBrowser1;
        private System.Windows.Forms.Timer timerProgress;

        /// <summary>
        /// Static, so one lock is shared by every frmProgress instance for the IViewNotify getters.
        /// </summary>
        private static readonly object m_Obj = new object();

        DlgType m_DlgType;

        IAsyncExecute m_AsyncExecute;
        IPlatformInitManager m_PlatformInitManager;
        IWebList m_WebList;

        /// <summary>
        /// Stays dokLogin unless InitView finds a platform manager to ask.
        /// </summary>
        EDialogOPKey m_CurOperateKey = EDialogOPKey.dokLogin;

        /// <summary>
        /// Last status received by OnWorkMsg; m_btnClose_Click branches on it.
        /// </summary>
        private Status m_CurrStatus;

        /// <summary>
        /// Returned as-is by the ProcessMessage getter; not reassigned in this class.
        /// </summary>
        private uint m_ProcessMessage = 1026u;

        private System.Windows.Forms.Timer m_Timer;
        /// <summary>
        /// True while the modal loop is meant to be running. OnWorkProcess ignores updates when
        /// false, and ShowDialog(String, IAppRole) chooses between opening the dialog and BeginWork
        /// based on it.
        /// </summary>
        private bool m_IsShowed;

        private IAppRole m_AppRole;

        /// <summary>
        /// Set true by CD_OK, CD_ACTError and EndTask(false), and false by CD_Error; when true,
        /// closing yields DialogResult.OK instead of Cancel.
        /// </summary>
        private bool m_WorkFinished;

        /// <summary>
        /// Created on first use by GetThread and reused for every later page load.
        /// </summary>
        private CLoadWebPageWorkThread m_WorkThread;

        /// <summary>
        /// Makes m_Timer_Tick load the start page only once.
        /// </summary>
        private bool m_IsLoadedAD;
        #endregion

        #region 构造函数和析构函数
        public frmProgress()
        {
            InitializeComponent();
            // Overrides the designer's false so the dialog gets its own taskbar entry.
            ShowInTaskbar = true;
            m_lblWorkMsg.Text = "";
            m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
            m_Timer = new System.Windows.Forms.Timer();
            m_Timer.Enabled = false;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
        }

        /// <summary>
        /// Requires the manager to also implement IAsyncExecute; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public frmProgress(IPlatformInitManager APlatformInitManager)
            : this()
        {
            m_PlatformInitManager = APlatformInitManager;
            m_AsyncExecute = (IAsyncExecute)APlatformInitManager;
        }
        #endregion
        public bool IsShowed
        {
            get { return m_IsShowed; }
            set { m_IsShowed = value; }
        }

        private IAppRole AppRole
        {
            get
            {
                return m_AppRole;
            }
        }
        /// <summary>
        /// Switches to the progress-bar view type, keeps the form top-level, then refreshes the
        /// operation key.
        /// </summary>
        private void InitUI(int ACount, List<String> ALabels, bool IsVisibleCacel)
        {
            TopLevel = true;
            m_DlgType = DlgType.ProcessBarView;
            InitView();
        }
        private void InitUI(String AMessage, bool IsVisibleCacel)
        {
            m_DlgType = DlgType.WaitView;

            InitView();
        }
        /// <summary>
        /// Without a platform manager the previous key is kept, e.g. dokLogin after the
        /// parameterless constructor.
        /// </summary>
        private void InitView()
        {
            if (m_PlatformInitManager != null)
            {
                m_CurOperateKey = m_PlatformInitManager.GetOPKey();
            }
        }
        #region 实现接口方法
        /// <summary>
        /// Reading Handle creates the window before FlashWindow uses it. A role that is not an
        /// IWebList throws on the cast; the message is shown and false is returned. Returns true
        /// only when the modal result is OK, which happens when the work finished before the button
        /// closed the dialog.
        /// </summary>
        public bool ShowDialog(String ATitle,IAsyncExecute AAsyncExecute)
        {
            Boolean Result = false;
            try
            {
                m_AppRole = AAsyncExecute.AppRole;
                CFormSysMenuContorl.FlashWindow(Handle, true);
                m_ViewTitle = ATitle;
                Text = ATitle;
                m_WebList = (IWebList)AAsyncExecute.AppRole;
                m_AsyncExecute = AAsyncExecute;
                InitView();
                m_IsShowed = true;
                DialogResult dlgr = ShowDialog();
                Result = dlgr == DialogResult.OK;
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// On a first call this runs the modal loop and reports true whatever the dialog result,
        /// even if ShowDialog throws. When the dialog is already up, it restarts the work on it
        /// through BeginWork.
        /// </summary>
        public bool ShowDialog(String ATitle, IAppRole AppRole)
        {
            Boolean Result = false;
            try
            {
                m_AppRole = AppRole;
                CFormSysMenuContorl.FlashWindow(Handle, true);
                m_ViewTitle = ATitle;
                Text = ATitle;
                m_WebList = (IWebList)AppRole;
                InitView();
                if (!m_IsShowed)
                {
                    m_IsShowed = true;
                    try
                    {
                        ShowDialog();
                        Result = true;
                    }
                    catch
                    {
                        Result = true;
                    }
                }
                else
                {
                    BeginWork();
                    Result = true;
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return Result;
        }
        
        /// <summary>
        /// Calls made before the form is visible, or after it has closed, are silently dropped.
        /// </summary>
        public void DisplayProcessBar(int ACount, List<String> ALables, bool IsVisibleCacel)
        {
            if (Visible)
            {
                DisplayProcessBarEvent Del = new DisplayProcessBarEvent(OnDisplayProcessBar);
                BeginInvoke(Del, new object[] { ACount, ALables, IsVisibleCacel });
            }
        }
        public void OnDisplayProcessBar(int ACount, List<String> ALabels, bool IsVisibleCacel)
        {
            Refresh();
            InitUI(ACount, ALabels, IsVisibleCacel);
            Refresh();
        }

        public void SetProcessBar(int ACount)
        {
            if (Visible)
            {
                SetProcessBarEvent Del = new SetProcessBarEvent(OnSetProcessBar);
                BeginInvoke(Del, new object[] { ACount });
            }
        }
        /// <summary>
        /// Adds one per call; a Value above Maximum makes the ProgressBar setter throw.
        /// </summary>
        private void OnSetProcessBar(Int32 ACount)
        {
            m_ProgressBar.Value =  m_ProgressBar.Value + 1;
        }

        public void BeginWork()
        {
            if (Visible)
            {
                BeginWorkEvent Del = new BeginWorkEvent(OnBeginWork);
                BeginInvoke(Del);
            }
        }
        /// <summary>
        /// Resets the range to 0..100, refreshes the key and restarts the platform's progress
        /// callback; m_PlatformInitManager must be set.
        /// </summary>
        private void OnBeginWork()
        {
            m_ProgressBar.Minimum = 0;
            m_ProgressBar.Maximum = 100;
            InitView();
            m_PlatformInitManager.InitProcessCallback();
            
        }

        public void EndTask(Boolean AIsOk)
        {
            if (Visible)
            {
                CloseViewEvent Del = new CloseViewEvent(OnCloseTask);
                BeginInvoke(Del, new object[] { AIsOk });
            }
        }
        /// <summary>
        /// A true argument closes the dialog: Cancel (after cancelling the task) if the work has
        /// not finished, otherwise OK. A false argument instead shows the same finished state as
        /// CD_OK.
        /// </summary>
        private void OnCloseTask(Boolean AIsOk)
        {
            if (AIsOk)
            {
                m_lblWorkMsg.Text = String.Empty;
                m_ProgressBar.Maximum = 100;
                m_ProgressBar.Value = 0;
                if (!m_WorkFinished)
                {
                    m_AsyncExecute.Cancel();
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
                m_IsShowed = false;
            }
            else
            {
                UpdateADView(true);
                m_Wait.Active = false;
                m_Wait.Color = Color.Green;
                m_ProgressBar.Value = m_ProgressBar.Maximum;
                m_WorkFinished = true;
                m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                m_btnClose.Enabled = true;
                CFormSysMenuContorl.FlashWindow(Handle, true);
            }
            

        }

        public void DisplayWait(String AMessage, bool IsVisibleCacel)
        {
            if (Visible)
            {
                quaveTia.Client.Common.DisplayWaitEvent Del = new DisplayWaitEvent(OnDisplayWait);
                BeginInvoke(Del, new object[] { AMessage, IsVisibleCacel });
            }
        }

        public void OnDisplayWait(String AMessage, bool IsVisibleCacel)
        {
            try
            {
                Refresh();
                InitUI(AMessage, IsVisibleCacel);
                m_Wait.Active = true;
                Refresh();
            }
            catch (Exception)
            {
            }
           
        }

        /// <summary>
        /// Only reached directly, so it repeats the visibility check itself.
        /// </summary>
        private void OnDisplayWait()
        {
            if (Visible)
            {
                Refresh();
                m_Wait.Active = true;
                Refresh();
            }
        }

        public void EndWait()
        {
            if (Visible)
            {
                EndWaitEvent Del = new EndWaitEvent(OnEndWait);
                BeginInvoke(Del);
            }
        }

        public void OnEndWait()
        {
            m_Wait.Active = false;
        }

        #endregion
        /// <summary>
        /// Stops any page load first. Canceled or in-progress status cancels the platform and
        /// closes with Cancel. Paused status keeps the dialog open and resumes by calling DoExecute
        /// with this view. Any other status resets the bar and closes with OK or Cancel depending
        /// on m_WorkFinished. OnWorkMsg also calls this with null arguments for CD_Error.
        /// </summary>
        private void m_btnClose_Click(object sender, EventArgs e)
        {
            m_IsShowed = false;
            CLoadWebPageWorkThread AThread = this.GetThread();
            if (AThread != null)
            {
                AThread.Cancel();
            }
            if (m_CurrStatus == Status.CD_CANCELED || m_CurrStatus == Status.CD_PROCCED)
            {
                m_PlatformInitManager.Cancel();
                DialogResult = DialogResult.Cancel;
            }
            else if (m_CurrStatus == Status.CD_PAUSE)
            {
                DialogResult = DialogResult.None;
                m_IsShowed = true;
                m_AsyncExecute.DoExecute(this);
            }
            else
            {
                m_lblWorkMsg.Text = String.Empty;
                m_ProgressBar.Maximum = 100;
                m_ProgressBar.Value = 0;
                m_Timer.Enabled = false;
                if (!m_WorkFinished)
                {
                    DialogResult = DialogResult.Cancel;
                    m_PlatformInitManager.Cancel();
                    if (m_AsyncExecute != null)
                    {
                        m_AsyncExecute.Cancel();
                    }
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
                
            }
        }

        /// <summary>
        /// The callback starts only once the form is visible, because the worker-facing methods
        /// drop calls while Visible is false.
        /// </summary>
        private void frmProgress_Shown(object sender, EventArgs e)
        {
            Refresh();
            if (m_PlatformInitManager != null)
            {
                m_PlatformInitManager.InitProcessCallback();
                Refresh();
            }
        }

        /// <summary>
        /// Picks the URL by the current operation key and adds state=ok or state=start. Any other
        /// key leaves the URL null, so nothing loads. Failures while starting the load are
        /// swallowed.
        /// </summary>
        private void UpdateADView(Boolean ALogined)
        {
            if (webBrowser1 != null)
            {
                String ADUrl = null;
                if (ALogined)
                {
                    switch (m_AsyncExecute.GetOPKey())
                    {
                        case EDialogOPKey.dokLogin:
                            ADUrl = m_WebList.GetLoginADURL() + "&state=ok";
                            break;
                        case EDialogOPKey.dokDownloadBrand:
                            ADUrl = m_WebList.GetBrandDownloadDlgADURl() + "&state=ok";
                            break;
                    }
                }
                else
                {
                    switch (m_AsyncExecute.GetOPKey())
                    {
                        case EDialogOPKey.dokLogin:
                            ADUrl = m_WebList.GetLoginADURL() + "&state=start";
                            break;
                        case EDialogOPKey.dokDownloadBrand:
                            ADUrl = m_WebList.GetBrandDownloadDlgADURl() + "&state=start";
                            break;
                    }
                }
                if (!String.IsNullOrEmpty(ADUrl))
                {
                    try
                    {
                        CLoadWebPageWorkThread AThread = this.GetThread();
                        AThread.BeginLoadWebPage(ADUrl);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Appends AParams to the "expire" URL; e.g. AParams "a=1" gives the raw URL plus
        /// "&amp;a=1".
        /// </summary>
        private void UpdatePauseADView(String AParams)
        {
            if (webBrowser1 != null && !String.IsNullOrEmpty(AParams))
            {
                String ADUrl = m_WebList.FindRawURL("expire") + "&" + AParams;
                CLoadWebPageWorkThread AThread = this.GetThread();
                AThread.BeginLoadWebPage(ADUrl);
            }
        }

        /// <summary>
        /// One loader per form, bound to webBrowser1.
        /// </summary>
        private CLoadWebPageWorkThread GetThread()
        {
            if (m_WorkThread == null)
            {
                m_WorkThread = new CLoadWebPageWorkThread(this.webBrowser1);
            }
            return m_WorkThread;
        }
       
        /// <summary>
        /// Each tick advances the bar by two, since OnWorkProcess sets Value and then performs one
        /// step. For example, 10 becomes 12, and 95 or more wraps to 1 and then shows 3, so the bar
        /// cycles for as long as the task runs.
        /// </summary>
        private void timerProgress_Tick(object sender, EventArgs e)
        {
            if (m_ProgressBar.Value >= 95)
            {
                m_ProgressBar.Value = 1;
            }
            OnWorkProcess(m_ProgressBar.Value + 1, 100);
        }

        private void m_ProgressBar_Click(object sender, EventArgs e)
        {

        }
    #region 进度框的工作函数
        /// <summary>
        /// Unlike the other entry points there is no Visible check; a BeginInvoke failure, such as
        /// one with no window handle yet, is swallowed.
        /// </summary>
        public void WorkMsg(Status ACurStatus, String AParam1, String AParam2)
        {
            try
            {
                WorkMsgEvent Del = new WorkMsgEvent(OnWorkMsg);
                BeginInvoke(Del, new object[] { ACurStatus, AParam1, AParam2 });
            }
            catch
            {
            }
        }

        /// <summary>
        /// AParam1, when given, replaces the label text. An AParam2 prefixed "web@" has the prefix
        /// stripped and is not used as a title. Otherwise a non-empty AParam2 becomes the title.
        /// Either way, CD_PAUSE and CD_ACTError pass it to UpdatePauseADView as URL parameters;
        /// e.g. "web@x=1" becomes "x=1".
        /// </summary>
        private void OnWorkMsg(Status ACurStatus, String AParam1, String AParam2)
        {
            if (!String.IsNullOrEmpty(AParam1))
            {
                m_lblWorkMsg.Text = AParam1;
            }
            m_CurrStatus = ACurStatus;
            if (!String.IsNullOrEmpty(AParam2))
            {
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
                // Starts the cycling timer without loading a page, unlike CD_PROCCED and
                // CD_CHECKUP.
                case Status.CD_INIT:
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    m_ProgressBar.Value = 1;
                    m_Wait.Active = true;
                    timerProgress.Enabled = true;
                    break;
                case Status.CD_PROCCED:
                    UpdateADView(false);
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    m_ProgressBar.Value = 1;
                    m_Wait.Active = true;
                    timerProgress.Enabled = true;
                    break;
                case Status.CD_CHECKUP:
                    UpdateADView(false);
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    m_ProgressBar.Value = 1;
                    m_Wait.Active = true;
                    timerProgress.Enabled = true;
                    break;
                case Status.CD_CANCELED:
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                   timerProgress.Enabled = false;
                    break;
                // Marks the work finished so the next button click closes with OK.
                case Status.CD_OK:
                    UpdateADView(true);
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Green;
                    timerProgress.Enabled = false;
                    m_ProgressBar.Value = m_ProgressBar.Maximum;
                    m_WorkFinished = true;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                    m_btnClose.Enabled = true;
                    CFormSysMenuContorl.FlashWindow(Handle, true);
                    break;
                // m_WorkFinished is left unchanged; the button click then takes the CD_PAUSE
                // branch and resumes the task.
                case Status.CD_PAUSE:
                    UpdatePauseADView(AParam2);
                    m_btnClose.Enabled = true;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                    timerProgress.Enabled = false;
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Green;
                    CFormSysMenuContorl.FlashWindow(Handle, true);
                    break;
                // Finished is set true, so a later click falls to the final branch and closes with
                // OK.
                case Status.CD_ACTError:
                    UpdatePauseADView(AParam2);
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Red;
                    timerProgress.Enabled = false;
                    m_ProgressBar.Value = m_ProgressBar.Maximum;
                    m_WorkFinished = true;
                    m_btnClose.Enabled = true;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("关闭");
                    m_btnClose.Enabled = true;
                    CFormSysMenuContorl.FlashWindow(Handle, true);
                    break;
                // Clears the finished flag and closes at once through the click handler, whose
                // final branch cancels both managers and returns Cancel.
                case Status.CD_Error:
                    CFormSysMenuContorl.FlashWindow(Handle, true);
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Red;
                    timerProgress.Enabled = false;
                    m_ProgressBar.Value = m_ProgressBar.Maximum;
                    m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                    m_btnClose.Enabled = true;
                    m_WorkFinished = false;
                    m_btnClose_Click(null, null);
                    break;
            }
            m_lblWorkMsg.Refresh();
        }
        public void WorkProcess(int ACurValue, int AMaxCount)
        {
            WorkProcessEvent Del = new WorkProcessEvent(OnWorkProcess);
            try
            {
                if (Visible)
                {
                    BeginInvoke(Del, new Object[] { ACurValue, AMaxCount });
                }
            }
            catch { }
        }
        /// <summary>
        /// Maximum is set before Value so the value is checked against the new range. Values above
        /// the maximum are clamped; e.g. (150, 100) shows 100, because PerformStep does not pass
        /// Maximum. (40, 100) shows 41.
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
                m_ProgressBar.Step = 1;
                m_ProgressBar.PerformStep();
                m_ProgressBar.Refresh();
            }
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }


        /// <summary>
        /// One-shot: loads the start page once, then disables its own timer.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (!m_IsLoadedAD)
            {
                UpdateADView(false);
                m_IsLoadedAD = true;
                m_Timer.Enabled = false;
            }
        }

        private void frmProgress_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Resets the flag so the next ShowDialog(String, IAppRole) opens a new modal loop instead
        /// of calling BeginWork.
        /// </summary>
        private void frmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_IsShowed = false;
        }



        #region IViewNotify 成员


        /// <summary>
        /// Reading Handle creates the window if it does not exist yet; the static lock serializes
        /// this across all instances.
        /// </summary>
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

        #endregion
    #endregion
    }
}
