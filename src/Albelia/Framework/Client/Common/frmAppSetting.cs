/*
 * Lets the user edit the database entries of the Biz configuration or the server entries of the
 * APP configuration, depending on the EditType passed to ShowView. InitUI builds a two-level tree:
 * each root node's Tag is an EPlatformType and each child's Tag is a CDBInfo or CRemoteServerInfo.
 * It also hosts the matching frmDBEdit or frmServerEdit view in the right panel. Changing the
 * selection first saves the entry being left (BeforeSelect) and then loads the new node into the
 * edit view (AfterSelect). New, delete and save write to the config file that GetConfigFilePath
 * picks from the root node's platform type, and closing the form offers to save pending edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using quaveTia.Client.Common;
using quaveTia.Common;
using System.Xml;
using quaveTia.Client;

namespace Albelia.Framework.Client.Common
{
    public partial class frmAppSetting : Form
    {
        private CClientAppConfig m_AppClientAppConfig = null;
        private CClientAppConfig m_BizClientAppConfig = null;
        private CClientAppConfig m_PartClientAppConfig = null;
        /// <summary>
        /// Supplies the path manager used by GetConfigFilePath and the configuration loader that
        /// NewServerInfo uses to read and rewrite the XML file.
        /// </summary>
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// Provides the configs the tree is built from and performs the add, save and delete of
        /// entries; it is also handed to each edit view when that view is created.
        /// </summary>
        private CClientAppSettingManager m_AppSettingManager = null;
        //权限配置接口
        private ISysConfigRole m_SysConfigRole = null;
        //数据库设置参数
        private CDBInfo m_DBInfo = null;
        //伺服器设置参数
        private CRemoteServerInfo m_ServerInfo = null;
        //窗体编辑：数据库，伺服器
        private EditType m_EditType = EditType.DB;
        /// <summary>
        /// Created on the first InitUI of each mode and then reused, so a form shown again keeps
        /// the same edit view instance.
        /// </summary>
        private frmDBEdit m_DBEditView = null;
        private frmServerEdit m_ServerEditView = null;

        //窗体是否已做修改
        private bool m_IsModified = false;
        //窗体是否完成加载
        private bool m_IsLoaded = false;

        public frmAppSetting()
        {
            InitializeComponent();
        }
        /// <summary>
        /// GetConfigFilePath reads m_SysConfigRole, and the tree builders and every edit operation
        /// read m_AppSettingManager; the parameterless constructor leaves both null.
        /// </summary>
        public frmAppSetting(ISysConfigRole ASysConfigRole, CClientAppSettingManager AAppSettingManager)
            : this()
        {
            this.m_SysConfigRole = ASysConfigRole;
            this.m_AppSettingManager = AAppSettingManager;
        }
        #region "自定义函数"
        /// <summary>
        /// Clears and refills the tree and the right panel for the current m_EditType. m_IsLoaded
        /// stays false until the rebuild is finished, so Save does nothing while the tree is being
        /// rebuilt.
        /// </summary>
        private void InitUI()
        {
            m_IsLoaded = false;
            m_trvList.Nodes.Clear();

            if (m_EditType == EditType.DB)
            {
                this.Text = CCommonOperation.LanguageConvert("编辑数据库");
                //建立树节点
                this.BuildDBTree();
                //显示数据库
                if (m_DBEditView == null)
                {
                    m_DBEditView = new frmDBEdit(m_AppSettingManager);
                }
                // Panel2 is emptied before the view attaches itself to it, so only one edit view
                // is hosted at a time.
                this.splitContainer1.Panel2.Controls.Clear();
                m_DBEditView.ShowView(this.splitContainer1.Panel2);
            }
            else
            {
                this.Text = CCommonOperation.LanguageConvert("编辑伺服器");
                //建立树节点
                this.BuildServerTree();
                //显示伺服器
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
        /// Maps a platform type to its config file. APP uses the role's AppConfigPath as given. Biz
        /// gives "&lt;biz platform path&gt;\Biz.config". Every other value uses the part platform
        /// path with "&lt;type&gt;.config", or "&lt;type&gt;_Price.config" when the application
        /// name equals "BrandPriceTool"; e.g. Part becomes Part_Price.config for that tool.
        /// </summary>
        private string GetConfigFilePath(EPlatformType APlatformType)
        {
            string vPlatformPath;
            string vConfigPath = string.Empty;

            if (APlatformType == EPlatformType.APP)
            {
                vConfigPath = this.m_SysConfigRole.AppRole.AppConfigPath;
            }
            else if (APlatformType == EPlatformType.Biz)
            {
                vPlatformPath = this.m_HelperContainer.SoftPathManger.GetBizPlatFormPath();
                vConfigPath = Path.Combine(vPlatformPath, string.Format("{0}.config", APlatformType.ToString()));
            }
            else
            {
                vPlatformPath = this.m_HelperContainer.SoftPathManger.GetPartPlatformPath();
                if (CCommonOperation.StringEquals(m_SysConfigRole.AppName, "BrandPriceTool"))
                {
                    vConfigPath = Path.Combine(vPlatformPath, string.Format("{0}_Price.config", APlatformType.ToString()));
                }
                else
                {
                    vConfigPath = Path.Combine(vPlatformPath, string.Format("{0}.config", APlatformType.ToString()));
                }
            }
            return vConfigPath;
        }
        #region "树节点函数"
        //建立树节点
        protected void BuildDBTree()
        {
            //业务平台
            TreeNode vBizParentNode = new TreeNode(CCommonOperation.LanguageConvert("业务数据库"));
            // The root Tag holds the platform type; NewDBInfo, SetUI, Save and the delete handler
            // cast it back to EPlatformType to choose the config file.
            vBizParentNode.Tag = EPlatformType.Biz;
            this.BuildDBChildNode(vBizParentNode, this.m_AppSettingManager.GetBizConfig());

            this.m_trvList.Nodes.Add(vBizParentNode);
        }
        //建立树节点
        protected void BuildDBChildNode(TreeNode AParentNode, CClientAppConfig AConfig)
        {
            // CreateNodes returns an array of DBCount null slots; the loop fills each slot by
            // index, and AddRange then adds them all in one call. A DBCount of 0 adds an empty
            // array.
            TreeNode[] pNodes = this.CreateNodes(AConfig.DBCount);
            //数据库
            for (int I = 0; I < AConfig.DBCount; I++)
            {
                CDBInfo vDBInfo = AConfig.GetDBInfoItem(I);
                TreeNode vNode = this.CreateNode(vDBInfo);
                pNodes[I] = vNode;
            }
            AParentNode.Nodes.AddRange(pNodes);
        }
        //建立树节点
        protected void BuildServerTree()
        {
            //帐号
            TreeNode vAPPParentNode = new TreeNode(CCommonOperation.LanguageConvert("帐号伺服器"));
            vAPPParentNode.Tag = EPlatformType.APP;
            this.BuildServerChildNode(vAPPParentNode, this.m_AppSettingManager.GetAppConfig());

            this.m_trvList.Nodes.Add(vAPPParentNode);
        }
        //建立树节点
        protected void BuildServerChildNode(TreeNode AParentNode, CClientAppConfig AConfig)
        {
            TreeNode[] pNodes = this.CreateNodes(AConfig.ServerCount);
            //伺服器
            for (int I = 0; I < AConfig.ServerCount; I++)
            {
                // Servers are read through the config's indexer, while databases are read with
                // GetDBInfoItem.
                CRemoteServerInfo vServerInfo = AConfig[I];
                TreeNode vNode = this.CreateNode(vServerInfo);
                pNodes[I] = vNode;
            }
            AParentNode.Nodes.AddRange(pNodes);
        }
        //创建树节点
        private TreeNode CreateNode(CDBInfo ADBInfo)
        {
            TreeNode vNode = new TreeNode();
            vNode.Text = ADBInfo.Description;
            // The child Tag is the config object itself, so Save and delete can pass that same
            // object to the manager.
            vNode.Tag = ADBInfo;
            return vNode;
        }
        //创建树节点
        private TreeNode CreateNode(CRemoteServerInfo AServerInfo)
        {
            TreeNode vNode = new TreeNode();
            vNode.Text = AServerInfo.Description;
            vNode.Tag = AServerInfo;
            return vNode;
        }
        //创建树节点集
        protected virtual TreeNode[] CreateNodes(int ACount)
        {
            // Virtual so a derived form can supply the array; this version returns ACount empty
            // slots that the callers fill.
            return new TreeNode[ACount];
        }
        #endregion
        #endregion
        #region "公开函数"
        //显示窗体（数据库）
        public bool ShowView(out CDBInfo ADBInfo, EditType AEditType)
        {
            bool vResult = false;
            this.m_EditType = AEditType;
            ADBInfo = null;
            //初始化UI
            this.InitUI();
            if (this.ShowDialog() == DialogResult.OK)
            {
                vResult = true;
                ADBInfo = this.m_DBInfo;
            }
            return vResult;
        }
        //显示窗体（伺服器）
        public bool ShowView(out CRemoteServerInfo AServerInfo, EditType AEditType)
        {
            bool vResult = false;
            this.m_EditType = AEditType;
            AServerInfo = null;
            //初始化UI
            this.InitUI();
            if (this.ShowDialog() == DialogResult.OK)
            {
                vResult = true;
                AServerInfo = this.m_ServerInfo;
            }
            return vResult;
        }
        //新建数据库信息（配置档）
        private void NewDBInfo()
        {
            TreeNode vParentNode;
            if (this.m_trvList.SelectedNode.Parent == null)
            {
                vParentNode = this.m_trvList.SelectedNode;
            }
            else
            {
                vParentNode = this.m_trvList.SelectedNode.Parent ;
            }
            //平台类型
            EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;
            //数据库信息
            CDBInfo vDBInfo = new CDBInfo();
            
            if (pPlatformType == EPlatformType.Biz)
            {
                // The new ID is one above what MaxDBID returns; e.g. 5 gives 6.
                vDBInfo.ID = this.m_AppSettingManager.GetBizConfig().MaxDBID() + 1;
            }
            else if (pPlatformType == EPlatformType.Part)
            {
                vDBInfo.ID = this.m_AppSettingManager.GetPartConfig().MaxDBID() + 1;
            }
            
            vDBInfo.Description = CCommonOperation.LanguageConvert("新建数据库");
            //更新配置对象
            this.m_AppSettingManager.AddDBInfo(this.GetConfigFilePath(pPlatformType), vDBInfo);
            //树节点
            TreeNode vNode = this.CreateNode(vDBInfo);
            // The entry is written to the config file before its node is added. The edit view is
            // then pointed at the new entry, but the new node is not selected.
            vParentNode.Nodes.Add(vNode);
            //结果
            this.m_DBEditView.ResetUI(vDBInfo, pPlatformType);
        }
        //新建服务器信息（配置档）
        private void NewServerInfo()
        {
            TreeNode vParentNode;
            if (this.m_trvList.SelectedNode.Parent == null)
            {
                vParentNode = this.m_trvList.SelectedNode;
            }
            else
            {
                vParentNode = this.m_trvList.SelectedNode.Parent ;
            }
            //平台类型
            EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;
            //服务器信息
            CRemoteServerInfo vServerInfo = new CRemoteServerInfo();

            if (pPlatformType == EPlatformType.APP)
            {
                vServerInfo.ID = this.m_AppSettingManager.GetAppConfig().MaxServerID() + 1;
            }
            else if (pPlatformType == EPlatformType.Biz)
            {
                vServerInfo.ID = this.m_AppSettingManager.GetBizConfig().MaxServerID() + 1;
            }
            else if (pPlatformType == EPlatformType.Part)
            {
                vServerInfo.ID = this.m_AppSettingManager.GetPartConfig().MaxServerID() + 1;
            }

            vServerInfo.Description = CCommonOperation.LanguageConvert("新建伺服器");
            //更新配置档
            string vPath = this.GetConfigFilePath(pPlatformType);
            // The server entry is added to the loaded XML document, which is then saved back to
            // the same path. Databases instead pass the path straight to AddDBInfo.
            XmlDocument vXmlDocument = this.m_HelperContainer.ConfigurationManager.Load(vPath);
            this.m_AppSettingManager.AddServerInfo(vXmlDocument, vServerInfo);
            vXmlDocument.Save(vPath);
            //树节点
            TreeNode vNode = this.CreateNode(vServerInfo);
            vParentNode.Nodes.Add(vNode);
            //结果
            this.m_ServerEditView.ResetUI(vServerInfo, pPlatformType);
        }
        //设置属性编辑窗体
        private void SetUI(TreeNode ANode)
        {
            // A root node sends a null entry together with its own platform type to the edit view.
            // A child node sends its Tag entry together with its parent's platform type.
            if (this.m_EditType == EditType.DB)
            {
                //数据库信息项
                CDBInfo vDBInfo = null;
                TreeNode vParentNode;
                if (ANode.Parent == null)
                {
                    vParentNode = ANode;
                }
                else
                {
                    vParentNode = ANode.Parent;
                    vDBInfo = (CDBInfo)ANode.Tag;
                }
                EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;

                this.m_DBEditView.ResetUI(vDBInfo, pPlatformType);
            }
            else
            {
                //伺服器信息项
                CRemoteServerInfo vServerInfo = null;
                TreeNode vParentNode;
                if (ANode.Parent == null)
                {
                    vParentNode = ANode;
                }
                else
                {
                    vParentNode = ANode.Parent;
                    vServerInfo = (CRemoteServerInfo)ANode.Tag;
                }
                EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;

                this.m_ServerEditView.ResetUI(vServerInfo, pPlatformType);
            }
        }
        //保存属性
        private void Save(TreeNode ANode)
        {
            // Works on m_trvList.SelectedNode rather than ANode. When called from BeforeSelect the
            // selection has not changed yet, so the entry being left is the one saved. Nothing is
            // written unless loading has finished, the active view reports IsModified and a child
            // node is selected. IsModified is then cleared so the same edits are not saved again.
            if (this.m_IsLoaded)
            {
                if (this.m_EditType == EditType.DB)
                {
                    if (this.m_DBEditView.IsModified)
                    {
                        //数据库信息项
                        CDBInfo vDBInfo = null;
                        TreeNode vParentNode;
                        if (this.m_trvList.SelectedNode.Parent == null)
                        {
                            vParentNode = this.m_trvList.SelectedNode;
                        }
                        else
                        {
                            vParentNode = this.m_trvList.SelectedNode.Parent;
                            vDBInfo = (CDBInfo)this.m_trvList.SelectedNode.Tag;
                        }
                        if (vDBInfo != null)
                        {
                            EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;
                            this.m_AppSettingManager.SaveDBSetting(this.GetConfigFilePath(pPlatformType), vDBInfo);
                            this.m_DBEditView.IsModified = false;
                        }
                    }
                }
                else
                {
                    if (this.m_ServerEditView.IsModified)
                    {
                        //服务器信息项
                        CRemoteServerInfo vServerInfo = null;
                        TreeNode vParentNode;
                        if (this.m_trvList.SelectedNode.Parent == null)
                        {
                            vParentNode = this.m_trvList.SelectedNode;
                        }
                        else
                        {
                            vParentNode = this.m_trvList.SelectedNode.Parent;
                            vServerInfo = (CRemoteServerInfo)this.m_trvList.SelectedNode.Tag;

                        }
                        if (vServerInfo != null)
                        {
                            EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;
                            this.m_AppSettingManager.SaveServerSetting(this.GetConfigFilePath(pPlatformType), vServerInfo);
                            this.m_ServerEditView.IsModified = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region "UI事件处理"
        //退出
        private void m_tbExit_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which asks whether to save unsaved edits.
            this.Close();
        }
        //新建
        private void m_tbNew_Click(object sender, EventArgs e)
        {
            if (this.m_EditType == EditType.DB)
            {
                this.NewDBInfo();
            }
            else
            {
                this.NewServerInfo();
            }
        }
        //树节点选择前保存
        private void m_trvList_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // e.Node is the node about to be selected; Save ignores it and saves the current
            // selection instead.
            this.Save(e.Node);
        }
        //树节点选择后
        private void m_trvList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //更新属性编辑
            this.SetUI(e.Node);           
        }
        //删除
        private void m_tbDelete_Click(object sender, EventArgs e)
        {
            if (this.m_EditType == EditType.DB)
            {
                //数据库信息项
                CDBInfo vDBInfo = null;
                TreeNode vParentNode;
                if (this.m_trvList.SelectedNode.Parent == null)
                {
                    vParentNode = this.m_trvList.SelectedNode;
                }
                else
                {
                    vParentNode = this.m_trvList.SelectedNode.Parent;
                    vDBInfo = (CDBInfo)this.m_trvList.SelectedNode.Tag;
                }
                EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;
                
                // Only child entries are deleted; with a root node selected vDBInfo stays null and
                // nothing happens. The config file is changed before the node is removed, and the
                // editor is then reset for whatever node is selected after the removal.
                if (!this.m_trvList.SelectedNode.Equals(vParentNode) && vDBInfo != null)
                {
                    //删除数据库
                    this.m_AppSettingManager.DeleteDBInfo(this.GetConfigFilePath(pPlatformType), vDBInfo);
                    //删除树节点
                    this.m_trvList.SelectedNode.Remove();

                    this.SetUI(this.m_trvList.SelectedNode);
                }
            }
            else
            {
                //服务器信息项
                CRemoteServerInfo vServerInfo = null;
                TreeNode vParentNode;
                if (this.m_trvList.SelectedNode.Parent == null)
                {
                    vParentNode = this.m_trvList.SelectedNode;
                }
                else
                {
                    vParentNode = this.m_trvList.SelectedNode.Parent;
                    vServerInfo = (CRemoteServerInfo)this.m_trvList.SelectedNode.Tag;
                }
                EPlatformType pPlatformType = (EPlatformType)vParentNode.Tag;
                
                // Same rule as for databases: only a selected server child is removed from the
                // config file and then from the tree.
                if (!this.m_trvList.SelectedNode.Equals(vParentNode) && vServerInfo != null)
                {
                    //删除伺服器
                    this.m_AppSettingManager.DeleteServerInfo(this.GetConfigFilePath(pPlatformType), vServerInfo);
                    //删除树节点
                    this.m_trvList.SelectedNode.Remove();

                    this.SetUI(this.m_trvList.SelectedNode);
                }
            }
        }
        //关闭窗体前
        private void frmAppSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool vIsMyModified = false;
            if (this.m_EditType == EditType.DB)
            {
                // Only the view for the current mode is checked; InitUI created it before the
                // dialog was shown.
                vIsMyModified = this.m_DBEditView.IsModified;
            }
            else
            {
                vIsMyModified = this.m_ServerEditView.IsModified;
            }
            //提示是否保存
            if (vIsMyModified)
            {
                // OK saves the current entry and Cancel drops the edits. Either way the form still
                // closes, because e.Cancel is never set.
                if (MessageBox.Show("已做修改，是否保存？", "系统消息", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    this.Save(this.m_trvList.SelectedNode);
                }
            }
        }
        #endregion
    }
}
