/*
 * Maintains the departments of one organization in a single form: a department tree, a
 * general-info tab for name and remark, a posts grid with per-post employee and role pages, and
 * lists of department employees and roles. InitView loads the tree and lays out the posts grid.
 * After that, the selected tree node decides what GetDept returns, and the grid's active row
 * decides what GetDeptPost returns, so almost every loader, writer and delete reads from those two
 * places. m_MaintenanceFlag moves between read-only, new and edit under the toolbar buttons and
 * controls what the text boxes and the save do. Adding employees or roles goes through a modal
 * frmSelect that is handed this form as IExDataAccess, steered by pairs of boolean flags.
 * CUpdateControl objects mark programmatic fills so that the event handlers skip them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FlexCell;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using quaveTia.Client;

using Albelia.Common;
using Albelia.Common.Client;
using Albelia.Common.Client.View;

using quaveTia.Common;
using quaveTia.Common.Client;

namespace TalbeRex
{
    public partial class frmDeptDefine : CBaseView, IExDataAccess
    {
        /// <summary>
        /// 视图关键字
        /// </summary>
        private class CViewKey
        {
            /// <summary>
            /// Each value equals the Key given to one tab of tbDeptDefine in InitializeComponent.
            /// tbDeptDefine_SelectedTabChanged and AddDeptDefine compare tab keys against these
            /// constants, so a key changed on only one side stops matching and that tab's content
            /// no longer loads.
            /// </summary>
            public const string DeptGeneralInfoView = "tpGeneralInfo";
            public const string DeptPostView = "tpDeptPost";
            public const string DeptEmployeeView = "tpDeptEmployee";
            public const string DeptRoleView = "tpDeptRole";
        }

        /// <summary>
        /// 岗位属性页关键字
        /// </summary>
        private class CPostTabKey
        {
            /// <summary>
            /// Keys of the two tabs of tbPostProp as set in InitializeComponent.
            /// ultraTabControl1_SelectedTabChanged and WritePostEmployeeData compare against them.
            /// </summary>
            public const string tpPostEmployee = "tpPostEmployee";
            public const string tpPostRole = "tpPostRole";
        }

        /// <summary>
        /// 维护标志
        /// </summary>
        private MaintenanceFlag m_MaintenanceFlag = MaintenanceFlag.mfReadOnly;

        /// <summary>
        /// 部门控制
        /// </summary>
        private CUpdateControl m_DeptControl = new CUpdateControl();

        /// <summary>
        /// 岗位控制
        /// </summary>
        private CUpdateControl m_PostControl = new CUpdateControl();

        /// <summary>
        /// 岗位角色控制
        /// </summary>
        private CUpdateControl m_PostRoleControl = new CUpdateControl();

        /// <summary>
        /// 岗位员工控制
        /// </summary>
        private CUpdateControl m_PostEmployeeControl = new CUpdateControl();

        /// <summary>
        /// 常规信息控制
        /// </summary>
        private CUpdateControl m_GeneralInfoControl = new CUpdateControl();

        /// <summary>
        /// Takes the platform through which OrganManager is reached. The organization to edit comes
        /// later, through InitView.
        /// </summary>
        public frmDeptDefine(COrganMangerPlatform AOrganManagerPlatform)            
        {
            // Stored before InitializeComponent. OrganDefine stays null until InitView runs.
            m_OrganManagerPlatform = AOrganManagerPlatform;
            InitializeComponent();
        }

        /// <summary>
        /// 机构组织平台
        /// </summary>
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        /// <summary>
        /// 机构管理器
        /// </summary>
        protected COrganManager OrganManager
        {
            // Resolved on every access through the platform passed to the constructor.
            get { return OrganManagerPlatform.OrganManager; }
        } 

        /// <summary>
        /// 机构定义
        /// </summary>
        protected COrganDefine OrganDefine
        {
            get { return m_OrganDefine; }
        }

        private COrganMangerPlatform m_OrganManagerPlatform;
        /// <summary>
        /// Organization whose departments this view shows. It is set only by InitView, and the
        /// tree, the post combo and the selection sources all read from it.
        /// </summary>
        private COrganDefine m_OrganDefine;
        /// <summary>
        /// Set true at the end of a successful LoadDept and reset by RefreshDept before reloading.
        /// </summary>
        private bool m_IsLoadedDept = false;
        /// <summary>
        /// Post definitions of the organization, in the same order their names were added to the
        /// combo of grid column 6. m_dgvPostDefine_ComboClick maps the combo's SelectedIndex
        /// straight back into this list. It is null until InitPostDefineGridView runs with an
        /// organization.
        /// </summary>
        private CPostDefineList m_PostDefineList = null;
        /// <summary>
        /// Created on first use by GetSelectDlg and reused for every later selection.
        /// </summary>
        private frmSelect SelectDialog = null;
        /// <summary>
        /// m_IsSelectEmployee and m_IsSelectRole choose which source list ReadDataList returns.
        /// ReadDataList clears the flag it used.
        /// </summary>
        private bool m_IsSelectEmployee = false;
        private bool m_IsSelectRole = false;
        /// <summary>
        /// The four target flags choose where WriteDataItem stores a chosen item. The new buttons
        /// and menu items set one of them, and OpenSelectDialog clears all four when the dialog
        /// closes.
        /// </summary>
        private bool m_IsDeptEmployee = false;
        private bool m_IsDeptRole = false;
        private bool m_IsPostEmployee = false;
        private bool m_IsPostRole = false;

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitView(COrganDefine AOrganDefine)
        {
            // Stored first because InitPostDefineGridView and SetPostDefineGridValue read the
            // organization through the OrganDefine property.
            m_OrganDefine = AOrganDefine;            
            if (AOrganDefine != null)
            {
                LoadDept(AOrganDefine);
            }
            // Runs even for a null organization. In that case the headers and column layout are
            // set, but the name combo stays empty and m_PostDefineList stays null.
            InitPostDefineGridView();
        }

        /// <summary>
        /// 初始化基本属性显示
        /// </summary>
        private void InitGeneralInfo()
        {
            // Unlike ClearDeptGeneralInfo, this clears without beginning an update on
            // m_GeneralInfoControl, so the TextChanged handlers run. They write to the model only
            // in mfEdit mode.
            m_txtName.Text = string.Empty;
            m_txtRemark.Text = string.Empty;
        }

        /// <summary>
        /// 初始化岗位列表
        /// </summary>
        private void InitPostDefineGridView()
        {
            try
            {
                // While m_PostControl is updating, ComboClick, EnterRow and KeyUp skip their work,
                // so the layout changes below do not reload or rebind posts.
                m_PostControl.BeginUpdate();
                CAppHelper.SetGridColor(m_dgvPostDefine);
                // Row 0 is the header row, and data rows start at 1. Setting Rows to 1 leaves only
                // the header.
                m_dgvPostDefine.Rows = 1;
                // Column layout: 0 is a narrow leading column, 1 the serial number, 2 the RID
                // (hidden, read by GetDeptPost and the delete loop), 3 the organ code, 4 the
                // department code (hidden, filled only by ComboClick), 5 the post code, 6 the post
                // name picked from a combo, and 7 the remark.
                m_dgvPostDefine.Cols = 8;
                m_dgvPostDefine.Cell(0, 2).Text = CBaseOrganDefine.RID;
                m_dgvPostDefine.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
                m_dgvPostDefine.Cell(0, 3).Text = CBaseOrganDefine.OrganCode;
                m_dgvPostDefine.Cell(0, 5).Text = TPostDefine.PostCode;
                m_dgvPostDefine.Cell(0, 6).Text = CCommonOperation.LanguageConvert("名称");
                m_dgvPostDefine.Cell(0, 7).Text = CCommonOperation.LanguageConvert("备注");

                // Choosing an entry in this combo column raises m_dgvPostDefine_ComboClick, which
                // creates the department post for that row.
                m_dgvPostDefine.Column(6).CellType = CellTypeEnum.ComboBox;
                m_dgvPostDefine.Column(2).Visible = false;
                m_dgvPostDefine.Column(1).Visible = true;
                m_dgvPostDefine.Column(3).Visible = false;
                m_dgvPostDefine.Column(4).Visible = false;
                m_dgvPostDefine.Column(5).Visible = false;
                m_dgvPostDefine.Column(6).Visible = true;
                m_dgvPostDefine.Column(7).Visible = true;

                m_dgvPostDefine.Column(0).Width = 15;
                m_dgvPostDefine.Column(2).Width = 10;
                m_dgvPostDefine.Column(1).Width = 30;
                m_dgvPostDefine.Column(3).Width = 180;
                m_dgvPostDefine.Column(4).Width = 30;
                m_dgvPostDefine.Column(5).Width = 30;
                m_dgvPostDefine.Column(6).Width = 180;
                m_dgvPostDefine.Column(7).Width = 110;

                // The combo is filled from the organization's post definitions. With no
                // organization, no combo, or an empty list, it stays empty.
                if (OrganDefine != null)
                {
                    FlexCell.ComboBox LColumnCombo = m_dgvPostDefine.ComboBox(6);
                    if (LColumnCombo != null)
                    {
                        LColumnCombo.Items.Clear();
                        // The query result is kept in the field because ComboClick indexes it by
                        // the combo's SelectedIndex. For example, index 2 is the third name added
                        // in the loop below, which is m_PostDefineList[2].
                        m_PostDefineList = OrganDefine.QueryPostDefineList();
                        if ((m_PostDefineList != null) && (m_PostDefineList.Count > 0))
                        {
                            foreach (CPostDefine LPostDefine in m_PostDefineList)
                            {
                                LColumnCombo.Items.Add(LPostDefine.Name);
                            }
                        }
                    }
                }
           }
            finally
            {
                // The finally block re-enables drawing, repaints and ends the update even when a
                // step above throws, so the guard flag never stays set.
                m_dgvPostDefine.AutoRedraw = true;
                m_dgvPostDefine.Refresh();
                m_PostControl.EndUpdate();
            }
        }

        /// <summary>
        /// 获取选择器
        /// </summary>
        /// <returns></returns>
        private frmSelect GetSelectDlg()
        {
            // Lazy single instance. Later calls return the same dialog, so its state carries over
            // between openings.
            if (SelectDialog == null)
            {
                SelectDialog = new frmSelect();
            }
            return SelectDialog;
        }

        /// <summary>
        /// 获取部门
        /// </summary>
        private CDepartmentDefine GetDept()
        {
            CDepartmentDefine LDepartmentDefine = null;
            // The selected node's Tag holds the department. The root node's Tag is null, so with
            // the root or nothing selected this returns null and every caller skips its model
            // work.
            if (m_trvDept.SelectedNodes.Count > 0)
            {
                UltraTreeNode LCurrentNode = m_trvDept.SelectedNodes[0];
                if (LCurrentNode.Tag != null)
                {
                    LDepartmentDefine = (CDepartmentDefine)LCurrentNode.Tag;
                }
            }
            return LDepartmentDefine;
        }

        /// <summary>
        /// 获取部门岗位
        /// </summary>
        /// <returns></returns>
        private CDeptPostDefine GetDeptPost()
        {
            CDeptPostDefine LDeptPostDefine = null;
            // The post is found by the RID in hidden column 2 of the grid's active row, not by any
            // list selection. An empty or non-numeric cell, such as a row just added by the new
            // button, parses to 0 through TryParse.
            string LDeptPostID = m_dgvPostDefine.Cell(m_dgvPostDefine.ActiveCell.Row, 2).Text;
            long LPostID = 0;
            long.TryParse(LDeptPostID, out LPostID);
            CDepartmentDefine LDepartmentDefine = GetDept();
            if (LDepartmentDefine != null)
            {
                // The lookup runs only inside the department selected in the tree. With no
                // department selected the result is null.
                LDeptPostDefine = LDepartmentDefine.FindDeptPost(LPostID);
            }
            return LDeptPostDefine;
        }

        /// <summary>
        /// 加载部门岗位
        /// </summary>
        private void LoadDeptPostDefine()
        {
            try
            {
                // Guards the grid events while rows are rebuilt, so EnterRow does not reload post
                // employees for each row added.
                m_PostControl.BeginUpdate();
                m_dgvPostDefine.Rows = 1;
                m_dgvPostDefine.AutoRedraw = false;
                // Clears cell contents after the rows have been cut back to the header.
                CGridHelper.ClearGrid(m_dgvPostDefine);
                CDepartmentDefine LDepartmentDefine = GetDept();
                if (LDepartmentDefine != null)
                {
                    CDeptPostList LDeptPostList = LDepartmentDefine.QueryDeptPostList();
                    if (LDeptPostList != null && LDeptPostList.Count > 0)
                    {
                        // The loop index i is the grid row, and i - 1 is the list position. With 3
                        // posts, Rows grows from 1 to 4 and posts 0, 1 and 2 land in rows 1, 2 and
                        // 3. Each row is added before SetPostDefineGridValue writes into it.
                        for (int i = 1; i <= LDeptPostList.Count; i++)
                        {
                            CDeptPostDefine LDeptPostDefine = LDeptPostList[i - 1];
                            m_dgvPostDefine.Rows = m_dgvPostDefine.Rows + 1;
                            SetPostDefineGridValue(i, LDeptPostDefine);
                        }
                    }
                }
            }
            finally
            {
                // The finally block restores drawing and ends the guard even if a query throws
                // partway through.
                m_dgvPostDefine.AutoRedraw = true;
                m_dgvPostDefine.Refresh();
                m_PostControl.EndUpdate();
            }
        }

        /// <summary>
        /// 设置岗位显示
        /// </summary>
        /// <param name="Row">行号</param>
        /// <param name="ADeptPostDefine">部门岗位</param>
        private void SetPostDefineGridValue(int Row, CDeptPostDefine ADeptPostDefine)
        {
            if (ADeptPostDefine != null)
            {
                // The RID goes into hidden column 2, which is what GetDeptPost and the delete loop
                // read back to find this post again. Column 4 is not written here.
                m_dgvPostDefine.Cell(Row, 2).Text = ADeptPostDefine.RID.ToString();
                m_dgvPostDefine.Cell(Row, 1).Text = ADeptPostDefine.SN.ToString();
                m_dgvPostDefine.Cell(Row, 3).Text = ADeptPostDefine.OrganCode.ToString();
                m_dgvPostDefine.Cell(Row, 5).Text = ADeptPostDefine.PostCode.ToString();
                // The name shown in column 6 comes from the organization's post definition with
                // the same post code. When none is found, the cell keeps whatever text it had.
                CPostDefine LPostDefine = OrganDefine.FindPostDefine(ADeptPostDefine.PostCode);
                if (LPostDefine != null)
                {
                    m_dgvPostDefine.Cell(Row, 6).Text = LPostDefine.Name.ToString();
                }
                m_dgvPostDefine.Cell(Row, 7).Text = ADeptPostDefine.Remark.ToString();
            }
        }

        /// <summary>
        /// 加载部门员工定义
        /// </summary>
        private void LoadDeptEmployeeDefine()
        {
            CDepartmentDefine LDepartmentDefine = GetDept();
            // The list is cleared before the department check, so with the root or nothing
            // selected it ends up empty. Each item's Tag holds its CDeptEmployee, which
            // m_btnDeleteByDeptEmp_Click casts back.
            m_DeptEmployeeListView.Items.Clear();
            if (LDepartmentDefine != null)
            {
                CDeptEmployeeList LDeptEmployeeList = LDepartmentDefine.QueryDeptEmployeeList();
                if (LDeptEmployeeList != null && LDeptEmployeeList.Count > 0)
                {
                    ListViewItem LDeptEmployeeItem;

                    foreach(CDeptEmployee LDeptEmployee in LDeptEmployeeList)
                    {
                        LDeptEmployeeItem = m_DeptEmployeeListView.Items.Add(LDeptEmployee.EmployeeName);
                        LDeptEmployeeItem.Tag = LDeptEmployee;
                    }
                }
            }
        }

        /// <summary>
        /// 加载部门角色定义
        /// </summary>
        private void LoadDeptRoleDefine()
        {
            // Same pattern as the employee list. Tags hold CDeptRole objects for
            // m_btnDeleteByDeptRole_Click.
            m_DeptRoleListView.Items.Clear();
            CDepartmentDefine LDepartmentDefine = GetDept();
            if (LDepartmentDefine != null)
            {
                CDeptRoleList LDeptRoleList = LDepartmentDefine.QueryRoleList();
                if (LDeptRoleList != null && LDeptRoleList.Count > 0)
                {
                    ListViewItem LDeptRoleItem;
                    foreach (CDeptRole LDeptRole in LDeptRoleList)
                    {
                        LDeptRoleItem = m_DeptRoleListView.Items.Add(LDeptRole.RoleName);
                        LDeptRoleItem.Tag = LDeptRole;
                    }
                }
            }
        }

        /// <summary>
        /// 创建部门树结点
        /// </summary>
        /// <returns>树结点</returns>
        private UltraTreeNode CreateNode()
        {
            UltraTreeNode LNode = new UltraTreeNode();
            // Every department node shows the first image of SmallimageList, which
            // InitializeComponent fills with one keyed image.
            LNode.LeftImages.Add(SmallimageList.Images[0]);
            return LNode;
        }

        /// <summary>
        /// 加载部门
        /// </summary>
        private void LoadDept(COrganDefine AOrganDefine)
        {
            try
            {
                // m_DeptControl marks the rebuild and is ended in the finally block below.
                m_DeptControl.BeginUpdate();
                m_trvDept.Nodes.Clear();
                UltraTreeNode LRootNode = CreateNode();
                LRootNode.Text = GetLocalString("部门信息");
                // The null Tag marks the root as not being a department. GetDept returns null for
                // it, and a save in new mode with the root selected creates a top-level
                // department.
                LRootNode.Tag = null;
                m_trvDept.Nodes.Add(LRootNode);
                if (AOrganDefine != null)
                {
                    CDepartmentList LDeptList = AOrganDefine.QueryDepartmentList();
                    if (LDeptList != null && LDeptList.Count > 0)
                    {
                        UltraTreeNode LNode;
                        foreach (CDepartmentDefine LDept in LDeptList)
                        {
                            // Only departments with an empty ParentCode are attached directly
                            // under the root. Their descendants are added by BuildDeptTree from
                            // each parent's child list.
                            if (string.IsNullOrEmpty(LDept.ParentCode))
                            {
                                LNode = CreateNode();
                                LNode.Text = LDept.Name;
                                LNode.Tag = LDept;
                                LRootNode.Nodes.Add(LNode);
                                BuildDeptTree(LNode, LDept);
                            }
                        }
                    }
                }
                LRootNode.Expanded = true;
                m_IsLoadedDept = true;
            }
            finally
            {
                // The finally block always selects the root when any node exists and reloads the
                // post grid. Since the root has no department, the grid ends up with only its
                // header after every load or refresh.
                if (m_trvDept.Nodes.Count > 0)
                {
                    m_trvDept.Nodes[0].Selected = true;
                    LoadDeptPostDefine();
                }
                m_DeptControl.EndUpdate();
            }
        }

        /// <summary>
        /// 加载部门结构树
        /// </summary>
        /// <param name="AParentNode">父结点</param>
        /// <param name="AParentDept">父部门</param>
        private void BuildDeptTree(UltraTreeNode AParentNode, CDepartmentDefine AParentDept)
        {
            // Depth-first recursion: both arguments must pass CheckMethodParameters and the
            // department must report children. For a top department A with children B and C, where
            // B has child D, nodes are added in the order B, D, C under A.
            if (CCommonOperation.CheckMethodParameters(new object[] { AParentNode, AParentDept }) && 
                AParentDept.IsHasChild())
            {
                CDepartmentList LDeptList = AParentDept.GetChildList();
                if (LDeptList != null && LDeptList.Count > 0)
                {
                    foreach (CDepartmentDefine LDept in LDeptList)
                    {
                        UltraTreeNode LNode = CreateNode();
                        LNode.Text = LDept.Name;
                        LNode.Tag = LDept;
                        AParentNode.Nodes.Add(LNode);
                        BuildDeptTree(LNode, LDept);
                    }
                }
            }
        }

        /// <summary>
        /// 新增部门
        /// </summary>
        private void AddDeptDefine()
        {
            // Switches to the general info tab and clears the fields only when another tab is
            // showing. If the general tab is already active, the text boxes keep their content.
            if (!CCommonOperation.SameText(tbDeptDefine.SelectedTab.Key, CViewKey.DeptGeneralInfoView))
            {
                tbDeptDefine.SelectedTab = tbDeptDefine.Tabs[CViewKey.DeptGeneralInfoView];
                InitGeneralInfo();
            }
        }

        /// <summary>
        /// 刷新部门员工
        /// </summary>
        private void RefreshDeptEmployee()
        {
            // Reloads the list from the model. The cancel handler calls this after the model has
            // discarded its edits.
            LoadDeptEmployeeDefine();
        }

        /// <summary>
        /// 刷新部门角色
        /// </summary>
        private void RefreshDeptRole()
        {
            LoadDeptRoleDefine();
        }

        /// <summary>
        /// 刷新部门岗位
        /// </summary>
        private void RefreshDeptPost()
        {
            // Also used by the cancel button of the post toolbar after CancelPostEdit.
            LoadDeptPostDefine();
        }

        /// <summary>
        /// 创建岗位员工右键菜单
        /// </summary>
        /// <returns>上下文菜单</returns>
        private ContextMenuStrip CreatePostEmployeeContextMenu()
        {
            // A new menu is built on every call. ultraTabControl1_SelectedTabChanged attaches a
            // fresh one each time the employee page is selected. Its items lead to
            // m_btnNewEmployee_Click and m_btnDeleteEmployee_Click, which act on the post at the
            // grid's active row.
            ContextMenuStrip LMenu = null;
            LMenu = new ContextMenuStrip();
            ToolStripItem LMenuItem = null;

            LMenuItem = LMenu.Items.Add("新增员工");            
            LMenuItem.Click += new EventHandler(m_btnNewEmployee_Click);
            LMenu.Items.Add(LMenuItem);

            LMenuItem = LMenu.Items.Add("删除员工");
            LMenuItem.Click += new EventHandler(m_btnDeleteEmployee_Click);
            LMenu.Items.Add(LMenuItem);
            
            return LMenu;
        }

        /// <summary>
        /// 创建岗位角色右键菜单
        /// </summary>
        /// <returns>上下文菜单</returns>
        private ContextMenuStrip CreatePostRoleContextMenu()
        {
            // Built like the employee menu, with items leading to m_btnNewRole_Click and
            // m_btnDeleteRole_Click.
            ContextMenuStrip LMenu = null;
            LMenu = new ContextMenuStrip();
            ToolStripItem LMenuItem = null;

            LMenuItem = LMenu.Items.Add("新增角色");
            LMenuItem.Click += new EventHandler(m_btnNewRole_Click);
            LMenu.Items.Add(LMenuItem);

            LMenuItem = LMenu.Items.Add("删除角色");
            LMenuItem.Click += new EventHandler(m_btnDeleteRole_Click);
            LMenu.Items.Add(LMenuItem);
            
            return LMenu;
        }

        /// <summary>
        /// 删除部门角色角色
        /// </summary>
        /// <param name="ADeptRole">部门角色</param>
        /// <returns>是否成功</returns>
        private bool DeleteDeptRole(CDeptRole ADeptRole)
        {
            bool LResult = false;
            // Prompts only when a role is given. The result is true only after a Yes answer and a
            // successful delete in the model; a failed delete is reported here.
            if((ADeptRole != null) && 
                (MessageBox.Show(GetLocalString("是否删除角色?"), GetLocalString("系统提示"),                                 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes))
            {
                CDepartmentDefine LDepartmentDefine = GetDept();
                if (LDepartmentDefine != null)
                {
                    LResult = LDepartmentDefine.DeleteRole(ADeptRole);
                    if (!LResult)
                    {
                        ShowSystemMessage("删除失败！");
                    }
                }
            }
            return LResult;
        }

        /// <summary>
        /// 删除岗位角色
        /// </summary>
        /// <param name="APostRole">岗位角色</param>
        /// <returns>是否成功</returns>
        private bool DeletePostRole(CPostRole APostRole)
        {
            // Same prompt and result rule as DeleteDeptRole, but the role is removed from the post
            // at the grid's active row through GetDeptPost. If no post is found there, the result
            // stays false even after a Yes answer.
            bool LResult = false;
            if ((APostRole != null) && 
                    (MessageBox.Show(GetLocalString("是否删除角色?"), GetLocalString("系统提示"),                     
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes))
            {
                CDeptPostDefine LDeptPostDefine = GetDeptPost();
                if (LDeptPostDefine != null)
                {
                    LResult = LDeptPostDefine.DeleteRole(APostRole);
                    if (!LResult)
                    {
                        ShowSystemMessage("删除失败！");
                    }
                }
            }
            return LResult;
        }

        /// <summary>
        /// 删除岗位员工
        /// </summary>
        /// <param name="ADeptEmployee">部门员工</param>
        /// <returns>是否成功</returns>
        private bool DeletePostEmployee(CDeptEmployee ADeptEmployee)
        {
            // Removes the employee from the post at the grid's active row, not from the
            // department. A missing post leaves the result false, and no failure message is shown.
            bool LResult = false;
            if ((ADeptEmployee != null) && 
                (MessageBox.Show(GetLocalString("是否删除员工?"), GetLocalString("系统提示"),                 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes))
            {
                CDeptPostDefine LDeptPostDefine = GetDeptPost();
                if (LDeptPostDefine != null)
                {
                    LResult = LDeptPostDefine.DeleteEmployee(ADeptEmployee);
                    if (!LResult)
                    {
                        ShowSystemMessage("删除失败！");
                    }
                }
            }
            return LResult;
        }
        /// <summary>
        /// 删除部门员工
        /// </summary>
        /// <param name="ADeptEmployee">部门员工</param>
        /// <returns>是否成功</returns>
        private bool DeleteDeptEmployee(CDeptEmployee ADeptEmployee)
        {
            // Works on the department selected in the tree. The result is true only after a Yes
            // answer and a successful delete in the model.
            bool LResult = false;
            if ((ADeptEmployee != null) && 
                (MessageBox.Show(GetLocalString("是否删除员工?"), GetLocalString("系统提示"),                 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes))
            {
                CDepartmentDefine LDepartmentDefine = GetDept();
                if (LDepartmentDefine != null)
                {
                    LResult = LDepartmentDefine.DeleteEmployee(ADeptEmployee);
                    if (!LResult)
                    {
                        ShowSystemMessage("删除失败！");
                    }
                }
            }
            return LResult;
        }

        /// <summary>
        /// 清除部门基本定义
        /// </summary>
        private void ClearDeptGeneralInfo()
        {
            try
            {
                // Beginning the update makes the TextChanged handlers ignore the clearing, so
                // emptying the boxes never writes an empty name or remark into the model.
                m_GeneralInfoControl.BeginUpdate();
                m_txtName.Text = string.Empty;
                m_txtRemark.Text = string.Empty;
            }
            finally
            {
                m_GeneralInfoControl.EndUpdate();
            }
        }

        /// <summary>
        /// 显示部门基本定义
        /// </summary>
        private void SetDeptGeneralInfo()
        {
            try
            {
                m_GeneralInfoControl.BeginUpdate();
                // Called while m_GeneralInfoControl is already updating, so its own Begin/End pair
                // runs nested inside this one.
                ClearDeptGeneralInfo();
                // In new mode the fields stay blank. Selecting another node while creating a
                // department therefore keeps the entry empty, and that node becomes the parent
                // when the department is saved.
                if (m_MaintenanceFlag != MaintenanceFlag.mfNew)
                {
                    CDepartmentDefine LDepartmentDefinet = GetDept();
                    if (LDepartmentDefinet != null)
                    {
                        // The lock state changes only when a department is selected. For the root
                        // node the fields are cleared and their read-only state stays as it was.
                        SetGeneralInfoStatus(m_MaintenanceFlag);
                        m_txtName.Text = LDepartmentDefinet.Name;
                        m_txtRemark.Text = LDepartmentDefinet.Remark;
                    }
                }
            }
            finally
            {
                m_GeneralInfoControl.EndUpdate();
            }
        }             

        #region 按钮单击
        private void m_btnNewRole_Click(object sender, EventArgs e)
        {
            // m_IsSelectRole makes ReadDataList offer the organization's roles, and m_IsPostRole
            // makes WriteDataItem add the chosen role to the post at the grid's active row.
            m_IsSelectRole = true;
            m_IsPostRole = true;
            OpenSelectDialog();
        }

        private void m_btnDeleteRole_Click(object sender, EventArgs e)
        {
            // Only the first selected item is handled. The list item is removed only after
            // DeletePostRole returns true, so a No answer or a failed delete leaves it in place.
            if (m_PostRoleListView.SelectedItems.Count > 0)
            {
                ListViewItem LPostRoleItem = m_PostRoleListView.SelectedItems[0];
                CPostRole LPostRole = (CPostRole)LPostRoleItem.Tag;
                if (DeletePostRole(LPostRole))
                {
                    m_PostRoleListView.Items.Remove(LPostRoleItem);
                }
            }
      }

        private void m_btnNewEmployee_Click(object sender, EventArgs e)
        {
            // m_IsSelectEmployee makes ReadDataList offer the organization's employees, and
            // m_IsPostEmployee sends the chosen employee to WritePostEmployeeData.
            m_IsSelectEmployee = true;
            m_IsPostEmployee = true;
            OpenSelectDialog();
        }

        private void m_btnDeleteEmployee_Click(object sender, EventArgs e)
        {
            // Only the first selected item is handled, and it stays in the list unless the model
            // delete succeeds.
            if (m_PostEmployeeListView.SelectedItems.Count > 0)
            {
                ListViewItem LPostEmployeeItem = m_PostEmployeeListView.SelectedItems[0];
                CDeptEmployee LDeptEmployee = (CDeptEmployee)LPostEmployeeItem.Tag;
                if (DeletePostEmployee(LDeptEmployee))
                {
                    m_PostEmployeeListView.Items.Remove(LPostEmployeeItem);
                }
            }
        } 
        #endregion

        /// <summary>
        /// 设置基本信息的状态
        /// </summary>
        private void SetGeneralInfoStatus(MaintenanceFlag AEditFlag)
        {
            // Any flag other than mfReadOnly, including mfNew, mfEdit and mfDelete, unlocks both
            // text boxes.
            if (AEditFlag == MaintenanceFlag.mfReadOnly)
            {
                m_txtName.ReadOnly = true;
                m_txtRemark.ReadOnly = true;
            }
            else
            {
                m_txtName.ReadOnly = false;
                m_txtRemark.ReadOnly = false;
            }
        }
        
        private void m_btnNewByDeptDefine_Click(object sender, EventArgs e)
        {
            // Clears and unlocks the fields. The TextChanged handlers write only in mfEdit mode,
            // so typed values reach the new department only when the save button copies them.
            m_MaintenanceFlag = MaintenanceFlag.mfNew;
            ClearDeptGeneralInfo();
            SetGeneralInfoStatus(m_MaintenanceFlag);            
        }

        /// <summary>
        /// 加载岗位角色
        /// </summary>
        private void LoadPostRole()
        {
            try
            {
                // The guard is held while the role list is cleared and refilled for the post at
                // the grid's active row. With no post found there, the list stays empty.
                m_PostRoleControl.BeginUpdate();
                m_PostRoleListView.Items.Clear();
                CDeptPostDefine LDeptPostDefine = GetDeptPost();
                if (LDeptPostDefine != null)
                {
                    CRolePostList LRolePostList = LDeptPostDefine.QueryRoleList();
                    if (LRolePostList != null && LRolePostList.Count > 0)
                    {
                        ListViewItem LPostRoleItem;
                        foreach (CPostRole LPostRole in LRolePostList)
                        {
                            LPostRoleItem = m_PostRoleListView.Items.Add(LPostRole.RoleName);
                            LPostRoleItem.Tag = LPostRole;
                        }
                    }
                }
            }
            finally
            {
                m_PostRoleControl.EndUpdate();
            }
        }

        /// <summary>
        /// 加载岗位员工
        /// </summary>
        private void LoadPostEmployee()
        {
            try
            {
                // Fills the list for the post at the grid's active row. Each item's Tag keeps its
                // CDeptEmployee for m_btnDeleteEmployee_Click.
                m_PostEmployeeControl.BeginUpdate();
                m_PostEmployeeListView.Items.Clear();            
                CDeptPostDefine LDeptPostDefine = GetDeptPost();
                if (LDeptPostDefine != null)
                {
                    CDeptEmployeeList LDeptEmployeeList = LDeptPostDefine.QueryDeptEmployee();
                    if (LDeptEmployeeList != null && LDeptEmployeeList.Count > 0)
                    {
                        ListViewItem LPostEmployeeItem;

                        foreach (CDeptEmployee LDeptEmployee in LDeptEmployeeList)
                        {
                            LPostEmployeeItem = m_PostEmployeeListView.Items.Add(LDeptEmployee.EmployeeName);
                            LPostEmployeeItem.Tag = LDeptEmployee;
                        }
                    }
                }
            }
            finally
            {
                m_PostEmployeeControl.EndUpdate();
            }
        }        

        /// <summary>
        /// 刷新部门树结点名称
        /// </summary>
        private void RefreshDeptNode()
        {
            // Copies the model name onto the selected node. m_txtName_TextChanged calls this so
            // that the tree label follows the typed name while editing.
            if (m_trvDept.SelectedNodes.Count > 0)
            {
                UltraTreeNode LCurrentNode = m_trvDept.SelectedNodes[0];
                CDepartmentDefine LDeptDefine = GetDept();
                if (LDeptDefine != null)
                {
                    LCurrentNode.Text = LDeptDefine.Name;
                }
            }
        }

        /// <summary>
        /// 保存部门
        /// </summary>
        private void m_btnSaveByDeptDefine_Click(object sender, EventArgs e)
        {
            CDepartmentDefine LDepartmentDefine = null;
            try
            {
                // Read-only mode saves nothing. The finally block still runs on this return.
                if (m_MaintenanceFlag == MaintenanceFlag.mfReadOnly)
                {
                    return;
                }
                // With an empty tree, only new mode creates anything, and it creates a department
                // with an empty parent code. LoadDept always adds a root node, so this branch is
                // reached only when the tree was never loaded.
                if (m_trvDept.Nodes.Count == 0)
                {
                    switch (m_MaintenanceFlag)
                    {
                        case MaintenanceFlag.mfNew:                            
                            LDepartmentDefine = m_OrganDefine.CreateDepartment(string.Empty);
                            break;
                        case MaintenanceFlag.mfEdit:
                        case MaintenanceFlag.mfReadOnly:
                        default:
                            break;
                    }                    
                }
                else if (m_trvDept.SelectedNodes.Count > 0)                
                {
                    UltraTreeNode LCurrentNode = m_trvDept.SelectedNodes[0];
                    if (LCurrentNode.Tag != null)
                    {
                        CDepartmentDefine LParentDepartmentDefine = (CDepartmentDefine)LCurrentNode.Tag;
                        switch (m_MaintenanceFlag)
                        {
                            // In new mode the selected department becomes the parent: its
                            // DepartmentCode is passed to CreateDepartment.
                            case MaintenanceFlag.mfNew:
                                LDepartmentDefine = m_OrganDefine.CreateDepartment(LParentDepartmentDefine.DepartmentCode);
                                break;
                            // Every other flag, mfDelete included, takes the selected department
                            // itself, and the text box values are written into it below.
                            case MaintenanceFlag.mfEdit:
                            default:
                                LDepartmentDefine = LParentDepartmentDefine;
                                break;
                        }
                    }
                    else
                    {
                        // The root node carries no department in its Tag. In new mode a department is
                        // created with an empty parent code, which makes it top level like those
                        // LoadDept places directly under the root.
                        if (m_MaintenanceFlag == MaintenanceFlag.mfNew)
                        {
                            LDepartmentDefine = OrganDefine.CreateDepartment(string.Empty);
                        }
                    }
                }
                // When nothing was created or picked, for example edit mode with the root
                // selected, the method goes straight to the finally block.
                if (LDepartmentDefine != null)
                {
                    if (m_MaintenanceFlag != MaintenanceFlag.mfReadOnly)
                    {
                        // Trimmed text is copied into the department. In edit mode the TextChanged
                        // handlers have already written the same values.
                        LDepartmentDefine.Name = m_txtName.Text.Trim();
                        LDepartmentDefine.Remark = m_txtRemark.Text.Trim();
                    }
                    if (m_OrganDefine != null)
                    {
                        // SaveDepartment runs on the organization. On false a message is shown and
                        // the tree is left unchanged.
                        if (m_OrganDefine.SaveDepartment())
                        {
                            if (m_MaintenanceFlag == MaintenanceFlag.mfNew)
                            {
                                // The new node is built like CreateNode's nodes. It is added under
                                // the selected node, which is the parent whose code was used
                                // above, or at top level when nothing is selected.
                                UltraTreeNode LNewNode = new UltraTreeNode();
                                LNewNode.Text = LDepartmentDefine.Name;                                
                                LNewNode.Tag = LDepartmentDefine;
                                LNewNode.LeftImages.Add(SmallimageList.Images[0]);
                                UltraTreeNode LParentCreateNode = null;
                                if (m_trvDept.SelectedNodes.Count > 0)
                                {
                                    LParentCreateNode = m_trvDept.SelectedNodes[0];
                                }
                                if (LParentCreateNode != null)
                                {
                                    LParentCreateNode.Nodes.Add(LNewNode);
                                }
                                else
                                {
                                    m_trvDept.Nodes.Add(LNewNode);
                                }
                            }
                            else if (m_MaintenanceFlag == MaintenanceFlag.mfEdit &&
                                m_trvDept.SelectedNodes.Count > 0)
                            {
                                // In edit mode the existing node only takes the saved name.
                                UltraTreeNode LEditNode = m_trvDept.SelectedNodes[0];
                                LEditNode.Text = LDepartmentDefine.Name;
                            }
                            m_MaintenanceFlag = MaintenanceFlag.mfReadOnly;
                        }
                        else
                        {
                            ShowSystemMessage("保存部门失败！");
                        }
                    }
                }
            }
            finally
            {
                // Whatever path was taken, whether early return, failed save, success or
                // exception, the form returns to read-only. Each further save needs New or Edit
                // pressed again.
                m_MaintenanceFlag = MaintenanceFlag.mfReadOnly;
            }
        }

        private void m_btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshDept();
        }

        /// <summary>
        /// 刷新部门
        /// </summary>
        private void RefreshDept()
        {
            // Reloads the organization's data, then rebuilds the tree. LoadDept reselects the
            // root, which leaves the post grid with only its header.
            m_IsLoadedDept = false;
            m_OrganDefine.Refresh();
            LoadDept(m_OrganDefine);
        }

        private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {

        }

        private void m_btnNewByDeptPost_Click(object sender, EventArgs e)
        {
            // Appends a blank row. It has no RID in column 2 until a post name is picked in column
            // 6 and ComboClick binds the row.
            m_dgvPostDefine.Rows = m_dgvPostDefine.Rows + 1;
        }

        private void m_dgvPostDefine_CellChange(object Sender, Grid.CellChangeEventArgs e)
        {

        }

        private void m_dgvPostDefine_ComboClick(object Sender, Grid.ComboClickEventArgs e)
        {
            // Skipped during programmatic grid changes, so filling rows never creates department
            // posts.
            if (!m_PostControl.IsUpdating)
            {
                int LRow = m_dgvPostDefine.ActiveCell.Row;
                int LCol = m_dgvPostDefine.ActiveCell.Col;
                // Only the post name column creates posts. Combo clicks in other columns are
                // ignored.
                if (LCol == 6)
                {
                    FlexCell.ComboBox LColumnCombo = m_dgvPostDefine.ComboBox(LCol);
                    if (LColumnCombo != null)
                    {
                        // The combo's SelectedIndex is used directly as a list index. This relies
                        // on InitPostDefineGridView having added the names in the order of
                        // m_PostDefineList.
                        CPostDefine LPostDefine = m_PostDefineList[LColumnCombo.SelectedIndex];
                        CDepartmentDefine LDepartmentDefine = GetDept();
                        if (base.CheckMethodParameters(LPostDefine, LDepartmentDefine))
                        {
                            // The old post is read from the row's RID before the cells below are
                            // overwritten. Reading it afterwards would return the new post, which
                            // would then be deleted.
                            CDeptPostDefine LOldDeptPost = GetDeptPost();
                            CDeptPostDefine LDeptPostDefine = 
                                LDepartmentDefine.CreateDeptPost(LPostDefine);
                            if (LDeptPostDefine != null)
                            {
                                // The new post is created first, and the post previously bound to
                                // the row is deleted only when creation returned a post, so a
                                // failed create keeps the old binding.
                                if (LOldDeptPost != null)
                                {
                                    LDepartmentDefine.DeleteDeptPost(LOldDeptPost);
                                }
                                // The row is rebound to the new post. Column 6 keeps the name
                                // chosen in the combo, and the remark cell is not touched.
                                m_dgvPostDefine.Cell(LRow, 2).Text = LDeptPostDefine.RID.ToString();
                                m_dgvPostDefine.Cell(LRow, 1).Text = LDeptPostDefine.SN.ToString();                           
                                m_dgvPostDefine.Cell(LRow, 3).Text = LDeptPostDefine.OrganCode.ToString();
                                m_dgvPostDefine.Cell(LRow, 4).Text = LDeptPostDefine.DepartmentCode.ToString();
                                m_dgvPostDefine.Cell(LRow, 5).Text = LDeptPostDefine.PostCode.ToString();
                            }
                        }
                    }
                }
            }
        }

        private void m_btnDeleteByDeptPost_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("是否删除部门岗位定义?", GetLocalString("系统提示"),                 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    m_PostControl.BeginUpdate();
                    m_dgvPostDefine.AutoRedraw = false;
                    CDeptPostDefine LDeptPostDefine = null;
                    // The RID is read from the grid, so the model entries must be
                    // removed before Selection.DeleteByRow takes the rows away.
                    for (int i = m_dgvPostDefine.Selection.FirstRow; i <= m_dgvPostDefine.Selection.LastRow; ++i)
                    {
                        long LPostID = 0;
                        long.TryParse(m_dgvPostDefine.Cell(i, 2).Text, out LPostID);
                        CDepartmentDefine LDepartmentDefine = GetDept();
                        // The department is taken from the tree for each row. Rows whose RID finds
                        // no post, such as unbound blank rows, are simply removed from the grid by
                        // DeleteByRow.
                        LDeptPostDefine = (LDepartmentDefine != null) ? LDepartmentDefine.FindDeptPost(LPostID) : null;
                        if (LDepartmentDefine != null && LDeptPostDefine != null)
                        {
                            LDepartmentDefine.DeleteDeptPost(LDeptPostDefine);
                        }
                    }
                    m_dgvPostDefine.Selection.DeleteByRow();
                }
                finally
                {
                    m_dgvPostDefine.AutoRedraw = true;
                    m_dgvPostDefine.Refresh();
                    m_PostControl.EndUpdate();
                }
            }
        }

        private void m_btnRefreshByDeptPost_Click(object sender, EventArgs e)
        {
            RefreshDeptPost();
        }

        private void m_btnCancelByDeptPost_Click(object sender, EventArgs e)
        {
            // Discards pending post changes in the model, then reloads the grid from the model.
            // With the root or nothing selected, nothing happens.
            CDepartmentDefine LDepartmentDefine = GetDept();
            if (LDepartmentDefine != null)
            {
                LDepartmentDefine.CancelPostEdit();
                RefreshDeptPost();
            }
        }       

        private void m_btnDeleteByDeptDefine_Click(object sender, EventArgs e)
        {
            // Only stores mfDelete. m_btnSaveByDeptDefine_Click treats this flag like edit,
            // writing the text boxes into the selected department and saving.
            m_MaintenanceFlag = MaintenanceFlag.mfDelete;
        }

        #region 部门树
        private void m_trvDept_AfterSelect(object sender, SelectEventArgs e)
        {
            // Only the general info fields follow the tree selection here. The post grid and the
            // employee and role lists reload on tab changes or their refresh buttons.
            if (m_trvDept.SelectedNodes.Count > 0)
            {
                SetDeptGeneralInfo();
            }
        }
        #endregion

        #region 视图选择事件
        private void tbDeptDefine_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            if (CCommonOperation.SameText(e.Tab.Key, CViewKey.DeptGeneralInfoView))
            {
                // Moving to the general info tab returns the post property tabs to the employee
                // page, the same page ClickPost shows.
                tbPostProp.SelectedTab = tbPostProp.Tabs[0];
            }
            else if (CCommonOperation.SameText(e.Tab.Key, CViewKey.DeptPostView))
            {
                // Each tab change reloads its content from the currently selected department, so
                // switching tabs also picks up a new tree selection.
                LoadDeptPostDefine();
            }
            else if (CCommonOperation.SameText(e.Tab.Key, CViewKey.DeptEmployeeView))
            {
                LoadDeptEmployeeDefine();
            }
            else if (CCommonOperation.SameText(e.Tab.Key, CViewKey.DeptRoleView))
            {
                LoadDeptRoleDefine();
            }
        }     

        private void ultraTabControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            if (CCommonOperation.SameText(e.Tab.Key, CPostTabKey.tpPostEmployee))
            {
                // A new context menu is built and attached every time this page is selected. The
                // list is then loaded for the post at the grid's active row.
                m_PostEmployeeListView.ContextMenuStrip = CreatePostEmployeeContextMenu();                
                LoadPostEmployee();
            }
            else if (CCommonOperation.SameText(e.Tab.Key, CPostTabKey.tpPostRole))
            {
                m_PostRoleListView.ContextMenuStrip = CreatePostRoleContextMenu();
                LoadPostRole();
            }
        } 
        #endregion

        private void OpenSelectDialog()
        {
            // Opened modally with this form passed as IExDataAccess, so the dialog can reach
            // ReadDataList and WriteDataItem while the flags set by the calling button are in
            // force.
            frmSelect LDlg = GetSelectDlg();
            if (LDlg != null)
            {
                LDlg.ShowDialog((IExDataAccess)this);
            }
            // The target flags are cleared after the dialog closes, so a later dialog writes only
            // where its own button pointed. The selection flags are cleared by ReadDataList
            // instead.
            m_IsDeptEmployee = false;
            m_IsDeptRole = false;
            m_IsPostEmployee = false;
            m_IsPostRole = false;
        }

        #region 获取数据源
        /// <summary>
        ///  获取数据源
        /// </summary>
        /// <returns>数据源</returns>
        private List<SDataItem> GetSourceDataItemListByEmployee()
        {
            // Builds one item per organization employee with its RID, name, and the
            // CEmployeeDefine in Tag, which WriteDeptEmployeeData and WritePostEmployeeData cast
            // back. It returns an empty list, not null, when there is no organization or no
            // employees.
            List<SDataItem> LSource = new List<SDataItem>();
            CEmployeeList LEmployeeList = null;
            if (OrganDefine != null)
            {
                LEmployeeList = OrganDefine.QueryEmployeeList();
                if (LEmployeeList != null && LEmployeeList.Count > 0)
                {
                    SDataItem LDataItem;
                    foreach (CEmployeeDefine LEmployeeDefine in LEmployeeList)
                    {
                        LDataItem = new SDataItem();
                        LDataItem.RID = LEmployeeDefine.RID;
                        LDataItem.DisplayName = LEmployeeDefine.Name;
                        LDataItem.Tag = LEmployeeDefine;
                        LSource.Add(LDataItem);
                    }
                }
            }
            return LSource;
        }

        private List<SDataItem> GetSourceDataItemListByRole()
        {
            // Builds one item per organization role, with the COrganRole in Tag for
            // WriteDeptRoleData and WritePostRoleData. It returns an empty list when nothing is
            // found.
            List<SDataItem> LSource = new List<SDataItem>();
            COrganRoleList LOrganRoleList = null;
            if (OrganDefine != null)
            {
                LOrganRoleList = OrganDefine.QueryRoleList();
                if (LOrganRoleList != null && LOrganRoleList.Count > 0)
                {
                    SDataItem LDataItem;
                    foreach (COrganRole LOrganRole in LOrganRoleList)
                    {
                        LDataItem = new SDataItem();
                        LDataItem.RID = LOrganRole.RID;
                        LDataItem.DisplayName = LOrganRole.RoleName;
                        LDataItem.Tag = LOrganRole;
                        LSource.Add(LDataItem);
                    }
                }
            }
            return LSource;
        } 
        #endregion

        #region 写入数据
        /// <summary>
        /// 写入部门员工数据
        /// </summary>
        /// <param name="AItem">数据项</param>
        /// <returns>是否成功</returns>
        private bool WriteDeptEmployeeData(SDataItem AItem)
        {
            bool LResult = false;
            // Items with an RID of zero or below are ignored. A list item is appended only when
            // the department returned a CDeptEmployee, so the list matches what the model
            // accepted.
            if (AItem.RID > 0)
            {
                CDepartmentDefine LDepartmentDefine = GetDept();
                if (LDepartmentDefine != null)
                {
                    CEmployeeDefine LEmployeeDefine = (CEmployeeDefine)AItem.Tag;
                    CDeptEmployee LDeptEmployee = LDepartmentDefine.AddEmployee(LEmployeeDefine);
                    if (LDeptEmployee != null)
                    {
                        ListViewItem LItem = m_DeptEmployeeListView.Items.Add(LDeptEmployee.EmployeeName);
                        LItem.Tag = LDeptEmployee;
                        LResult = true;
                    }
                }
            }
            return LResult;
        }

        /// <summary>
        /// 写入部门角色数据
        /// </summary>
        /// <param name="AItem">数据项</param>
        /// <returns>是否成功</returns>
        private bool WriteDeptRoleData(SDataItem AItem)
        {
            bool LResult = false;
            if (AItem.RID > 0)
            {
                CDepartmentDefine LDepartmentDefine = GetDept();
                if (LDepartmentDefine != null)
                {
                    COrganRole LOrganRole = (COrganRole)AItem.Tag;
                    // The role is added to the selected department by the organization role's
                    // RoleCode, and the returned CDeptRole is shown under its RoleName.
                    CDeptRole LDeptRole = LDepartmentDefine.AddRole(LOrganRole.RoleCode);
                    if (LDeptRole != null)
                    {

                        ListViewItem LItem = m_DeptRoleListView.Items.Add(LDeptRole.RoleName);
                        LItem.Tag = LDeptRole;
                        LResult = true;
                    }
                }
            }
            return LResult;
        }

        /// <summary>
        /// 写入岗位员工数据
        /// </summary>
        /// <param name="AItem">数据项</param>
        /// <returns>是否成功</returns>
        private bool WritePostEmployeeData(SDataItem AItem)
        {
            bool LResult = false;
            // Besides a positive RID, this also requires the post property tabs to be on the
            // employee page, so that the added item lands in the list that is currently visible.
            if (CCommonOperation.SameText(tbPostProp.SelectedTab.Key, CPostTabKey.tpPostEmployee) && AItem.RID > 0)
            {
                CDeptPostDefine LDeptPostDefine = GetDeptPost();
                if (LDeptPostDefine != null)
                {
                    CEmployeeDefine LEmployeeDefine = (CEmployeeDefine)AItem.Tag;
                    CDeptEmployee LDeptEmployee = LDeptPostDefine.AddEmployee(LEmployeeDefine);
                    if (LDeptEmployee != null)
                    {
                        ListViewItem LItem = m_PostEmployeeListView.Items.Add(LDeptEmployee.EmployeeName);
                        LItem.Tag = LDeptEmployee;
                        LResult = true;
                    }
                }
            }
            return LResult;
        }

        /// <summary>
        /// 写入岗位角色数据
        /// </summary>
        /// <param name="AItem">数据项</param>
        /// <returns>是否成功</returns>
        private bool WritePostRoleData(SDataItem AItem)
        {
            bool LResult = false;
            // The role goes to the post at the grid's active row. Nothing is added when no post is
            // found there.
            if (AItem.RID > 0)
            {
                CDeptPostDefine LDeptPostDefine = GetDeptPost();
                if (LDeptPostDefine != null)
                {
                    COrganRole LOrganRole = (COrganRole)AItem.Tag;
                    CPostRole LPostRole = LDeptPostDefine.AddRole(LOrganRole.RoleCode);
                    if (LPostRole != null)
                    {

                        ListViewItem LItem = m_PostRoleListView.Items.Add(LPostRole.RoleName);
                        LItem.Tag = LPostRole;
                        LResult = true;
                    }
                }
            }
            return LResult;
        }
        #endregion

        #region IExDataAccess 成员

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

        public List<SDataItem> ReadDataList()
        {
            List<SDataItem> LResult = null;
            // The employee flag is checked before the role flag. The flag used is cleared, so a
            // second call without a new button press returns null.
            if (m_IsSelectEmployee)
            {
                m_IsSelectEmployee = false;
                LResult = GetSourceDataItemListByEmployee();
            }
            else if (m_IsSelectRole)
            {
                m_IsSelectRole = false;
                LResult = GetSourceDataItemListByRole();
            }
 
            return LResult;
        }

        public bool WriteDataItem(SDataItem AItem)
        {
            bool LResult = false;
            // Only the first set target flag is served, in the order department employee,
            // department role, post employee, post role. With none set, nothing is written.
            if (m_IsDeptEmployee)
            {
                WriteDeptEmployeeData(AItem);
            }
            else if (m_IsDeptRole)
            {
                WriteDeptRoleData(AItem);
            }
            else if (m_IsPostEmployee)
            {
                WritePostEmployeeData(AItem);
            }
            else if (m_IsPostRole)
            {
                WritePostRoleData(AItem);
            }
            return LResult;
        }

        public bool WriteDataList(List<SDataItem> AList)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        private void ClickPost()
        {
            if (!m_PostControl.IsUpdating)
            {
                // Sends the post property tabs back to the employee page when the user moves
                // within the grid. The per-post lists are loaded in
                // ultraTabControl1_SelectedTabChanged, or here when the employee page is already shown.
                if (tbPostProp.SelectedTab == tbPostProp.Tabs[0])
                {
                    LoadPostEmployee();
                }
                else
                {
                    tbPostProp.SelectedTab = tbPostProp.Tabs[0];
                }
            }
        }

        private void m_dgvPostDefine_EnterRow(object Sender, Grid.EnterRowEventArgs e)
        {

            // Same guard as in ClickPost, so row changes caused by LoadDeptPostDefine and the
            // other grid updates do not reload the post lists.
            if (!m_PostControl.IsUpdating)
            {
                ClickPost();
            }
        }

        private void m_dgvPostDefine_KeyUp(object Sender, KeyEventArgs e)
        {
            // Keyboard moves in the grid reload the post pages just as row entry does.
            if (!m_PostControl.IsUpdating)
            {
                ClickPost();
            }
        }

        private void m_btnNewByDeptEmp_Click(object sender, EventArgs e)
        {
            // The employee source list is paired with the department target, so the chosen
            // employees go to the department selected in the tree.
            m_IsSelectEmployee = true;
            m_IsDeptEmployee = true;
            OpenSelectDialog();
        }

        private void m_btnNewByDeptRole_Click(object sender, EventArgs e)
        {
            // The role source list is paired with the department target, handled by
            // WriteDeptRoleData.
            m_IsSelectRole = true;
            m_IsDeptRole = true;
            OpenSelectDialog();
        }

        private void m_btnDeleteByDeptEmp_Click(object sender, EventArgs e)
        {
            // Only the first selected item is handled. It is removed from the list only after
            // DeleteDeptEmployee reports success.
            if (m_DeptEmployeeListView.SelectedItems.Count > 0)
            {
                ListViewItem LDeptEmpItem = m_DeptEmployeeListView.SelectedItems[0];
                CDeptEmployee LDeptEmployee = (CDeptEmployee)LDeptEmpItem.Tag;
                if (DeleteDeptEmployee(LDeptEmployee))
                {
                    m_DeptEmployeeListView.Items.Remove(LDeptEmpItem);
                }
            }
        }

        private void m_btnDeleteByDeptRole_Click(object sender, EventArgs e)
        {
            // Only the first selected item is handled. A No answer or a failed delete keeps it in
            // the list.
            if (m_DeptRoleListView.SelectedItems.Count > 0)
            {
                ListViewItem LDeptRoleItem = m_DeptRoleListView.SelectedItems[0];
                CDeptRole LDeptRole = (CDeptRole)LDeptRoleItem.Tag;
                if (DeleteDeptRole(LDeptRole))
                {
                    m_DeptRoleListView.Items.Remove(LDeptRoleItem);
                }
            }
        }

        private void m_btnRefreshByDeptEmp_Click(object sender, EventArgs e)
        {
            RefreshDeptEmployee();
        }

        private void m_btnRefreshByDeptRole_Click(object sender, EventArgs e)
        {
            RefreshDeptRole();
        }

        private void m_btnCancelByDeptRole_Click(object sender, EventArgs e)
        {
            CDepartmentDefine LDepartmentDefine = GetDept();
            if (LDepartmentDefine != null)
            {
                // Discards pending role changes of the selected department, then rebuilds the list
                // from the model.
                LDepartmentDefine.CancelRoleEdit();
                RefreshDeptRole();
            }
        }

        private void m_btnCancelByDeptEmp_Click(object sender, EventArgs e)
        {
            CDepartmentDefine LDepartmentDefine = GetDept();
            if (LDepartmentDefine != null)
            {
                // Discards pending employee changes of the selected department, then rebuilds the
                // list from the model.
                LDepartmentDefine.CancelEmployeeEdit();
                RefreshDeptEmployee();
            }
        }

        private void m_txtName_TextChanged(object sender, EventArgs e)
        {
            // Acts only in edit mode and outside programmatic fills. Each keystroke writes the
            // trimmed name straight into the model and relabels the tree node, so changes show
            // before saving. Cancel later calls CancelDeptEdit on the organization.
            if (!m_GeneralInfoControl.IsUpdating && m_MaintenanceFlag == MaintenanceFlag.mfEdit)
            {
                CDepartmentDefine LDepartmentDefine = GetDept();
                if (LDepartmentDefine != null &&
                    !CCommonOperation.SameText(m_txtName.Text.Trim(), LDepartmentDefine.Name))
                {
                    LDepartmentDefine.Name = m_txtName.Text.Trim();
                    RefreshDeptNode();
                }
            }
        }

        private void m_txtRemark_TextChanged(object sender, EventArgs e)
        {
            // Same rule as the name handler. The remark goes straight into the model, but no tree
            // label depends on it.
            if (!m_GeneralInfoControl.IsUpdating && m_MaintenanceFlag == MaintenanceFlag.mfEdit)
            {
                CDepartmentDefine LDepartmentDefine = GetDept();
                if (LDepartmentDefine != null &&
                    !CCommonOperation.SameText(m_txtRemark.Text.Trim(), LDepartmentDefine.Remark))
                {
                    LDepartmentDefine.Remark = m_txtRemark.Text.Trim();
                }
            }
        }

        private void m_btnEditByDept_Click(object sender, EventArgs e)
        {            
            // Unlocks the fields. From here on, typing changes the selected department live
            // through the TextChanged handlers.
            m_MaintenanceFlag = MaintenanceFlag.mfEdit;
            SetGeneralInfoStatus(m_MaintenanceFlag);
        }

        private void m_btnCancelByDeptDefine_Click(object sender, EventArgs e)
        {
            // Returns to read-only, asks the organization to discard department edits, and
            // rebuilds the tree, which reselects the root and leaves only the header in the post
            // grid.
            m_MaintenanceFlag = MaintenanceFlag.mfReadOnly;
            if (m_OrganDefine != null)
            {
                m_OrganDefine.CancelDeptEdit();
            }
            RefreshDept();
        }
    }
}
