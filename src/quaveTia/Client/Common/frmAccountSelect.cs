/*
 * Modal dialog that lets the user pick one of several stored accounts and copies that account's
 * name, password and verify code into a login-info object. ShowDialog fills the combo box from the
 * rows in order, so a combo index is also an index into m_UserRows; the login button writes the
 * chosen row and closes with OK.
 */
using System;
using System.Data;
using System.Windows.Forms;

using quaveTia.Common;

namespace quaveTia.Client.Common
{
    public partial class frmAccountSelect : Form
    {
        private ISysConfigRole m_SysConfigRole = null;
        private IUserInfo m_UserInfo = null;
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        private ESysUserType m_UserType = ESysUserType.Remote;
        /// <summary>
        /// 本地登录信息
        /// </summary>
        private CLoginInfo m_LoginInfo = null;
        /// <summary>
        /// 登录用户列表
        /// </summary>
        private DataRow[] m_UserRows = null;

        public frmAccountSelect()
        {
            InitializeComponent();
        }

        public frmAccountSelect(ISysConfigRole ASysConfigRole, ESysUserType AUserType)
            : this()
        {
            this.m_SysConfigRole = ASysConfigRole;
            this.m_UserType = AUserType;
        }

        #region Mode Dialog
        private void UserLogin()
        {
            // With nothing selected the click does nothing and the dialog stays open.
            if (this.m_cboAccount.SelectedIndex < 0)
            {
                return;
            }
            DataRow lUserRow = this.m_UserRows[this.m_cboAccount.SelectedIndex];
            m_LoginInfo.LoginName = lUserRow["m_loginname"].ToString();
            m_LoginInfo.Password = lUserRow["m_password"].ToString();
            m_LoginInfo.VerifyCode = lUserRow["m_verify_code"].ToString();
            if (m_chkDefault.Checked)
            {
                // The chosen login name is stored as the default for this role and user type.
                CUserLicensesManager.SetDefaultUser(this.m_SysConfigRole.AppRole, this.m_UserType, m_LoginInfo.LoginName);
            }
            // Setting DialogResult on a modal form closes it and makes ShowDialog below return OK.
            DialogResult = DialogResult.OK;
        }

        private void SetAccountCombox(DataRow[] AUserRows)
        {
            // An empty array leaves the combo box as it was.
            if (AUserRows.Length > 0)
            {
                m_cboAccount.Items.Clear();
                foreach (DataRow lRow in AUserRows)
                {
                    m_cboAccount.Items.Add(lRow["m_loginname"].ToString());
                }
                if (m_cboAccount.Items.Count > 0)
                {
                    m_cboAccount.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 显示带账号列表的对话框
        /// </summary>
        /// <param name="ALoginInfo"></param>
        /// <param name="AUserRows"></param>
        /// <returns></returns>
        public bool ShowDialog(ref CLoginInfo ALoginInfo, DataRow[] AUserRows)
        {
            bool lIsOk = false;
            m_UserRows = AUserRows;
            SetAccountCombox(AUserRows);
            this.m_LoginInfo = ALoginInfo;
            this.m_lblAccount.Text = CCommonOperation.LanguageConvert("帐号");
            // The user type given to the constructor picks the local or remote title.
            if (this.m_UserType == ESysUserType.Local)
            {
                this.Text = CCommonOperation.LanguageConvert("本地用户登录");
            }
            else
            {
                this.Text = CCommonOperation.LanguageConvert("远程会员登录");
            }
            // Expects at least one row, since index 0 must exist in the combo box.
            m_cboAccount.SelectedIndex = 0;
            DialogResult lDialogResult = this.ShowDialog();
            if (lDialogResult == DialogResult.OK)
            {
                // m_LoginInfo is the object that was passed in, now holding the chosen account's
                // values; it is handed back only on OK.
                ALoginInfo = this.m_LoginInfo;                
                lIsOk = true;
            }
            return lIsOk;
        }
        #endregion

        #region Event handle Methods
        private void m_btnExit_Click(object sender, EventArgs e)
        {
            // Closing a modal form without setting DialogResult makes ShowDialog return Cancel, so
            // the method above returns false.
            this.Close();
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            this.UserLogin();
        }
        #endregion
    }
}
