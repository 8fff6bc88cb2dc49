/*
 * Shows one organization record (COrganDefine) in a fixed dialog and copies edits back into that
 * same object. InitView must run first: it stores the record and mode and sets which controls are
 * editable. Outside add mode it loads the fields from the record; in add mode it only loads the
 * kind list. Loading happens between BeginUpdate and EndUpdate on a shared CUpdateControl, and the
 * change handlers skip their work while IsUpdating is set, so loading never writes back. After
 * that, each edit is trimmed and copied into the record only when it differs by SameText, and
 * GetOrganDefine returns the edited object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Client;

using TalbeRex;

namespace TalbeRex
{
    /// <summary>
    /// 机构的基本信息
    /// </summary>
    public partial class frmOrganGeneralInfo : CBaseView
    {
        /// <summary>
        /// Kind list used as the combo's DataSource; the kind handler indexes it by the combo's
        /// SelectedIndex, so list positions and combo items must stay in step.
        /// </summary>
        private COrganKindList m_OrganKindList = new COrganKindList();
        private MaintenanceFlag m_MaintenanceFlag = MaintenanceFlag.miView;
        /// <summary>
        /// Shared guard: between BeginUpdate and EndUpdate its IsUpdating flag stops every change
        /// handler from writing control values into the record.
        /// </summary>
        private CUpdateControl m_GeneralInfoControl = new CUpdateControl();
        public frmOrganGeneralInfo(COrganMangerPlatform AOrganManagerPlatform)
        {
            m_OrganManagerPlatform = AOrganManagerPlatform;
            InitializeComponent();
            // The combo stays empty until InitView binds the kind list to it.
            m_cboOrganKind.Items.Clear();
        }

        private COrganMangerPlatform m_OrganManagerPlatform = null;
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        private COrganDefine m_OrganDefine = null;
        protected COrganDefine OrganDefine
        {
            get { return m_OrganDefine; }
        }

        /// <summary>
        /// miView makes the four text boxes read-only and disables the combo; any other flag makes
        /// them editable. The organ code box is not touched here and stays disabled as the designer
        /// set it.
        /// </summary>
        private void SetControlStatus(MaintenanceFlag AMaintenanceFlag)
        {
            if (AMaintenanceFlag == MaintenanceFlag.miView)
            {
                m_txtName.ReadOnly = true;
                m_txtFullName.ReadOnly = true;
                m_txtDisplayName.ReadOnly = true;
                m_txtAddress.ReadOnly = true;
                m_cboOrganKind.Enabled = false;

            }
            else
            {
                m_txtName.ReadOnly = false;
                m_txtFullName.ReadOnly = false;
                m_txtDisplayName.ReadOnly = false;
                m_txtAddress.ReadOnly = false;
                m_cboOrganKind.Enabled = true;
            }
        }

        /// <summary>
        /// Until this runs OrganDefine is null, so every change handler does nothing.
        /// </summary>
        public void InitView(COrganDefine AOrgan, MaintenanceFlag AMaintenanceFlag)
        {
            m_OrganDefine = AOrgan;
            m_MaintenanceFlag = AMaintenanceFlag;
            SetControlStatus(AMaintenanceFlag);
            // In add mode nothing is filled in except the kind combo, which gets the kind list so
            // that a kind can be chosen; the kind it shows is written into the new record.
            if (AMaintenanceFlag != MaintenanceFlag.miAdd)
            {
                SetControlValue(OrganDefine);
            }
            else
            {
                OrganManagerPlatform.OrganKindManager.QueryOrganKind(ref m_OrganKindList);
                this.m_cboOrganKind.DataSource = m_OrganKindList;
                this.m_cboOrganKind.DisplayMember = "Name";
                // Called directly so the kind shown after binding reaches the record; if the list
                // is empty, SelectedIndex is -1 and nothing is written.
                m_cboOrganKind_SelectedIndexChanged(m_cboOrganKind, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Clears only the address, code and short-name boxes, not the full name, display name or
        /// combo, inside the update bracket so the record is left unchanged.
        /// </summary>
        private void ClearControlValue()
        {
            try
            {
                m_GeneralInfoControl.BeginUpdate();
                m_txtAddress.Text = string.Empty;
                m_txtOrganCode.Text = string.Empty;
                m_txtName.Text = string.Empty;
            }
            finally
            {
                m_GeneralInfoControl.EndUpdate();
            }
        }

        /// <summary>
        /// A null AOrgan leaves every control as it was; otherwise the kind list is queried again
        /// on each call.
        /// </summary>
        private void SetControlValue(COrganDefine AOrgan)
        {
            try
            {
                m_GeneralInfoControl.BeginUpdate();
                if (AOrgan != null)
                {
                    m_txtName.Text = AOrgan.Name;
                    m_txtFullName.Text = AOrgan.FullName;
                    m_txtDisplayName.Text = AOrgan.DisplayName;
                    m_txtOrganCode.Text = AOrgan.OrganCode;
                    m_txtAddress.Text = AOrgan.Address;
                    if (m_OrganKindList == null)
                    {
                        m_OrganKindList = new COrganKindList();
                    }
                    OrganManagerPlatform.OrganKindManager.QueryOrganKind(ref m_OrganKindList);
                    if (m_OrganKindList != null)
                    {
                        this.m_cboOrganKind.DataSource = m_OrganKindList;
                        this.m_cboOrganKind.DisplayMember = "Name";
                        // Stays -1 when no kind matches, which leaves the combo with no selection;
                        // if the record's KindCode matches the second entry, the loop stops at i =
                        // 1.
                        int AKindIndex = -1;
                        for (int i = 0; i < m_cboOrganKind.Items.Count; i++)
                        {
                            if (CCommonOperation.SameText(m_OrganKindList[i].KindCode, AOrgan.KindCode))
                            {
                                AKindIndex = i;
                                break;
                            }
                        }
                        // Set inside the update bracket, so the SelectedIndexChanged this raises
                        // does not write back to the record.
                        m_cboOrganKind.SelectedIndex = AKindIndex;
                    }
                }
            }
            finally
            {
                m_GeneralInfoControl.EndUpdate();
            }
        }


        /// <summary>
        /// This is the object passed to InitView, with the edits applied in place; no copy is made.
        /// </summary>
        public COrganDefine GetOrganDefine()
        {
            return m_OrganDefine;
        }

        private void m_txtOrganCode_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The text is trimmed before comparing and storing, so "  Head Office " is stored as "Head
        /// Office", and a change in surrounding spaces alone assigns nothing.
        /// </summary>
        private void m_txtName_TextChanged(object sender, EventArgs e)
        {
            if (!m_GeneralInfoControl.IsUpdating)
            {
                if (OrganDefine != null)
                {
                    if (!CCommonOperation.SameText(m_txtName.Text.Trim(), OrganDefine.Name))
                    {
                        OrganDefine.Name = m_txtName.Text.Trim();
                    }
                }
            }
        }

        private void m_txtAddress_TextChanged(object sender, EventArgs e)
        {
            if (!m_GeneralInfoControl.IsUpdating)
            {
                if (OrganDefine != null)
                {
                    if (!CCommonOperation.SameText(m_txtAddress.Text.Trim(), OrganDefine.Address))
                    {
                        OrganDefine.Address = m_txtAddress.Text.Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Maps the selected position to the kind list entry and stores its KindCode; a position of
        /// -1 (no selection) writes nothing.
        /// </summary>
        private void m_cboOrganKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_GeneralInfoControl.IsUpdating)
            {
                if (OrganDefine != null)
                {
                    if (m_cboOrganKind.SelectedIndex >= 0)
                    {
                        COrganKindDefine AOrganKind = m_OrganKindList[m_cboOrganKind.SelectedIndex];
                        if (!CCommonOperation.SameText(OrganDefine.KindCode, AOrganKind.KindCode))
                        {
                            OrganDefine.KindCode = AOrganKind.KindCode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same trim-and-compare rule as the short name, applied to FullName.
        /// </summary>
        private void m_txtFullName_TextChanged(object sender, EventArgs e)
        {
            if (!m_GeneralInfoControl.IsUpdating)
            {
                if (OrganDefine != null)
                {
                    if (!CCommonOperation.SameText(m_txtFullName.Text.Trim(), OrganDefine.FullName))
                    {
                        OrganDefine.FullName = m_txtFullName.Text.Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Same trim-and-compare rule, applied to DisplayName.
        /// </summary>
        private void m_txtDisplayName_TextChanged(object sender, EventArgs e)
        {
            if (!m_GeneralInfoControl.IsUpdating)
            {
                if (OrganDefine != null)
                {
                    if (!CCommonOperation.SameText(m_txtDisplayName.Text.Trim(), OrganDefine.DisplayName))
                    {
                        OrganDefine.DisplayName= m_txtDisplayName.Text.Trim();
                    }
                }
            }
        }
    }
}
