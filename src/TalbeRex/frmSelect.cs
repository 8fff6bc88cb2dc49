/*
 * Shows a checklist of items read from an IExDataAccess and writes each checked item back to it
 * when the user confirms. ShowDialog(IExDataAccess) keeps the list in m_SourceList and fills the
 * checklist in the same order, so a checklist index is also an index into m_SourceList. The OK
 * handler writes the checked items and then closes with OK; Cancel writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Client;

namespace TalbeRex
{
    public partial class frmSelect : CBaseDialog
    {
        private IExDataAccess m_DataAccessSvc = null;
        private List<SDataItem> m_SourceList = null;
        public frmSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false without showing the dialog when the service is null or returns a null or
        /// empty list. Otherwise it returns true only if the dialog closes with OK.
        /// </summary>
        public bool ShowDialog(IExDataAccess ADataAccessSvc)
        {
            bool vResult = false;
            if (ADataAccessSvc != null)
            {
                m_DataAccessSvc = ADataAccessSvc;

                m_ListView.Items.Clear();

                m_SourceList = ADataAccessSvc.ReadDataList();
                if (m_SourceList != null && m_SourceList.Count > 0)
                {
                    this.SetListView(m_SourceList);

                    vResult = (base.ShowDialog() == DialogResult.OK);
                }
            }

            return vResult;
        }

        private void SetListView(List<SDataItem> AList)
        {
            if (AList != null && AList.Count > 0)
            {
                foreach (SDataItem vItem in AList)
                {
                    m_ListView.Items.Add(vItem.DisplayName, false);
                }
            }
        }

        /// <summary>
        /// Writes the checked items in checklist order; e.g. checking the first and third entries
        /// writes m_SourceList[0] and then m_SourceList[2]. Nothing is written when no entry is
        /// checked.
        /// </summary>
        private void TransactSelectList(IExDataAccess ADataAccessSvc)
        {
            if (ADataAccessSvc != null && m_ListView.CheckedItems.Count > 0)
            {
                for (int I = 0; I < m_ListView.CheckedItems.Count; I++)
                {
                    String vItem = (String)m_ListView.CheckedItems[I];
                    // The checked index is used directly, so duplicate display names still map
                    // to the selected source item.
                    int vIndex = m_ListView.CheckedIndices[I];
                    if (vIndex >= 0)
                    {
                        ADataAccessSvc.WriteDataItem(m_SourceList[vIndex]);
                    }
                }
            }
        }

        #region UI事件处理
        /// <summary>
        /// The items are written before DialogResult is set, so all writes finish while the dialog
        /// is still open.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            this.TransactSelectList(m_DataAccessSvc);
            this.DialogResult = DialogResult.OK;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
    }
}
