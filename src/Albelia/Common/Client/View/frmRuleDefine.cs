/*
 * Shows a three-level tree (system options at the root, group-policy versions under options, and
 * group policies under versions) and lets the user create, rename, edit and delete entries through
 * the toolbar, a right-click menu and in-place label editing. Root nodes come from
 * SystemOptionalManager.Load. A node's children are rebuilt from its Tag's GetList each time that
 * node is selected. Every node's Name holds its level as a CSystemOptionalType value and its Tag
 * holds the matching define object, so handlers branch on Name and cast Tag or Parent.Tag to the
 * type of that level. Selecting a group-policy node hosts an editor in the right-hand panel, and
 * that editor reports saves back through OnSaveEvent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalbeRex;
using quaveTia.Common;
using System.Data;

namespace Albelia.Common.Client.View
{
    public partial class frmRuleDefine : CBaseView
    {
        /// <summary>
        /// Passed on to each hosted group-policy editor. The constructor also reads ManagerPlatform
        /// from it.
        /// </summary>
        CToolApplication m_Application = null;
        CAccountManagerPlatform m_ManagerPlatform = null;

        /// <summary>
        /// Set while the tree is settled. LoadSystemOptional builds the root list only while this
        /// is false, UpdateView clears it to force a rebuild, the child loaders clear it during a
        /// rebuild, and AfterLabelEdit saves nothing while it is false.
        /// </summary>
        bool m_IsLoaded = false;
        frmLoginGroupPolicy m_GroupPolicyView;
        frmAccountGroupPolicy m_AccountGroupPolicyView;
        /// <summary>
        /// Both dialogs are created on first use by GetOptionalEditDialog and GetVersionEditDialog
        /// and then reused, so one instance serves every later edit.
        /// </summary>
        frmSystemOptionalEdit m_OptionalEditDlg = null;
        frmEditGroupPolicyVersion m_VersionEditDlg = null;

        /// <summary>
        /// InitializeComponent must run before anything else so the designer controls exist.
        /// AToolApp must be non-null because its ManagerPlatform is read here.
        /// </summary>
        public frmRuleDefine(CToolApplication AToolApp)
        {
            InitializeComponent();
            m_Application = AToolApp;
            m_ManagerPlatform = AToolApp.ManagerPlatform;
        }

        /// <summary>
        /// Refresh runs on the manager before the reload, so the tree is rebuilt from current data.
        /// Clearing m_IsLoaded first is what lets LoadSystemOptional run again.
        /// </summary>
        public override void UpdateView()
        {
            m_IsLoaded = false;
            m_ManagerPlatform.SystemOptionalManager.Refresh();
            LoadSystemOptional();
        }

        /// <summary>
        /// Moves the form's m_WorkArea into the host panel instead of showing the form itself.
        /// Calls after the first one load nothing, because m_IsLoaded is already set.
        /// </summary>
        public override void ShowView(Panel APanel)
        {
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = DockStyle.Fill;
            LoadSystemOptional();
        }

        /// <summary>
        /// Removes controls from the last index down, so no removal shifts an index still to be
        /// visited. For example, with 3 controls it calls RemoveAt(2), then RemoveAt(1), then
        /// RemoveAt(0).
        /// </summary>
        private void CloseView()
        {
            if (this.splitContainer1.Panel2.Controls.Count > 0)
            {
                for (int i = this.splitContainer1.Panel2.Controls.Count; i > 0; i--)
                {
                    this.splitContainer1.Panel2.Controls.RemoveAt(i - 1);                  
                }
            }
        }

        /// <summary>
        /// Clears the right panel first so only one editor is ever shown. A group-policy node hosts
        /// its editor. A version node or an option node has its children reloaded on every
        /// selection, which discards any earlier child nodes.
        /// </summary>
        private void m_trvRule_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CloseView();

            switch (e.Node.Name)
            {             
                case CSystemOptionalType.GroupPolicy:
                    // A group-policy node's parent is its version node, and that node's Tag
                    // supplies the ViewClass that names the editor type.
                    TreeNode tnGPVersionList = e.Node.Parent;

                    CAccountGPVersionDefine apVersionDefine = (CAccountGPVersionDefine)(tnGPVersionList.Tag);
                    if (apVersionDefine != null)
                    {
                        CAccountGPDefine apDefine = (CAccountGPDefine)(e.Node.Tag);
                        // ViewClass must name a class in the Albelia.Common.Client.View namespace of
                        // this assembly that implements IGroupPolicyEditor.
                        // Assembly.CreateInstance returns null for a name it cannot find, and the
                        // calls below then fail.
                        IGroupPolicyEditor apView = (IGroupPolicyEditor)GetType().Assembly.CreateInstance("Albelia.Common.Client.View." + apVersionDefine.ViewClass);
                        // The editor receives the policy's raw Value bytes and OnSaveEvent as its
                        // save callback.
                        apView.Initialize(m_Application, apDefine.Value, new SaveGroupPolicyBackcall(OnSaveEvent));
                        apView.ShowView(this.splitContainer1.Panel2);

                    }
                    break;
                case CSystemOptionalType.GPVersion:
                    LoadGroupPolicy(e.Node);
                    break;
                case CSystemOptionalType.Optional:
                   LoadGPVersion(e.Node);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Acts on whatever node is selected when the editor saves, not on the node the editor was
        /// opened for. The casts expect a group-policy node whose parent is a version node.
        /// </summary>
        public void OnSaveEvent(Byte[] AData)
        {
            TreeNode treeNode = this.m_trvRule.SelectedNode;
            if (null != treeNode)
            {
                CAccountGPDefine apDefine = (CAccountGPDefine)(treeNode.Tag);
                CAccountGPVersionDefine apVersionDefine = (CAccountGPVersionDefine)(treeNode.Parent.Tag);
                // The new bytes go onto the policy define first, and then the parent version
                // persists that define.
                apDefine.Value = AData;
                apVersionDefine.Save(apDefine);
            }
        }

        /// <summary>
        /// Runs once the form first appears: expands every loaded node and gives the tree the
        /// keyboard focus.
        /// </summary>
        private void frmRuleDefine_Shown(object sender, EventArgs e)
        {
            this.m_trvRule.ExpandAll();
            this.m_trvRule.Refresh();
            this.m_trvRule.Focus();
        }

        /// <summary>
        /// The manager creates a blank option, which the dialog fills in. A root node is appended
        /// only when the dialog returns OK and Add returns true. On any other dialog result,
        /// CancelEdit on the manager discards the pending option.
        /// </summary>
        private void m_tbAdd_Click(object sender, EventArgs e)
        {
            frmSystemOptionalEdit apEditDlg = GetOptionalEditDialog();
            CSystemOptionalDefine apOptionalDefine = m_ManagerPlatform.SystemOptionalManager.Create();

            // The define is passed by ref, so the dialog may replace the reference that is then
            // added.
            if (DialogResult.OK == apEditDlg.ShowDialog(ref apOptionalDefine))
            {
                if (m_ManagerPlatform.SystemOptionalManager.Add(apOptionalDefine))
                {
                    TreeNode tnNode = new TreeNode();
                    tnNode.Tag = apOptionalDefine;
                    tnNode.Text = apOptionalDefine.DisplayName;
                    tnNode.Name = CSystemOptionalType.Optional;
                    m_trvRule.Nodes.Add(tnNode);
                }
            }
            else
            {
                m_ManagerPlatform.SystemOptionalManager.CancelEdit();
            }
        }

        /// <summary>
        /// Rebuilds the context menu from scratch on each right-click. Items are cleared and the
        /// menu is detached first, so a node that gets no entries, such as an option that is not a
        /// group policy, ends up with no menu. Option nodes offer a new version, version nodes
        /// offer a new policy plus editing or deleting the version, and policy nodes offer deleting
        /// the policy.
        /// </summary>
        private void SetPopMenu(TreeNode ANode)
        {
            m_menuGP.Items.Clear();
            m_trvRule.ContextMenuStrip = null;

            if (CCommonOperation.StringEquals(ANode.Name,CSystemOptionalType.Optional))
            {
                CSystemOptionalDefine apOptionalDefine = (CSystemOptionalDefine)ANode.Tag;
                // Only options flagged IsGroupPolicy can hold versions, so only they get the
                // create-version entry.
                if ((apOptionalDefine != null) && (apOptionalDefine.IsGroupPolicy))
                {
                    ToolStripItem pmi = new ToolStripMenuItem();
                    pmi.Name = CSystemOptionalContextMenuKey.CreateGroupPolicyVersion;
                    pmi.Text = CCommonOperation.LanguageConvert("新建组策略版本");
                    pmi.Click += new EventHandler(OnCreateGropuPolicyVersion);
                    m_menuGP.Items.Add(pmi);
                    m_trvRule.ContextMenuStrip = m_menuGP;
                    m_menuGP.Show();
                }
            }
            else if (CCommonOperation.StringEquals(ANode.Name,CSystemOptionalType.GPVersion))
            {
                ToolStripItem pmi = new ToolStripMenuItem();
                pmi.Name = CSystemOptionalContextMenuKey.CreateGroupPolicy;
                pmi.Text = CCommonOperation.LanguageConvert("新建组策略");
                pmi.Click += new EventHandler(OnCreateGroupPolicy);
                m_menuGP.Items.Add(pmi);

                pmi = new ToolStripMenuItem();
                pmi.Name = CSystemOptionalContextMenuKey.EditGroupPolicyVersion;
                pmi.Text = CCommonOperation.LanguageConvert("编辑组策略版本");
                pmi.Click += new EventHandler(OnEditGropuPolicyVersion);
                m_menuGP.Items.Add(pmi);


                pmi = new ToolStripMenuItem();
                pmi.Name = CSystemOptionalContextMenuKey.DeleteGroupPolicyVersion;
                pmi.Text = CCommonOperation.LanguageConvert("删除组策略版本");
                pmi.Click += new EventHandler(OnDeleteGroupPolicyVersion);
                m_menuGP.Items.Add(pmi);

                m_trvRule.ContextMenuStrip = m_menuGP;
                m_menuGP.Show();
            }
            else if (CCommonOperation.StringEquals(ANode.Name,CSystemOptionalType.GroupPolicy))
            {
                ToolStripItem pmi = new ToolStripMenuItem();
                pmi.Name = CSystemOptionalContextMenuKey.DeleteGroupPolicy;
                pmi.Text = CCommonOperation.LanguageConvert("删除组策略");
                pmi.Click += new EventHandler(OnDeleteGroupPolicy);
                m_menuGP.Items.Add(pmi);

                m_trvRule.ContextMenuStrip = m_menuGP;
                m_menuGP.Show();
            }
        }

        /// <summary>
        /// Deletes the selected version after a Yes/No confirmation. If the owning option reports
        /// success, the node is removed from its parent. If it fails, CancelEdit on the version's
        /// Row rolls back its pending changes and an error box is shown. A node with a null Tag
        /// gets an error box instead.
        /// </summary>
        private void OnDeleteGroupPolicyVersion(object sender, EventArgs e)
        {
            frmEditGroupPolicyVersion apEditDlg = GetVersionEditDialog();
            TreeNode treeNode = this.m_trvRule.SelectedNode;
            if (null != treeNode)
            {
                // A version node's parent is an option node, which owns the version list.
                CSystemOptionalDefine apOptionalDefine = (CSystemOptionalDefine)(treeNode.Parent.Tag);
                CAccountGPVersionDefine apVersionDefine = (CAccountGPVersionDefine)(treeNode.Tag);

                if (null != apVersionDefine)
                {
                    DialogResult result = System.Windows.Forms.MessageBox.Show(
                                          CCommonOperation.LanguageConvert(string.Format("是否删除版本<{0}>？", apVersionDefine.Name)),
                                          CCommonOperation.LanguageConvert("系统提示"),
                                          MessageBoxButtons.YesNo,
                                          MessageBoxIcon.Asterisk);
                    if (result == DialogResult.Yes)
                    {
                        if (apOptionalDefine.DeleteGPVersionDefine(apVersionDefine))
                        {
                            treeNode.Parent.Nodes.Remove(treeNode);
                        }
                        else
                        {
                            apVersionDefine.Row.CancelEdit();
                            System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("删除失败！"),
                                              CCommonOperation.LanguageConvert("错误"),
                                              MessageBoxButtons.OK,
                                              MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("对象不存在！"),
                                      CCommonOperation.LanguageConvert("错误"),
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Opens the version dialog on the selected version. On OK the owning option saves it, and
        /// the label is updated only if that save returns true. On any other result, CancelEdit on
        /// the version's Row discards whatever the dialog changed.
        /// </summary>
        private void OnEditGropuPolicyVersion(object sender, EventArgs e)
        {
            frmEditGroupPolicyVersion apEditDlg = GetVersionEditDialog();
            TreeNode treeNode = this.m_trvRule.SelectedNode;
            if (null != treeNode)
            {
                CSystemOptionalDefine apOptionalDefine = (CSystemOptionalDefine)(treeNode.Parent.Tag);
                CAccountGPVersionDefine apVersionDefine = (CAccountGPVersionDefine)(treeNode.Tag);

                if (DialogResult.OK == apEditDlg.ShowDialog(ref apVersionDefine))
                {
                    if (apOptionalDefine.SaveGpVersionDefine(apVersionDefine))
                    {
                        treeNode.Text = apVersionDefine.Name;
                    }
                }
                else
                {
                    apVersionDefine.Row.CancelEdit();
                }
            }
        }

        /// <summary>
        /// Creates a version under the selected option node. The option builds the version, and a
        /// child node is added only after OK in the dialog and a true result from
        /// AddGPVersionDefine. Cancelling calls CancelEdit on the manager.
        /// </summary>
        private void OnCreateGropuPolicyVersion(object sender, EventArgs e)
        {
            frmEditGroupPolicyVersion apEditDlg = GetVersionEditDialog();
            TreeNode treeNode = this.m_trvRule.SelectedNode;
            if(null != treeNode)
            {
                CSystemOptionalDefine apOptionalDefine = (CSystemOptionalDefine)(treeNode.Tag);
                CAccountGPVersionDefine apVersionDefine = apOptionalDefine.CreateGPVersionDefine();

                if (DialogResult.OK == apEditDlg.ShowDialog(ref apVersionDefine))
                {
                    if (apOptionalDefine.AddGPVersionDefine(apVersionDefine))
                    {
                        TreeNode tnNode = new TreeNode();
                        tnNode.Tag = apVersionDefine;
                        tnNode.Name = CSystemOptionalType.GPVersion;
                        tnNode.Text = apVersionDefine.Name;
                        treeNode.Nodes.Add(tnNode);
                    }
                }
                else
                {
                    m_ManagerPlatform.SystemOptionalManager.CancelEdit();
                }
            }
        }

        /// <summary>
        /// Adds a policy with a default name straight away, with no dialog. The new node is then
        /// selected, which raises AfterSelect and hosts its editor. BeginEdit then lets the user
        /// type a name, which AfterLabelEdit saves.
        /// </summary>
        private void OnCreateGroupPolicy(object sender, EventArgs e)
        {
            TreeNode treeNode = this.m_trvRule.SelectedNode;
            if(null != treeNode)
            {
                CAccountGPVersionDefine apVersionDefine = (CAccountGPVersionDefine)(treeNode.Tag);
                if (null != apVersionDefine)
                {
                    CAccountGPDefine apDefine = apVersionDefine.CreateGPDefine();
                    apDefine.Name = CCommonOperation.LanguageConvert("新组策略");
                    apVersionDefine.AddGPDefine(apDefine);
                    TreeNode tnNode = new TreeNode();
                    tnNode.Tag = apDefine;
                    tnNode.Text = apDefine.Name;
                    tnNode.Name = CSystemOptionalType.GroupPolicy;
                    treeNode.Nodes.Add(tnNode);
                    this.m_trvRule.SelectedNode = tnNode;
                    tnNode.BeginEdit();
                }
            }
        }

        private void OnDeleteGroupPolicy(object sender, EventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private void frmRuleDefine_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Does nothing once m_IsLoaded is set. The root level is cleared and refilled only when
        /// Load returns a non-empty list, so a null or empty result leaves any existing nodes in
        /// place. The flag is set in both cases.
        /// </summary>
        private void LoadSystemOptional()
        {
            if (!m_IsLoaded)
            {
                CSystemOptionalList List = m_ManagerPlatform.SystemOptionalManager.Load();
                if (List != null && List.Count > 0)
                {
                    m_trvRule.Nodes.Clear();
                    foreach (CSystemOptionalDefine define in List)
                    {
                        TreeNode tn = new TreeNode();
                        tn.Text = define.DisplayName;
                        tn.Tag = define;
                        tn.Name = CSystemOptionalType.Optional;
                        m_trvRule.Nodes.Add(tn);
                    }
                }

                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// Replaces the option node's children with one node per version from GetList. As with the
        /// root list, a null or empty list leaves the current children untouched. The finally block
        /// restores m_IsLoaded even if the cast or GetList throws.
        /// </summary>
        private void LoadGPVersion(TreeNode AParentNode)
        {
            m_IsLoaded = false;

            try
            {
                CSystemOptionalDefine apOptionalDefine = (CSystemOptionalDefine)AParentNode.Tag;
                CAccountGPVersionList apVersionList = apOptionalDefine.GetList();
                if (null != apVersionList && apVersionList.Count > 0)
                {
                    AParentNode.Nodes.Clear();
                    foreach (CAccountGPVersionDefine apDefine in apVersionList)
                    {
                        TreeNode tn = new TreeNode();
                        tn.Text = apDefine.Name;
                        tn.Tag = apDefine;
                        tn.Name = CSystemOptionalType.GPVersion;
                        AParentNode.Nodes.Add(tn);
                    }
                }
            }
            finally
            {
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// Same pattern one level down: the version node's children are replaced by its group
        /// policies, and m_IsLoaded is cleared during the rebuild and restored in finally.
        /// </summary>
        private void LoadGroupPolicy(TreeNode AParentNode)
        {
            try
            {
                m_IsLoaded = false;

                CAccountGPVersionDefine apParentDefine = (CAccountGPVersionDefine)AParentNode.Tag;
                CAccountGPList List = apParentDefine.GetList();
                if (null != List && List.Count > 0)
                {
                    AParentNode.Nodes.Clear();
                    foreach (CAccountGPDefine define in List)
                    {
                        TreeNode tn = new TreeNode();
                        tn.Text = define.Name;
                        tn.Tag = define;
                        tn.Name = CSystemOptionalType.GroupPolicy;
                        AParentNode.Nodes.Add(tn);
                    }
                }
            }
            finally
            {
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// Performs the same full reload as UpdateView, so the root list is rebuilt from refreshed
        /// manager data.
        /// </summary>
        private void m_tbRefresh_Click(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// A right-click first makes the clicked node the selected one, because every menu handler
        /// reads SelectedNode rather than the clicked node. Left clicks are left to AfterSelect.
        /// </summary>
        private void m_trvRule_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode tn = e.Node;
                if (null != tn)
                {
                    this.m_trvRule.SelectedNode = tn;
                    SetPopMenu(tn);
                }
            }
        }

        /// <summary>
        /// Acts only when an option-level node is selected. A Cancel result rolls back the dialog's
        /// changes on the define's Row. Any other result saves through the manager, and the label
        /// is updated only if that save returns true.
        /// </summary>
        private void m_tbEditOptional_Click(object sender, EventArgs e)
        {
            frmSystemOptionalEdit apEditDlg = GetOptionalEditDialog();
            TreeNode treeNode = this.m_trvRule.SelectedNode;
            if (null != treeNode && CCommonOperation.StringEquals(treeNode.Name, CSystemOptionalType.Optional))
            {
                CSystemOptionalDefine apOptionalDefine = (CSystemOptionalDefine)(treeNode.Tag);
                if (DialogResult.Cancel == apEditDlg.ShowDialog(ref apOptionalDefine))
                {
                    apOptionalDefine.Row.CancelEdit();
                    return;
                }

                if (m_ManagerPlatform.SystemOptionalManager.Save(apOptionalDefine))
                {
                    treeNode.Text = apOptionalDefine.DisplayName;
                }
            }
        }

        /// <summary>
        /// Creates the option dialog once and returns the same instance on later calls.
        /// </summary>
        private frmSystemOptionalEdit GetOptionalEditDialog()
        {
            if (null == m_OptionalEditDlg)
            {
                m_OptionalEditDlg = new frmSystemOptionalEdit();
            }
            return m_OptionalEditDlg;
        }

        /// <summary>
        /// Lazily creates the single version dialog that is shared by the create, edit and delete
        /// handlers.
        /// </summary>
        private frmEditGroupPolicyVersion GetVersionEditDialog()
        {
            if (null == m_VersionEditDlg)
            {
                m_VersionEditDlg = new frmEditGroupPolicyVersion();
            }
            return m_VersionEditDlg;
        }

        /// <summary>
        /// Deletes only option-level nodes. After a Yes confirmation, the manager deletes the
        /// option, and the node is removed from the tree only if that returns true. Otherwise an
        /// error box is shown.
        /// </summary>
        private void m_tbDeleteOptional_Click(object sender, EventArgs e)
        {
            TreeNode treeNode = this.m_trvRule.SelectedNode;
            if (null != treeNode)
            {
                if (CCommonOperation.StringEquals(treeNode.Name, CSystemOptionalType.Optional))
                {
                    CSystemOptionalDefine apOptionalDefine = (CSystemOptionalDefine)(treeNode.Tag);
                    if (null != apOptionalDefine)
                    {
                        DialogResult result = System.Windows.Forms.MessageBox.Show(
                                              CCommonOperation.LanguageConvert(string.Format("是否删除选项<{0}>？", apOptionalDefine.DisplayName)),
                                              CCommonOperation.LanguageConvert("系统提示"),
                                              MessageBoxButtons.YesNo,
                                              MessageBoxIcon.Asterisk);
                        if (result == DialogResult.Yes)
                        {
                            if (m_ManagerPlatform.SystemOptionalManager.Delete(apOptionalDefine))
                            {
                                // Option nodes are roots, so they are removed from the tree's
                                // top-level collection.
                                m_trvRule.Nodes.Remove(treeNode);
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("删除失败！"),
                                                  CCommonOperation.LanguageConvert("错误"),
                                                  MessageBoxButtons.OK,
                                                  MessageBoxIcon.Error);
                            }
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("对象不存在！"),
                                          CCommonOperation.LanguageConvert("错误"),
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// When focus leaves the tree, EndEdit(true) cancels any label edit still in progress. If
        /// the selected node is a group policy, it is then saved through its parent version, and a
        /// failed save shows an error box.
        /// </summary>
        private void m_trvRule_Leave(object sender, EventArgs e)
        {
            if (null != this.m_trvRule.SelectedNode)
            {
                this.m_trvRule.SelectedNode.EndEdit(true);
                TreeNode treeNode = this.m_trvRule.SelectedNode;
                if (null != treeNode )
                {
                    if (CCommonOperation.StringEquals(treeNode.Name, CSystemOptionalType.GroupPolicy))
                    {
                        CAccountGPVersionDefine apVersionDefine = (CAccountGPVersionDefine)(treeNode.Parent.Tag);
                        if (null != apVersionDefine)
                        {
                            CAccountGPDefine apDefine = (CAccountGPDefine)(treeNode.Tag);
                            // The save runs only when the version's Row has pending changes. A row
                            // in the Unchanged state is skipped.
                            if (apVersionDefine.Row.RowState != System.Data.DataRowState.Unchanged)
                            if (!apVersionDefine.Save(apDefine))
                            {
                                System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("保存失败！"),
                                    CCommonOperation.LanguageConvert("错误"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves a renamed node only while the tree is settled and the edit was not cancelled,
        /// because a cancelled edit gives a null Label. The node's level decides what is saved: a
        /// policy name is saved through its parent version, a version name through its parent
        /// option, and an option's DisplayName through the manager.
        /// </summary>
        private void m_trvRule_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            CAccountGPVersionDefine versionDefine = null;
            CSystemOptionalDefine optionalDefine = null;

            if (m_IsLoaded && null != e.Label)
            {
                e.Node.EndEdit(true);
                switch (e.Node.Name)
                {
                    
                    case CSystemOptionalType.GroupPolicy:
                        TreeNode tnGPVersionList = e.Node.Parent;

                        versionDefine = (CAccountGPVersionDefine)(tnGPVersionList.Tag);
                        if (null != versionDefine)
                        {
                            CAccountGPDefine gpDefine = (CAccountGPDefine)(e.Node.Tag);
                            if (null != gpDefine)
                            {
                                gpDefine.Name = e.Label;
                                versionDefine.Save(gpDefine);
                            }
                        }
                        break;
                    case CSystemOptionalType.GPVersion:
                        // For a version node the parent Tag is the owning option, which
                        // SaveGPVersion needs in order to save.
                        optionalDefine = (CSystemOptionalDefine)(e.Node.Parent.Tag);
                        versionDefine = (CAccountGPVersionDefine)(e.Node.Tag);
                        if (null != versionDefine)
                        {
                            versionDefine.Name = e.Label;
                            SaveGPVersion(optionalDefine, versionDefine);
                        }
                        break;
                    case CSystemOptionalType.Optional:
                        optionalDefine = (CSystemOptionalDefine)(e.Node.Tag);
                        optionalDefine.DisplayName = e.Label;
                        SaveOptional(optionalDefine);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Lets a renamed option's DisplayName be saved through the manager. The Save result is not
        /// passed back to the caller.
        /// </summary>
        private void SaveOptional(CSystemOptionalDefine AOptionDefine)
        {
            m_ManagerPlatform.SystemOptionalManager.Save(AOptionDefine);
        }

        /// <summary>
        /// Saves a version through the option that owns it.
        /// </summary>
        private void SaveGPVersion(CSystemOptionalDefine AOptionDefine,CAccountGPVersionDefine AVersionDefine)
        {
            AOptionDefine.SaveGpVersionDefine(AVersionDefine);
        }
    }
}
