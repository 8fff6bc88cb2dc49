/*
 * Lets the user view and edit remote service definitions in two panes: a tree of user type,
 * platform and application on the left, and a grid of matching definitions on the right. The
 * constructor builds the tree and the grid's columns. Selecting a node runs ClickNode, which
 * queries RemoteServiceManager by the node's user type, platform and AppID and writes one grid row
 * per definition. Grid edits are written back into the definition whose RID is in the hidden rscID
 * column of the active row. Save, cancel and delete then act on that manager. While
 * m_RemoteSvcControl is updating, CellChange ignores cell writes made by code, so only user edits
 * reach the definitions.
 */
using System;
using System.Windows.Forms;

using quaveTia.Common;
using quaveTia.Common.Client;
using FlexCell;

using TalbeRex;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 远程服务管理界面
    /// </summary>
    public partial class frmRemoteService : CBaseView
    {
        #region 节点定义
        /// <summary>
        /// 树节点定义
        /// </summary>
        private struct SNodeKey
        {
            /// <summary>
            /// Values stored in CNodeTag.NodeKey and compared with SameText in m_btnNew_Click and
            /// ClickNode; product nodes store their AppID in NodeKey instead of one of these.
            /// </summary>
            public const string Associator = "m_Accessociator";
            public const string LocalUser = "m_LocalUser";
            public const string AppPlatform = "m_AppNode";
            public const string AppPlatformCommService = "m_AppPlatformCommService";
            public const string AppProduct = "m_AppProduct";
            public const string BizPlatform = "m_BizPlatformNode";
            public const string PartPlatform = "m_PartPlatformNode";
        }

        /// <summary>
        /// 节点名称定义
        /// </summary>
        private struct SNodeNameDefine
        {
            /// <summary>
            /// Display texts matching the strings passed to GetLocalString when BuildTreeByUserType
            /// creates the nodes.
            /// </summary>
            public const string Associator = "远程用户";
            public const string LocalUser = "本地用户";
            public const string AppPlatform = "应用平台服务";
            public const string AppPlatformCommService = "公共服务";
            public const string AppProduct = "产品";
            public const string BizPlatform = "业务平台服务";
            public const string PartPlatform = "部件平台服务";
        }

        /// <summary>
        /// Attached to every node built by BuildTreeByUserType. GetNodeTag casts TreeNode.Tag to
        /// this type, and GetAppDefine casts its Tag field to CAppDefine. Tag is non-null only on
        /// product nodes, where it holds the CAppDefine.
        /// </summary>
        private class CNodeTag
        {
            /// <summary>
            /// 业务/部件/应用平台/应用程序
            /// </summary>
            public object Tag;
            /// <summary>
            /// 服务对象类型
            /// </summary>
            public ESysUserType UserType = ESysUserType.UnKnow;
            /// <summary>
            /// 节点名称
            /// </summary>
            public string NodeKey = string.Empty;
            /// <summary>
            /// 服务平台类型
            /// </summary>
            public EPlatformType PlatformType = EPlatformType.Unkonw;
        }

        #endregion

        #region 成员变量
        /// <summary>
        /// Source of ManagerPlatform, so every manager property below is read through this object
        /// at call time.
        /// </summary>
        private CToolApplication m_Application;
        /// <summary>
        /// Assigned in the constructor, but the properties read the platform through m_Application
        /// instead.
        /// </summary>
        private CAccountManagerPlatform m_ManagerPlatform;
        private CAppHelper m_AppHelper;
        private bool m_IsLoaded = false;

        /// <summary>
        /// Passed by ref to QueryRemoteServcieByPlatform and read 0-based when the grid rows are
        /// written.
        /// </summary>
        private CRemoteServiceList m_RemoteServiceList = new CRemoteServiceList();

        /// <summary>
        /// Brackets tree rebuilding in InitTree and BuildTreeByUserType.
        /// </summary>
        private CUpdateControl m_TreeControl = new CUpdateControl();
        /// <summary>
        /// Brackets every grid write made by code; m_dgvRemoteService_CellChange checks its
        /// IsUpdating so those writes are not copied back into definitions.
        /// </summary>
        private CUpdateControl m_RemoteSvcControl = new CUpdateControl();
        #endregion

        #region 属性
        /// <summary>
        /// 管理服务平台
        /// </summary>
        protected CAccountManagerPlatform ManagerPlatform
        {
            get
            {
                // Re-read from the application on each access rather than from the cached
                // m_ManagerPlatform.
                return m_Application.ManagerPlatform;
            }
        }

        /// <summary>
        /// 远程服务管理
        /// </summary>
        protected CRemoteServiceManager RemoteServiceManager
        {
            get
            {
                // All loads, finds, creates, deletes and saves in this form go through this
                // manager.
                return this.ManagerPlatform.RemoteServiceManager;
            }
        }

        /// <summary>
        /// 应用管理
        /// </summary>
        protected CAppDefineManager AppManager
        {
            get
            {
                // Enumerated when building the product child nodes; it is not loaded here, so its
                // current contents are used.
                return this.ManagerPlatform.AppDefineManager;
            }
        }

        /// <summary>
        /// 业务类型管理
        /// </summary>
        protected CBizTypeManager BizTypeManager
        {
            get
            {
                // Supplies the business type combo items, and the index lookup used in ComboClick,
                // so both must see the same order.
                return this.ManagerPlatform.BizTypeManager;
            }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AToolApp"></param>
        public frmRemoteService(CToolApplication AToolApp, CAppHelper AppHelper)
        {
            // Must run first: Init fills m_trvSort and m_dgvRemoteService, which are created here.
            InitializeComponent();

            // Both fields must be set before Init, because InitRemoteServiceView calls m_AppHelper
            // and reads managers through m_Application.
            m_Application = AToolApp;
            m_AppHelper = AppHelper;
            m_ManagerPlatform = AToolApp.ManagerPlatform;
            this.Init();
        }
        #endregion

        #region 子程序
        /// <summary>
        /// Only builds the tree and the grid's header, columns and combos; no definitions load
        /// until a tree node is selected.
        /// </summary>
        private void Init()
        {
            InitTree();
            InitRemoteServiceView();
        }

        #region 树相关
        /// <summary>
        /// 初始化树控件
        /// </summary>
        private void InitTree()
        {
            try
            {
                m_TreeControl.BeginUpdate();

                // Drops the nodes placed by the designer as well as any earlier build, so a
                // refresh rebuilds the tree without duplicates.
                m_trvSort.Nodes.Clear();
                // Local user subtree first, then the remote user subtree, each with the same
                // layout.
                this.BuildTreeByUserType(ESysUserType.LocalUser);
                this.BuildTreeByUserType(ESysUserType.Associator);
            }
            finally
            {
                m_TreeControl.EndUpdate();
            }
        }

        /// <summary>
        /// 通过ESysUserType类型创建树
        /// </summary>
        private void BuildTreeByUserType(ESysUserType AUserType)
        {
            try
            {
                m_TreeControl.BeginUpdate();

                TreeNode vNode = null;
                // Any user type other than LocalUser gets the remote user root text.
                if (AUserType == ESysUserType.LocalUser)
                {
                    vNode = m_trvSort.Nodes.Add(this.GetLocalString("本地用户"));
                }
                else
                {
                    vNode = m_trvSort.Nodes.Add(this.GetLocalString("远程用户"));                    
                }

                CNodeTag vTag = new CNodeTag();
                vTag.UserType = AUserType;
                vTag.NodeKey = SNodeKey.LocalUser;
                vTag.PlatformType = EPlatformType.Application;
                vTag.Tag = null;
                vNode.Tag = vTag;


                //应用平台服务
                TreeNode vNode1 = vNode.Nodes.Add(this.GetLocalString("应用平台服务"));
                vTag = new CNodeTag();
                vTag.UserType = AUserType;
                vTag.NodeKey = SNodeKey.AppPlatform;
                vTag.PlatformType = EPlatformType.Application;
                vTag.Tag = null;
                vNode.Tag = vTag;

                // Common service node: Application platform with a null Tag, so ClickNode loads it
                // with an empty AppID.
                TreeNode vNode2 = vNode1.Nodes.Add(this.GetLocalString("公共服务"));
                vTag = new CNodeTag();
                vTag.UserType = AUserType;
                vTag.NodeKey = SNodeKey.AppPlatformCommService;
                vTag.PlatformType = EPlatformType.Application;
                vTag.Tag = null;
                vNode2.Tag = vTag;

                // Container for the product nodes; m_btnNew_Click refuses to create a service
                // while this node is selected, because its key is AppProduct.
                TreeNode vNodeProduct= vNode1.Nodes.Add(this.GetLocalString("产品"));
                vTag = new CNodeTag();
                vTag.UserType = AUserType;
                vTag.NodeKey = SNodeKey.AppProduct;
                vTag.PlatformType = EPlatformType.Application;
                vTag.Tag = null;
                vNodeProduct.Tag = vTag;

                // Adds one child per app definition, with its AppID as NodeKey and the definition
                // as Tag. For example, two definitions give two children under each of the two
                // user roots, four in all. A null or empty AppManager adds none.
                if (this.AppManager != null && this.AppManager.Count > 0)
                {
                    foreach (CAppDefine vAppDefine in this.AppManager)
                    {
                        vNode2 = vNodeProduct.Nodes.Add(this.GetLocalString(vAppDefine.NameCN));
                        vTag = new CNodeTag();
                        vTag.UserType = AUserType;
                        vTag.NodeKey = vAppDefine.AppID;
                        vTag.PlatformType = EPlatformType.Application;
                        vTag.Tag = vAppDefine;
                        vNode2.Tag = vTag;
                    }
                }

                //业务平台服务
                vNode2 = vNode.Nodes.Add(this.GetLocalString("业务平台服务"));
                vTag = new CNodeTag();
                vTag.UserType = AUserType;
                vTag.NodeKey = SNodeKey.BizPlatform;
                vTag.PlatformType = EPlatformType.BizPlatform;
                vTag.Tag = null;
                vNode2.Tag = vTag;

                //部件平台服务
                vNode2 = vNode.Nodes.Add(this.GetLocalString("部件平台服务"));
                vTag = new CNodeTag();
                vTag.UserType = AUserType;
                vTag.NodeKey = SNodeKey.AppPlatform;
                vTag.PlatformType = EPlatformType.PartPlatform;
                vTag.Tag = null;
                vNode2.Tag = vTag;
            }
            finally
            {
                m_TreeControl.EndUpdate();
            }
        }
        #endregion

        /// <summary>
        /// 初始化远程服务
        /// </summary>
        private void InitRemoteServiceView()
        {
            try
            {
                // Redraw stays off until the finally block, which restores it even if a helper
                // call throws.
                m_RemoteSvcControl.BeginUpdate();
                m_dgvRemoteService.AutoRedraw = false;

                CAppHelper.SetGridColor(m_dgvRemoteService);
                // Leaves only header row 0; Cols comes from the enum's rscMax member, so every
                // column enum value below rscMax has a grid column.
                m_dgvRemoteService.Rows = 1;
                m_dgvRemoteService.Cols = (int)ERemoteServiceCol.rscMax;

                // Header captions go through LanguageConvert; the two captions set as plain text
                // belong to columns hidden below.
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscID).Text = CCommonOperation.LanguageConvert("RID");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscSN).Text = CCommonOperation.LanguageConvert("序号");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscServiceID).Text = CCommonOperation.LanguageConvert("ServiceID");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscAppID).Text = CCommonOperation.LanguageConvert("AppID");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscPlatformType).Text = "PlatformType";
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscPlatformName).Text = CCommonOperation.LanguageConvert("平台类型");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscBizTypeID).Text = "BizType";
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscBizTypeName).Text = CCommonOperation.LanguageConvert("业务类型");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscObjectType).Text = CCommonOperation.LanguageConvert("ObjectType");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscServiceType).Text = CCommonOperation.LanguageConvert("ServiceType");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscServiceName).Text = CCommonOperation.LanguageConvert("服务名");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscUri).Text = CCommonOperation.LanguageConvert("对象地址");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscObjectTypeName).Text = CCommonOperation.LanguageConvert("对象类型");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscServiceTypeName).Text = CCommonOperation.LanguageConvert("服务类型");
                m_dgvRemoteService.Cell(0, (int)ERemoteServiceCol.rscDescription).Text = CCommonOperation.LanguageConvert("服务描述");

                // The name columns show combos; each has a hidden numeric companion column
                // (rscPlatformType, rscBizTypeID, rscObjectType, rscServiceType) that
                // SetRemoteServiceEditValue parses.
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscPlatformName).CellType = CellTypeEnum.ComboBox;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscBizTypeName).CellType = CellTypeEnum.ComboBox;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscObjectTypeName).CellType = CellTypeEnum.ComboBox;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceTypeName).CellType = CellTypeEnum.ComboBox;

                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscSN).Visible = true;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceName).Visible = true;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscUri).Visible = true;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscObjectTypeName).Visible = true;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceTypeName).Visible = true;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscDescription).Visible = true;
                // Hidden columns still hold values the code reads, such as rscID for lookups and
                // the numeric type columns for write-back; rscPlatformName is also hidden, so the
                // platform comes from the tree node.
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceID).Visible = false;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscPlatformType).Visible = false;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscPlatformName).Visible = false;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscBizTypeID).Visible = false;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscBizTypeName).Visible = true;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscObjectType).Visible = false;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceType).Visible = false;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscID).Visible = false;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscAppID).Visible = false;

                // Widths of hidden columns are kept small.
                m_dgvRemoteService.Column(0).Width = 15;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscSN).Width = 30;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceName).Width = 150;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscUri).Width = 300;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscPlatformName).Width = 80;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscBizTypeID).Width = 10;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscBizTypeName).Width = 80;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscObjectTypeName).Width = 80;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceTypeName).Width = 80;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscDescription).Width = 300;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceID).Width = 10;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscPlatformType).Width = 10;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscObjectType).Width = 10;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscServiceType).Width = 10;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscID).Width = 10;
                m_dgvRemoteService.Column((int)ERemoteServiceCol.rscAppID).Width = 10;

                // Items come from helper methods. ComboClick turns SelectedIndex back into a value
                // through GetObjectType and GetServiceType, so the fill order and the lookup order
                // in the helper must match.
                FlexCell.ComboBox vcboPartForm = m_dgvRemoteService.ComboBox((int)ERemoteServiceCol.rscPlatformName);
                m_AppHelper.SetPlatformTypeCombox(vcboPartForm);
                vcboPartForm = m_dgvRemoteService.ComboBox((int)ERemoteServiceCol.rscObjectTypeName);
                m_AppHelper.SetObjectTypeCombox(vcboPartForm);
                vcboPartForm = m_dgvRemoteService.ComboBox((int)ERemoteServiceCol.rscServiceTypeName);
                m_AppHelper.SetServiceTypeCombox(vcboPartForm);

                // Loads business types here; when there are none, the combo keeps whatever items
                // it had.
                this.BizTypeManager.Load();
                if (this.BizTypeManager.Count > 0)
                {
                    vcboPartForm = m_dgvRemoteService.ComboBox((int)ERemoteServiceCol.rscBizTypeName);
                    if (vcboPartForm != null)
                    {
                        vcboPartForm.Items.Clear();
                        foreach (CBizTypeDefine vBizTypeDefine in this.BizTypeManager)
                        {
                            vcboPartForm.Items.Add(vBizTypeDefine.Name);
                        }
                    }
                }
            }
            finally
            {
                m_dgvRemoteService.AutoRedraw = true;
                m_dgvRemoteService.Refresh();
                m_RemoteSvcControl.EndUpdate();
            }
        }
        #endregion

        #region override function 重载方法
        /// <summary>
        /// 更新界面
        /// </summary>
        public override void UpdateView()
        {
            // The business types may have been added, deleted or reloaded in the server view
            // (the same BizTypeManager) since the form was built, so the combo is filled again.
            FlexCell.ComboBox vcboBizType = m_dgvRemoteService.ComboBox((int)ERemoteServiceCol.rscBizTypeName);
            // Refills from the manager's current contents without calling Load, unlike
            // InitRemoteServiceView.
            vcboBizType.Items.Clear();
            foreach (CBizTypeDefine vBizTypeDefine in this.BizTypeManager)
            {
                vcboBizType.Items.Add(vBizTypeDefine.Name);
            }
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="APanel"></param>
        public override void ShowView(Panel APanel)
        {
            // Moves the work area into the host panel, so the form's content appears inside that
            // panel; Fill docking sizes it to the panel.
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = DockStyle.Fill;
        }
        #endregion

        #region 私有函数

        #region 远程服务基础数据处理
        /// <summary>
        /// 获取选中的远程服务定义
        /// </summary>
        /// <returns></returns>
        private CRemoteServiceDefine GetRemoteServiceDefine()
        {
            CRemoteServiceDefine vRemoteServiceDefine = null;
            // Reads the hidden RID of the active row; empty or unparsable text leaves vRID 0 after
            // TryParse, so the result is whatever Find returns for 0. Callers check for null.
            string vRIDText = m_dgvRemoteService.Cell(m_dgvRemoteService.ActiveCell.Row, (int)ERemoteServiceCol.rscID).Text;
            long vRID = 0;
            Int64.TryParse(vRIDText, out vRID);

            vRemoteServiceDefine = this.RemoteServiceManager.Find(vRID);
            return vRemoteServiceDefine;
        }

        /// <summary>
        /// 增加远程服务
        /// </summary>
        private void AddRemoteService()
        {
            try
            {
                m_RemoteSvcControl.BeginUpdate();
                m_dgvRemoteService.AutoRedraw = false;

                // The manager assigns RID and SN. A grid row is added only when a tree node is
                // selected, and the row's hidden rscID lets later edits find this definition.
                CRemoteServiceDefine vRemoteServiceDefine = this.RemoteServiceManager.CreateRemoteService();
                if (vRemoteServiceDefine != null)
                {
                    EPlatformType vPlatformType = EPlatformType.Application;
                    if (m_trvSort.SelectedNode != null)
                    {
                        vPlatformType = this.GetPlatformType();
                        vRemoteServiceDefine.PlatformType = (int)vPlatformType;
                        // New definitions start with unknown object and service types; their
                        // display names are written at the end of this block.
                        vRemoteServiceDefine.ObjectType = (int)ServiceComponentType.UnKnow;
                        vRemoteServiceDefine.ServiceType = (int)EServiceType.Unknow;

                        m_dgvRemoteService.Rows += 1;
                        int vRow = m_dgvRemoteService.Rows - 1;
                        m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscID).Text = vRemoteServiceDefine.RID.ToString();
                        m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscSN).Text = vRemoteServiceDefine.SN.ToString();

                        // UserType comes from the node tag. AppID is set only for product nodes,
                        // because GetAppDefine returns null for other Application nodes, whose Tag
                        // is null.
                        CNodeTag vNodeTag = this.GetNodeTag();
                        if (vNodeTag != null)
                        {
                            vRemoteServiceDefine.UserType = vNodeTag.UserType;
                            if (vNodeTag.PlatformType == EPlatformType.Application)
                            {
                                CAppDefine vAppDefine = this.GetAppDefine();
                                if (vAppDefine != null)
                                {
                                    vRemoteServiceDefine.AppID = vAppDefine.AppID;
                                    m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscAppID).Text = vAppDefine.AppID;
                                }
                            }
                        }

                        // Writes the platform name shown for the new row.
                        m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscPlatformName).Text = m_AppHelper.GetPlatformTypeName(vPlatformType);
                        m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscObjectTypeName).Text = m_AppHelper.GetObjectTypeName((ServiceComponentType)vRemoteServiceDefine.ObjectType);
                        m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscServiceTypeName).Text = m_AppHelper.GetServiceTypeName((EServiceType)vRemoteServiceDefine.ServiceType);
                    }
                }

            }
            finally
            {
                m_dgvRemoteService.AutoRedraw = true;
                m_dgvRemoteService.Refresh();
                m_RemoteSvcControl.EndAllUpdate();
            }
        }

        /// <summary>
        /// 保存远程服务编辑信息
        /// </summary>
        private void SetRemoteServiceEditValue(int Row, int Col)
        {
            // Looks the definition up from the active row, not from Row, so callers pass the
            // active cell's row.
            CRemoteServiceDefine vRemoteServiceDefine = this.GetRemoteServiceDefine();
            if (vRemoteServiceDefine != null)
            {
                string vEditText = string.Empty;
                int vNumberValue = 0;
                // Only the hidden numeric columns and the name, URI and description columns are
                // written back; the combo name columns fall to default. For numeric columns, text
                // that fails to parse becomes 0 through TryParse, so "abc" sets the field to 0
                // when it differs.
                switch (Col)
                {
                    case (int)ERemoteServiceCol.rscPlatformType:
                        vEditText = m_dgvRemoteService.Cell(Row, Col).Text;
                        Int32.TryParse(vEditText, out vNumberValue);
                        if (vNumberValue != vRemoteServiceDefine.PlatformType)
                        {
                            vRemoteServiceDefine.PlatformType = vNumberValue;
                        }
                        break;
                    case (int)ERemoteServiceCol.rscBizTypeID:
                        vEditText = m_dgvRemoteService.Cell(Row, Col).Text;
                        Int32.TryParse(vEditText, out vNumberValue);
                        if (vNumberValue != vRemoteServiceDefine.BiztypeID)
                        {
                            vRemoteServiceDefine.BiztypeID = vNumberValue;
                        }
                        break;
                    case (int)ERemoteServiceCol.rscObjectType:
                        vEditText = m_dgvRemoteService.Cell(Row, Col).Text;
                        Int32.TryParse(vEditText, out vNumberValue);
                        if (vNumberValue != vRemoteServiceDefine.ObjectType)
                        {
                            vRemoteServiceDefine.ObjectType = vNumberValue;
                        }
                        break;
                    case (int)ERemoteServiceCol.rscServiceType:
                        vEditText = m_dgvRemoteService.Cell(Row, Col).Text;
                        Int32.TryParse(vEditText, out vNumberValue);
                        if (vNumberValue != vRemoteServiceDefine.ServiceType)
                        {
                            vRemoteServiceDefine.ServiceType = vNumberValue;
                        }
                        break;
                    case (int)ERemoteServiceCol.rscServiceName:
                        vEditText = m_dgvRemoteService.Cell(Row, Col).Text;
                        // Assigns only when SameText reports a difference from the stored value.
                        if (!CCommonOperation.SameText(vEditText, vRemoteServiceDefine.ServiceName))
                        {
                            vRemoteServiceDefine.ServiceName = vEditText;
                        }
                        break;
                    case (int)ERemoteServiceCol.rscUri:
                        vEditText = m_dgvRemoteService.Cell(Row, Col).Text;
                        if (!CCommonOperation.SameText(vEditText, vRemoteServiceDefine.Uri))
                        {
                            vRemoteServiceDefine.Uri = vEditText;
                        }
                        break;
                    case (int)ERemoteServiceCol.rscDescription:
                        vEditText = m_dgvRemoteService.Cell(Row, Col).Text;
                        if (!CCommonOperation.SameText(vEditText, vRemoteServiceDefine.Description))
                        {
                            vRemoteServiceDefine.Description = vEditText;
                        }
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// 保存远程服务修改
        /// </summary>
        private void SaveRemoteServiceDefine()
        {
            // Persists through the manager; the grid is not reloaded afterwards, so it keeps
            // showing the edited values.
            this.RemoteServiceManager.BatchSave();
        }

        /// <summary>
        /// 根据用户类型、平台类型、应用定义加载远程服务数据
        /// </summary>
        /// <param name="AUserTypeID"></param>
        /// <param name="APlatformType"></param>
        /// <param name="AppID"></param>
        private void LoadRemoteServiceDefine(int AUserTypeID, EPlatformType APlatformType, string AppID)
        {
            try
            {
                m_RemoteSvcControl.BeginUpdate();
                // Resets to the header row only, then adds one row per returned definition, so row
                // i shows list item i-1. For example, three results give Rows = 4, with data in
                // rows 1 to 3.
                m_dgvRemoteService.Rows = 1;
                m_dgvRemoteService.AutoRedraw = false;
                CGridHelper.ClearGrid(m_dgvRemoteService);

                // Fills m_RemoteServiceList in place through ref.
                this.RemoteServiceManager.QueryRemoteServcieByPlatform(AUserTypeID, (int)APlatformType, AppID, ref m_RemoteServiceList);
                int vRow = 0;
                for (int i = 1; i <= m_RemoteServiceList.Count; i++)
                {
                    CRemoteServiceDefine vRemoteServiceDefine = m_RemoteServiceList[i - 1];
                    m_dgvRemoteService.Rows += 1;
                    this.SetRemoteServiceGridValue(i, vRemoteServiceDefine);
                }

                // Focuses the first data row when anything was loaded.
                if (m_dgvRemoteService.Rows > 1)
                {
                    m_dgvRemoteService.Cell(1, 0).SetFocus();
                }
            }
            finally
            {
                m_dgvRemoteService.AutoRedraw = true;
                m_dgvRemoteService.Refresh();
                m_RemoteSvcControl.EndUpdate();
            }
        }

        /// <summary>
        /// 设置远程服务表格的一行数据
        /// </summary>
        /// <param name="Row"></param>
        /// <param name="ARemoteServiceDefine"></param>
        private void SetRemoteServiceGridValue(int Row, CRemoteServiceDefine ARemoteServiceDefine)
        {
            // A null definition leaves the row blank.
            if (ARemoteServiceDefine != null)
            {
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscID).Text = ARemoteServiceDefine.RID.ToString();
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscSN).Text = ARemoteServiceDefine.SN.ToString();
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscServiceID).Text = ARemoteServiceDefine.ServiceID.ToString();
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscBizTypeID).Text = ARemoteServiceDefine.BiztypeID.ToString();
                // The business type name is written only when the ID resolves; otherwise the
                // cleared cell stays empty.
                CBizTypeDefine vBizTypeDefine = this.BizTypeManager.GetBizType(ARemoteServiceDefine.BiztypeID);
                if (vBizTypeDefine != null)
                {
                    m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscBizTypeName).Text = vBizTypeDefine.Name;
                }
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscPlatformType).Text = ARemoteServiceDefine.PlatformType.ToString();
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscPlatformName).Text = m_AppHelper.GetPlatformTypeName((EPlatformType)ARemoteServiceDefine.PlatformType);
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscObjectType).Text = ARemoteServiceDefine.ObjectType.ToString();
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscObjectTypeName).Text = m_AppHelper.GetObjectTypeName((ServiceComponentType)ARemoteServiceDefine.ObjectType);
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscServiceType).Text = ARemoteServiceDefine.ServiceType.ToString();
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscServiceTypeName).Text = m_AppHelper.GetServiceTypeName((EServiceType)ARemoteServiceDefine.ServiceType);
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscServiceName).Text = ARemoteServiceDefine.ServiceName;
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscUri).Text = ARemoteServiceDefine.Uri;
                m_dgvRemoteService.Cell(Row, (int)ERemoteServiceCol.rscDescription).Text = ARemoteServiceDefine.Description;
            }
        }
        #endregion

        #region 菜单控件事件
        /// <summary>
        /// With no node selected, nothing happens. For Application nodes, the platform and
        /// product-container keys are refused with a message, while the common service node and
        /// product nodes (whose key is an AppID) add a row. All other platforms add directly.
        /// </summary>
        private void m_btnNew_Click(object sender, EventArgs e)
        {
            CNodeTag vNodeTag = this.GetNodeTag();
            if (vNodeTag != null)
            {

                if (vNodeTag.PlatformType == EPlatformType.Application)
                {
                    if (CCommonOperation.SameText(vNodeTag.NodeKey, SNodeKey.AppPlatform)
                        || CCommonOperation.SameText(vNodeTag.NodeKey, SNodeKey.AppProduct))
                    {
                        this.ShowSystemMessage("请选择好公共服务或一个产品后再创建服务！");
                        return;
                    }
                    else
                    {
                        this.AddRemoteService();
                        return;
                    }
                }
                else
                {
                    this.AddRemoteService();
                }
            }
        }

        private void m_dgvRemoteService_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            // Skips cell writes made by code; EndCurrentEdit commits the editor text before the
            // cell is read.
            if (!m_RemoteSvcControl.IsUpdating)
            {
                m_dgvRemoteService.EndCurrentEdit();
                this.SetRemoteServiceEditValue(e.Row, e.Col);
            }
        }

        /// <summary>
        /// e.Index is used as the column. Updating is on while the hidden companion cell is
        /// written, so CellChange skips it, and the value is then copied explicitly through
        /// SetRemoteServiceEditValue. An empty combo, or a column without a case (such as
        /// rscPlatformName), changes nothing.
        /// </summary>
        private void m_dgvRemoteService_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {

            try
            {
                m_RemoteSvcControl.BeginUpdate();

                int vRow = m_dgvRemoteService.ActiveCell.Row;
                int vCol = e.Index;
                FlexCell.ComboBox vComboBox = m_dgvRemoteService.ComboBox(vCol);

                if ((vComboBox != null) && (vComboBox.Items.Count > 0))
                {
                    switch (vCol)
                    {
                        case (int)ERemoteServiceCol.rscObjectTypeName:
                            // Example: the helper maps SelectedIndex to an enum value, whose
                            // integer form is stored in the hidden rscObjectType cell and then
                            // parsed back into the definition.
                            ServiceComponentType vObjectType = m_AppHelper.GetObjectType(vComboBox.SelectedIndex);
                            m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscObjectType).Text = ((int)vObjectType).ToString();
                            this.SetRemoteServiceEditValue(vRow, (int)ERemoteServiceCol.rscObjectType);
                            break;
                        case (int)ERemoteServiceCol.rscServiceTypeName:
                            EServiceType vServiceType = m_AppHelper.GetServiceType(vComboBox.SelectedIndex);
                            m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscServiceType).Text = ((int)vServiceType).ToString();
                            this.SetRemoteServiceEditValue(vRow, (int)ERemoteServiceCol.rscServiceType);
                            break;
                        case (int)ERemoteServiceCol.rscBizTypeName:
                            // The combo's items were filled in BizTypeManager order in
                            // InitRemoteServiceView or UpdateView, so SelectedIndex doubles as an index into
                            // BizTypeManager. Reordering either side maps a pick to the wrong biz
                            // type.
                            CBizTypeDefine vBizTypeDefine = this.BizTypeManager[vComboBox.SelectedIndex];
                            if (vBizTypeDefine != null)
                            {
                                m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscBizTypeID).Text = vBizTypeDefine.BizTypeID.ToString();
                                this.SetRemoteServiceEditValue(vRow, (int)ERemoteServiceCol.rscBizTypeID);
                            }
                            break;
                        default: break;
                    }
                }
            }
            finally
            {
                m_RemoteSvcControl.EndUpdate();
            }
        }

        private void m_btnSaveApp_Click(object sender, EventArgs e)
        {
            // Commits text still open in the cell editor and writes the active cell before saving,
            // so an unfinished edit is included.
            m_dgvRemoteService.EndCurrentEdit();
            this.SetRemoteServiceEditValue(m_dgvRemoteService.ActiveCell.Row, m_dgvRemoteService.ActiveCell.Col);
            this.SaveRemoteServiceDefine();
        }

        /// <summary>
        /// Runs whenever the selection changes, including selections made by code.
        /// </summary>
        private void m_trvSort_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.ClickNode();
        }

        /// <summary>
        /// Clears the grid, then loads one of the following: a product node loads with its AppID;
        /// the common service node loads with an empty AppID; any other Application node leaves the
        /// grid empty; and every other platform loads with an empty AppID. A node without a tag
        /// loads nothing.
        /// </summary>
        private void ClickNode()
        {
            if (m_trvSort.SelectedNode != null)
            {
                this.ClearRemoteServiceGrid();
                // This is Unkonw when no node is selected or the node has no tag.
                EPlatformType vPlatformType = this.GetPlatformType();
                string vAppID = string.Empty;

                CNodeTag vNodeTag = this.GetNodeTag();
                if (vNodeTag != null)
                {
                    //清除数据
                    try
                    {
                        m_RemoteSvcControl.BeginUpdate();
                        m_dgvRemoteService.Rows = 1;
                        m_dgvRemoteService.AutoRedraw = false;
                        CGridHelper.ClearGrid(m_dgvRemoteService);
                    }
                    finally
                    {
                        m_dgvRemoteService.AutoRedraw = true;
                        m_dgvRemoteService.Refresh();
                        m_RemoteSvcControl.EndUpdate();
                    }

                    if (vPlatformType == EPlatformType.Application)
                    {
                        CAppDefine vAppDefine = this.GetAppDefine();
                        if (vAppDefine != null)
                        {
                            vAppID = vAppDefine.AppID;
                            this.LoadRemoteServiceDefine((int)vNodeTag.UserType, vPlatformType, vAppID);
                            return;
                        }
                        else
                        {
                            if (CCommonOperation.SameText(SNodeKey.AppPlatformCommService, vNodeTag.NodeKey))
                            {
                                this.LoadRemoteServiceDefine((int)vNodeTag.UserType, vPlatformType, vAppID);
                                return;
                            }
                        }
                    }
                    else
                    {
                        this.LoadRemoteServiceDefine((int)vNodeTag.UserType, vPlatformType, vAppID);
                    }
                }

            }
        }

        /// <summary>
        /// 获取当前是个应用
        /// </summary>
        /// <returns></returns>
        private CAppDefine GetAppDefine()
        {
            // Returns the CAppDefine only for product nodes; other Application nodes have a null
            // Tag, so the result is null.
            CAppDefine vAppDefine = null;
            CNodeTag vNodeTag = this.GetNodeTag();
            if ((vNodeTag != null) && (vNodeTag.PlatformType == EPlatformType.Application))
            {
                vAppDefine = (CAppDefine)vNodeTag.Tag;
            }
            return vAppDefine;
        }

        /// <summary>
        /// 获取选中节点的标记
        /// </summary>
        /// <returns></returns>
        private CNodeTag GetNodeTag()
        {
            CNodeTag vNodeTag = null;
            TreeNode vNode = m_trvSort.SelectedNode;
            if (vNode != null)
            {
                // A node with a null Tag gives null; a Tag of any type other than CNodeTag makes
                // the cast throw.
                vNodeTag = (CNodeTag)vNode.Tag;
            }
            return vNodeTag;
        }

        /// <summary>
        /// 获取选中的平台类型
        /// </summary>
        /// <returns></returns>
        private EPlatformType GetPlatformType()
        {
            EPlatformType vPlatformType = EPlatformType.Unkonw;
            CNodeTag vNodeTag = this.GetNodeTag();
            if (vNodeTag != null)
            {
                vPlatformType = vNodeTag.PlatformType;
            }
            return vPlatformType;
        }

        private void m_btnRefresh_Click(object sender, EventArgs e)
        {
            // The manager is refreshed first, so the tree rebuild and the final ClickNode reload
            // read fresh data; ClickNode does nothing if no node is selected afterwards.
            this.RemoteServiceManager.Refresh();
            this.ClearRemoteServiceGrid();
            this.InitTree();
            this.ClickNode();
        }

        private void ClearRemoteServiceGrid()
        {
            //清除数据
            try
            {
                // Clears data rows while updating is on, so CellChange ignores the writes.
                m_RemoteSvcControl.BeginUpdate();
                m_dgvRemoteService.AutoRedraw = false;
                m_dgvRemoteService.Rows = 1;
                CGridHelper.ClearGrid(m_dgvRemoteService);
            }
            finally
            {
                m_RemoteSvcControl.EndUpdate();
                m_dgvRemoteService.AutoRedraw = true;
                m_dgvRemoteService.Refresh();
            }
        }

        private void m_btnDeleteAppDefine_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this.GetLocalString("是否删除远程服务？"),
                this.GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    m_RemoteSvcControl.BeginUpdate();
                    m_dgvRemoteService.AutoRedraw = false;

                    // Every row in the selection is looked up by its hidden RID and passed to
                    // Delete before the rows leave the grid. For example, selecting rows 2 to 4
                    // gives three Delete calls.
                    for (int vRow = m_dgvRemoteService.Selection.FirstRow; vRow <= m_dgvRemoteService.Selection.LastRow; vRow++)
                    {
                        long vRID = 0;
                        Int64.TryParse(m_dgvRemoteService.Cell(vRow, (int)ERemoteServiceCol.rscID).Text, out vRID);
                        CRemoteServiceDefine vRemoteServiceDefine = this.RemoteServiceManager.Find(vRID);
                        this.RemoteServiceManager.Delete(vRemoteServiceDefine);
                    }
                    m_dgvRemoteService.Selection.DeleteByRow();
                }
                finally
                {
                    m_dgvRemoteService.AutoRedraw = true;
                    m_dgvRemoteService.Refresh();
                    m_RemoteSvcControl.EndUpdate();
                }
            }
        }

        private void m_btnCancelApp_Click(object sender, EventArgs e)
        {
            // Discards pending changes in the manager, then reloads the selected node so the grid
            // shows the manager's state.
            this.RemoteServiceManager.CancelEdit();
            this.ClickNode();
        }
        #endregion

        #endregion
    }
}
