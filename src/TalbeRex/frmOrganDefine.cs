/*
 * Runs the organization maintenance screen: a tree of organs on the left and a tab strip whose
 * tabs each load a sub-view into the right-hand panel. The tree is filled once from the platform's
 * organ manager, starting either from every root organ or from the user's own organ, and each node
 * carries a tag holding its organ object. Selecting a node or a tab goes through OpenView, which
 * closes the current sub-view, creates the tab's view on first use, caches it in the tab's Tag and
 * initialises it with the selected organ. The toolbar's new, edit, cancel and save actions all
 * drive the general-info view. m_MaintenanceFlag carries the add-or-edit mode from AddOrgan or
 * EditOrgan to SaveOrganDefine. Saves and deletes go through the manager's BatchSave, with
 * CancelEdit when it reports failure.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;

namespace TalbeRex
{
	/// <summary>
	/// OrganDefine 的摘要说明。
	/// </summary>
	public partial class frmOrganDefine : CBaseView
	{
        #region 声明变量
        /// <summary>
        /// Update guard around the tree rebuild in LoadOrgan. BeginUpdate is called before the
        /// nodes are cleared, and EndUpdate sits in a finally block so it runs even if loading
        /// throws.
        /// </summary>
        private quaveTia.Common.Client.CUpdateControl m_OrganTreeControl = new quaveTia.Common.Client.CUpdateControl();

		/// <summary>
        /// 维护标识
        /// </summary>
        private quaveTia.Common.MaintenanceFlag m_MaintenanceFlag = MaintenanceFlag.Browser;

        /// <summary>
        /// Platform passed into the constructor. Every sub-view is built with it, and all organ
        /// reads and writes go through its OrganManager. It must be assigned before
        /// InitializeComponent and LoadOrgan run, as the constructor does.
        /// </summary>
        private COrganMangerPlatform m_OrganManagerPlatform;

        /// <summary>
        /// Set once LoadOrgan has filled the tree. Later LoadOrgan calls do nothing until the
        /// refresh button clears it again.
        /// </summary>
        private bool m_IsLoadedOrgan;

        #endregion

        #region CViewKey
        /// <summary>
        /// Each value must equal the Key of a tab set in InitializeComponent. OpenView and the
        /// toolbar handlers match the selected tab against these keys with SameText, and Tabs[...]
        /// looks tabs up by them.
        /// </summary>
        private class CViewKey
        {
            public static string OrganGeneralInfoView = "tpGeneralInfo";

            public static string DeptDefineView = "tpDeptDefine";

            public static string UserManagerView = "tpUserManager";

            public static string ActivateRoleView = "tpActivateRole";

            public static string ActivateAppProductView = "tpActivateProduct";

            public const string ActivateBrandView = "tpOrganBrand";

            public const string PostDefineView = "tpPostDefine";

            public const string EmployeeDefineView = "tpEmployeeDefine";

        }

        #endregion

        #region CNodeDefine
        /// <summary>
        /// 树节点类型
        /// </summary>
        private enum ENodeKind
        {
            /// <summary>
            /// 机构
            /// </summary>
            Organ,

            /// <summary>
            ///部门
            /// </summary>
            Department,

            /// <summary>
            ///岗位
            /// </summary>
            Post,
        }
        /// <summary>
        /// 树节点信息
        /// </summary>
        private struct STreeNodeTag
        {
            /// <summary>
            /// 节点类型
            /// </summary>
            public ENodeKind NodeKind;
            /// <summary>
            /// 节点业务标识
            /// </summary>
            public object Tag;
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
		public frmOrganDefine(COrganMangerPlatform AOrganManagerPlatform)
        {
            //
            // Required for Windows Form Designer support
            //
            m_OrganManagerPlatform = AOrganManagerPlatform;
            // InitializeComponent must run before LoadOrgan, because loading clears and refills
            // m_trvOrganDefine, including the placeholder node the designer adds.
            InitializeComponent();
            // LoadOrgan selects the first root node, so the AfterSelect handler can open the
            // current tab's view for that organ before the form is shown.
            LoadOrgan();
		}

        /// <summary>
        /// 资源库。
        /// </summary>
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        private void ultraTabStripControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            // Every tab change reloads the right-hand panel, including the changes AddOrgan,
            // EditOrgan, SaveOrganDefine and cancel make in code.
            OpenView(this.tbOrganDefine.SelectedTab);
        }
        /// <summary>
        /// 获取机构定义对象
        /// </summary>
        /// <returns>机构定义</returns>
        private COrganDefine GetOrganDefine()
        {
            // Stays null when the tree is empty, nothing is selected, or the selected node has no
            // tag. The Init methods pass that null straight on to the sub-views.
            COrganDefine AOrganDefine = null;
            if (this.m_trvOrganDefine.Nodes.Count > 0 && this.m_trvOrganDefine.SelectedNodes.Count > 0)
            {
                // The cast below assumes the node's tag holds a COrganDefine. In this class nodes
                // are only created from organs, by LoadOrgan, BuilderTree and SaveOrganDefine.
                STreeNodeTag NodeTag = GetNodeTag(this.m_trvOrganDefine.SelectedNodes[0]);
                if (NodeTag.Tag != null)
                {
                    AOrganDefine = (COrganDefine)NodeTag.Tag;
                }
            }
            return AOrganDefine;
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        /// <param name="ASelectTab">组件选中页</param>
        private void OpenView(Infragistics.Win.UltraWinTabControl.UltraTab ASelectTab)
        {
            // The panel is cleared first so only one sub-view is shown at a time. When ASelectTab
            // is null, the panel is simply left empty.
            CloseView(m_MainWorkArea);
            if (ASelectTab != null)
            {
                // The tab's Tag caches its view: null on the first visit, then the same instance
                // on later visits. So each tab builds its view once and afterwards only
                // re-initialises it with the current organ.
                CBaseView AView = (CBaseView)ASelectTab.Tag;
                //
                //机构基本信息
                //
                if (quaveTia.Common.CCommonOperation.SameText(ASelectTab.Key, CViewKey.OrganGeneralInfoView))
                {
                    if (AView == null)
                    {
                        AView = new frmOrganGeneralInfo(OrganManagerPlatform);
                        ASelectTab.Tag = AView;
                    }
                    InitOrganGeneralInfoView(AView);
                }
                //
                //部门定义
                //
                else if (quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.DeptDefineView))
                {
                    // From the department branch on, keys are read from tbOrganDefine.SelectedTab
                    // rather than ASelectTab, so callers must pass the selected tab, as every call
                    // in this class does.
                    if (AView == null)
                    {
                        AView = new frmDeptDefine(OrganManagerPlatform);
                        ASelectTab.Tag = AView;
                    }
                    InitDeptView(AView);
                }
                //
                //用户管理
                //
                else if (quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.UserManagerView))
                {
                    if (AView == null)
                    {
                        // The user-manager view is the only one that also receives the platform's
                        // AppDefineManager.
                        AView = new frmUserManagerView(OrganManagerPlatform, OrganManagerPlatform.AppDefineManager);
                        ASelectTab.Tag = AView;
                    }
                    InitUserManagerView(AView);
                }
                //
                //机构角色
                //
                else if (quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.ActivateRoleView))
                {
                    if (AView == null)
                    {
                        AView = new frmOrganRoleView(OrganManagerPlatform);
                        ASelectTab.Tag = AView;
                    }
                    InitOrganRoleView(AView);
                }
                //
                //机构软件产品
                //
                else if (quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.ActivateAppProductView))
                {
                    if (AView == null)
                    {
                        AView = new frmOrganAppProductView(OrganManagerPlatform);
                        ASelectTab.Tag = AView;
                    }
                    InitOrganAppProductView(AView);
                }
                //
                //机构产品品牌
                //
                else if (quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.ActivateBrandView))
                {
                    if (AView == null)
                    {
                        AView = new frmOrganBrandView(OrganManagerPlatform);
                        ASelectTab.Tag = AView;
                    }
                    InitOrganBrandView(AView);
                }
                //
                //岗位定义
                //
                else if (quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.PostDefineView))
                {
                    if (AView == null)
                    {
                        AView = new frmPostDefineView(OrganManagerPlatform);
                        ASelectTab.Tag = AView;
                    }
                    InitPostDefineView(AView);
                }
                //
                //员工管理
                //
                else if (quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.EmployeeDefineView))
                {
                    if (AView == null)
                    {
                        AView = new frmEmployeeDefineView(OrganManagerPlatform);
                        ASelectTab.Tag = AView;
                    }
                    InitEmployeeDefineView(AView);
                }

                // If the tab's key matches no branch and nothing is cached in its Tag, AView stays
                // null and the panel stays empty.
                if (AView != null)
                {
                    AView.ShowView(m_MainWorkArea);
                }
            }
        }
        /// <summary>
        /// 初始化机构基本信息
        /// </summary>
        private void InitOrganGeneralInfoView(CBaseView AView)
        {
            frmOrganGeneralInfo  OrganInfoView = (frmOrganGeneralInfo)AView;
            COrganDefine OrganDefine = GetOrganDefine();
            // The general-info view always opens in browse mode here. AddOrgan, EditOrgan and
            // cancel re-initialise it afterwards in Append, Edit or Browser mode.
            OrganInfoView.InitView(OrganDefine, MaintenanceFlag.Browser);
        }

        /// <summary>
        /// 初始化部门定义
        /// </summary>
        /// <param name="AView">部门定义界面类</param>
        private void InitDeptView(CBaseView AView)
        {
            // Like the other Init methods, this passes the selected node's organ, which is null
            // when nothing is selected. The cast requires the cached view to be of the matching
            // type.
            COrganDefine OrganDefine = GetOrganDefine();
            frmDeptDefine DeptView = (frmDeptDefine)AView;
            DeptView.InitView(OrganDefine);
        }

        /// <summary>
        /// 初始化用户管理界面
        /// </summary>
        /// <param name="AView">用户管理界面类</param>
        private void InitUserManagerView(CBaseView AView)
        {
            COrganDefine OrganDefine = GetOrganDefine();
            frmUserManagerView UserManagerView = (frmUserManagerView)AView;
            UserManagerView.InitView(OrganDefine);
        }
        
        /// <summary>
        /// 初始化机构角色
        /// </summary>
        /// <param name="AView">机构角色界面类</param>
        private void InitOrganRoleView(CBaseView AView)
        {
            COrganDefine OrganDefine = GetOrganDefine();
            frmOrganRoleView OrganRoleView = (frmOrganRoleView)AView;
            OrganRoleView.InitView(OrganDefine);
        }

        /// <summary>
        /// 初始化机构产品
        /// </summary>
        /// <param name="AView">机构产品界面类</param>
        private void InitOrganAppProductView(CBaseView AView)
        {
            COrganDefine OrganDefine = GetOrganDefine();
            frmOrganAppProductView OrganAppView = (frmOrganAppProductView)AView;
            OrganAppView.InitView(OrganDefine);
        }

        /// <summary>
        /// 初始化机构产品厂牌
        /// </summary>
        /// <param name="AView">机构产品厂牌界面类</param>
        private void InitOrganBrandView(CBaseView AView)
        {
            COrganDefine OrganDefine = GetOrganDefine();
            frmOrganBrandView OrganBrandView = (frmOrganBrandView)AView;
            OrganBrandView.InitView(OrganDefine);
        }

        /// <summary>
        /// 初始化岗位定义
        /// </summary>
        /// <param name="AView">岗位定义界面类</param>
        private void InitPostDefineView(CBaseView AView)
        {
            COrganDefine OrganDefine = GetOrganDefine();
            frmPostDefineView PostView = (frmPostDefineView)AView;
            PostView.InitView(OrganDefine);
        }

        /// <summary>
        /// 初始化员工定义
        /// </summary>
        /// <param name="AView">员工定义界面</param>
        private void InitEmployeeDefineView(CBaseView AView)
        {
            COrganDefine OrganDefine = GetOrganDefine();
            frmEmployeeDefineView EmployeeView = (frmEmployeeDefineView)AView;
            EmployeeView.InitView(OrganDefine);
        }

        #region -----机构定义树操作-----
        /// <summary>
        /// 创建树节点
        /// </summary>
        /// <param name="AObject">节点包含的对象</param>
        /// <returns>树节点</returns>
		private Infragistics.Win.UltraWinTree.UltraTreeNode CreateNode(object AObject)
		{
			Infragistics.Win.UltraWinTree.UltraTreeNode AUltraNode = new Infragistics.Win.UltraWinTree.UltraTreeNode();

			// Every node gets the first image of SmallimageList, whatever its kind.
			AUltraNode.LeftImages.Add(SmallimageList.Images[0]);

            STreeNodeTag NodeTag;
			NodeTag = new STreeNodeTag();
            NodeTag.Tag = AObject;

            // Kind and caption come from the object's runtime type. An object of any other type
            // gets no caption here and keeps the default kind Organ, the enum's first member, but
            // is still stored as the tag.
            if (AObject is COrganDefine)
            {
                NodeTag.NodeKind = ENodeKind.Organ;
                AUltraNode.Text = ((COrganDefine)AObject).Name;
            }
            else if (AObject is CDepartmentDefine)
            {
                NodeTag.NodeKind = ENodeKind.Department;
                AUltraNode.Text = ((CDepartmentDefine)AObject).Name;
            }
            else if (AObject is CPostDefine)
            {
                NodeTag.NodeKind = ENodeKind.Post;
                AUltraNode.Text = ((CPostDefine)AObject).Name;
            }

            // The tag is a struct, so it is boxed when stored here and unboxed by GetNodeTag.
            AUltraNode.Tag = NodeTag;

            return AUltraNode;
		}
        /// <summary>
        /// 获取树节点信息
        /// </summary>
        /// <param name="ANode">树节点</param>
        /// <returns>节点信息</returns>
        private STreeNodeTag GetNodeTag(Infragistics.Win.UltraWinTree.UltraTreeNode ANode)
        {
            // A node without a tag yields a default struct, with Tag null and NodeKind Organ.
            // Callers therefore test Tag for null rather than checking the kind.
            STreeNodeTag NodeTag = new STreeNodeTag(); ;
            if (ANode.Tag != null)
            {
                // The unboxing cast requires the tag to be an STreeNodeTag, which is what
                // CreateNode stores.
                NodeTag = (STreeNodeTag)ANode.Tag;
            }
            return NodeTag;
        }

        /// <summary>
        /// 机构定义-新增事件
        /// </summary>
        private void AddOrgan()
        {
            // Set first so SaveOrganDefine later knows to add a new node instead of renaming the
            // selected one.
            m_MaintenanceFlag = MaintenanceFlag.Append;

            COrganDefine AOrganDefine = null;
            // With an empty tree, the new organ is created with an empty parent code and becomes
            // the first node. Otherwise the selected organ's code is the parent, matching
            // SaveOrganDefine, which adds the saved node under the selected node.
            if (m_trvOrganDefine.Nodes.Count == 0)
            {
                AOrganDefine = OrganManagerPlatform.OrganManager.CreateOrgan("");
            }
            else
            {
                // If the tree has nodes but none is selected, AOrganDefine stays null and the view
                // is initialised with null.
                if (m_trvOrganDefine.SelectedNodes.Count > 0)
                {
                    Infragistics.Win.UltraWinTree.UltraTreeNode ANode = m_trvOrganDefine.SelectedNodes[0];
                    STreeNodeTag NodeTag = GetNodeTag(ANode);
                    if (NodeTag.Tag != null)
                    {
                        COrganDefine AParentOrganDefine = (COrganDefine)NodeTag.Tag;
                        if (AParentOrganDefine != null)
                        {
                            AOrganDefine = OrganManagerPlatform.OrganManager.CreateOrgan(AParentOrganDefine.OrganCode);
                        }
                    }
                }
            }

            // Switching tabs raises SelectedTabChanged, which opens and caches the general-info
            // view. If that tab was already selected but its view never created, the check below
            // creates it, so the cast finds an instance.
            if (!quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.OrganGeneralInfoView))
            {
                this.tbOrganDefine.SelectedTab = this.tbOrganDefine.Tabs[CViewKey.OrganGeneralInfoView];
            }
            if (this.tbOrganDefine.SelectedTab.Tag == null)
            {
                OpenView(this.tbOrganDefine.SelectedTab);
            }
            frmOrganGeneralInfo AOrganInfoView = (frmOrganGeneralInfo)this.tbOrganDefine.SelectedTab.Tag;
            AOrganInfoView.InitView(AOrganDefine, MaintenanceFlag.Append);
        }

        /// <summary>
        /// 机构定义-编辑事件
        /// </summary>
        private void EditOrgan()
        {
            // The flag is set even when nothing is selected; in that case nothing else happens.
            m_MaintenanceFlag = MaintenanceFlag.Edit;

            COrganDefine AOrganDefine = GetOrganDefine();
            if (AOrganDefine != null)
            {
                // Unlike AddOrgan, there is no check on the tab's Tag here. The cast relies on the
                // general-info view having been opened already by a tab change or a node
                // selection.
                if (!quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.OrganGeneralInfoView))
                {
                    this.tbOrganDefine.SelectedTab = this.tbOrganDefine.Tabs[CViewKey.OrganGeneralInfoView];
                }
                frmOrganGeneralInfo AOrganInfoView = (frmOrganGeneralInfo)this.tbOrganDefine.SelectedTab.Tag;
                AOrganInfoView.InitView(AOrganDefine, MaintenanceFlag.Edit);
            }
        }

        /// <summary>
        /// 刷新机构树节点
        /// </summary>
        private void RefreshOrganNode()
        {
            // Only the caption is updated, from the organ's current Name; the node's position and
            // tag are unchanged.
            if (this.m_trvOrganDefine.SelectedNodes.Count > 0)
            {
                Infragistics.Win.UltraWinTree.UltraTreeNode ANode = this.m_trvOrganDefine.SelectedNodes[0];
                COrganDefine AOrganDefine = GetOrganDefine();
                if (AOrganDefine != null)
                {
                    ANode.Text = AOrganDefine.Name;
                }
            }
        }

        /// <summary>
        /// 保存机构定义
        /// </summary>
        private void SaveOrganDefine()
        {
            try
            {
                // With no pending changes in the manager nothing is saved, but the finally block
                // still resets the mode to Browser.
                if (OrganManagerPlatform.OrganManager.IsModified)
                {
                    if (!quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.OrganGeneralInfoView))
                    {
                        this.tbOrganDefine.SelectedTab = this.tbOrganDefine.Tabs[CViewKey.OrganGeneralInfoView];
                    }
                    frmOrganGeneralInfo AOrganInfoView = (frmOrganGeneralInfo)this.tbOrganDefine.SelectedTab.Tag;
                    // On success, AcceptChanges commits the manager's pending state. On failure, a
                    // message is shown, CancelEdit discards the pending edits, and the tree is
                    // left as it was.
                    if (OrganManagerPlatform.OrganManager.BatchSave())
                    {
                        OrganManagerPlatform.OrganManager.AcceptChanges();
                        if (m_MaintenanceFlag == MaintenanceFlag.Append)
                        {
                            // The new organ is read back from the general-info view. It is added
                            // as a root when the tree is empty, otherwise under the selected node,
                            // the node AddOrgan used as the parent.
                            COrganDefine ANewOrganDefine = AOrganInfoView.GetOrganDefine();
                            if (ANewOrganDefine != null)
                            {
                                Infragistics.Win.UltraWinTree.UltraTreeNode ANode = CreateNode(ANewOrganDefine);
                                if (this.m_trvOrganDefine.Nodes.Count == 0)
                                {
                                    this.m_trvOrganDefine.Nodes.Add(ANode);
                                }
                                else
                                {
                                    this.m_trvOrganDefine.SelectedNodes[0].Nodes.Add(ANode);
                                }
                            }
                        }
                        else
                        {
                            //刷新机构信息
                            RefreshOrganNode();
                        }
                    }
                    else
                    {
                        ShowSystemMessage("保存失败！");
                        OrganManagerPlatform.OrganManager.CancelEdit();
                    }
                }
            }
            finally
            {
                // Runs even if BatchSave throws, so the form never stays in Append or Edit mode
                // after a save attempt.
                m_MaintenanceFlag = MaintenanceFlag.Browser;
            }
        }

        /// <summary>
        /// 加载机构
        /// </summary>
        private void LoadOrgan()
        {
            try
            {
                // The flag makes repeated calls no-ops; the refresh handler clears it before
                // reloading.
                if (!m_IsLoadedOrgan)
                {
                    m_OrganTreeControl.BeginUpdate();
                    //清空机构树
                    this.m_trvOrganDefine.Nodes.Clear();
                    // If the manager is empty or there is no local user, the tree is left cleared
                    // but the loaded flag is still set.
                    if (OrganManagerPlatform.OrganManager.Count > 0)
                    {
                        quaveTia.Common.IUserInfo AUserInfo = OrganManagerPlatform.LocalUserInfo;
                        if (AUserInfo != null)
                        {
                            COrganList AOrganDefines = null;
                            //管理员
                            if (quaveTia.Common.CCommonOperation.SameText(AUserInfo.OrganCode, "0000") ||
                                string.IsNullOrEmpty(AUserInfo.OrganCode))
                            {
                                // A user whose organ code is "0000" or empty gets every root
                                // organ. Any other user gets a one-item list holding their own
                                // organ, so only that organ's subtree is shown.
                                AOrganDefines = OrganManagerPlatform.OrganManager.GetRoot();
                            }
                            else//机构人员
                            {
                                COrganDefine AOrganDefine = OrganManagerPlatform.OrganManager.FindObject(AUserInfo.OrganCode);
                                AOrganDefines = new COrganList();
                                AOrganDefines.Add(AOrganDefine);

                            }
                            if (AOrganDefines != null && AOrganDefines.Count > 0)
                            {
                                // Each root is added at top level, and BuilderTree attaches its
                                // descendants recursively.
                                foreach (COrganDefine AOrganDefine in AOrganDefines)
                                {
                                    Infragistics.Win.UltraWinTree.UltraTreeNode ANode = CreateNode(AOrganDefine);
                                    m_trvOrganDefine.Nodes.Add(ANode);
                                    BuilderTree(ANode, AOrganDefine);
                                    // Runs on every pass but always selects the first root, so
                                    // after the loop the first root is the selected node.
                                    m_trvOrganDefine.Nodes[0].Selected = true;
                                }
                            }
                        }
                    }
                    m_IsLoadedOrgan = true;
                }
            }
            finally
            {
                m_OrganTreeControl.EndUpdate();
            }
        }

        /// <summary>
        /// 填充树节点
        /// </summary>
        /// <param name="AParentNode">树节点</param>
        /// <param name="AParentOrgan">当前节点机构</param>
        private void BuilderTree(Infragistics.Win.UltraWinTree.UltraTreeNode AParentNode, COrganDefine AParentOrgan)
        {
            // Each child is added before its own children, so the tree is built depth-first.
            // Recursion depth follows the depth of the organ hierarchy.
            if (quaveTia.Common.CCommonOperation.CheckMethodParameters(AParentNode, AParentOrgan))
            {
                // Organs without children end the recursion here.
                if (AParentOrgan.IsHasChild())
                {
                    COrganList AOrganDefines = AParentOrgan.GetChildList();
                    foreach (COrganDefine AOrganDefine in AOrganDefines)
                    {
                        Infragistics.Win.UltraWinTree.UltraTreeNode ANode = CreateNode(AOrganDefine);
                        AParentNode.Nodes.Add(ANode);
                        BuilderTree(ANode, AOrganDefine);
                    }

                }
            }
        }

        /// <summary>
        /// 设置机构定义基本信息
        /// </summary>
        private void SetOrganGeneralInfo()
        {
            COrganDefine AOrganDefine = GetOrganDefine();
        }
        #endregion

        /// <summary>
        /// 机构定义-新增事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnNewByDefine_Click(object sender, System.EventArgs e)
        {
            AddOrgan();
        }

        /// <summary>
        /// 机构定义-保存事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnSaveByDefine_Click(object sender, System.EventArgs e)
        {
            SaveOrganDefine();
        }

        /// <summary>
        /// 机构定义-刷新事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnRefreshByOrgan_Click(object sender, System.EventArgs e)
        {
            // The flag must be cleared first, or LoadOrgan would skip the rebuild. The manager is
            // refreshed before the tree is rebuilt from it.
            m_IsLoadedOrgan = false;
            OrganManagerPlatform.OrganManager.Refresh();
            LoadOrgan();
        }

        /// <summary>
        /// 机构定义- 获取焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_trvOrganDefine_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // Only events that leave a node selected open a view; otherwise the current panel
            // stays as it is.
            if (this.m_trvOrganDefine.SelectedNodes.Count > 0)
            {
                OpenView(this.tbOrganDefine.SelectedTab);
            }
        }

        /// <summary>
        /// 机构定义-编辑事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnEditByOrgan_Click(object sender, System.EventArgs e)
        {
            EditOrgan();
        }

        /// <summary>
        /// 机构定义-取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCancelByDefine_Click(object sender, System.EventArgs e)
        {
            // The mode returns to Browser, and the general-info view is reloaded in browse mode
            // for the selected organ.
            m_MaintenanceFlag = MaintenanceFlag.Browser;
            COrganDefine AOrganDefine = GetOrganDefine();
            if (AOrganDefine != null)
            {

                // As in EditOrgan, the cast below relies on the general-info view already being
                // cached in the tab's Tag.
                if (!quaveTia.Common.CCommonOperation.SameText(this.tbOrganDefine.SelectedTab.Key, CViewKey.OrganGeneralInfoView))
                {
                    this.tbOrganDefine.SelectedTab = this.tbOrganDefine.Tabs[CViewKey.OrganGeneralInfoView];
                }
                frmOrganGeneralInfo AOrganInfoView = (frmOrganGeneralInfo)this.tbOrganDefine.SelectedTab.Tag;
                AOrganInfoView.InitView(AOrganDefine, MaintenanceFlag.Browser);
            }
        }

        private void m_btnDeleteByDefine_Click(object sender, System.EventArgs e)
        {
            if (this.m_trvOrganDefine.SelectedNodes.Count > 0)
            {
                Infragistics.Win.UltraWinTree.UltraTreeNode ANode = m_trvOrganDefine.SelectedNodes[0];
                COrganDefine AOrganDefine = GetOrganDefine();
                // The node leaves the tree only when the delete was confirmed and saved; a refusal
                // or a failed save leaves it in place.
                if (DeleteOrganDefine(AOrganDefine))
                {
                    ANode.Remove();
                }
            }
        }
        /// <summary>
        /// 删除机构定义信息
        /// </summary>
        /// <param name="AOrganDefine">机构定义</param>
        private bool DeleteOrganDefine(COrganDefine AOrganDefine)
        {
            bool AResult = false;
            if (AOrganDefine != null)
            {
                // Both texts go through GetLocalString before display. Answering No returns false
                // without touching the manager.
                if (MessageBox.Show(@GetLocalString("是否删除机构?"), @GetLocalString("系统提示"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    OrganManagerPlatform.OrganManager.Delete(AOrganDefine);
                    // The delete is saved at once with BatchSave. On failure, CancelEdit reverts
                    // the pending delete in the manager and false is returned.
                    AResult = OrganManagerPlatform.OrganManager.BatchSave();
                    if (!AResult)
                    {
                        ShowSystemMessage("删除失败！");
                        OrganManagerPlatform.OrganManager.CancelEdit();
                    }
                }
            }
            return AResult;
        }


	}
}
