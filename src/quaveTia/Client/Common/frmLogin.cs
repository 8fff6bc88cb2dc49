/*
 * Collects a login name, a password and, for remote members, a verify code, then hands them back
 * through one of two ShowDialog overloads. The ref overload lays out the controls for the user
 * type and returns the filled CLoginInfo on OK. The other overload turns the entered values into
 * an IUserInfo. The OK button and the Enter keys all lead to UserLogin, which checks the name and
 * then the password and encrypts the password before closing with OK. A toggle button grows the
 * form by the panel's height and hosts a lazily created property editor inside that panel.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    public partial class frmLogin : Form
    {
        private const string m_RootNode = "configuration";
        private const string m_AlbeliaAppSettings = "AlbeliaAppSettings";
        private ISysConfigRole m_SysConfigRole = null;
        private IUserInfo m_UserInfo = null;
        /// <summary>
        /// UserLogin writes into this object, so it must be non-null before OK is pressed; either
        /// ShowDialog overload supplies it.
        /// </summary>
        CLoginInfo m_LoginInfo = null; 
        CHelperContainer m_HelperContainer = new CHelperContainer();
        frmPropEditor m_PropView = null;
        private ESysUserType m_UserType = ESysUserType.Unknown;
        string m_AppName = string.Empty;
        string m_ConfigFileName = String.Empty;

        /// <summary>
        /// Flipped only by ExpendView and reset in Load; it decides whether the next toggle grows
        /// or shrinks the form.
        /// </summary>
        bool m_IsExpended = false;
        
        public frmLogin()
        {
            InitializeComponent();
            m_btnExpend.Text = CCommonOperation.LanguageConvert("更多>>");
            // The form starts collapsed by removing the panel's height plus 5 pixels, so a
            // 400-high form with a 150-high panel becomes 245.
            this.Height = this.Height - m_pnlMain.Height - 5; 
        }

        public frmLogin(ISysConfigRole ASysConfigRole, ESysUserType AUserType)
            : this()
        {
            m_SysConfigRole = ASysConfigRole;
            m_UserType = AUserType;
            // Reading Handle here makes the window handle exist before the editor gets it; without
            // this constructor, GetPropView creates the editor later.
            m_PropView = new frmPropEditor(this.Handle,ASysConfigRole, AUserType, ref m_LoginInfo);
        }

        private void UserLogin()
        {
            // CheckPsw runs only after the name passes, so at most one balloon appears per
            // attempt.
            if (CheckUser())
                if (CheckPsw())
                {
                    if (m_PropView != null)
                    {                        
                        // The editor's defaults are saved only when an editor exists, either from
                        // the two-argument constructor or from a prior expand.
                        m_PropView.SaveDefaultValue(-1);
                    }

                    m_LoginInfo.LoginName = m_cboAccounts.Text.Trim();
                    m_LoginInfo.Password = m_txtPassword.Text.Trim();
                    m_LoginInfo.VerifyCode = m_txtActivateCode.Text.Trim();

                    // This replaces the trimmed text stored two lines above, so only the encrypted
                    // form leaves the dialog; name and verify code stay as typed.
                    m_LoginInfo.Password = m_HelperContainer.SecurityManager.EncryptString(m_txtPassword.Text.Trim(), EncodeMode.MD5_Method2);
                    
                    // Setting DialogResult on the modal form closes it, and ShowDialog then
                    // returns OK.
                    this.DialogResult = DialogResult.OK;                    
                }
        }

        #region ShowDialog
        public bool ShowDialog(ref CLoginInfo ALoginInfo, ExDataTable AUserTable)
        {
            bool result = false;
            // The caller's object becomes the target that UserLogin fills, and on OK the same
            // reference is passed back.
            m_LoginInfo = ALoginInfo;
            m_txtPassword.Text = "";
            m_cboAccounts.Enabled = true;
            m_txtPassword.Enabled = true;

            if (m_UserType ==  ESysUserType.LocalUser)//本地用户登录
            {
                Text = CCommonOperation.LanguageConvert("本地用户登录");

                // The shift is relative to the current Top, so each call on the same instance
                // moves the combo another 20 pixels.
                m_cboAccounts.Top += 20;
                m_txtPassword.Top = m_cboAccounts.Top + m_cboAccounts.Height + 10;

                // Each label is centred on its control and then lowered 4 pixels; with Top 40,
                // control height 21 and label height 13 it lands at 48.
                label1.Top = m_cboAccounts.Top + (m_cboAccounts.Height - label1.Height) / 2 + 4;
                label2.Top = m_txtPassword.Top + (m_txtPassword.Height - label2.Height) / 2 + 4;
                label3.Top = m_txtActivateCode.Top + (m_txtActivateCode.Height - label3.Height) / 2 + 4;

                m_txtActivateCode.Visible = false;
                label3.Visible = false;
            }
            else//远程会员登录
            {
                Text = CCommonOperation.LanguageConvert("远程会员登录");
                // Each control is placed from the next control's position before that control
                // moves, and the verify code ends 5 pixels above Cancel.
                m_cboAccounts.Top = m_txtPassword.Top - m_cboAccounts.Height;
                m_txtPassword.Top = m_txtActivateCode.Top - m_txtPassword.Height;
                m_txtActivateCode.Top = m_btnCancel.Top - 5 - m_txtActivateCode.Height;

                label1.Top = m_cboAccounts.Top + (m_cboAccounts.Height - label1.Height) / 2 + 4;
                label2.Top = m_txtPassword.Top + (m_txtPassword.Height - label2.Height) / 2 + 4;
                label3.Top = m_txtActivateCode.Top + (m_txtActivateCode.Height - label3.Height) / 2 + 4;

                m_txtActivateCode.Visible = true;
                label3.Visible = true;
            }       

            DialogResult dlgResult = this.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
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
            // A CLoginInfo is created only when none exists, so one kept from an earlier call is
            // reused.
            if (m_LoginInfo == null)
                m_LoginInfo = new CLoginInfo();
            this.TopLevel = true;

            DialogResult dlgResult = this.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                // The typed account goes to the application's local user, or to a new member user.
                if (m_UserType == ESysUserType.LocalUser)
                    m_UserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_AppName);
                else
                    m_UserInfo = new CAssociator(m_LoginInfo.LoginName, m_LoginInfo.Password, m_SysConfigRole.AppRole, m_HelperContainer);
                // The local lookup can find nothing, and then the method returns false with
                // AUserInfo null.
                if (m_UserInfo != null)
                {
                    m_UserInfo.LoginName = m_LoginInfo.LoginName;
                    // This is the encrypted password from UserLogin, not the typed text.
                    m_UserInfo.Password = m_LoginInfo.Password;
                    m_UserInfo.Verify_Code = m_LoginInfo.VerifyCode;
                }
                AUserInfo = m_UserInfo;
                result = m_UserInfo != null;
            }
            
            return result;
        }

        
        #endregion



        /// <summary>
        /// The editor is built once with the current role and user type and reused on every later
        /// expand.
        /// </summary>
        frmPropEditor GetPropView()
        {
            if (m_PropView == null)
            {
                m_PropView = new frmPropEditor(this.Handle,m_SysConfigRole, m_UserType, ref m_LoginInfo);
            }
            return m_PropView;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel closes the modal, and neither overload copies login data back.
            DialogResult = DialogResult.Cancel;
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            UserLogin();
        }

       

        private void frmLogin_Shown(object sender, EventArgs e)
        {
            m_cboAccounts.Focus();
        }

        private void m_txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The verify code box is visible only in the remote layout, so Enter advances to
                // it there and submits directly for local users.
                if (m_txtActivateCode.Visible)
                {
                    m_txtActivateCode.Focus();
                }
                else
                {
                    m_btnOK_Click(null,null);
                }
            }
        }

        private bool CheckPsw()
        {
            bool result = false;
            // Because of Trim, a password made only of spaces counts as empty.
            if (string.IsNullOrEmpty(m_txtPassword.Text.Trim()))
            {
                m_tipPsw.Active = true;
                m_tipPsw.ShowAlways = false;
                m_tipPsw.UseFading = false;
                m_tipPsw.IsBalloon = true;
                m_tipPsw.SetToolTip(m_txtPassword, "需要输入密码");
                // The balloon appears 60 pixels right and 5 down from the box and stays for 5000
                // ms; typing hides it through TextChanged.
                m_tipPsw.Show(CCommonOperation.LanguageConvert("需要输入密码"), m_txtPassword, 60, 5, 5000);
                m_txtPassword.Focus();
            }
            else
            {
                result = true;
            }
            return result;
        }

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
            if (m_IsExpended)
            {
                m_btnExpend.Text = CCommonOperation.LanguageConvert("更多>>");
                // Collapsing removes only the panel height, not the extra 5 pixels taken off at
                // construction.
                this.Height -= m_pnlMain.Height;            
                m_IsExpended = false;
                this.Invalidate();
            }
            else
            {
                m_btnExpend.Text = CCommonOperation.LanguageConvert("<<精简");
                this.Height += m_pnlMain.Height;            
                
                m_IsExpended = true;
                
                // The editor is redrawn into the panel on every expand.
                m_PropView = GetPropView();
                m_PropView.ShowView(m_pnlMain);
                this.Refresh();
                this.Invalidate();
            }
        }

        private void frmLogin_Load(object sender, EventArgs e)
        {
            if (m_UserType == ESysUserType.LocalUser)
            {
                // The direct cast needs FindPolicy to return an AppPolicy_LocalLogin, or it throws
                // InvalidCastException.
                AppPolicy_LocalLogin LocalLoginPolicy = (AppPolicy_LocalLogin)m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.AppGroupPolicy, AppPolicyNameDefine.LocalLogin);
                m_cboAccounts.Enabled = LocalLoginPolicy.EnableInputName;
                m_txtPassword.Enabled = LocalLoginPolicy.EnableInputPsw;
                if (!m_cboAccounts.Enabled)
                {
                    // With name input disabled, a fixed "admin" entry is selected so CheckUser
                    // still passes.
                    m_cboAccounts.Items.Add("admin");
                    m_cboAccounts.SelectedIndex = 0;
                }

                if (!m_txtPassword.Enabled)
                {
                    // The mask gives CheckPsw non-empty text, and UserLogin then encrypts this
                    // text as the password.
                    m_txtPassword.Text = "********";
                }
                    
            }

         
            
            // The form starts collapsed, so the first toggle expands it.
            m_IsExpended = false;


        }

        private void m_txtActivateCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter in the verify code box submits the form, just like OK.
                UserLogin();
            }
        }

        private void m_cboAccounts_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                m_txtPassword.Focus();
            }
        }

        private void m_txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Hides the password balloon as soon as the user types.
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
            m_tipUser.Active = false;
        }

      
    }
}
