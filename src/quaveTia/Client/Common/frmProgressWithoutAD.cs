/*
 * Modal progress dialog that runs an IAsyncExecute task and shows its progress bar, status text
 * and a spinning wait indicator. The Shown event starts the task with DoExecute(this), and the
 * task reports back through WorkMsg, WorkProcess, SetProcessBar, EndTask and the other notify
 * methods, each of which queues its UI work onto the form's thread with BeginInvoke. WndProc turns
 * two user window messages into the same progress calls. While IsShowed is true, a timer keeps
 * pushing the bar forward, and m_WorkFinished decides whether the button cancels the task or
 * closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using quaveTia.Common;

namespace quaveTia.Client.Common {
	/// <summary>
	/// 处理进度条类
	/// </summary>
	public partial class frmProgressWithoutAD : Form, IWithoutADViewNotify, IViewNotify {
		//工作开始的时间
		private long m_BeingLoginTime;

		//当前对话框对应操作key.
		private EDialogOPKey m_CurOperateKey = EDialogOPKey.Login;

		//当前任务需要显示的标题
		private String m_ViewTitle = "";

		//对话框类型
		private DlgType m_DlgType;

		//处理进度条句柄
		private uint m_ProcessMessage = NativeDictionary.WM_USER + 2;

		//设置进步占一个进度条
		private uint m_AutoProcessMessage = NativeDictionary.WM_USER + 3;

		//需要进行异步操作的对象
		private IAsyncExecute m_AsyncExecute;

		//工作处理管理器
		private IPlatformInitManager m_PlatformInitManager;

		//角色管理器
		private IWebList m_WebList;

		//记录当前的进度条是否已显示
		private bool m_IsShowed;

		//用来进行MAC的HashCode的加密
		protected byte[] EncrptAES;

		//工作是否已完成，已完成连接则进行确定.
		private bool m_WorkFinished;

		/// <summary>
		/// 处理进度条类
		/// </summary>
		public frmProgressWithoutAD() {
		    InitializeComponent();
		}

		/// <summary>
		/// 处理进度条类
		/// </summary>
		/// <param name="APlatformInitManager"></param>
		public frmProgressWithoutAD(IPlatformInitManager APlatformInitManager) 	: this() {
			// The init manager must also implement IAsyncExecute or this cast throws; it becomes
			// the task that Shown starts.
			m_AsyncExecute = (IAsyncExecute)APlatformInitManager;
			ShowInTaskbar = true;
			m_lblWorkMsg.Text = "";
			m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
		}

		/// <summary>
		/// 表示窗体是否已显示
		/// </summary>
		public bool IsShowed {
			get { return m_IsShowed;}
		}
		/// <summary>
		/// 初始化视图
		/// </summary>
		/// <param name="ACount">需要反映进度的总数量</param>
		/// <param name="ALabels">释放可见进度条</param>
		private void InitUI(Int32 ACount,List<String> ALabels,bool IsVisibleCacel) {
			TopLevel = true;
			m_DlgType = DlgType.ProcessBarView;
			InitView();
		}

		/// <summary>
		/// 初始化视图
		/// </summary>
		/// <param name="AMessage">提示信息</param>
		private void InitUI(String AMessage,bool IsVisibleCacel) {
			m_DlgType = DlgType.WaitView;
			InitView();
		}

		/// <summary>
		/// 初始化视图
		/// </summary>
		private void InitView() {
			m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
		    // Requires m_AsyncExecute to be set already, by the IPlatformInitManager constructor
		    // or by the IAsyncExecute overload of ShowDialog.
		    m_CurOperateKey = m_AsyncExecute.GetOPKey();
		}

		/// <summary>
		/// 显示进度条
		/// </summary>
		/// <param name="ATitle">对话框标题</param>
		/// <param name="AAsyncExecute">需要进行异步处理的对象</param>
		/// <returns>true表示处理成功</returns>
		public bool ShowDialog(String ATitle,IAsyncExecute AAsyncExecute) {
			m_ViewTitle = ATitle;
			Text = ATitle;
			
			m_WebList = (IWebList)AAsyncExecute.AppRole;
			m_AsyncExecute = AAsyncExecute;
			InitView();
			timerProgress.Enabled = true;
			// The timer keeps advancing the bar only while this flag is true; it is reset after
			// the modal loop returns, and the next tick then turns the timer off.
			m_IsShowed = true;
			DialogResult result = ShowDialog();
			m_IsShowed = false;
			return result == DialogResult.OK;
		}

		/// <summary>
		/// 显示进度条
		/// </summary>
		/// <param name="ATitle">对话框标题</param>
		/// <param name="AppRole">角色对象</param>
		/// <returns>true表示处理成功</returns>
		public bool ShowDialog(String ATitle,IAppRole AppRole) {

			CFormSysMenuContorl.FlashWindow(this.Handle, true);
			m_ViewTitle = ATitle;
			Text = ATitle;
			
			// This overload never sets m_IsShowed, so the first timer tick disables the timer and
			// the bar moves only on explicit progress calls.
			m_WebList = (IWebList)AppRole;
		
			InitView();
			DialogResult result = ShowDialog();
			return result == DialogResult.OK;
		}

		#region 处理进度合

		/// <summary>
		/// 程序的自动处理进度条进度
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timerProgress_Tick(object sender, EventArgs e) {
			if (this.IsShowed) {
				// BeginInvoke queues the step onto the UI thread instead of running it inside the
				// tick handler.
				this.BeginInvoke(new SetProcessBarEvent(OnSetAutoProcessBar), new Object[] { 1 });
			} else {
				timerProgress.Enabled = false;
			}
		}

		/// <summary>
		/// 自动处理进度条
		/// </summary>
		/// <param name="ACount">当前进度</param>
		private void OnSetAutoProcessBar(Int32 ACount) {
			if (this.Visible) {
				// Each tick raises the bar by two: WorkProcess sets Value+1 and PerformStep adds
				// one more, so 50 becomes 52. At 95 or higher the bar wraps: it is set to 1, and
				// ends at 3.
				if (m_ProgressBar.Value >= 95)
					m_ProgressBar.Value = 1;
				WorkProcess(m_ProgressBar.Value + 1, 100);
			}
		}

		/// <summary>
		/// 显示进度条
		/// </summary>
		/// <param name="ACount">需要反映进度的总数量</param>
		/// <param name="ALables">说明文本</param>
		public void DisplayProcessBar(Int32 ACount, List<string> ALables, bool IsVisibleCacel) {
			if (this.Visible) {
				// These notify methods do nothing while the form is hidden; when visible, they
				// queue the work with BeginInvoke so other threads can call them.
				this.BeginInvoke(new DisplayProcessBarEvent(OnDisplayProcessBar), new Object[] { ACount, ALables, IsVisibleCacel });
			}
		}

		public void OnDisplayProcessBar(Int32 ACount, List<string> ALables, bool IsVisibleCacel) {
			this.Refresh();
			InitUI(ACount, ALables, IsVisibleCacel);
			this.Refresh();
		}

		/// <summary>
		/// 设置进度条
		/// </summary>
		/// <param name="ACount">当前进度</param>
		public void SetProcessBar(Int32 ACount) {
			if (this.Visible) {
				this.BeginInvoke(new SetProcessBarEvent(OnSetProcessBar), new Object[] { ACount });
			}
		}

		private void OnSetProcessBar(Int32 ACount) {
			//时间可能超过进度条最大值
			if(m_ProgressBar.Value >= m_ProgressBar.Maximum) {
				// The bar wraps back to 1 at Maximum instead of overflowing, so a long task keeps
				// cycling, for example 100 then 1, 2, and so on.
				m_ProgressBar.Value = 1;
			}else {
				m_ProgressBar.Value = m_ProgressBar.Value + 1;
			}
		}

		/// <summary>
		/// 开始任务
		/// </summary>
		public void BeginWork() {
			if (this.Visible) {
				this.BeginInvoke(new BeginWorkEvent(OnBeginWork));
			}
		}

		private void OnBeginWork() {
			m_ProgressBar.Minimum = 0;
			m_ProgressBar.Maximum =	100;
			InitView();
			// Resets the bar to a 0..100 range and starts the task again with this form as the
			// receiver of its notifications.
			m_AsyncExecute.DoExecute(this);
		}

		/// <summary>
		/// 完成工作
		/// </summary>
		/// <param name="AIsOk">是否正常关闭,否则为取消</param>
		public void EndTask(bool AIsOk)	{
			if (this.Visible) {
				this.BeginInvoke(new CloseViewEvent(OnCloseTask), new Object[] { AIsOk });
			}
		}

		private void OnCloseTask(bool AIsOk)	{
			// True takes the button path: if the task has not finished, it is cancelled and the
			// dialog closes with Cancel, otherwise with OK. False leaves the dialog open and shows
			// the finished state with a Next button.
			if (AIsOk) {
				m_lblWorkMsg.Text = string.Empty;
				m_ProgressBar.Maximum = 100;
				m_ProgressBar.Value = 0;
				if (!m_WorkFinished) {
					m_AsyncExecute.Cancel();
					this.DialogResult = DialogResult.Cancel;
				} else {
					this.DialogResult = DialogResult.OK;
				}
			} else {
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

		/// <summary>
		/// 设置进度条
		/// </summary>
		/// <param name="AMessage">当前进度</param>
		public void DisplayWait(String AMessage, bool IsVisibleCacel) {
			if (this.Visible) {
				this.BeginInvoke(new DisplayWaitEvent(OnDisplayWait), new Object[] { AMessage, IsVisibleCacel });
			}
		}

		public void OnDisplayWait(String AMessage, bool IsVisibleCacel) {
			try {
				this.Refresh();
				InitUI(AMessage, IsVisibleCacel);
				m_Wait.Active = true;
				this.Refresh();
			} catch(Exception) {
			}
		}

		private void OnDisplayWait()	{
			if (this.Visible) {
				this.Refresh();
				m_Wait.Active = true;
				this.Refresh();
			}
		}

		/// <summary>
		/// 进度条停止
		/// </summary>
		public void EndWait()	{
			if (this.Visible) {
				this.BeginInvoke(new EndWaitEvent(OnEndWait));
			}
		}

		public void OnEndWait()	{
			m_Wait.Active = false;
		}
		private void UpdateADView(bool ALogined) {
		    
		}

		#endregion

		#region 窗体事件
		//关闭按钮事件
		private void m_btnClose_Click(object sender, EventArgs e)	{
			CloseDlg();
		}

		private void CloseDlg()	{
			m_lblWorkMsg.Text = string.Empty;
			m_ProgressBar.Maximum = 100;
			m_ProgressBar.Value = 0;
			// Setting DialogResult on the modal form ends ShowDialog. Cancel makes the ShowDialog
			// wrappers return false, and OK makes them return true.
			if (!m_WorkFinished)	{
				m_AsyncExecute.Cancel();
				this.DialogResult = DialogResult.Cancel;
			} else {
				this.DialogResult = DialogResult.OK;
			}
		}

		private void frmProgress_Shown(object sender, EventArgs e)	{
			this.Refresh();
			// The task starts only once the form is on screen, so its BeginInvoke calls have a
			// window handle to post to and the Visible checks pass.
			m_AsyncExecute.DoExecute(this);
			this.Refresh();
		}
        #endregion

		#region 工作状态反映
		/// <summary>
		/// 工作状态变量
		/// </summary>
		/// <param name="ACurStatus">当前状态</param>
		/// <param name="AParam1">用于当前的文本反映</param>
		/// <param name="AParam2">用于标题的文本反映</param>
		public void WorkMsg(Status ACurStatus, String AParam1, String AParam2) {
			try {
				// There is no Visible check here, and any exception from BeginInvoke, such as one
				// before the handle exists, is caught and dropped.
				this.BeginInvoke(new WorkMsgEvent(OnWorkMsg), new Object[] { ACurStatus, AParam1, AParam2 });
			} catch {
			}
		}

		private void OnWorkMsg(Status ACurStatus, String AParam1, String AParam2) {
			m_lblWorkMsg.Text = AParam1;
			if (!string.IsNullOrEmpty(AParam2))
				this.Text = AParam2;
			switch (ACurStatus) {
				case Status.Default:
					m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
					this.timerProgress.Enabled = true;
					break;
				case Status.Wait:
					m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
					this.timerProgress.Enabled = true;
					break;
				case Status.BeignWork:
					UpdateADView(false);
					m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
					m_btnClose.Enabled = true;
					m_ProgressBar.Value = 1;
					m_Wait.Active = true;
					timerProgress.Enabled = true;
					break;
				case Status.Working:
					m_btnClose.Text = CCommonOperation.LanguageConvert("取消");
					m_btnClose.Enabled = true;
					timerProgress.Enabled = false;
					break;
				// The finished state turns the indicator green, fills the bar and sets
				// m_WorkFinished, so the next button press closes the dialog with OK.
				case Status.Worked:
					m_Wait.Active = false;
					m_Wait.Color = Color.Green;
					timerProgress.Enabled = false;
					m_ProgressBar.Value = m_ProgressBar.Maximum;
					m_WorkFinished = true;
					m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
					m_btnClose.Enabled = true;
					break;
				// On failure the bar is filled and the indicator turns red, then the button
				// handler runs at once. Because m_WorkFinished is false, the task is cancelled and
				// the dialog closes with Cancel.
				case Status.FailWork:
					m_Wait.Active = false;
					m_Wait.Color = Color.Red;
					
					timerProgress.Enabled = false;
					m_ProgressBar.Value = m_ProgressBar.Maximum;

					m_btnClose.Text = CCommonOperation.LanguageConvert("下一步");
					m_btnClose.Enabled = true;
					m_WorkFinished = false;
					this.m_btnClose_Click(null,null);
					break;
			}
			m_lblWorkMsg.Refresh();
		}
		/// <summary>
		/// 进度条反映：(值/总数量)
		/// </summary>
		/// <param name="ACurValue">当前值</param>
		/// <param name="AMaxCount">总数量</param>
		public void WorkProcess(Int32 ACurValue,Int32 AMaxCount) {
			WorkProcessEvent processEvent = new WorkProcessEvent(OnWorkProcess);
			try {
				if (this.Visible) {
					this.BeginInvoke(processEvent,new Object[]{ACurValue,AMaxCount });
				}
			} catch {
			}
		}

		private void OnWorkProcess(Int32 ACurValue, Int32 AMaxCount) {
			// The value is clamped to the maximum first. For example, (120, 100) gives Value 100,
			// and PerformStep cannot go past Maximum.
			if(ACurValue>AMaxCount) {
				ACurValue = AMaxCount;
			}
			
			m_ProgressBar.Maximum = AMaxCount;
			m_ProgressBar.Value = ACurValue;
			m_ProgressBar.Step = 1;
			m_ProgressBar.PerformStep();
			m_ProgressBar.Refresh();
			this.Refresh();
		}
		#endregion

		public IntPtr WinHandle {
			get { return this.Handle; }
		}
		/// <summary>
		/// 进度条消息
		/// </summary>
		public uint ProcessMessage {
		    get {
				return m_ProcessMessage;
			}
		}
		/// <summary>
		/// 重载WndProc消息
		/// </summary>
		/// <param name="m">消息</param>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// For the progress message, lParam carries the current value and wParam carries the
			// total, so lParam 30 with wParam 60 becomes WorkProcess(30, 60). The auto message
			// only advances the bar one step.
			if (m.Msg == m_ProcessMessage) {
				Int32 ACurValue, AMaxCount;
				IntPtr lParam = m.LParam;
				ACurValue = lParam.ToInt32();
				AMaxCount = m.WParam.ToInt32();
				WorkProcess(ACurValue, AMaxCount);
			}else if (m.Msg == m_AutoProcessMessage) {
				SetProcessBar(1);
			}
		}

		private static readonly object m_Obj = new object();
	}
}
