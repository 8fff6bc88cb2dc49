/*
 * Runs a modal login dialog that collects an account name, a password and, for remote member
 * logins, a verification code. The constructor collapses the form so the bottom panel is hidden,
 * and the expand button toggles the form height and fills that panel with a property editor.
 * Clicking OK, or pressing Enter in the last visible field, calls UserLogin. UserLogin checks that
 * the name and password are not empty, writes the fields into the shared m_LoginInfo with the
 * password encrypted, and closes the form with OK. Of the two ShowDialog overloads, one lays out
 * the fields by user type and hands back the login info, and the other builds an IUserInfo after a
 * successful login.
 */
using System;
using System.Windows.Forms;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;


namespace Albelia.Framework.Client.Common
{
    public partial class frmLogin : Form
    {
        private const string m_RootNode = "configuration";
        private const string m_AlbeliaAppSettings = "AlbeliaAppSettings";

       
        public frmLogin()
        {
            InitializeComponent();
            m_btnExpend.Text = CCommonOperation.LanguageConvert("更多>>");
            // Shrinks the form by the panel's 193 pixels plus 5 so the panel starts hidden.
            // ExpendView later adds or removes only the panel height, so the extra 5 stays
            // subtracted.
            this.Height = this.Height - m_pnlMain.Height - 5;
        }

        /// <summary>
        /// Chains to the default constructor so the collapse happens first. Reading this.Handle
        /// forces the window handle to exist before the editor is built.
        /// </summary>
        public frmLogin(ISysConfigRole ASysConfigRole, ESysUserType AUserType)
            : this()
        {
            m_SysConfigRole = ASysConfigRole;
            m_UserType = AUserType;
            m_PropView = new frmPropEditor(this.Handle, ASysConfigRole, AUserType, ref m_LoginInfo);
        }
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            UserLogin();
        }

        /// <summary>
        /// 系统登录
        /// </summary>
        private void UserLogin()
        {
            // The && short-circuits, so when both fields are empty only the account tip appears.
            if (CheckUser() && CheckPsw())
            {
                if (m_PropView != null)
                {
                    m_PropView.SaveDefaultValue(-1);
                }

                m_LoginInfo.LoginName = m_cboAccounts.Text.Trim();
                m_LoginInfo.Password = m_txtPassword.Text.Trim();
                m_LoginInfo.VerifyCode = m_txtActivateCode.Text.Trim();
                // Overwrites the plain password stored two lines up, so m_LoginInfo leaves this
                // method holding only the encrypted form.
                m_LoginInfo.Password =  m_HelperContainer.SecurityManager.EncryptString(m_txtPassword.Text.Trim(), EncodeMode.EncodePassword);
                
                // Setting DialogResult on a modal form closes it, and that value becomes the
                // result of ShowDialog.
                DialogResult = DialogResult.OK;
            }
        }

        private quaveTia.Common.CHelperContainer m_HelperContainer = new CHelperContainer();
        private ISysConfigRole m_SysConfigRole;
        private IUserInfo m_UserInfo;
        /// <summary>
        /// Set by both ShowDialog overloads and passed by ref to the property editor; UserLogin
        /// fills it in.
        /// </summary>
        private CLoginInfo m_LoginInfo;
        private frmPropEditor m_PropView;
        private ESysUserType m_UserType = ESysUserType.utEnterprise;
        private string m_AppName = string.Empty;

