using System;
using System.Windows.Forms;
using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 绑定主机查询对话框：按应用和机器码查询绑定该主机的账户
    /// </summary>
    public class frmBindMacManager : Form
    {
        private CAccountManager m_AccountManager;
        private CAppDefineList m_AppList;
        private ComboBox m_cboApp = new ComboBox();
        private TextBox m_txtMachineCode = new TextBox();
        private Button m_btnQuery = new Button();
        private DataGridView m_dgvAccount = new DataGridView();

        public frmBindMacManager()
        {
            Label appLabel = new Label();
            appLabel.Text = CCommonOperation.LanguageConvert("应用");
            appLabel.SetBounds(12, 12, 40, 12);
            Label macLabel = new Label();
            macLabel.Text = CCommonOperation.LanguageConvert("机器码");
            macLabel.SetBounds(220, 12, 50, 12);
            m_cboApp.Name = "m_cboApp";
            m_cboApp.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cboApp.SetBounds(56, 8, 150, 20);
            m_txtMachineCode.Name = "m_txtMachineCode";
            m_txtMachineCode.SetBounds(274, 8, 200, 21);
            m_btnQuery.Name = "m_btnQuery";
            m_btnQuery.Text = CCommonOperation.LanguageConvert("查询");
            m_btnQuery.SetBounds(484, 7, 75, 23);
            m_btnQuery.Click += new EventHandler(m_btnQuery_Click);
            m_dgvAccount.Name = "m_dgvAccount";
            m_dgvAccount.ReadOnly = true;
            m_dgvAccount.AllowUserToAddRows = false;
            m_dgvAccount.SetBounds(12, 38, 547, 300);
            m_dgvAccount.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.AddRange(new Control[] { appLabel, m_cboApp, macLabel, m_txtMachineCode, m_btnQuery, m_dgvAccount });
            ClientSize = new System.Drawing.Size(571, 350);
            StartPosition = FormStartPosition.CenterScreen;
            Text = CCommonOperation.LanguageConvert("绑定主机查询");
        }

        public DialogResult ShowDialog(CAccountManager AAccountManager, CAppDefineManager AAppManager)
        {
            m_AccountManager = AAccountManager;
            m_AppList = AAppManager.Load();
            m_cboApp.Items.Clear();
            foreach (CAppDefine app in m_AppList)
            {
                m_cboApp.Items.Add(app.NameCN);
            }
            if (m_cboApp.Items.Count > 0)
            {
                m_cboApp.SelectedIndex = 0;
            }
            return ShowDialog();
        }

        private void m_btnQuery_Click(object sender, EventArgs e)
        {
            CAppDefine app = m_AppList[m_cboApp.SelectedIndex];
            string appID = app == null ? string.Empty : app.AppID;
            m_dgvAccount.DataSource = m_AccountManager.FindBindMac(appID, m_txtMachineCode.Text);
        }
    }
}
