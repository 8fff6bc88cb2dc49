/*
 * Collects account query criteria in a work panel that ShowView moves into a host panel, and fills
 * the grade combo from a CAssociatorGradeManager. GetQueryInfo later copies the controls into an
 * SQueryInfo, so ShowView must run first for the grade to be read.
 */
using System.Windows.Forms;

namespace Albelia.Common.Client.View
{
    public partial class AccountQueryDlg : Form
    {
        private SQueryInfo m_QueryInfo;
        private CAssociatorGradeManager m_CAssociatorGradeManager;

        public AccountQueryDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the manager when it is empty. Combo positions match manager indices, which
        /// GetQueryInfo relies on.
        /// </summary>
        private void SetGradeCombox(CAssociatorGradeManager AGradeManager)
        {
            if (AGradeManager != null)
            {
                if (AGradeManager.Count == 0)
                {
                    AGradeManager.Load();
                }

                this.m_cboGrade.Items.Clear();

                foreach (CAssociatorGrade Grade in AGradeManager)
                {
                    this.m_cboGrade.Items.Add(Grade.Name);
                }

                if (AGradeManager.Count > 0)
                {
                    this.m_cboGrade.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Re-parents the panel instead of showing the form, and always returns false.
        /// </summary>
        public bool ShowView(Panel APanel, ref SQueryInfo AQueryInfo, CAssociatorGradeManager AGradeManager)
        {
            bool Result = false;

            this.m_WorkArea.Parent = APanel;
            this.m_WorkArea.Dock = DockStyle.Fill;
            m_QueryInfo = AQueryInfo;
            m_CAssociatorGradeManager = AGradeManager;
            SetGradeCombox(AGradeManager);

            return Result;
        }

        public void GetQueryInfo(ref SQueryInfo AQueryInfo)
        {
            AQueryInfo.AccountCode = this.m_txtAccountCode.Text;
            AQueryInfo.CustomerName = this.m_txtCustomerName.Text;
            // GradeID is left as passed in when there are no grades or nothing is selected.
            if (m_CAssociatorGradeManager != null && m_CAssociatorGradeManager.Count > 0 && this.m_cboGrade.SelectedIndex >= 0)
            {
                AQueryInfo.GradeID = this.m_CAssociatorGradeManager[this.m_cboGrade.SelectedIndex].GradeID;
            }
            AQueryInfo.IsActivateAccount = this.m_chkActivate.Checked;
            AQueryInfo.IsDisableAccount = this.m_chkDisableAccount.Checked;
            AQueryInfo.IsWebAssociator = this.m_chkWebUser.Checked;
            AQueryInfo.IsEnterpriseUser = this.m_chkEnterpriseUser.Checked;
            AQueryInfo.IsAll = this.m_chkAll.Checked;
        }
    }
}
