/*
 * Modal dialog in which the user picks one of several accounts by login name and gets back that
 * account's login name, password and verify code in a CLoginInfo. Callers build it with a config
 * role and a user type, then call ShowDialog with a ref login object and the account rows.
 * ShowDialog fills the combo from the rows, sets a localized title for local or remote users and
 * blocks until the user confirms or closes. The OK button copies the chosen row into the shared
 * m_LoginInfo, can store it as the default account, and ends the dialog with OK.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlTypes;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Client.Common;

namespace Albelia.Framework.Client.Common
{
    public class frmAccountSelect : Form
    {
        private System.ComponentModel.IContainer components;

        private CHelperContainer m_HelperContainer = new CHelperContainer();
        private ComboBox m_cboAccount;
        private Label m_lblAccount;
        private Button m_btnOk;
        private Button m_btnExit;
        private CheckBox m_chkDefault;
        /// <summary>
        /// Only the two-argument constructor sets this field. UserLogin reads AppRole from it when
        /// the default box is ticked.
        /// </summary>
        private ISysConfigRole m_SysConfigRole;
        private IUserInfo m_UserInfo;
        private CLoginInfo m_LoginInfo;
        /// <summary>
        /// The rows need the columns m_loginname, m_password and m_verify_code. SetAccountCombox
        /// and UserLogin read those columns.
        /// </summary>
        private DataRow[] m_UserRows;
        /// <summary>
        /// Remote user unless the constructor says otherwise. It picks the title in ShowDialog and
        /// is passed to SetDefaultUser.
        /// </summary>
        private ESysUserType m_UserType = ESysUserType.SUT_REMOTE_USER;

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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_cboAccount = new System.Windows.Forms.ComboBox();
            this.m_lblAccount = new System.Windows.Forms.Label();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnExit = new System.Windows.Forms.Button();
            this.m_chkDefault = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_cboAccount
            // 
            this.m_cboAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboAccount.FormattingEnabled = true;
            this.m_cboAccount.Location = new System.Drawing.Point(59, 24);
            this.m_cboAccount.Name = "m_cboAccount";
            this.m_cboAccount.Size = new System.Drawing.Size(221, 20);
            this.m_cboAccount.TabIndex = 0;
            // 
            // m_lblAccount
            // 
            this.m_lblAccount.AutoSize = true;
            this.m_lblAccount.Location = new System.Drawing.Point(12, 27);
            this.m_lblAccount.Name = "m_lblAccount";
            this.m_lblAccount.Size = new System.Drawing.Size(29, 12);
            this.m_lblAccount.TabIndex = 1;
            this.m_lblAccount.Text = "帐号";
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point(124, 76);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "登录";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnExit
            // 
            this.m_btnExit.Location = new System.Drawing.Point(205, 76);
            this.m_btnExit.Name = "m_btnExit";
            this.m_btnExit.Size = new System.Drawing.Size(75, 23);
            this.m_btnExit.TabIndex = 3;
            this.m_btnExit.Text = "取消";
            this.m_btnExit.UseVisualStyleBackColor = true;
            this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
            // 
            // m_chkDefault
            // 
            this.m_chkDefault.AutoSize = true;
            this.m_chkDefault.Location = new System.Drawing.Point(59, 50);
            this.m_chkDefault.Name = "m_chkDefault";
            this.m_chkDefault.Size = new System.Drawing.Size(96, 16);
            this.m_chkDefault.TabIndex = 4;
            this.m_chkDefault.Text = "默认登录帐号";
            this.m_chkDefault.UseVisualStyleBackColor = true;
            // 
            // frmAccountSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 107);
            this.Controls.Add(this.m_chkDefault);
            this.Controls.Add(this.m_btnExit);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_lblAccount);
            this.Controls.Add(this.m_cboAccount);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAccountSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmAccountSelect";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void UserLogin()
        {
            // Combo items are added in the same order as m_UserRows, so the selected index picks
            // the matching row.
            DataRow lvRow = m_UserRows[m_cboAccount.SelectedIndex];

            // A DBNull cell becomes an empty string here rather than null, because DBNull.ToString
            // returns string.Empty.
            m_LoginInfo.LoginName = lvRow["m_loginname"].ToString();
            m_LoginInfo.Password = lvRow["m_password"].ToString();
            m_LoginInfo.VerifyCode = lvRow["m_verify_code"].ToString();

            // The default account is stored only when the box is ticked; unticking never clears an
            // earlier default.
            if (m_chkDefault.Checked == true)
            {
                CUserLicensesManager.SetDefaultUser(m_SysConfigRole.AppRole,m_UserType,m_LoginInfo.LoginName);
            }

            // Setting DialogResult closes the modal dialog and makes the base ShowDialog return
            // OK.
            this.DialogResult = DialogResult.OK;
        }

        private void SetAccountCombox(DataRow[] AUserRows)
        {
            // An empty array leaves the list as it was.
            if (AUserRows.Length > 0)
            {
                m_cboAccount.Items.Clear();

                foreach (DataRow ARow in AUserRows)
                {
                    this.m_cboAccount.Items.Add(ARow["m_loginname"].ToString());
                }
                // When the outer check passes, the loop has added at least one item, so this check
                // holds and the first account is preselected.
                if (m_cboAccount.Items.Count > 0)
                {
                    m_cboAccount.SelectedIndex = 0;
                }
            }
        }

        public bool ShowDialog(ref CLoginInfo ALoginInfo, DataRow[] AUserRows)
        {
            bool lvIsSelect = false;

            m_UserRows = AUserRows;

            SetAccountCombox(AUserRows);

            // UserLogin writes into m_LoginInfo, so it must be set before the dialog is shown.
            this.m_LoginInfo = ALoginInfo;

            m_lblAccount.Text = CCommonOperation.LanguageConvert("帐号");
            if (m_UserType == ESysUserType.SUT_LOCAL_USER)
            {
                this.Text = CCommonOperation.LanguageConvert("本地用户登录");
            }
            else
            {
                this.Text = CCommonOperation.LanguageConvert("远程会员登录");
            }

            // Callers must pass at least one row; with an empty list, selecting index 0 throws.
            m_cboAccount.SelectedIndex = 0;
            // Blocks until UserLogin sets DialogResult or the form is closed. Closing through
            // Cancel or the close box makes this call return DialogResult.Cancel.
            DialogResult lvDialogResult = base.ShowDialog();
            if (lvDialogResult == DialogResult.OK)
            {
                // The caller's variable is written back only on OK; leaving through Cancel or the
                // window's close box keeps it as passed in.
                ALoginInfo = this.m_LoginInfo;
                lvIsSelect = true;
            }

            return lvIsSelect;
        }

        private void m_btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            UserLogin();
        }
    }
}
