/*
 * Edits client configuration entries in a modal dialog, either database entries or remote server
 * entries depending on the EditType passed to ShowView. InitUI builds a two-level tree: each root
 * node carries an EPlatformType in its Tag, and each child carries the CDBInfo or
 * CRemoteServerInfo it shows. InitUI also places the matching edit view in the right-hand panel.
 * Selecting a node first saves pending edits of the node being left (BeforeSelect to Save), then
 * loads the new node into the edit view (AfterSelect to SetUI). New, save and delete take the
 * platform from the root node, use GetConfigFilePath to pick the file, and write through
 * CClientAppSettingManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Albelia.Framework.Client.Common;
using System.Xml;

using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 配置文件编辑器
    /// </summary>
    public partial class frmAppSetting : Form
    {

        /// <summary>
        /// 配置管理
        /// </summary>
        private CClientAppConfig m_AppClientAppConfig;
        /// <summary>
        /// 业务配置管理
        /// </summary>
        private CClientAppConfig m_BizClientAppConfig;
        /// <summary>
        /// 子系统编辑配置
        /// </summary>
        private CClientAppConfig m_PartClientAppConfig;

        /// <summary>
        /// 客户端配置管理类
        /// </summary>
        private CClientAppSettingManager m_AppSettingManager;
        /// <summary>
        /// 系统配置角色
        /// </summary>
        private ISysConfigRole m_SysConfigRole;

        /// <summary>
        /// 数据库信息
        /// </summary>
        private CDBInfo m_DBInfo;
        /// <summary>
        /// 伺服器
        /// </summary>
        private CRemoteServerInfo m_ServerInfo;

        /// <summary>
        /// 编辑类型
        /// </summary>
        private EditType m_EditType = EditType.DB;
        /// <summary>
        /// 数据库编辑视图
        /// </summary>
        private frmDBEdit m_DBEditView;
        /// <summary>
        /// 伺服器编辑视图
        /// </summary>
        private frmServerEdit m_ServerEditView;

        /// <summary>
        /// 接口
        /// </summary>
        private CHelperContainer m_HelperContainer = new CHelperContainer();

        /// <summary>
        /// 初始化
        /// </summary>
        public frmAppSetting()
        {
            InitializeComponent();

            
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="AAppSettingManager"></param>
        public frmAppSetting(ISysConfigRole ASysConfigRole, CClientAppSettingManager AAppSettingManager)
            : this()
        {
            // Both must be set before ShowView is called, because InitUI, GetConfigFilePath and
            // the new, save and delete paths use them directly; the parameterless constructor
            // leaves them null.
            this.m_SysConfigRole = ASysConfigRole;
            this.m_AppSettingManager = AAppSettingManager;
        }

        /// <summary>
        /// 是否做了修改
        /// </summary>
        private bool m_IsModified;
        /// <summary>
        /// 是否已加载
        /// </summary>
        private bool m_IsLoaded;

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void InitUI()
        {
            // Kept false while the tree is cleared and refilled, so any selection events raised
            // during the rebuild reach Save as a no-op; it becomes true only after the edit view
            // is in place.
            m_IsLoaded = false;

            m_trvList.Nodes.Clear();

            if (m_EditType == EditType.DB)
            {
                this.Text = CCommonOperation.LanguageConvert("编辑数据库");

                BuildDBTree();

                // The edit view is created on first use and reused by later ShowView calls of the
                // same edit type; Panel2 is cleared first so only one view sits in the panel when
                // switching between database and server mode.
                if (m_DBEditView == null)
                {
                    m_DBEditView = new frmDBEdit(m_AppSettingManager);
                }

                this.splitContainer1.Panel2.Controls.Clear();
                m_DBEditView.ShowView(this.splitContainer1.Panel2);
            }
            else
            {
                this.Text = CCommonOperation.LanguageConvert("编辑伺服器");

                BuildServerTree();

                if (m_ServerEditView == null)
                {
                    m_ServerEditView = new frmServerEdit(m_AppSettingManager);
                }

                this.splitContainer1.Panel2.Controls.Clear();
                m_ServerEditView.ShowView(this.splitContainer1.Panel2);
            }

            m_IsLoaded = true;
        }

        /// <summary>
        /// 得到配置文件路径
        /// </summary>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        private string GetConfigFilePath(EPlatformType APlatformType)
        {
            string sPath = String.Empty;

            if (APlatformType == EPlatformType.Application)
            {
                sPath = m_SysConfigRole.AppRole.AppConfigPath;
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                // The business databases are read from the settings manager's file (SP\BizPlatform.spf),
                // so edits are written there too. Application uses the role's own config path.
                sPath = m_AppSettingManager.GetConfigFilePath(APlatformType);
            }
            else
            {
                // Any platform type other than Application and BizPlatform falls to this branch,
                // and the file name is built from the enum member's name.
                string oDir = m_HelperContainer.SoftPathManger.GetPartPlatformPath();

                // The "BrandPriceTool" application keeps its own Part file. For example, it gets
                // "PartPlatform_Price.config" in the part platform directory, while every other
                // application gets "PartPlatform.config".
                if (CCommonOperation.StringEquals(m_SysConfigRole.AppName, "BrandPriceTool"))
                {
                    sPath = Path.Combine(oDir, String.Format("{0}_Price.config", APlatformType.ToString()));
                }
                else
                {
                    sPath = Path.Combine(oDir, String.Format("{0}.config", APlatformType.ToString()));
                }
                
            }

            return sPath;
        }
        /// <summary>
        /// 构造数据库树视图
        /// </summary>
        protected void BuildDBTree()
        {
            // Database mode shows a single root for the business platform. Its Tag holds
            // EPlatformType.BizPlatform, which NewDBInfo, Save and the delete handler read back
            // from the parent node to pick the config file.
            TreeNode oBizParentNode;
            oBizParentNode = new TreeNode(CCommonOperation.LanguageConvert("业务数据库"));
            oBizParentNode.Tag = EPlatformType.BizPlatform;

            BuildDBChildNode(oBizParentNode, m_AppSettingManager.GetBizConfig());
            this.m_trvList.Nodes.Add(oBizParentNode);
            
        }

        /// <summary>
        /// 构造树视图刷新子结点（具体到某个类型）
        /// </summary>
        /// <param name="AParentNode"></param>
        /// <param name="AConfig"></param>
        protected void BuildDBChildNode(TreeNode AParentNode,CClientAppConfig AConfig)
        {
            // CreateNodes returns ACount empty slots that the loop fills by index; with a count of
            // zero the array is empty and the root gets no children.
            TreeNode[] oDBNodes = CreateNodes(AConfig.DBCount);

            for (int iIndex = 0; iIndex < AConfig.DBCount; iIndex++)
            {
                CDBInfo oDBInfo= AConfig.GetDBInfoItem(iIndex);

                TreeNode oChildNode = CreateNode(oDBInfo);
                oDBNodes[iIndex] = oChildNode;
            }
            AParentNode.Nodes.AddRange(oDBNodes);
        }

        /// <summary>
        /// 构造伺服器
        /// </summary>
        protected void BuildServerTree()
        {
            // Server mode likewise shows one root, tagged with the Application platform and filled
            // from the app config.
            TreeNode oAppParentNode;
            oAppParentNode = new TreeNode(CCommonOperation.LanguageConvert("帐号伺服器"));
            oAppParentNode.Tag = EPlatformType.Application;

            BuildServerChildNode(oAppParentNode, m_AppSettingManager.GetAppConfig());
            this.m_trvList.Nodes.Add(oAppParentNode);
        }

        /// <summary>
        /// 构造伺服器
        /// </summary>
        /// <param name="AParentNode"></param>
        /// <param name="AConfig"></param>
        protected void BuildServerChildNode(TreeNode AParentNode, CClientAppConfig AConfig)
        {
            TreeNode[] oServerNodes = CreateNodes(AConfig.ServerCount);
            for (int iIndex = 0; iIndex < AConfig.ServerCount; iIndex++)
            {
                // Servers are read through the config's indexer, whereas databases use
                // GetDBInfoItem.
                CRemoteServerInfo oServerInfo = AConfig[iIndex];

                TreeNode oChildNode = CreateNode(oServerInfo);
                oServerNodes[iIndex] = oChildNode;
            }
            AParentNode.Nodes.AddRange(oServerNodes);
        }

        /// <summary>
        /// 创建数据库结点
        /// </summary>
        /// <param name="ADBInfo"></param>
        /// <returns></returns>
        private TreeNode CreateNode(CDBInfo ADBInfo)
        {
            TreeNode oNode = new TreeNode();
            oNode.Text = ADBInfo.Description;
            // The Tag references the entry object itself, so SetUI, Save and delete later act on
            // this same CDBInfo through the node.
            oNode.Tag = ADBInfo;

            return oNode;
        }

        /// <summary>
        /// 创建伺服器树视图结点
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <returns></returns>
        private TreeNode CreateNode(CRemoteServerInfo AServerInfo)
        {
            TreeNode oNode = new TreeNode();
            oNode.Text = AServerInfo.Description;
            oNode.Tag = AServerInfo;

            return oNode;
        }

        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="ACount"></param>
        /// <returns></returns>
        protected virtual TreeNode[] CreateNodes(int ACount)
        {
            // Virtual so a subclass can supply the array; the base returns ACount null slots that
            // the caller must fill before AddRange.
            return new TreeNode[ACount];
        }

        /// <summary>
        /// 显示数据库编辑视图
        /// </summary>
        /// <param name="ADBInfo">数据库基础信息</param>
        /// <param name="AEditType">编辑视图</param>
        /// <returns></returns>
        public bool ShowView(out CDBInfo ADBInfo, EditType AEditType)
        {
            bool IsOK = false;
            // Set before InitUI, which reads it to decide which tree and edit view to build.
            m_EditType = AEditType;
            ADBInfo = null;

            InitUI();

            // Blocks until the dialog closes. ADBInfo becomes the entry last chosen by SetUI only
            // when the result is OK; it stays null otherwise, and is also null if a root node was
            // last selected.
            if (this.ShowDialog() == DialogResult.OK)
            {
                IsOK = true;
                ADBInfo = m_DBInfo;
            }

            return IsOK;
        }

        /// <summary>
        /// 显示伺服器编辑视图
        /// </summary>
        /// <param name="AServerInfo">伺服器基础信息</param>
        /// <param name="AEditType">编辑类型</param>
        /// <returns></returns>
        public bool ShowView(out CRemoteServerInfo AServerInfo, EditType AEditType)
        {
            bool IsOK = false;
            m_EditType = AEditType;
            AServerInfo = null;

            // Same flow as the database overload, returning the last selected server entry on OK.
            InitUI();

            if (this.ShowDialog() == DialogResult.OK)
            {
                IsOK = true;
                AServerInfo = m_ServerInfo;
            }
            return IsOK;
        }

        /// <summary>
        /// 新建数据库
        /// </summary>
        private void NewDBInfo()
        {
            TreeNode oNode;
            // The platform comes from the root: a selected root is used as is, otherwise the
            // selected child's parent. A node must be selected when this runs.
            if (m_trvList.SelectedNode.Parent == null)
            { oNode = m_trvList.SelectedNode; }
            else
            { oNode = m_trvList.SelectedNode.Parent; }

            EPlatformType oPlatType = (EPlatformType)oNode.Tag;

            CDBInfo oDBInfo = new CDBInfo();

            // New IDs continue after the largest existing one; for example, if the highest
            // database ID in the business config is 3, the new entry gets 4.
            if (oPlatType == EPlatformType.BizPlatform)
            {
                oDBInfo.ID = m_AppSettingManager.GetBizConfig().MaxDBID() + 1;
            }
            else if (oPlatType == EPlatformType.PartPlatform)
            {
                oDBInfo.ID = m_AppSettingManager.GetPartConfig().MaxDBID() + 1;
            }

            oDBInfo.Description = CCommonOperation.LanguageConvert("新建数据库");

            #region  更改配置信息

            // The entry is written to the platform's config file before its tree node is created.
            m_AppSettingManager.AddDBInfo(GetConfigFilePath(oPlatType),oDBInfo);

            #endregion

            TreeNode oDBNode = CreateNode(oDBInfo); ;

            oNode.Nodes.Add(oDBNode);
            // Assigning SelectedNode raises BeforeSelect and AfterSelect, so pending edits of the
            // previous node are saved and SetUI loads the new entry into the view and m_DBInfo.
            m_trvList.SelectedNode = oDBNode;

            // The editor is reset again explicitly with the new entry and its platform.
            m_DBEditView.ResetUI(oDBInfo, oPlatType);
        }
        /// <summary>
        /// 新建伺服器
        /// </summary>
        private void NewServerInfo()
        {
            TreeNode oNode;
            if (m_trvList.SelectedNode.Parent == null)
            { oNode = m_trvList.SelectedNode; }
            else
            { oNode = m_trvList.SelectedNode.Parent; }

            EPlatformType oPlatType = (EPlatformType)oNode.Tag;

            CRemoteServerInfo oServerInfo = new CRemoteServerInfo();

            if (oPlatType == EPlatformType.Application)
            {
                oServerInfo.ID = m_AppSettingManager.GetAppConfig().MaxServerID() + 1;
            }
            else if (oPlatType == EPlatformType.BizPlatform)
            {
                oServerInfo.ID = m_AppSettingManager.GetBizConfig().MaxServerID() + 1;
            }
            else if (oPlatType == EPlatformType.PartPlatform)
            {
                oServerInfo.ID = m_AppSettingManager.GetPartConfig().MaxServerID() + 1;
            }

            oServerInfo.Description = CCommonOperation.LanguageConvert("新建伺服器");


            #region  更改配置信息
            // Unlike NewDBInfo, the server is added by loading the XML file, letting the manager
            // append the entry to that document, and saving it back to the same path; without the
            // Save call the change would not reach the file.
            string sPath = this.GetConfigFilePath(oPlatType);
            XmlDocument oDoc = m_HelperContainer.ConfigurationManager.Load(sPath);

            m_AppSettingManager.AddServerInfo(oDoc, oServerInfo);

            oDoc.Save(sPath);

            #endregion

            TreeNode oServerNode = CreateNode(oServerInfo); ;

            oNode.Nodes.Add(oServerNode);
            // As with databases, this selection fires Save for the previous node and SetUI for the
            // new one.
            m_trvList.SelectedNode = oServerNode;

            m_ServerEditView.ResetUI(oServerInfo, oPlatType);
        }

        private void SetUI(TreeNode ANode)
        {
            if (m_EditType == EditType.DB)
            {
                CDBInfo oDBInfo = null;
                TreeNode oNode;

                // A root node carries only the platform type, so the editor is reset with a null
                // entry and m_DBInfo becomes null; a child node supplies its entry itself and the
                // platform through its parent.
                if (ANode.Parent == null)
                {
                    oNode = ANode;
                }
                else
                {
                    oNode = ANode.Parent;
                    oDBInfo = (CDBInfo)ANode.Tag;
                }

                EPlatformType oPlatType = (EPlatformType)oNode.Tag;

                m_DBEditView.ResetUI(oDBInfo, oPlatType);
                m_DBInfo = oDBInfo;
            }
            else
            {
                CRemoteServerInfo oServerInfo = null;
                TreeNode oNode;

                // Same root-or-child rule as the database branch; selecting a root leaves
                // m_ServerInfo null.
                if (ANode.Parent == null)
                {
                    oNode = ANode;
                }
                else
                {
                    oNode = ANode.Parent;
                    oServerInfo = (CRemoteServerInfo)ANode.Tag;
                }

                EPlatformType oPlatType = (EPlatformType)oNode.Tag;

                m_ServerEditView.ResetUI(oServerInfo, oPlatType);
                m_ServerInfo = oServerInfo;
            }
        }

        /// <summary>
        /// Works on m_trvList.SelectedNode. When called from BeforeSelect the selection has not
        /// changed yet, so this is the node being left and its edits are written before the view
        /// switches.
        /// </summary>
        private void Save(TreeNode ANode)
        {
            // Does nothing while InitUI is rebuilding the tree.
            if (m_IsLoaded)
            {
                if (m_EditType == EditType.DB)
                {
                    // Writes only when the edit view reports changes, then clears that flag. A
                    // selected root has no entry, so nothing is written for it.
                    if (m_DBEditView.IsModified)
                    {
                        CDBInfo oDBInfo = null;
                        TreeNode oNode;

                        if (m_trvList.SelectedNode.Parent == null)
                        {
                            oNode = m_trvList.SelectedNode;
                        }
                        else
                        {
                            oNode = m_trvList.SelectedNode.Parent;
                            oDBInfo = (CDBInfo)m_trvList.SelectedNode.Tag;
                        }

                        if (oDBInfo != null)
                        {
                            EPlatformType oPlatType = (EPlatformType)oNode.Tag;

                            // The entry is saved to the file of the platform its root node names.
                            m_AppSettingManager.SaveDBSetting(GetConfigFilePath(oPlatType), oDBInfo);

                            m_DBEditView.IsModified = false;
                        }
                    }
                }
                else
                {
                    if (m_ServerEditView.IsModified)
                    {
                        CRemoteServerInfo oServerInfo = null;
                        TreeNode oNode;

                        if (m_trvList.SelectedNode.Parent == null)
                        {
                            oNode = m_trvList.SelectedNode;
                        }
                        else
                        {
                            oNode = m_trvList.SelectedNode.Parent;
                            oServerInfo = (CRemoteServerInfo)m_trvList.SelectedNode.Tag;
                        }

                        if (oServerInfo != null)
                        {
                            EPlatformType oPlatType = (EPlatformType)oNode.Tag;

                            // Server entries are saved through the same platform-to-file lookup.
                            m_AppSettingManager.SaveServerSetting(GetConfigFilePath(oPlatType), oServerInfo);

                            m_ServerEditView.IsModified = false;
                        }
                    }
                }
            }
        }

        private void m_tbExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void m_tbNew_Click(object sender, EventArgs e)
        {
            // The toolbar's New button adds the kind of entry matching the current edit mode.
            if (m_EditType == EditType.DB)
            {
                NewDBInfo();
            }
            else
            {
                NewServerInfo();
            }
        }

        private void m_trvList_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Fires before the selection moves, which lets Save still see the outgoing node.
            Save(e.Node);
        }

        private void m_trvList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Fires after the selection moves, loading the newly selected node into the edit view.
            SetUI(e.Node);
        }

        private void m_tbDelete_Click(object sender, EventArgs e)
        {
            if (m_EditType == EditType.DB)
            {
                CDBInfo oDBInfo = null;
                TreeNode oNode;

                if (m_trvList.SelectedNode.Parent == null)
                {
                    oNode = m_trvList.SelectedNode;
                }
                else
                {
                    oNode = m_trvList.SelectedNode.Parent;
                    oDBInfo = (CDBInfo)m_trvList.SelectedNode.Tag;
                }

                EPlatformType oPlatType = (EPlatformType)oNode.Tag;

                // Root nodes are never deleted: the selected node must differ from its platform
                // root and must carry an entry.
                if (!m_trvList.SelectedNode.Equals(oNode) && oDBInfo != null)
                {
                    // The entry is removed from the config file first, then its node from the
                    // tree; SetUI then loads whatever node the tree has selected afterwards.
                    m_AppSettingManager.DeleteDBInfo(GetConfigFilePath(oPlatType), oDBInfo);
                    m_trvList.SelectedNode.Remove();

                    SetUI(m_trvList.SelectedNode);
                }
            }
            else
            {
                CRemoteServerInfo oServerInfo = null;
                TreeNode oNode;

                if (m_trvList.SelectedNode.Parent == null)
                {
                    oNode = m_trvList.SelectedNode;
                }
                else
                {
                    oNode = m_trvList.SelectedNode.Parent;
                    oServerInfo = (CRemoteServerInfo)m_trvList.SelectedNode.Tag;
                }

                EPlatformType oPlatType = (EPlatformType)oNode.Tag;

                // Same guard as the database branch: only a child node with a server entry is
                // removed.
                if (!m_trvList.SelectedNode.Equals(oNode) && oServerInfo != null)
                {
                    // Deletes from the platform's file, then from the tree, then refreshes the
                    // view from the new selection.
                    m_AppSettingManager.DeleteServerInfo(GetConfigFilePath(oPlatType), oServerInfo);
                    m_trvList.SelectedNode.Remove();

                    SetUI(m_trvList.SelectedNode);
                }
            }

        }

        private void frmAppSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the edit view of the current mode is asked whether it has unsaved changes.
            bool IsModified = false;

            if (m_EditType == EditType.DB)
            {
                IsModified = m_DBEditView.IsModified;
            }
            else
            {
                IsModified = m_ServerEditView.IsModified;
            }

            if (IsModified)
            {
                // Choosing OK saves the selected node's entry before the form closes.
                if (MessageBox.Show(
                        "已做修改，是否保存？",
                        "系统消息",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Save(m_trvList.SelectedNode);
                }
            }
        }
    }
}
