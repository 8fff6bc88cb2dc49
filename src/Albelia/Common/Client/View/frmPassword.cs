/*
 * Dialog that asks for a new password twice and, on confirmation, writes its encoded hash into the
 * account passed to ShowDialog. The OK handler accepts only when both boxes match, and InitView
 * blanks both boxes before the dialog is reused.
 */
using System.Windows.Forms;


using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    public partial class frmPassword : Form
    {
        CAccountDefine m_AccountDefine;

        CHelperContainer m_HelperContainer = new CHelperContainer();

        public frmPassword()
        {
            InitializeComponent();
        }

        internal void InitView()
        {
            this.m_txtPassword.Text = string.Empty;
            this.m_txtAffirmPass.Text = string.Empty;
        }

        internal DialogResult ShowDialog(ref CAccountDefine AccountDefine)
        {
            this.m_AccountDefine = AccountDefine;
            DialogResult result = this.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The password is replaced only on OK, with the Base64 string from the security
                // manager's EncryStringByMD5. On Cancel the account is left unchanged.
                AccountDefine.Password = AccountDefine.Password = m_HelperContainer.SecurityManager.EncryStringByMD5(this.m_txtPassword.Text, EncodeMode.Base64);
            }
            return result;
        }

        internal bool VerifyPassword()
        {
            bool result = false;
            // Both entries are trimmed before they are compared, so leading or trailing spaces do
            // not cause a mismatch.
            if (this.m_txtPassword.Text.Trim().Equals(this.m_txtAffirmPass.Text.Trim()))
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_btnOk_Click(object sender, System.EventArgs e)
        {
            if (this.VerifyPassword())
            {
                // Setting DialogResult on a modal form closes it. On a mismatch the form stays
                // open with focus back in the first box.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("密码不匹配,请重新输入!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.m_txtPassword.Focus();
            }
        }
    }
}