        public bool ShowDialog(ref CLoginInfo ALoginInfo, ExDataTable AUserTable)
        {
            bool result = false;

            m_LoginInfo = ALoginInfo;
            m_txtPassword.Text = "";
            m_cboAccounts.Enabled = true;
            m_txtPassword.Enabled = true;

            if (m_UserType == ESysUserType.utLocal)
            {
                this.Text = CCommonOperation.LanguageConvert("本地用户登录");
                // Local layout moves the account box down 20 pixels and puts the password box 10
                // pixels below it.
                m_cboAccounts.Top = m_cboAccounts.Top + 20;
                m_txtPassword.Top = m_cboAccounts.Top + m_cboAccounts.Height + 10;

                // Centres each label on its box with a 4-pixel offset: a 20-high box and a 12-high
                // label give box top + 4 + 4.
                label1.Top = m_cboAccounts.Top + (m_cboAccounts.Height - label1.Height) / 2 + 4;
                label2.Top = m_txtPassword.Top + (m_txtPassword.Height - label2.Height) / 2 + 4;
                label3.Top = m_txtActivateCode.Top + (m_txtActivateCode.Height - label3.Height) / 2 + 4;

                m_txtActivateCode.Visible = false;
                label3.Visible = false;
            }
            else
            {
                this.Text = CCommonOperation.LanguageConvert("远程会员登录");
                // Each box is placed just above the next box's current top, so this order matters.
                // With the designer values the account box gets 227 - 20 = 207, the password box
                // 254 - 21 = 233, and the code box 287 - 5 - 21 = 261.
                m_cboAccounts.Top = m_txtPassword.Top - m_cboAccounts.Height;
                m_txtPassword.Top = m_txtActivateCode.Top - m_txtPassword.Height;

                m_txtActivateCode.Top = m_btnCancel.Top - 5 - m_txtActivateCode.Height;

                label1.Top = m_cboAccounts.Top + (m_cboAccounts.Height - label1.Height) / 2 + 4;
                label2.Top = m_txtPassword.Top + (m_txtPassword.Height - label2.Height) / 2 + 4;
                label3.Top = m_txtActivateCode.Top + (m_txtActivateCode.Height - label3.Height) / 2 + 4;

                m_txtActivateCode.Visible = true;
                label3.Visible = true;
            }

            DialogResult dr = ShowDialog();

            if (dr == DialogResult.OK)
            {
                // The caller's reference is replaced only on OK; after a cancel it keeps its
                // earlier value.
                ALoginInfo = m_LoginInfo;
                result = true;
            }

            return result;
        }


