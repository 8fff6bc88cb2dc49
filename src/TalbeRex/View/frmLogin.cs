/*
 * Modal WinForms dialog that collects a login name and password for data synchronization.
 * ShowDialog(ref) stores the caller's login-info object, the Ok button writes the trimmed text
 * into it and closes with OK, and Cancel closes with Cancel.
 */
using System;
using System.Windows.Forms;

using TalbeRex;

namespace TalbeRex.View
{
    /// <summary>
    /// 数据同步登录窗口(WINFORM)
    /// </summary>
    public partial class frmLogin : Form
    {
        private CDataSyncLoginInfo m_LoginInfo;
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示数据同步登录窗口
        /// </summary>
        /// <param name="ALoginInfo">登录信息</param>
        /// <returns>1、如果登录成功，则返回结果为DialogResult.OK;
        /// 2、否则返回结果为DialogResult.Cancel</returns>
        public DialogResult ShowDialog(ref CDataSyncLoginInfo ALoginInfo)
        {
            // The form must be opened through this overload so that m_LoginInfo is set before the
            // Ok handler writes to it.
            m_LoginInfo = ALoginInfo;
            return ShowDialog();
        }
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and makes ShowDialog return this
            // value.
            this.DialogResult = DialogResult.Cancel;
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // The login name and password as typed, trimmed.
            m_LoginInfo.LoginName = m_txtLoginName.Text.Trim();
            m_LoginInfo.Password = textBox2.Text.Trim();
            // Closing with OK signals the caller that the login name and password have been
            // written.
            this.DialogResult = DialogResult.OK;
        }
    }
}
