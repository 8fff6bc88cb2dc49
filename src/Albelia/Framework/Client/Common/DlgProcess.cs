/*
 * A modal WinForms dialog runs an asynchronous task and shows its progress, with a bar, a spinning
 * wait circle, a status label and one Cancel/Next button. When the form is shown it hands itself
 * to m_AsyncExecute.DoExecute. The task then reports back through the notify methods (WorkMsg,
 * WorkProcess, SetProcessBar, EndTask and the others), and each of these posts its work to the UI
 * thread with BeginInvoke. While the dialog is open, a 500 ms timer keeps the bar moving, and
 * custom window messages arriving at WndProc can also drive it. m_WorkFinished decides whether
 * closing cancels the task and returns Cancel, or returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CNPOPSOFT.Controls;
using quaveTia.Client.Common;
using quaveTia.Common;

namespace Albelia.Framework.Client.Common
{
    /// <summary>
    /// Chosen by the two InitUI overloads: the list-of-labels overload selects ProcessBarView and
    /// the message overload selects WaitView.
    /// </summary>
    public enum DlgType
    {
        ProcessBarView,			//进度条显示
        WaitView,			    //等待显示
    }
    //是否允许修改应用服务器连接
    public enum EditType
    {
        Server,
        DB,
    }
    internal delegate void OnAdjustLoginModeEvent(ESysUserType AUserType, bool AIsLocalLogin);
    internal delegate void WebPageEvent();
    public enum ePromptType
    {
        info,
        warnning,
        error
    }

    /// <summary>
    /// The caller must supply m_AsyncExecute, through the IPlatformInitManager constructor or
    /// ShowDialog(string, IAsyncExecute), before the form is shown, because Shown, InitView and
    /// CloseDlg all dereference it.
    /// </summary>
    public class frmProgressWithoutAD : Form, IWithoutADViewNotify
    {
        private IContainer components;
        private string m_ViewTitle = "";
        private Timer timerProgress;
        private static readonly Object m_Obj = new Object();
        private Button m_btnClose;
        private ProgressBar m_ProgressBar;
        private Label m_lblWorkMsg;
        private LoadingCircle m_Wait;
        private long m_BeingLoginTime;
        /// <summary>
        /// Refreshed from the task on every InitView call.
        /// </summary>
        private EDialogOPKey m_CurOperateKey = EDialogOPKey.CancelOperate;
        private DlgType m_DlgType;

        private uint m_ProcessMessage = 0x0402;//动态进度条
        private uint m_AutoProcessMessage = 0x0403;//自动进度条

        /// <summary>
        /// The running task: it starts from Shown or BeginWork, gets Cancel when the dialog closes
        /// unfinished, and supplies the operation key.
        /// </summary>
        private IAsyncExecute m_AsyncExecute;
        private IPlatformInitManager m_PlatformInitManager;
        private IWebList m_WebList;

        private bool m_IsShowed = false;
        /// <summary>
        /// Set only by a Succeed status or by EndTask(false); it turns the close button from cancel
        /// into accept.
        /// </summary>
        private bool m_WorkFinished = false;

        public frmProgressWithoutAD()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The manager is cast to IAsyncExecute, so an object that does not implement it throws
        /// InvalidCastException here. ShowInTaskbar overrides the designer's false.
        /// </summary>
        public frmProgressWithoutAD(IPlatformInitManager APlatformInitManager)
            : this()
        {
            m_AsyncExecute = (IAsyncExecute)APlatformInitManager;
            this.ShowInTaskbar = true;

            m_lblWorkMsg.Text = "";
            m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
        }

        public bool IsShowed
        {
            get
            {
                return m_IsShowed;
            }
        }

        /// <summary>
        /// ACount, ALabels and IsVisibleCacel are not used; only the dialog type and the view
        /// refresh happen.
        /// </summary>
        private void InitUI(int ACount, List<string> ALabels, bool IsVisibleCacel)
        {
            this.TopLevel = true;
            m_DlgType = DlgType.ProcessBarView;
            InitView();
        }

        private void InitUI(string AMessage, bool IsVisibleCacel)
        {
            m_DlgType = DlgType.WaitView;
            InitView();
        }

        private void InitView()
        {
            m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
            m_CurOperateKey = m_AsyncExecute.GetOPKey();
        }

        /// <summary>
        /// m_IsShowed is true only for the duration of the modal call, which keeps
        /// timerProgress_Tick advancing the bar. The dialog returns true only when the close path
        /// set DialogResult.OK, that is, after the work was marked finished.
        /// </summary>
        public bool ShowDialog(string ATitle, IAsyncExecute AAsyncExecute)
        {
            m_ViewTitle = ATitle;
            this.Text = ATitle;
            m_WebList = (IWebList)AAsyncExecute.AppRole;
            m_AsyncExecute = AAsyncExecute;
            InitView();
            timerProgress.Enabled = true;
            m_IsShowed = true;
            DialogResult r = this.ShowDialog();
            m_IsShowed = false;
            return (r == DialogResult.OK);
        }

        /// <summary>
        /// This overload leaves m_AsyncExecute and m_IsShowed unchanged, so the task must already
        /// be set, and the first timer tick turns the timer off. Reading Handle for FlashWindow
        /// creates the window before it is shown.
        /// </summary>
        public bool ShowDialog(string ATitle, IAppRole AppRole)
        {
            CFormSysMenuContorl.FlashWindow(this.Handle, true);
            m_ViewTitle = ATitle;
            this.Text = ATitle;
            m_WebList = (IWebList)AppRole;
            InitView();
            DialogResult r = this.ShowDialog();
            return (r == DialogResult.OK);
        }

        /// <summary>
        /// The Forms timer already fires on the UI thread; BeginInvoke just defers the step to the
        /// message queue.
        /// </summary>
        private void timerProgress_Tick(object sender, EventArgs e)
        {
            if (IsShowed)
            {
                this.BeginInvoke(new SetProcessBarEvent(OnSetAutoProcessBar), new object[] { 1 });
            }
            else
            {
                timerProgress.Enabled = false;
            }
        }

        /// <summary>
        /// ACount is ignored. The bar wraps to 1 once it reaches 95, then advances: for value 40,
        /// WorkProcess(41, 100) sets 41 and PerformStep makes 42, so each tick adds two.
        /// </summary>
        private void OnSetAutoProcessBar(int ACount)
        {
            if (this.Visible)
            {
                if (m_ProgressBar.Value >= 95)
                {
                    m_ProgressBar.Value = 1;
                }
                WorkProcess(m_ProgressBar.Value + 1, 100);
            }
        }

        #region IViewNotify Members

        /// <summary>
        /// Like the other notify methods, this is dropped silently while the form is not visible,
        /// so calls made before the dialog appears are lost.
        /// </summary>
        public void DisplayProcessBar(int ACount, List<string> ALables, bool IsVisibleCacel)
        {
            if (this.Visible)
            {
                this.BeginInvoke(new DisplayProcessBarEvent(OnDisplayProcessBar), new object[] { ACount, ALables, IsVisibleCacel });
            }
        }

        public void OnDisplayProcessBar(int ACount, List<string> ALables, bool IsVisibleCacel)
        {
            Refresh();
            InitUI(ACount, ALables, IsVisibleCacel);
            Refresh();
        }

        public void SetProcessBar(int ACount)
        {
            if (this.Visible)
            {
                this.BeginInvoke(new SetProcessBarEvent(OnSetProcessBar), new object[] { ACount });
            }
        }

        /// <summary>
        /// ACount is ignored; each call adds one, and a full bar restarts at 1.
        /// </summary>
        private void OnSetProcessBar(int ACount)
        {
            if (m_ProgressBar.Value >= m_ProgressBar.Maximum)
            {
                m_ProgressBar.Value = 1;
            }
            else
            {
                m_ProgressBar.Value = m_ProgressBar.Value + 1;
            }
        }

        public void BeginWork()
        {
            if (this.Visible)
            {
                this.BeginInvoke(new BeginWorkEvent(OnBeginWork));
            }
        }

        /// <summary>
        /// Fixes the bar range at 0 to 100 and starts the task again; frmProgress_Shown also calls
        /// DoExecute, so calling BeginWork after showing runs it a second time.
        /// </summary>
        private void OnBeginWork()
        {
            m_ProgressBar.Minimum = 0;
            m_ProgressBar.Maximum = 100;
            InitView();
            m_AsyncExecute.DoExecute(this);
        }

        public void EndTask(bool AIsOk)
        {
            if (this.Visible)
            {
                this.BeginInvoke(new CloseViewEvent(OnCloseTask), new object[] { AIsOk });
            }
        }

        /// <summary>
        /// True follows the same path as CloseDlg and ends the modal loop by setting DialogResult.
        /// False does not close the dialog: it marks the work finished, fills the bar, stops the
        /// timer, turns the circle green and relabels the button "Next", so the next click returns
        /// OK.
        /// </summary>
        private void OnCloseTask(bool AIsOk)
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

            }
            else
            {
                m_Wait.Active = false;
                m_Wait.Color = Color.Green;
                timerProgress.Enabled = false;
                m_ProgressBar.Value = m_ProgressBar.Maximum;
                m_WorkFinished = true;

                m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                m_btnClose.Enabled = true;
                CFormSysMenuContorl.FlashWindow(this.Handle, true);
            }
        }

        public void DisplayWait(string AMessage, bool IsVisibleCacel)
        {
            if (this.Visible)
            {
                this.BeginInvoke(new DisplayWaitEvent(OnDisplayWait), new object[] { AMessage, IsVisibleCacel });
            }
        }

        /// <summary>
        /// Exceptions raised while switching to wait mode are swallowed, so a failure here leaves
        /// the view as it was.
        /// </summary>
        public void OnDisplayWait(string AMessage, bool IsVisibleCacel)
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

        private void OnDisplayWait()
        {
            if (this.Visible)
            {
                this.Refresh();
                m_Wait.Active = true;
                this.Refresh();
            }
        }

        public void EndWait()
        {
            if (this.Visible)
            {
                this.BeginInvoke(new EndWaitEvent(OnEndWait));
            }
        }

        public void OnEndWait()
        {
            m_Wait.Active = false;
        }

        private void UpdateADView(bool ALogined)
        {

        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_lblWorkMsg = new System.Windows.Forms.Label();
            this.m_Wait = new CNPOPSOFT.Controls.LoadingCircle();
            this.SuspendLayout();
            // 
            // timerProgress
            // 
            this.timerProgress.Enabled = true;
            this.timerProgress.Interval = 500;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // m_btnClose
            // 
            this.m_btnClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnClose.Location = new System.Drawing.Point(317, 29);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(62, 27);
            this.m_btnClose.TabIndex = 9;
            this.m_btnClose.Text = "Next";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.Location = new System.Drawing.Point(42, 34);
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Size = new System.Drawing.Size(269, 19);
            this.m_ProgressBar.TabIndex = 10;
            // 
            // m_lblWorkMsg
            // 
            this.m_lblWorkMsg.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_lblWorkMsg.Location = new System.Drawing.Point(38, 9);
            this.m_lblWorkMsg.Name = "m_lblWorkMsg";
            this.m_lblWorkMsg.Size = new System.Drawing.Size(177, 20);
            this.m_lblWorkMsg.TabIndex = 12;
            // 
            // m_Wait
            // 
            this.m_Wait.Active = false;
            this.m_Wait.Color = System.Drawing.Color.RoyalBlue;
            this.m_Wait.InnerCircleRadius = 8;
            this.m_Wait.Location = new System.Drawing.Point(7, 33);
            this.m_Wait.Name = "m_Wait";
            this.m_Wait.NumberSpoke = 24;
            this.m_Wait.OuterCircleRadius = 9;
            this.m_Wait.RotationSpeed = 100;
            this.m_Wait.Size = new System.Drawing.Size(27, 23);
            this.m_Wait.SpokeThickness = 4;
            this.m_Wait.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.MacOSX;
            this.m_Wait.TabIndex = 11;
            this.m_Wait.Text = "loadingCircle1";
            // 
            // frmProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 65);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_ProgressBar);
            this.Controls.Add(this.m_lblWorkMsg);
            this.Controls.Add(this.m_Wait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgressWithoutAD";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "任务执行中...";
            this.Shown += new System.EventHandler(this.frmProgress_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Also called directly with null arguments by the Fail status to close the dialog at once.
        /// </summary>
        private void m_btnClose_Click(object sender, EventArgs e)
        {
            CloseDlg();
        }

        /// <summary>
        /// Cancels the task and returns Cancel unless a success was recorded. Setting DialogResult
        /// on a modal form closes it, so this ends ShowDialog either way.
        /// </summary>
        private void CloseDlg()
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
        }

        /// <summary>
        /// The refreshes before and after make the form paint before DoExecute and again after
        /// DoExecute returns.
        /// </summary>
        private void frmProgress_Shown(object sender, EventArgs e)
        {
            Refresh();
            m_AsyncExecute.DoExecute(this);
            Refresh();
        }

        #region WorkMsg

        /// <summary>
        /// This method does not check Visible. BeginInvoke throws if the window handle does not
        /// exist yet, and the catch drops the message in that case.
        /// </summary>
        public void WorkMsg(Status ACurStatus, String AParam1, String AParam2)
        {
            try
            {
                this.BeginInvoke(new WorkMsgEvent(OnWorkMsg), ACurStatus, AParam1, AParam2);
            }
            catch
            {

            }
        }

        /// <summary>
        /// AParam1 always replaces the label text, even with null or empty; AParam2 replaces the
        /// window title only when it is non-empty.
        /// </summary>
        private void OnWorkMsg(Status ACurStatus, String AParam1, String AParam2)
        {
            m_lblWorkMsg.Text = AParam1;
            if (!string.IsNullOrEmpty(AParam2))
            {
                this.Text = AParam2;
            }

            switch (ACurStatus)
            {
                case Status.Begin:
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    timerProgress.Enabled = true;
                    break;
                case Status.Running:
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    timerProgress.Enabled = true;
                    break;
                // Start resets the bar to 1 and starts the spinner and timer; Begin and Running
                // only keep the timer on.
                case Status.Start:
                    UpdateADView(false);
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    m_ProgressBar.Value = 1;
                    m_Wait.Active = true;
                    timerProgress.Enabled = true;
                    break;
                case Status.Abort:
                    m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
                    m_btnClose.Enabled = true;
                    timerProgress.Enabled = false;
                    break;
                // Success is the only status that sets m_WorkFinished, so only here can the next
                // click return OK.
                case Status.Succeed:
                    m_Wait.Active = false;
                    m_Wait.Color = Color.Green;
                    timerProgress.Enabled = false;
                    m_ProgressBar.Value = m_ProgressBar.Maximum;
                    m_WorkFinished = true;

                    m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
                    m_btnClose.Enabled = true;
                    break;
                // Fail clears m_WorkFinished and clicks the button itself, so the task is
                // cancelled and the dialog closes with Cancel without waiting for the user.
                case Status.Fail:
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

        #endregion

        #region WorkProcess

        public void WorkProcess(int ACurValue, int AMaxCount)
        {
            try
            {
                if (this.Visible)
                {
                    this.BeginInvoke(new WorkProcessEvent(OnWorkProcess), new object[] { ACurValue, AMaxCount });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The value is clamped to the maximum first, and PerformStep adds one more step but stays
        /// within Maximum. For (7, 10) the bar shows 8; for (12, 10) it shows 10.
        /// </summary>
        private void OnWorkProcess(int ACurValue, int AMaxCount)
        {
            if (ACurValue > AMaxCount)
            {
                ACurValue = AMaxCount;
            }
            m_ProgressBar.Maximum = AMaxCount;
            m_ProgressBar.Value = ACurValue;
            m_ProgressBar.Step = 1;
            m_ProgressBar.PerformStep();
            m_ProgressBar.Refresh();
            Refresh();
        }
        #endregion

        #region UI处理

        #region 动态进度条

        /// <summary>
        /// Exposes the window handle and the message id that WndProc turns into a progress update.
        /// </summary>
        public IntPtr WinHandle
        {
            get
            {
                return this.Handle;
            }
        }

        public uint ProcessMessage
        {
            get
            {
                return m_ProcessMessage;
            }
        }


        /// <summary>
        /// The base handler runs first. A progress message carries the current value in LParam and
        /// the maximum in WParam; the automatic message ignores both and adds one step.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == m_ProcessMessage)
            {
                int ACur, AMaxCount;
                ACur = m.LParam.ToInt32();
                AMaxCount = m.WParam.ToInt32();
                WorkProcess(ACur, AMaxCount);
            }
            if (m.Msg == m_AutoProcessMessage)
            {
                SetProcessBar(1);
            }
        }
        #endregion
        #endregion
    }
}
