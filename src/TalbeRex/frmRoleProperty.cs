/*
 * A modal dialog for viewing or editing a role's name, remark and right assignments. ShowDialog
 * stores the role, application and maintenance flag, fills the text boxes through InitData and
 * then blocks. The rights tab fills its right-object list lazily once per showing, guarded by
 * m_IsLoadedRightObject. Selecting a right object rebuilds the checked list of that object's
 * rights and ticks those the role holds; later ticks and unticks add or delete rights on the
 * role's relation object, but only while m_RightControl is not inside the BeginUpdate/EndUpdate
 * pair that LoadRightList uses. The form also serves as the data source for the frmSelect picker:
 * ReadDataList offers the application's right objects and WriteDataList attaches the picked ones
 * to the role.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TalbeRex;
using quaveTia.Client;
using quaveTia.Common;
using quaveTia.Common.Client;
using Albelia.Common.Client;

namespace TalbeRex
{
    public partial class frmRoleProperty : CBaseDialog, IExDataAccess
    {
        #region Types Defined
        /// <summary>
        /// Tab names compared against SelectedTab.Name to decide what to load; they must match the
        /// Name values given to the tab pages in InitializeComponent.
        /// </summary>
        private struct STabKey
        {
            public const string tpGeneral = "m_tpGeneral";
            public const string tpRights = "m_tpRights";
            public const string tpUser = "m_tpUser";
        }
        #endregion

        #region Fields Defined
        /// <summary>
        /// Stays View until ShowDialog sets it; View makes the text read-only, hides both
        /// toolstrips and disables Apply, Cancel and the rights checklist, while any other value
        /// enables them.
        /// </summary>
        MaintenanceFlag m_MaintenanceFlag = MaintenanceFlag.View;

        COrganMangerPlatform m_OrganManagerPlatform;

        /// <summary>
        /// One update control per list: m_RightObjectControl brackets the right-object rebuild,
        /// m_RightControl brackets the rights rebuild and its IsUpdating value is read by
        /// m_RightDetailListView_ItemCheck.
        /// </summary>
        CUpdateControl m_RightObjectControl = new CUpdateControl();
        CUpdateControl m_RightControl = new CUpdateControl();

        #endregion

        /// <summary>
        /// The platform is stored before InitializeComponent; RoleManager and RightObjectManager
        /// are both read through it on every access.
        /// </summary>
        public frmRoleProperty(COrganMangerPlatform AOrganManagerPlatform)
        {
            m_OrganManagerPlatform = AOrganManagerPlatform;

            InitializeComponent();
        }

        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        public CRoleManager RoleManager
        {
            get { return OrganManagerPlatform.RoleManager; }
        }

        public CRightObjectManger RightObjectManager
        {
            get { return OrganManagerPlatform.RightObjectManager; }
        }
        
        /// <summary>
        /// Set only by ShowDialog; ReadDataList and GetRightObjectDataItem use its AppID, so the
        /// picker must be opened during a ShowDialog call.
        /// </summary>
        protected CAppDefine AppDefine
        {
            get { return m_AppDefine; }
        }

        public CRoleDefine RoleDefine
        {
            get { return m_RoleDefine; }
        }

        #region Methods Overrided
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods Defined

        /// <summary>
        /// Resetting the lazy flag and clearing both lists keeps a reused form from showing the
        /// previous role's data. If the rights tab is still selected from an earlier showing,
        /// SelectedIndexChanged will not fire, so the list is loaded here directly. The result is
        /// true only when the dialog closes with OK, which m_btnOk_Click sets; ARoleDefine is never
        /// reassigned.
        /// </summary>
        public bool ShowDialog(ref CRoleDefine ARoleDefine, CAppDefine AppDefine, MaintenanceFlag AMaintenanceFlag)
        {
            bool bResult = false;
            
            m_AppDefine = AppDefine;
            m_RoleDefine = ARoleDefine;
            m_MaintenanceFlag = AMaintenanceFlag;

            m_IsLoadedRightObject = false;

            this.m_RightObjectListView.Clear();
            this.m_RightDetailListView.Items.Clear();

            InitData(ARoleDefine, AMaintenanceFlag);

            if (this.tabControl1.SelectedTab != null && CCommonOperation.SameText(this.tabControl1.SelectedTab.Name, STabKey.tpRights))
            {
                LoadRightObjectList();
            }

            bResult = (this.ShowDialog() == DialogResult.OK);
            
            return bResult;
        }

        /// <summary>
        /// Copies the trimmed text back into the role; a null role is ignored. Only the OK handler
        /// calls it, and only outside View mode.
        /// </summary>
        private void SetObjectValue(CRoleDefine ARoleDefine)
        {
            if (ARoleDefine != null)
            {
                ARoleDefine.Name = this.txtRoleName.Text.Trim();
                ARoleDefine.Remark = this.txtRemark.Text.Trim();
            }
        }

        /// <summary>
        /// Expects a non-null role, since Name and Remark are read from it directly.
        /// </summary>
        private void InitData(CRoleDefine ARoleDefine, MaintenanceFlag AMaintenanceFlag)
        {
            this.txtRoleName.Text = ARoleDefine.Name;
            this.txtRemark.Text = ARoleDefine.Remark;

            if (AMaintenanceFlag == MaintenanceFlag.View)
            {
                this.txtRoleName.ReadOnly = true;
                this.txtRemark.ReadOnly = true;
                this.toolStrip1.Visible = false;
                this.toolStrip2.Visible = false;

                this.m_btnApp.Enabled = false;
                this.m_btnCancel.Enabled = false;
                this.m_RightDetailListView.Enabled = false;
            }
            else
            {

                this.txtRoleName.ReadOnly = false;
                this.txtRemark.ReadOnly = false;
                this.toolStrip1.Visible = true;
                this.toolStrip2.Visible = true;

                this.m_btnApp.Enabled = true;
                this.m_btnCancel.Enabled = true;
                this.m_RightDetailListView.Enabled = true;
            }
        }

        private void LoadRoleRightObject()
        {
            LoadRightObjectList(); 
        }

        /// <summary>
        /// After the first successful pass m_IsLoadedRightObject stays true, so later tab switches
        /// keep the list as is; m_btnCancelByObject_Click clears the flag to force a rebuild. Each
        /// item's Tag holds its CRoleRightRelationDefine, which GetRightObject reads back. The flag
        /// is set even when RoleDefine or its list is null, leaving the list empty until the next
        /// reset.
        /// </summary>
        private void LoadRightObjectList()
        {
            try
            {
                m_RightObjectControl.BeginUpdate();

                if (!m_IsLoadedRightObject)
                {
                    m_RightObjectListView.Items.Clear();
                    if (RoleDefine != null)
                    {
                        m_RoleRightObjectList = RoleDefine.GetRightObjectList();
                        if (m_RoleRightObjectList != null)
                        {
                            ListViewItem lItem;
                            foreach (CRoleRightRelationDefine loopListItem in m_RoleRightObjectList)
                            {
                                lItem = m_RightObjectListView.Items.Add(loopListItem.RightObjectName);
                                lItem.Tag = loopListItem;
                            }
                        }
                    }

                    m_IsLoadedRightObject = true;
                }
            }
            finally
            {
                m_RightObjectControl.EndUpdate();
            }

        }

        /// <summary>
        /// Returns the full right list of the right object with this code, in the same order
        /// LoadRightList adds the checklist items, so a checklist index maps to the same right
        /// here.
        /// </summary>
        private CRightList GetRightDefineList(long ARightObjectCode)
        {
            CRightObjectDefine lRightObjectDefine;
            CRightList lResult;


            lRightObjectDefine = RightObjectManager.FindRightObject(ARightObjectCode);

            lResult = lRightObjectDefine.GetRightList();

            return lResult;
        }

        /// <summary>
        /// Adds one unchecked item per right of the object, then ticks those the selected role
        /// relation holds. SetItemCheckState raises ItemCheck, so the BeginUpdate bracket is what
        /// keeps the handler from re-adding rights the role already has.
        /// </summary>
        private void LoadRightList(long ARightObjectCode)
        {
            try
            {
                m_RightControl.BeginUpdate();

                CRightObjectDefine lRightObjectDefine;
                CRightList lRightList;

                    lRightObjectDefine = RightObjectManager.FindRightObject(ARightObjectCode);

                    lRightList = lRightObjectDefine.GetRightList();

                    m_RightDetailListView.Items.Clear();

                    foreach (CRightDefine loopRight in lRightList)
                    {
                        m_RightDetailListView.Items.Add(loopRight.Name, false);
                    }

                CRoleRightRelationDefine lRightObject = GetRightObject();
                if (lRightObject != null)
                {
                    LoadRoleRightList(lRightObject);
                }

            }
            finally
            {
                m_RightControl.EndUpdate();
            }

        }

        /// <summary>
        /// Ticks item i whenever the role's right list contains the code of right i, relying on the
        /// checklist being built from the same list in the same order. Example: rights [A, B, C]
        /// with the role holding only B checks item 1 alone.
        /// </summary>
        private void LoadRoleRightList(CRoleRightRelationDefine ARightObjectDefine)
        {
            int i;
            CRoleRightList lRoleRightList;
            CRightList lRightList;
            CRoleRightDefine lRoleRightDefine;
            CRightObjectDefine lRightObjectDefine;


            if (ARightObjectDefine != null)
            {
                lRoleRightList = ARightObjectDefine.GetRoleRightList();

                lRightObjectDefine = RightObjectManager.FindRightObject(ARightObjectDefine.RightobjCode);
                lRightList = lRightObjectDefine.GetRightList();


                for (i = 0; i < lRightList.Count; i++)
                {
                    lRoleRightDefine = lRoleRightList.FindObject(lRightList[i].RightCode);

                    if (lRoleRightDefine != null)
                    {
                        m_RightDetailListView.SetItemCheckState(i, CheckState.Checked);
                    }
                }

            }
        }

        private void LoadThisRoleRightRelationList()
        {
            CRoleRightRelationList lList;

            lList = m_RoleDefine.GetRightObjectList();

            foreach (CRoleRightRelationDefine loopRightObject in lList)
            {
            }
        }

        private void LoadThisRoleRightList(CRoleRightRelationDefine AObject)
        {
        }

        private void LoadUserRoleRelationList()
        {
        }

        private void ModifyThisRoleRightRelationList()
        {
            CRoleRightRelationList lList;


            lList = m_RoleDefine.GetRightObjectList();

            lList.Clear();

            foreach (CRoleRightRelationDefine loopRightObject in m_RightDetailListView.CheckedItems)
            {
                lList.Add(loopRightObject);
            }
        }

        private void ModifyThisRoleRightList(CRoleRightRelationDefine AObject)
        {

        }

        /// <summary>
        /// Discards pending edits held by the role manager.
        /// </summary>
        private void CancelEdit()
        {

            RoleManager.CancelEdit();
        }

        /// <summary>
        /// On a failed batch save the pending edits are cancelled and a system message is shown;
        /// the dialog stays open either way.
        /// </summary>
        private void Save()
        {
            if (!RoleManager.BatchSave())
            {
                RoleManager.CancelEdit();
                ShowSystemMessage("保存失败！");
            }
        }

        /// <summary>
        /// Creates the picker once and reuses the same instance for the life of this form.
        /// </summary>
        private frmSelect GetRightObjectDlg()
        {
            if (RightObjectSelectDialog == null)
            { 
                RightObjectSelectDialog = new frmSelect();
            }

            return RightObjectSelectDialog;
        }

        /// <summary>
        /// MultiSelect is false, so at most one item is selected; returns its relation object, or
        /// null when nothing is selected.
        /// </summary>
        private CRoleRightRelationDefine GetRightObject()
        {
            CRoleRightRelationDefine lResult = null;
            if (m_RightObjectListView.SelectedItems.Count > 0)
            { 
                lResult = (CRoleRightRelationDefine)m_RightObjectListView.SelectedItems[0].Tag;
            }

            return lResult;
        }

        /// <summary>
        /// Wraps each right object of the current application as an SDataItem whose Tag is the
        /// CRightObjectDefine that WriteDataItem casts back; an empty or null query result gives an
        /// empty list.
        /// </summary>
        private List<SDataItem> GetRightObjectDataItem()
        {
            List<SDataItem> lResult = new List<SDataItem>();
            CRightObjectList lRightObjectList = new CRightObjectList();

            RightObjectManager.QueryRightObjectByApp(AppDefine.AppID, ref lRightObjectList);
            if (lRightObjectList != null && lRightObjectList.Count > 0)
            {
                SDataItem lItem;
                foreach (CRightObjectDefine loopRightObject in lRightObjectList)
                {
                    lItem = new SDataItem();
                    lItem.RID = loopRightObject.RID;
                    lItem.DisplayName = loopRightObject.DisplayName;

                    lItem.Tag = loopRightObject;

                    lResult.Add(lItem);
                }
            }

            return lResult;
        }
        #endregion

        #region Events Handlers
        private void m_FunctionList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ModifyThisRoleRightRelationList();
        }

        private void m_FunctionDetailList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
        }

        /// <summary>
        /// Values are written to the role only when editing is allowed; no save is made here, so
        /// persisting is left to Apply.
        /// </summary>
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            if (this.m_MaintenanceFlag != MaintenanceFlag.View)
            {
                SetObjectValue(this.m_RoleDefine);
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Pending role-manager edits are dropped before the dialog closes with Cancel.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            CancelEdit();
            this.DialogResult = DialogResult.Cancel;
        }

        private void m_btnApp_Click(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// The rights tab loads lazily through the loaded flag; the user tab goes to
        /// LoadUserRoleRelationList.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CCommonOperation.SameText(this.tabControl1.SelectedTab.Name, STabKey.tpRights))
            {
                LoadRightObjectList();
                return;
            }
            else if (CCommonOperation.SameText(this.tabControl1.SelectedTab.Name, STabKey.tpUser))
            {
                LoadUserRoleRelationList();
            }
        }

        /// <summary>
        /// Passing this as IExDataAccess lets the picker read the candidates through ReadDataList
        /// and hand the choices back through WriteDataItem or WriteDataList.
        /// </summary>
        private void m_btnNewByObject_Click(object sender, EventArgs e)
        {
            m_IsRightObject = true;
            frmSelect lDialog = GetRightObjectDlg();
            if (lDialog != null)
            {
                lDialog.ShowDialog((IExDataAccess)this);
            }
        }

        private void m_btnNewByDetail_Click(object sender, EventArgs e)
        {
            m_IsRightObject = false;

            frmSelect lDialog = GetRightObjectDlg();
            if (lDialog != null)
            {
                lDialog.ShowDialog((IExDataAccess)this);
            }
        }

        #region IExDataAccess Members

        public SDataItem ReadDataItem(string AKey)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public SDataItem ReadDataItem(long AKey)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public SDataItem ReadDataItem(int AIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Same mapping as GetRightObjectDataItem: RID, DisplayName and the right object itself in
        /// Tag; returns an empty list rather than null when the application has no right objects.
        /// </summary>
        public List<SDataItem> ReadDataList()
        {
            List<SDataItem> lResult = new List<SDataItem>();

            CRightObjectList lRightObjectList = new CRightObjectList();

            RightObjectManager.QueryRightObjectByApp(AppDefine.AppID, ref lRightObjectList);
            if (lRightObjectList != null && lRightObjectList.Count > 0)
            {
                SDataItem lItem;
                foreach (CRightObjectDefine loopRightObject in lRightObjectList)
                {
                    lItem = new SDataItem();
                    lItem.RID = loopRightObject.RID;
                    lItem.DisplayName = loopRightObject.DisplayName;

                    lItem.Tag = loopRightObject;

                    lResult.Add(lItem);
                }
            }

            return lResult;
        }

        /// <summary>
        /// Needs RID above zero and a Tag holding a CRightObjectDefine, as ReadDataList produces.
        /// The relation returned by AddRightObject is appended to the right-object list with itself
        /// as Tag; false comes back for RID of zero or less or when AddRightObject returns null.
        /// </summary>
        public bool WriteDataItem(SDataItem AItem)
        {
            bool lResult = false;

            if (AItem.RID > 0)
            {
                CRightObjectDefine lRightObjectDefine = (CRightObjectDefine)AItem.Tag;

                CRoleRightRelationDefine lRoleRightRelationDefine = RoleDefine.AddRightObject(lRightObjectDefine);
                if (lRoleRightRelationDefine != null)
                {
                    ListViewItem lViewItemTree = this.m_RightObjectListView.Items.Add(lRoleRightRelationDefine.RightObjectName);

                    lViewItemTree.Tag = lRoleRightRelationDefine;

                    lResult = true;
                }
            }

            return lResult;
        }

        /// <summary>
        /// Stops at the first item that fails and returns the result of the last item tried; items
        /// added before a failure stay added. Example: with three items where the second fails, the
        /// first is kept, the third is never tried, and false is returned. A null or empty list
        /// returns false.
        /// </summary>
        public bool WriteDataList(List<SDataItem> AList)
        {
            bool lResult = false;

            if (AList != null && AList.Count > 0)
            {
                foreach (SDataItem loopItem in AList)
                {
                    lResult = WriteDataItem(loopItem);

                    if (!lResult)
                    { 
                        break;
                    }
                }
            }

            return lResult;
        }

        #endregion

        #endregion

        #region Fields Defined
        private CAppDefine m_AppDefine;
        private CRoleDefine m_RoleDefine;

        private CRoleRightRelationList m_RoleRightRelationList;
        private CUserRoleRelationList m_UserRoleRelationList;

        /// <summary>
        /// Set by the two New handlers before the picker opens.
        /// </summary>
        private bool m_IsRightObject;
        /// <summary>
        /// Lazy-load guard for the right-object list; cleared by ShowDialog and by
        /// m_btnCancelByObject_Click.
        /// </summary>
        private bool m_IsLoadedRightObject;

        /// <summary>
        /// The relation list last read by LoadRightObjectList.
        /// </summary>
        private CRoleRightRelationList m_RoleRightObjectList;

        /// <summary>
        /// Created on first use by GetRightObjectDlg.
        /// </summary>
        private frmSelect RightObjectSelectDialog = null;

        #endregion

        /// <summary>
        /// Reverts the role's right-object edits, then clears the lazy flag so the list is rebuilt
        /// from the reverted role.
        /// </summary>
        private void m_btnCancelByObject_Click(object sender, EventArgs e)
        {
            RoleDefine.CancelRightObjectEdit();

            m_IsLoadedRightObject = false;
            LoadRightObjectList();
        }

        /// <summary>
        /// Needs a selected right object; its right edits are reverted and the checklist reloaded
        /// so the ticks match the reverted state.
        /// </summary>
        private void m_btnCancelByDetail_Click(object sender, EventArgs e)
        {
            CRoleRightRelationDefine lRoleRightRelationDefine = GetRightObject();
            if (lRoleRightRelationDefine == null)
            {
                return;
            }
            lRoleRightRelationDefine.CancelRightEdit();

            LoadRightList(lRoleRightRelationDefine.RightobjCode);
        }

        private void m_RightObjectListView_ItemActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removes the relation from the role by its object code, then removes the same selected
        /// item from the list so both stay in step.
        /// </summary>
        private void m_btnDeleteByObject_Click(object sender, EventArgs e)
        {
            CRoleRightRelationDefine lRoleRightRelationDefinet = GetRightObject();

            if (lRoleRightRelationDefinet != null)
            { 
                RoleDefine.DeleteRightObject(lRoleRightRelationDefinet.RightobjCode); 
                m_RightObjectListView.SelectedItems[0].Remove();
            }
        }

        private void m_RightDetailListView_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only a non-empty selection rebuilds the checklist; deselecting leaves the previous
        /// rights shown.
        /// </summary>
        private void m_RightObjectListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_RightObjectListView.SelectedItems.Count > 0)
            {
                CRoleRightRelationDefine lRoleRightRelationDefinet = GetRightObject();
                if (lRoleRightRelationDefinet != null)
                {
                    LoadRightList(lRoleRightRelationDefinet.RightobjCode);
                }
            }
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so e.NewValue is the state being applied.
        /// e.Index indexes the object's right list because LoadRightList built the items in that
        /// order: ticking item 2 of [A, B, C] adds right C to the relation, unticking it deletes C
        /// if the relation holds it. Indeterminate changes are ignored, and nothing is done while
        /// m_RightControl is updating.
        /// </summary>
        private void m_RightDetailListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!m_RightControl.IsUpdating)
            {
                CRoleRightRelationDefine lRoleRightRelation = GetRightObject();

                if (lRoleRightRelation != null)
                {

                    CRightList lRightList = GetRightDefineList(lRoleRightRelation.RightobjCode);
                    if (lRightList != null && lRightList.Count > 0)
                    {
                        CRightDefine lRightDefine = lRightList[e.Index];

                        if (lRightDefine != null)
                        {
                            CRoleRightDefine lRoleRightDefine = null;

                            if (e.NewValue == CheckState.Checked)
                            {
                                lRoleRightDefine = lRoleRightRelation.AddRight(lRightDefine.RightCode);
                            }
                            else if (e.NewValue == CheckState.Unchecked)
                            {
                                lRoleRightDefine = lRoleRightRelation.FindRoleRight(lRightDefine.RightCode);

                                if (lRoleRightDefine != null)
                                {
                                    lRoleRightRelation.DeleteRight(lRoleRightDefine.RightCode);
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
