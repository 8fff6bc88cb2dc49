/*
 * A modal Windows Forms login dialog collects a login name, a password and, outside local mode, an
 * activation code, and hands them back to the caller through ShowDialog. ShowDialog sets the user
 * type and puts the cached property view for that type in the bottom panel. It fills the account
 * combo through OnAdjustLoginMode and SetUserInfo, then runs the modal loop, and on OK copies the
 * fields of m_LoginInfo into the caller's object. m_LoginInfo is the shared state: SetUserInfo and
 * the combo's selection handler point it at a saved entry, and UserLogin writes the trimmed inputs
 * into it before closing. A custom window message can switch between local and remote mode while
 * the dialog is open, and the Shown event rearranges the fields for local users.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Client;

namespace quaveTia.Client.Common
{
    public class frmBelreviaLogin : Form
    {
        #region 注册表节点（Registry Node）
        private const string m_RootNode = "configuration";
        private const string m_AlbeliaAppSettings = "AlbeliaAppSettings";
        #endregion

        private quaveTia.Common.CHelperContainer m_HelperContainer = new quaveTia.Common.CHelperContainer();
        /// <summary>
        /// Set only by the two-argument constructor. GetPropView passes it to each view it builds,
        /// UserLogin reads its AppRole to record the default user, and VisitLink casts that AppRole
        /// to IWebList.
        /// </summary>
        private quaveTia.Common.ISysConfigRole m_SysConfigRole;
        /// <summary>
        /// Defaults to quaveTiaApp until a constructor or ShowDialog sets it. It selects the
        /// property view, the layout in AdjustFormControlSize and the account-list behaviour in
        /// OnAdjustLoginMode.
        /// </summary>
        private quaveTia.Common.ESysUserType m_UserType = quaveTia.Common.ESysUserType.quaveTiaApp;
        private string m_AppName = string.Empty;
        private string m_ConfigFileName = string.Empty;
        /// <summary>
        /// The entry the dialog is working on. SetUserInfo and the combo's selection handler can
        /// point it at an element of m_UserList, and since it is then a reference to that element,
        /// the writes in UserLogin change that element too.
        /// </summary>
        private CLoginInfo m_LoginInfo;
        /// <summary>
        /// Holds m_LocalPropView or m_RemotePropView, whichever GetPropView chose last, and stays
        /// null until PropEditor is first read.
        /// </summary>
        private frmPropEditor m_PropView;//正在使用的视图
        private frmPropEditor m_LocalPropView;
        private frmPropEditor m_RemotePropView;
        /// <summary>
        /// Set by the cancel label before CloseDlg runs, so FormClosing knows the cancel path has
        /// already been handled.
        /// </summary>
        private bool m_IsCancel;
        /// <summary>
        /// Its IsUpdating flag is true between BeginUpdate and EndUpdate in SetUserInfo. While it
        /// is set, the combo's SelectedIndexChanged and KeyUp handlers do nothing.
        /// </summary>
        private quaveTia.Common.Client.CUpdateControl m_AccountControl = new CUpdateControl();
        /// <summary>
        /// False while collapsed. ExpendView flips it and grows or shrinks the form by 200 pixels
        /// to match.
        /// </summary>
        private bool m_IsExpended;
        private int AccountTop;
        private int PasswordTop;

        /// <summary>
        /// The list last passed to SetUserInfo, which may be null. The combo's selection handler
        /// maps the selected index back to an entry in it.
        /// </summary>
        private List<CLoginInfo> m_UserList;//帐号信息缓存
        private IContainer components;
        private Panel m_pnlMain;
        private ImageList imageList1;
        private TextBox m_txtActivateCode;
        private TextBox m_txtPassword;
        private ComboBox m_cboAccounts;
        private PictureBox pictureBox1;
        private LinkLabel m_linkLbl;
        private ToolTip m_tipUser;
        private ToolTip m_tipPsw;
        private Label m_lblLogin;
        private Label m_lblCancel;
        private Label m_lblProp;
        private ToolTip m_tipActivateCode;
        private ToolTip m_tipLogin;

        /// <summary>
        /// The getter has a side effect: it makes the view for the current m_UserType the active
        /// m_PropView, creating it on first use. Set m_UserType before reading it.
        /// </summary>
        private frmPropEditor PropEditor
        {
            get
            {
                return GetPropView(m_UserType);
            }
        }

        public frmBelreviaLogin()
        {
            // The converted captions are set after InitializeComponent so that they replace the
            // designer texts. Moving them before it would let the designer values win.
            InitializeComponent();
            m_lblProp.Text = CCommonOperation.LanguageConvert("更多>>");
            m_lblLogin.Text = CCommonOperation.LanguageConvert("确定");
            m_lblCancel.Text = CCommonOperation.LanguageConvert("取消");
            m_linkLbl.Text = CCommonOperation.LanguageConvert("软体使用说明");
        }

        /// <summary>
        /// Chains to the parameterless constructor for the controls and captions, then stores the
        /// role and the initial user type.
        /// </summary>
        public frmBelreviaLogin(ISysConfigRole ASysConfigRole, ESysUserType AUserType)
            : this()
        {
            m_SysConfigRole = ASysConfigRole;
            m_UserType = AUserType;
        }

        #region 截取消息
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first for every message, including the custom one handled
            // below.
            base.WndProc(ref m);

            // LParam 1 selects local login and any other value selects remote. The current
            // m_UserType is passed, not a type from the message.
            if (m.Msg == SWndProcessMessageID.AdjustLoginModeMessage)
            {
                int i = m.LParam.ToInt32();
                bool isLocalLogin = (i == 1);
                OnAdjustLoginModeEvent ee = new OnAdjustLoginModeEvent(OnAdjustLoginMode);
                // WndProc runs on the UI thread, so Invoke runs the handler synchronously.
                this.Invoke(ee, new object[] { m_UserType, isLocalLogin });
            }

        }
        #endregion

        /// <summary>
        /// Only LocalUser switches between an editable account list and disabled fields. For other
        /// types the mode affects only the password prefill in SetUserInfo.
        /// </summary>
        private void OnAdjustLoginMode(ESysUserType AUserType, bool AIsLocalLogin)
        {
            // Filled by FindAllLoginName through its out parameter. On the remote branch for local
            // users it stays null, which makes SetUserInfo build its own default entry.
            List<CLoginInfo> userList = null;
            // The branch tests the field m_UserType, while the lookups use the AUserType argument.
            // ShowDialog passes the same value for both, and WndProc passes m_UserType itself.
            if (m_UserType == ESysUserType.LocalUser)
            {
                if (AIsLocalLogin)
                {
                    m_cboAccounts.Enabled = true;
                    m_txtPassword.Enabled = true;
                    //清除本地记录的账号信息
                    m_cboAccounts.Items.Clear();
                    m_txtPassword.Text = string.Empty;
                    // If the saved list is null or empty, SetUserInfo only stores it, because its
                    // default-entry branch needs remote mode. In local mode the combo then stays
                    // empty for the user to type into.
                    CLoginUserHelper.FindAllLoginName(AUserType, out userList);
                    SetUserInfo(userList, AIsLocalLogin);
                }
                else
                {
                    // Remote mode for a local user locks both fields. SetUserInfo(null, false)
                    // then supplies a single default account and fills the password, so CheckUser
                    // and CheckPsw still pass.
                    m_cboAccounts.Enabled = false;
                    m_txtPassword.Enabled = false;
                    SetUserInfo(null, AIsLocalLogin);
                }
            }
            else
            {
                // For every other user type the saved accounts load in both modes and the fields
                // keep their enabled state.
                CLoginUserHelper.FindAllLoginName(AUserType, out userList);
                SetUserInfo(userList, AIsLocalLogin);
            }
        }

        //调整控件位置和大小
        private void AdjustFormControlSize()
        {
            // Centers the login label between the left edge of m_lblProp and the right edge of
            // m_lblCancel. With the designer values, w = 478 + 70 - 278 = 270, then 270 / 2 = 135,
            // then 135 - 70 / 2 = 100, so Left = 278 + 100 = 378.
            int w = m_lblCancel.Left + m_lblCancel.Width - m_lblProp.Left;
            w = w / 2;
            w = w - m_lblLogin.Width / 2;
            m_lblLogin.Left = m_lblProp.Left + w;
            // m_lblProp is hidden in the designer and becomes visible only here, once the form has
            // been shown.
            m_lblProp.Visible = true;

            if (m_UserType == ESysUserType.LocalUser)
            {
                this.Text = CCommonOperation.LanguageConvert("本地用户登录");
                m_txtActivateCode.Visible = false;
                pictureBox1.Image = Albelia.Framework.Client.Common.Properties.Resources.main_local;
                m_linkLbl.Visible = false;
                // Order matters: the combo takes the password row before the password box takes
                // the activation-code row. With the designer values the combo moves from 198 to
                // 223 and the password box from 223 to 248, closing the gap left by the hidden
                // code field.
                m_cboAccounts.Top = m_txtPassword.Top;
                m_txtPassword.Top = m_txtActivateCode.Top;
            }
            else
            {
                // Remote users keep the designer layout, with the activation-code field and the
                // help link shown.
                this.Text = CCommonOperation.LanguageConvert("远程会员登录");
                m_txtActivateCode.Visible = true;
                m_linkLbl.Visible = true;
            }
            // Focus starts on the account combo in both modes.
            this.m_cboAccounts.Focus();
            this.Refresh();
            return;
        }

        /// <summary>
        /// Re-runs the name and password checks, saves the property view's values, stores the
        /// trimmed inputs and records the name as the default user for the app role, then ends the
        /// dialog with OK. If either check fails, the result is Cancel instead.
        /// </summary>
        private void UserLogin()
        {
            if (CheckUser() && CheckPsw())
            {
                // m_PropView is non-null once PropEditor has been read, which ShowDialog does
                // before showing the form.
                if (m_PropView != null)
                {
                    PropEditor.SaveDefaultValue(-1);
                }

                // Trimmed values go into m_LoginInfo, which ShowDialog copies to the caller on OK.
                m_LoginInfo.LoginName = m_cboAccounts.Text.Trim();
                m_LoginInfo.Password = m_txtPassword.Text.Trim();
                m_LoginInfo.VerifyCode = m_txtActivateCode.Text.Trim();

                // The trimmed name is passed, so the name given to SetDefaultUser is the same one
                // the caller receives.
                CUserLicensesManager.SetDefaultUser(m_SysConfigRole.AppRole, m_UserType, m_LoginInfo.LoginName);


                // Setting DialogResult on a modal form closes it and ends base.ShowDialog.
                this.DialogResult = DialogResult.OK;
            }

            else
            {
                this.DialogResult = DialogResult.Cancel;
            }

        }

        /// <summary>
        /// Turns off and disposes the four balloon tooltips one at a time. They also belong to
        /// components, which Dispose releases.
        /// </summary>
        private void DisposeToolTip()
        {
            this.m_tipActivateCode.Active = false;
            this.m_tipActivateCode.Dispose();

            this.m_tipLogin.Active = false;
            this.m_tipLogin.Dispose();

            this.m_tipPsw.Active = false;
            this.m_tipPsw.Dispose();

            this.m_tipUser.Active = false;
            this.m_tipUser.Dispose();
        }

        /// <summary>
        /// 登录框中是否包含指定的登录名
        /// </summary>
        /// <param name="ALoginName"></param>
        /// <returns></returns>
        private bool ContainsLoginName(string ALoginName)
        {
            return false;
        }

        /// <summary>
        /// 设置 登录用户信息
        /// </summary>
        public void SetUserInfo(List<CLoginInfo> AList, bool AIsLocalLogin)
        {
            // The list is stored even when it is null or empty, and the selection handler checks
            // it for null before use.
            m_UserList = AList;
            // Example: with two entries named a and b where only b is marked default, the combo
            // gets a and b. m_LoginInfo first becomes a and then b, and SelectedIndex ends at 1.
            if (AList != null && AList.Count > 0)
            {
                try
                {
                    // IsUpdating is true between BeginUpdate and EndUpdate, so
                    // SelectedIndexChanged and the Enter key on the combo are ignored while the
                    // items are rebuilt. m_LoginInfo is therefore set directly below rather than
                    // by the event.
                    m_AccountControl.BeginUpdate();
                    m_cboAccounts.Items.Clear();

                    foreach (CLoginInfo inf in AList)
                    {
                        // Entries with a null or empty name are skipped, so combo positions match
                        // the list only after those entries are filtered out. The selection
                        // handler filters the same way.
                        if (!string.IsNullOrEmpty(inf.LoginName))
                        {
                            m_cboAccounts.Items.Add(inf.LoginName);
                        }
                    }

                    if (m_cboAccounts.Items.Count > 0)
                    {
                        // The first list entry is the fallback when no entry is marked default.
                        m_LoginInfo = m_UserList[0];
                       #region 取最近一次使用的名称
                        // The loop does not break, so if several entries are marked IsDefault the
                        // last one wins.
                        for (int k = 0; k < AList.Count; k++)
                        {
                            CLoginInfo info = AList[k];
                            if (info.IsDefault)
                            {
                                m_LoginInfo = info;
                                m_cboAccounts.SelectedIndex = m_cboAccounts.Items.IndexOf(info.LoginName);
                            }
                        }
                        #endregion
                        // With no default entry, the first item is selected so the combo is never
                        // left empty.
                        if (m_cboAccounts.SelectedIndex < 0)
                        {
                            m_cboAccounts.SelectedIndex = 0;
                        }
                    }

                }
                finally
                {
                    // EndUpdate runs in finally so the combo leaves update mode even if filling it
                    // throws.
                    m_AccountControl.EndUpdate();
                    // Outside local mode the password box is filled so that CheckPsw's non-empty
                    // check passes, even where the field is disabled.
                    if (!AIsLocalLogin)
                    {
                        m_txtPassword.Text = "888888";
                    }
                }
            }
            else if (m_UserType == quaveTia.Common.ESysUserType.LocalUser
                && !AIsLocalLogin)
            {
                // This branch is reached only with a null or empty list, so the recursive call
                // gets exactly one entry. That call takes the first branch, which selects the
                // entry and fills the password, so the recursion stops after one level. A non-null
                // empty list from the caller is extended in place.
                if (AList == null)
                {
                    AList = new List<CLoginInfo>();
                }
                m_LoginInfo = new CLoginInfo();
                m_LoginInfo.LoginName = "admin";
                m_LoginInfo.Password = "888888";
                m_LoginInfo.VerifyCode = string.Empty;
                m_LoginInfo.IsDefault = true;
                AList.Add(m_LoginInfo);
                SetUserInfo(AList, AIsLocalLogin);
            }
        }

        /// <summary>
        /// 显示登录窗口
        /// </summary>
        public bool ShowDialog(ref CLoginInfo ALoginInfo, ESysUserType AUserType, bool AIsLocalLogin)
        {

            // Returns true only when the modal loop ended with OK. The caller's object is updated
            // field by field rather than replaced, even though it is passed by ref.
            bool ret = false;

            // Set before PropEditor is read, because the view is chosen by m_UserType.
            m_UserType = AUserType;
            // The panel is emptied before the view is added, so reopening the dialog does not
            // stack a second copy of a cached view.
            m_pnlMain.Controls.Clear();
            DialogResult dlgRet = DialogResult.Cancel;
            PropEditor.ShowView(m_pnlMain);
            try
            {
                CFormSysMenuContorl.FlashWindow(this.Handle, true);
                // The caller's object is adopted only while m_LoginInfo is still null. Later calls
                // keep the entry left from before, and OnAdjustLoginMode may replace it anyway.
                if (m_LoginInfo == null)
                {
                    m_LoginInfo = ALoginInfo;
                }
                // The account list is loaded before the modal loop starts, so the combo is already
                // filled when Shown runs AdjustFormControlSize.
                OnAdjustLoginMode(AUserType, AIsLocalLogin);

                #region 异常处理
                try
                {
                    // Blocks until UserLogin, CloseDlg or a window close sets DialogResult. An
                    // exception thrown inside the loop is treated as a cancel.
                    dlgRet = base.ShowDialog();
                }
                catch
                {
                    dlgRet = DialogResult.Cancel;
                }
                #endregion
                if (dlgRet == DialogResult.OK)
                {
                    ALoginInfo.LoginName = m_LoginInfo.LoginName;
                    ALoginInfo.Password = m_LoginInfo.Password;
                    ALoginInfo.VerifyCode = m_LoginInfo.VerifyCode;
                    ret = true;
                }
            }
            catch (Exception exp)
            {
                // An error outside the modal loop is shown to the user. The method still returns
                // true if the dialog had already ended with OK.
                MessageBox.Show(exp.Message);
            }
            ret = (dlgRet == DialogResult.OK);
            return ret;
        }


        /// <summary>
        /// 获取属性编辑视图
        /// </summary>
        /// <param name="AUserType"></param>
        /// <returns></returns>
        private frmPropEditor GetPropView(ESysUserType AUserType)
        {
            // One view is cached per kind, local or remote, and reused on every later call. Both
            // are built with this form's Handle, which creates the window handle if it does not
            // exist yet.
            if (AUserType == ESysUserType.LocalUser)
            {
                if (m_LocalPropView == null)
                {
                    m_LocalPropView = new frmPropEditor(Handle, m_SysConfigRole, AUserType, ref m_LoginInfo);
                }
                m_PropView = m_LocalPropView;
            } 
            else
            {
                if (m_RemotePropView == null)
                {
                    m_RemotePropView = new frmPropEditor(Handle, m_SysConfigRole, AUserType, ref m_LoginInfo);
                }
                m_PropView = m_RemotePropView;
            }

            return m_PropView;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs the layout each time the form is shown, after ShowDialog has already loaded the
        /// account list.
        /// </summary>
        private void frmBelreviaLogin_Shown(object sender, EventArgs e)
        {
            AdjustFormControlSize();
        }

        /// <summary>
        /// Enter here is the last step of the keyboard chain from combo to password to code, and it
        /// starts Login. Login itself does not check the code.
        /// </summary>
        private void m_txtActivateCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Login();
            }
        }

        private void m_btnExpend_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 展开、收缩视图
        /// </summary>
        private void ExpendView()
        {
            // Expanding and collapsing change the height by the same 200 pixels, so repeated
            // toggles return to the original size. When expanding, the panel sits just below the
            // picture, at -4 + 334 = 330. It is cleared and refilled with the current view each
            // time.
            if (m_IsExpended)
            {
                m_lblProp.Text = CCommonOperation.LanguageConvert("更多>>");
                // Collapsing leaves the panel and its view in place, and shrinking the form hides
                // them again.
                this.Height -= 200;
                m_IsExpended = false;
                
            }
            else
            {
                m_lblProp.Text = CCommonOperation.LanguageConvert("<<精简");
                Height += 200;
                // In the designer the panel starts at 337, below the 329-pixel client area, so it
                // stays out of sight until it is moved up here and the form grows.
                m_pnlMain.Top = pictureBox1.Top + pictureBox1.Height;
                m_pnlMain.Height = 200;
                m_IsExpended = true;
                this.m_pnlMain.Controls.Clear();
                PropEditor.ShowView(m_pnlMain);
            }
        }

        private void frmBelreviaLogin_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Enter in the combo moves on to the password box, unless SetUserInfo is rebuilding the
        /// items.
        /// </summary>
        private void m_cboAccounts_KeyUp(object sender, KeyEventArgs e)
        {
            if (!m_AccountControl.IsUpdating && e.KeyCode == Keys.Return)
            {
                m_txtPassword.Focus();
            }
        }

        private void m_txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            // With the activation-code field visible, Enter moves to it instead of logging in.
            // Login is then triggered from that field's own Enter key.
            if (e.KeyCode == Keys.Return)
            {
                if (m_txtActivateCode.Visible)
                {
                    m_txtActivateCode.Focus();
                }
                else
                {
                    Login();
                }
            }
        }

        /// <summary>
        /// Shows a five-second balloon on the account combo. The offset passed is the combo's own
        /// position on the form, so with the designer layout the balloon sits 354,198 pixels from
        /// the combo's corner.
        /// </summary>
        private void LoginPrompt()
        {
            m_tipLogin.Active = true;
            m_tipLogin.ShowAlways = false;
            m_tipLogin.UseFading = false;
            m_tipLogin.IsBalloon = true;
            String str = CCommonOperation.LanguageConvert("一个会员帐号只能在第一次使用该帐号的电脑上使用");
            Point p = this.m_cboAccounts.Location;
            m_tipLogin.Show(str, m_cboAccounts, p.X, p.Y, 5000);
        }

        /// <summary>
        /// 检查密码是否为空
        /// </summary>
        /// <returns>返回 密码是否非空</returns>
        private bool CheckPsw()
        {
            // Whitespace-only input counts as empty because the text is trimmed before the test.
            bool ret = false;
            if (string.IsNullOrEmpty(m_txtPassword.Text.Trim()))
            {
                m_tipPsw.Active = true;
                m_tipPsw.ShowAlways = false;
                m_tipPsw.UseFading = false;
                m_tipPsw.IsBalloon = true;
                m_tipPsw.SetToolTip(m_txtPassword, "需要输入密码");
                // The balloon is placed 60,5 pixels inside the control and closes after 5000 ms.
                m_tipPsw.Show(CCommonOperation.LanguageConvert("需要输入密码"), m_txtPassword, 60, 5, 5000);
                this.m_txtPassword.Focus();
            }
            else
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 检查用户名是否为空
        /// </summary>
        /// <returns>返回 用户名是否非空</returns>
        private bool CheckUser()
        {
            // Works like CheckPsw, applied to the combo's text, which holds either a picked entry
            // or whatever was typed.
            bool ret = false;
            if (string.IsNullOrEmpty(m_cboAccounts.Text.Trim()))
            {
                m_tipUser.Active = true;
                m_tipUser.ShowAlways = false;
                m_tipUser.UseFading = false;
                m_tipUser.IsBalloon = true;
                m_tipUser.SetToolTip(m_txtPassword, "需要输入登录名");
                Point p = this.m_cboAccounts.Location;
                int x = p.X, y = p.Y;
                m_tipUser.Show(CCommonOperation.LanguageConvert("需要输入登录名"), m_cboAccounts, 60, 5, 5000);

                m_cboAccounts.Focus();

            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 检测开通码
        /// </summary>
        /// <returns></returns>
        private bool CheckActiveCode()
        {
            bool ret = false;
            // The code is required only when the field is both visible and enabled. Otherwise the
            // check passes.
            if (m_txtActivateCode.Visible && m_txtActivateCode.Enabled)
            {
                // Trimming makes a code made only of spaces fail the check.
                if (string.IsNullOrEmpty(m_txtActivateCode.Text.Trim()))
                {
                    m_tipActivateCode.Active = true;
                    m_tipActivateCode.ShowAlways = false;
                    m_tipActivateCode.UseFading = false;
                    m_tipActivateCode.IsBalloon = true;
                    string txt = CCommonOperation.LanguageConvert("请输入开通码，获取开通码请点击软件使用说明");
                    m_tipActivateCode.SetToolTip(m_txtActivateCode, txt);
                    m_tipActivateCode.Show(txt, m_txtActivateCode, 60, 5, 5000);
                    this.m_txtActivateCode.Focus();
                }
                else
                {
                    ret = true;
                }

            }
            else
            {
                ret = true;
            }

            return ret;
        }

        private void m_linkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                VisitLink();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 访问说明文档
        /// </summary>
        private void VisitLink()
        {
            #region 使用iweb
            // The link is marked visited before the lookup, so it takes the visited colour even
            // when no page opens.
            m_linkLbl.LinkVisited = true;
            // The cast throws if AppRole does not implement IWebList. The exception reaches
            // m_linkLbl_LinkClicked, which shows it in a message box.
            IWebList web = (IWebList)m_SysConfigRole.AppRole;
            string WebUrl = web.Find("revert_activatecode");
            // No page is opened when no URL is stored under that key.
            if (!string.IsNullOrEmpty(WebUrl))
            {
                System.Diagnostics.Process.Start(WebUrl);
            }
            #endregion
        }

        //帮助文档
        private void HelpVisitLink()
        {
        }

        private void m_lblLogin_Click(object sender, EventArgs e)
        {
            Login();
        }

        /// <summary>
        /// Entry point for the login label and the Enter keys. Each check shows its own balloon and
        /// moves focus when it fails, so the user is sent to the first empty field, name before
        /// password.
        /// </summary>
        private void Login()
        {
            if (CheckUser())
            {
                if (CheckPsw())
                {
                    UserLogin();
                }
                else
                {
                    m_txtPassword.Focus();
                }
            }
            else
            {
               m_cboAccounts.Focus();
            }
        }

        private void m_lblCancel_Click(object sender, EventArgs e)
        {
            // This flag stops FormClosing from calling CloseDlg a second time. Setting
            // DialogResult in CloseDlg closes the form, which raises FormClosing.
            m_IsCancel = true;
            CloseDlg();
        }

        /// <summary>
        /// 退出登录框
        /// </summary>
        private void CloseDlg()
        {
            // On the modal form this closes the dialog. When reached from FormClosing the form is
            // already closing, and this only fixes the result as Cancel.
            DialogResult = DialogResult.Cancel;
            // Buyer accounts also run HelpVisitLink on the way out.
            if (m_UserType == ESysUserType.buyer)
            {
                HelpVisitLink();
            }
        }

        /// <summary>
        /// The three labels act as buttons, turning red while the mouse is over them and black
        /// again on MouseLeave.
        /// </summary>
        private void m_lblLogin_MouseMove(object sender, MouseEventArgs e)
        {
            this.m_lblLogin.ForeColor = Color.Red;
        }

        private void m_lblCancel_MouseMove(object sender, MouseEventArgs e)
        {
            this.m_lblCancel.ForeColor = Color.Red;
        }

        private void m_lblLogin_MouseLeave(object sender, EventArgs e)
        {
            m_lblLogin.ForeColor = Color.Black;
        }

        private void m_lblCancel_MouseLeave(object sender, EventArgs e)
        {
            m_lblCancel.ForeColor = Color.Black;
        }

        private void m_txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Typing hides the "password required" balloon.
            this.m_tipPsw.Active = false;
        }

        private void m_cboAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The range check keeps a combo index with no matching list entry from throwing. The
            // activation code is refilled from the chosen entry.
            if (!m_AccountControl.IsUpdating
                && m_UserList != null
                && m_cboAccounts.SelectedIndex >= 0
                && m_cboAccounts.SelectedIndex < m_UserList.Count)
            {
                // The filter rebuilds the same order as the combo items, which hold only entries
                // with non-empty names, so the combo index picks the matching entry.
                m_LoginInfo = m_UserList.FindAll(delegate(CLoginInfo AInfo) { return !string.IsNullOrEmpty(AInfo.LoginName); })[m_cboAccounts.SelectedIndex];
                m_txtActivateCode.Text = m_LoginInfo.VerifyCode;
                this.m_tipUser.Active = false;
            }
        }

        private void m_lblProp_Click(object sender, EventArgs e)
        {
            ExpendView();
        }

        private void m_lblProp_MouseLeave(object sender, EventArgs e)
        {
            m_lblProp.ForeColor = Color.Black;
        }

        private void m_lblProp_MouseMove(object sender, MouseEventArgs e)
        {
            m_lblProp.ForeColor = Color.Red;
        }

        private void frmBelreviaLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers closing by any route other than OK or the cancel label, such as the title-bar
            // close box.
            if (DialogResult != DialogResult.OK && !m_IsCancel)
            {
                CloseDlg();
            }
        }

        private void m_cboAccounts_Enter(object sender, EventArgs e)
        {

        }

        private void m_txtActivateCode_Enter(object sender, EventArgs e)
        {

        }

        private void m_tipUser_Popup(object sender, PopupEventArgs e)
        {

        }

        private void frmBelreviaLogin_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        /// <summary>
        /// components is the container of the image list and the four tooltips, so disposing it
        /// releases them too.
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
        /// Designer layout. The Top values of the combo, password and code boxes and the positions
        /// of the three bottom labels are what AdjustFormControlSize and ExpendView compute from,
        /// and every event handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBelreviaLogin));
            this.m_pnlMain = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_txtActivateCode = new System.Windows.Forms.TextBox();
            this.m_txtPassword = new System.Windows.Forms.TextBox();
            this.m_cboAccounts = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_linkLbl = new System.Windows.Forms.LinkLabel();
            this.m_tipUser = new System.Windows.Forms.ToolTip(this.components);
            this.m_tipPsw = new System.Windows.Forms.ToolTip(this.components);
            this.m_lblLogin = new System.Windows.Forms.Label();
            this.m_lblCancel = new System.Windows.Forms.Label();
            this.m_lblProp = new System.Windows.Forms.Label();
            this.m_tipActivateCode = new System.Windows.Forms.ToolTip(this.components);
            this.m_tipLogin = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlMain
            // 
            this.m_pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlMain.Location = new System.Drawing.Point(0, 337);
            this.m_pnlMain.Name = "m_pnlMain";
            this.m_pnlMain.Size = new System.Drawing.Size(561, 141);
            this.m_pnlMain.TabIndex = 28;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Cancel.ico");
            this.imageList1.Images.SetKeyName(1, "Ok.ico");
            // 
            // m_txtActivateCode
            // 
            this.m_txtActivateCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtActivateCode.Location = new System.Drawing.Point(354, 248);
            this.m_txtActivateCode.Name = "m_txtActivateCode";
            this.m_txtActivateCode.Size = new System.Drawing.Size(194, 21);
            this.m_txtActivateCode.TabIndex = 20;
            this.m_tipActivateCode.SetToolTip(this.m_txtActivateCode, "\r\n");
            this.m_txtActivateCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_txtActivateCode_KeyUp);
            this.m_txtActivateCode.Enter += new System.EventHandler(this.m_txtActivateCode_Enter);
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtPassword.Location = new System.Drawing.Point(354, 223);
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.PasswordChar = '*';
            this.m_txtPassword.Size = new System.Drawing.Size(194, 21);
            this.m_txtPassword.TabIndex = 19;
            this.m_txtPassword.TextChanged += new System.EventHandler(this.m_txtPassword_TextChanged);
            this.m_txtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_txtPassword_KeyUp);
            // 
            // m_cboAccounts
            // 
            this.m_cboAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboAccounts.FormattingEnabled = true;
            this.m_cboAccounts.Location = new System.Drawing.Point(354, 198);
            this.m_cboAccounts.Name = "m_cboAccounts";
            this.m_cboAccounts.Size = new System.Drawing.Size(194, 20);
            this.m_cboAccounts.TabIndex = 18;
            this.m_cboAccounts.SelectedIndexChanged += new System.EventHandler(this.m_cboAccounts_SelectedIndexChanged);
            this.m_cboAccounts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_cboAccounts_KeyUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-1, -4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(563, 334);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 23;
            this.pictureBox1.TabStop = false;
            // 
            // m_linkLbl
            // 
            this.m_linkLbl.AutoSize = true;
            this.m_linkLbl.BackColor = System.Drawing.Color.White;
            this.m_linkLbl.DisabledLinkColor = System.Drawing.Color.Transparent;
            this.m_linkLbl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_linkLbl.LinkColor = System.Drawing.Color.Red;
            this.m_linkLbl.Location = new System.Drawing.Point(472, 308);
            this.m_linkLbl.Name = "m_linkLbl";
            this.m_linkLbl.Size = new System.Drawing.Size(80, 17);
            this.m_linkLbl.TabIndex = 30;
            this.m_linkLbl.TabStop = true;
            this.m_linkLbl.Text = "软体使用说明";
            this.m_linkLbl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_linkLbl_LinkClicked);
            // 
            // m_tipUser
            // 
            this.m_tipUser.IsBalloon = true;
            this.m_tipUser.ShowAlways = true;
            this.m_tipUser.Popup += new System.Windows.Forms.PopupEventHandler(this.m_tipUser_Popup);
            // 
            // m_tipPsw
            // 
            this.m_tipPsw.IsBalloon = true;
            this.m_tipPsw.ShowAlways = true;
            // 
            // m_lblLogin
            // 
            this.m_lblLogin.BackColor = System.Drawing.Color.Transparent;
            this.m_lblLogin.Image = ((System.Drawing.Image)(resources.GetObject("m_lblLogin.Image")));
            this.m_lblLogin.Location = new System.Drawing.Point(354, 277);
            this.m_lblLogin.Name = "m_lblLogin";
            this.m_lblLogin.Size = new System.Drawing.Size(70, 22);
            this.m_lblLogin.TabIndex = 32;
            this.m_lblLogin.Text = "登录";
            this.m_lblLogin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblLogin.MouseLeave += new System.EventHandler(this.m_lblLogin_MouseLeave);
            this.m_lblLogin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_lblLogin_MouseMove);
            this.m_lblLogin.Click += new System.EventHandler(this.m_lblLogin_Click);
            // 
            // m_lblCancel
            // 
            this.m_lblCancel.BackColor = System.Drawing.Color.Transparent;
            this.m_lblCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_lblCancel.Image")));
            this.m_lblCancel.Location = new System.Drawing.Point(478, 277);
            this.m_lblCancel.Name = "m_lblCancel";
            this.m_lblCancel.Size = new System.Drawing.Size(70, 22);
            this.m_lblCancel.TabIndex = 34;
            this.m_lblCancel.Text = "取消";
            this.m_lblCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblCancel.MouseLeave += new System.EventHandler(this.m_lblCancel_MouseLeave);
            this.m_lblCancel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_lblCancel_MouseMove);
            this.m_lblCancel.Click += new System.EventHandler(this.m_lblCancel_Click);
            // 
            // m_lblProp
            // 
            this.m_lblProp.BackColor = System.Drawing.Color.Transparent;
            this.m_lblProp.Image = ((System.Drawing.Image)(resources.GetObject("m_lblProp.Image")));
            this.m_lblProp.Location = new System.Drawing.Point(278, 277);
            this.m_lblProp.Name = "m_lblProp";
            this.m_lblProp.Size = new System.Drawing.Size(70, 22);
            this.m_lblProp.TabIndex = 35;
            this.m_lblProp.Text = "展开";
            this.m_lblProp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblProp.Visible = false;
            this.m_lblProp.MouseLeave += new System.EventHandler(this.m_lblProp_MouseLeave);
            this.m_lblProp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_lblProp_MouseMove);
            this.m_lblProp.Click += new System.EventHandler(this.m_lblProp_Click);
            // 
            // m_tipActivateCode
            // 
            this.m_tipActivateCode.IsBalloon = true;
            this.m_tipActivateCode.ShowAlways = true;
            // 
            // m_tipLogin
            // 
            this.m_tipLogin.IsBalloon = true;
            this.m_tipLogin.ShowAlways = true;
            // 
            // frmBelreviaLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 329);
            this.Controls.Add(this.m_pnlMain);
            this.Controls.Add(this.m_lblProp);
            this.Controls.Add(this.m_lblCancel);
            this.Controls.Add(this.m_lblLogin);
            this.Controls.Add(this.m_linkLbl);
            this.Controls.Add(this.m_txtActivateCode);
            this.Controls.Add(this.m_txtPassword);
            this.Controls.Add(this.m_cboAccounts);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBelreviaLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmBelreviaLogin";
            this.Load += new System.EventHandler(this.frmBelreviaLogin_Load);
            this.Shown += new System.EventHandler(this.frmBelreviaLogin_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmBelreviaLogin_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBelreviaLogin_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


    }
}