        public bool ShowDialog(string AppName, ISysConfigRole ASysConfigRole, ESysUserType AUserType, out IUserInfo AUserInfo)
        {
            bool result = false;
            m_AppName = AppName;
            AUserInfo = null;
            m_SysConfigRole = ASysConfigRole;
            m_UserType = AUserType;
            // Creates an empty login info when the constructor left none, so UserLogin has an
            // object to fill.
            if (m_LoginInfo == null)
            {
                m_LoginInfo = new CLoginInfo();
            }
            TopLevel = true;
            DialogResult dr = ShowDialog();
            if (dr == DialogResult.OK)
            {
                // The typed account goes to the application's local user, or to a new member user.
                if (m_UserType == ESysUserType.utLocal)
                {
                    // Looks up the application's local user by m_AppName. If that returns null,
                    // the method returns false even after OK.
                    m_UserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_AppName);
                }
                else
                {
                    // Builds a member user from the entered name and the already encrypted
                    // password.
                    m_UserInfo = new CAssociator(m_LoginInfo.LoginName, m_LoginInfo.Password, m_SysConfigRole.AppRole, m_HelperContainer);
                }
                if (m_UserInfo != null)
                {
                    // Copies the entered values onto the user object, replacing whatever the
                    // lookup returned.
                    m_UserInfo.LoginName = m_LoginInfo.LoginName;
                    m_UserInfo.Password = m_LoginInfo.Password;
                    m_UserInfo.Verify_Code = m_LoginInfo.VerifyCode;
                }
                AUserInfo = m_UserInfo;
                result = m_UserInfo != null;
            }
            return result;
        }


        private string m_ConfigFileName = string.Empty;
        private bool m_IsExpended = false;
        /// <summary>
        /// 获取属性编辑器
        /// </summary>
        /// <returns></returns>
        private frmPropEditor GetPropView()
        {
            // Creates the editor on first use only, so the same instance is reused across expand
            // toggles.
            if (m_PropView == null)
            {
                m_PropView = new frmPropEditor(this.Handle, m_SysConfigRole, m_UserType, ref m_LoginInfo);
            }

            return m_PropView;
        }

        private void frmLogin_Shown(object sender, EventArgs e)
        {
            m_cboAccounts.Focus();
        }

        private void m_txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // When the code box is shown, Enter moves focus to it; otherwise Enter submits the
                // login directly.
                if (m_txtActivateCode.Visible == true)
                {
                    m_txtActivateCode.Focus();
                    return;
                }
                m_btnOK_Click(null, null);
            }
        }

        /// <summary>
        /// 检查密码有效性
        /// </summary>
        /// <returns>密码有效返回true</returns>
        private bool CheckPsw()
        {
            bool result = false;
            if (string.IsNullOrEmpty(m_txtPassword.Text.Trim()))
            {
                m_tipPsw.Active = true;
                m_tipPsw.ShowAlways = false;
                m_tipPsw.UseFading = false;
                m_tipPsw.IsBalloon = true;
                m_tipPsw.SetToolTip(m_txtPassword, "需要输入密码");
                // Shows a balloon 60 pixels right and 5 down from the box for 5000 ms.
                // m_txtPassword_TextChanged deactivates it on the next edit.
                m_tipPsw.Show(CCommonOperation.LanguageConvert("需要输入密码"), m_txtPassword, 60, 5, 5000);
                m_txtPassword.Focus();
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 检查登录用户名称有效性
        /// </summary>
        /// <returns>登录用户名称有效返回true</returns>
        private bool CheckUser()
        {
            bool result = false;
            if (string.IsNullOrEmpty(m_cboAccounts.Text.Trim()))
            {
                m_tipUser.Active = true;
                m_tipUser.ShowAlways = false;
                m_tipUser.UseFading = false;
                m_tipUser.IsBalloon = true;
                m_tipUser.SetToolTip(m_cboAccounts, "需要输入登录名");
                // Mirrors CheckPsw for the account box; m_cboAccounts_TextChanged deactivates this
                // tip.
                m_tipUser.Show(CCommonOperation.LanguageConvert("需要输入登录名"), m_cboAccounts, 60, 5, 5000);
                m_cboAccounts.Focus();
            }
            else
            {
                result = true;
            }
            return result;
        }

        private void m_btnExpend_Click(object sender, EventArgs e)
        {
            ExpendView();
        }
        private void ExpendView()
        {
            // The collapse branch removes only the panel height and returns without touching the
            // editor.
            if (m_IsExpended)
            {
                m_btnExpend.Text = CCommonOperation.LanguageConvert("更多>>");
                this.Height -= m_pnlMain.Height;
                m_IsExpended = false;
                this.Invalidate();
                return; 
            }
            else
            {
                m_btnExpend.Text =  CCommonOperation.LanguageConvert("<<精简");
                this.Height += m_pnlMain.Height;
                m_IsExpended = true;

                m_PropView = GetPropView();
                // Places the editor into the panel on every expand.
                m_PropView.ShowView(m_pnlMain);
                this.Refresh();
                this.Invalidate();
            }
        }

        private void frmLogin_Load(object sender, EventArgs e)
        {
            if (m_UserType == quaveTia.Common.ESysUserType.utLocal)
            {
               
                // The cast assumes the policy found is an AppPolicy_LocalLogin; its two flags
                // decide which inputs the user may edit.
                AppPolicy_LocalLogin loginPolicy = (AppPolicy_LocalLogin)m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.AppGroupPolicy, AppPolicyNameDefine.LocalLogin);
                    m_cboAccounts.Enabled = loginPolicy.EnableInputName;
                    m_txtPassword.Enabled = loginPolicy.EnableInputPsw;

                if (m_cboAccounts.Enabled == false)
                {
                    // With name input disabled, the single fixed entry is added and selected so
                    // CheckUser still passes.
                    m_cboAccounts.Items.Add("admin");
                    m_cboAccounts.SelectedIndex = 0;
                }
                if (m_txtPassword.Enabled == false)
                {
                    // A non-empty placeholder lets CheckPsw pass while the field is disabled;
                    // UserLogin then encrypts this placeholder text.
                    m_txtPassword.Text = "********";
                }
                
            }
            // Each load starts collapsed, matching the height set in the constructor.
            m_IsExpended = false;
        }

        private void m_txtActivateCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the code box, the last field in remote layout, submits.
                UserLogin();
            }
        }

        private void m_cboAccounts_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                m_txtPassword.Focus();
            }
        }

        private void m_txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Editing the password hides the "password required" balloon.
            m_tipPsw.Active = false;
        }

        private void m_txtPassword_Leave(object sender, EventArgs e)
        {

        }

        private void m_cboAccounts_Leave(object sender, EventArgs e)
        {

        }

        private void m_cboAccounts_TextChanged(object sender, EventArgs e)
        {
            // Editing the account hides the "name required" balloon.
            m_tipUser.Active = false;
        }

    }
}
