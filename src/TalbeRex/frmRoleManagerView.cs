/*
 * A WinForms view that shows a tree of application products on the left and, on the right, the
 * roles defined for the selected product, with a context menu to add, delete and edit roles.
 * InitView loads the roles, rebuilds the tree from the app-define manager and attaches the menu.
 * Selecting a node clears the list and refills it only when the node's tag holds a CAppDefine. Add
 * and edit go through one reused property dialog. A cancelled dialog calls CancelEdit on the role
 * manager; otherwise BatchSave persists the pending change.
 */
using quaveTia.Common;
using quaveTia.Common.Client;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Albelia.Common.Client;
namespace TalbeRex
{
	public class frmRoleManagerView : CBaseView
	{
		private IContainer components = null;
		private SplitContainer splitContainer1;
		private ListView RoleListView;
		private TreeView m_trvSort;
		private ImageList LargeimageList;
		private ImageList SmallimageList;

		/// <summary>
		/// Node-name keys; the designer tree nodes use the same strings as AppPlatform, BizPlatform
		/// and PartPlatform.
		/// </summary>
		private struct SNodeKey
		{
			public const string AppPlatform = "m_AppNode";
			public const string BizPlatform = "m_BizPlatformNode";
			public const string PartPlatform = "m_PartPlatformNode";
			public const string AppProduct = "m_AppProduct";
			public const string AppPlatformCommService = "m_AppPlatformCommService";
		}

		/// <summary>
		/// Stored in each TreeNode.Tag by InitTree; GetNodeTag casts the selected node's Tag back
		/// to this type, and GetAppDefine reads Tag as a CAppDefine.
		/// </summary>
		private class CNodeTag
		{
			public string NodeKey = string.Empty;
			public EPlatformType PlatformType = EPlatformType.Unkonw;
			public object Tag;

			public CNodeTag()
			{
			}
		}

		private COrganMangerPlatform m_OrganManagerPlatform;

		private CRoleDefine m_RoleDefine;

		/// <summary>
		/// Begin/End calls on these update controls are paired in try/finally blocks so EndUpdate
		/// still runs when the work in between throws.
		/// </summary>
		private CUpdateControl m_TreeControl = new CUpdateControl();

		private CUpdateControl m_RightObjectControl = new CUpdateControl();

		private CUpdateControl m_RightControl = new CUpdateControl();

		/// <summary>
		/// Created on first use by GetRolePropertyDlg and then shared by create and edit.
		/// </summary>
		private frmRoleProperty RolePropertyDlg;

		protected COrganMangerPlatform OrganManagerPlatform
		{
			get
			{
				return this.m_OrganManagerPlatform;
			}
		}

		protected CAppDefineManager AppProductManager
		{
			get
			{
				return this.OrganManagerPlatform.AppDefineManager;
			}
		}

		public CRoleManager RoleManager
		{
			get
			{
				return this.OrganManagerPlatform.RoleManager;
			}
		}

		public frmRoleManagerView(COrganMangerPlatform AOrganManagerPlatform)
		{
			// Stored before InitializeComponent because the OrganManagerPlatform,
			// AppProductManager and RoleManager properties all read this field.
			this.m_OrganManagerPlatform = AOrganManagerPlatform;
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			TreeNode treeNode1 = new TreeNode("公共服务");
			TreeNode treeNode2 = new TreeNode("应用平台服务", new TreeNode[] { treeNode1 });
			TreeNode treeNode3 = new TreeNode("业务平台服务");
			TreeNode treeNode4 = new TreeNode("部件平台服务");
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmRoleManagerView));
			ListViewItem listViewItem1 = new ListViewItem("角色1");
			this.splitContainer1 = new SplitContainer();
			this.m_trvSort = new TreeView();
			this.SmallimageList = new ImageList(this.components);
			this.RoleListView = new ListView();
			this.LargeimageList = new ImageList(this.components);
			this.m_WorkArea.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_WorkArea
			// 
			this.m_WorkArea.Controls.Add(this.splitContainer1);
			this.m_WorkArea.Size = new Size(528, 429);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.m_trvSort);
			this.splitContainer1.Panel2.Controls.Add(this.RoleListView);
			this.splitContainer1.Size = new Size(528, 429);
			this.splitContainer1.SplitterDistance = 176;
			this.splitContainer1.TabIndex = 0;
			// 
			// m_trvSort
			// 
			this.m_trvSort.Dock = DockStyle.Fill;
			this.m_trvSort.HideSelection = false;
			this.m_trvSort.ImageIndex = 0;
			this.m_trvSort.ImageList = this.SmallimageList;
			this.m_trvSort.Location = new Point(0, 0);
			this.m_trvSort.Name = "m_trvSort";
			treeNode1.Name = "m_CommAppNode";
			treeNode1.Text = "公共服务";
			treeNode2.Name = "m_AppNode";
			treeNode2.Text = "应用平台服务";
			treeNode3.Name = "m_BizPlatformNode";
			treeNode3.Text = "业务平台服务";
			treeNode4.Name = "m_PartPlatformNode";
			treeNode4.Text = "部件平台服务";
			this.m_trvSort.Nodes.AddRange(new TreeNode[] { treeNode2, treeNode3, treeNode4 });
			this.m_trvSort.SelectedImageIndex = 0;
			this.m_trvSort.Size = new Size(176, 429);
			this.m_trvSort.TabIndex = 2;
			this.m_trvSort.AfterSelect += new TreeViewEventHandler(this.m_trvSort_AfterSelect);
			// 
			// SmallimageList
			// 
			this.SmallimageList.ImageStream = (ImageListStreamer)resources.GetObject("SmallimageList.ImageStream");
			this.SmallimageList.TransparentColor = Color.Transparent;
			this.SmallimageList.Images.SetKeyName(0, "program_sm.png");
			// 
			// RoleListView
			// 
			this.RoleListView.Dock = DockStyle.Fill;
			this.RoleListView.HideSelection = false;
			listViewItem1.StateImageIndex = 0;
			this.RoleListView.Items.AddRange(new ListViewItem[] { listViewItem1 });
			this.RoleListView.LargeImageList = this.LargeimageList;
			this.RoleListView.Location = new Point(0, 0);
			this.RoleListView.MultiSelect = false;
			this.RoleListView.Name = "RoleListView";
			this.RoleListView.Size = new Size(348, 429);
			this.RoleListView.SmallImageList = this.SmallimageList;
			this.RoleListView.TabIndex = 3;
			this.RoleListView.UseCompatibleStateImageBehavior = false;
			// 
			// LargeimageList
			// 
			this.LargeimageList.ImageStream = (ImageListStreamer)resources.GetObject("LargeimageList.ImageStream");
			this.LargeimageList.TransparentColor = Color.Transparent;
			this.LargeimageList.Images.SetKeyName(0, "role_big.png");
			// 
			// frmRoleManagerView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(528, 429);
			this.Name = "frmRoleManagerView";
			this.Text = "frmRoleManager";
			this.m_WorkArea.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The designer's sample item and tree nodes are replaced here: Clear empties the list, and
		/// InitTree clears and rebuilds the tree. Roles are loaded before the tree is built, so
		/// FindRoleByApp has data when a node is selected.
		/// </summary>
		public void InitView()
		{
			this.RoleListView.Clear();
			this.RoleManager.Load();
			this.InitTree();
			this.RoleListView.ContextMenuStrip = this.CreateUserContextMenu();
		}

		private void InitTree()
		{
			try
			{
				this.m_TreeControl.BeginUpdate();
				this.m_trvSort.Nodes.Clear();
				// The root gets PlatformType Application but a null Tag. GetAppDefine therefore
				// returns null for it, and selecting the root leaves the role list empty.
				TreeNode treeNode = this.m_trvSort.Nodes.Add(base.GetLocalString("产品权限"));
				frmRoleManagerView.CNodeTag cNodeTag = new frmRoleManagerView.CNodeTag();
				cNodeTag.NodeKey = "m_AppProduct";
				cNodeTag.PlatformType = EPlatformType.Application;
				cNodeTag.Tag = null;
				treeNode.Tag = cNodeTag;

                // The product list is reloaded on every InitTree call; each product becomes one
                // child node.
                this.AppProductManager.Load();
                if (this.AppProductManager != null && this.AppProductManager.Count > 0)
				{
                    foreach (CAppDefine cAppDefine in this.AppProductManager)
					{
						TreeNode treeNode2 = treeNode.Nodes.Add(base.GetLocalString(cAppDefine.NameCN));
						treeNode2.ImageIndex = 0;
						cNodeTag = new frmRoleManagerView.CNodeTag();
						// Each product node keys on its AppID and carries the CAppDefine itself,
						// which GetAppDefine later returns.
						cNodeTag.NodeKey = cAppDefine.AppID;
						cNodeTag.PlatformType = EPlatformType.Application;
						cNodeTag.Tag = cAppDefine;
						treeNode2.Tag = cNodeTag;
					}
				}
			}
			finally
			{
				this.m_TreeControl.EndUpdate();
			}
		}

		/// <summary>
		/// Runs after each tree selection. It empties the list first, so a node with no product,
		/// such as the root, shows no roles.
		/// </summary>
		private void ClickNode()
		{
			if (this.m_trvSort.SelectedNode != null)
			{
				try
				{
					this.m_RightObjectControl.BeginUpdate();
					this.RoleListView.Items.Clear();
				}
				finally
				{
					this.m_RightObjectControl.EndUpdate();
				}
				CAppDefine appDefine = this.GetAppDefine();
				if (appDefine != null)
				{
					this.SetView();
				}
			}
		}

		/// <summary>
		/// Returns null when nothing is selected, when the tag's type is not Application, or when
		/// the tag's Tag is null, as on the root node.
		/// </summary>
		private CAppDefine GetAppDefine()
		{
			CAppDefine result = null;
			frmRoleManagerView.CNodeTag nodeTag = this.GetNodeTag();
			if (nodeTag != null && nodeTag.PlatformType == EPlatformType.Application)
			{
				result = (CAppDefine)nodeTag.Tag;
			}
			return result;
		}

		private EPlatformType GetPlatformType()
		{
			EPlatformType result = EPlatformType.Unkonw;
			frmRoleManagerView.CNodeTag nodeTag = this.GetNodeTag();
			if (nodeTag != null)
			{
				result = nodeTag.PlatformType;
			}
			return result;
		}

		private frmRoleManagerView.CNodeTag GetNodeTag()
		{
			frmRoleManagerView.CNodeTag result = null;
			TreeNode selectedNode = this.m_trvSort.SelectedNode;
			if (selectedNode != null)
			{
				// A node whose Tag is null yields null here; a Tag of any type other than CNodeTag
				// makes the cast throw.
				result = (frmRoleManagerView.CNodeTag)selectedNode.Tag;
			}
			return result;
		}

		private ContextMenuStrip CreateUserContextMenu()
		{
			ContextMenuStrip contextMenuStrip = null;
			contextMenuStrip = new ContextMenuStrip();
			ToolStripItem toolStripItem = null;
			toolStripItem = contextMenuStrip.Items.Add("新增角色");
			toolStripItem.Click += new EventHandler(this.m_btnNewRole_Click);
			contextMenuStrip.Items.Add(toolStripItem);
			toolStripItem = contextMenuStrip.Items.Add("删除角色");
			toolStripItem.Click += new EventHandler(this.m_btnDeleteRole_Click);
			contextMenuStrip.Items.Add(toolStripItem);
			toolStripItem = contextMenuStrip.Items.Add("修改角色");
			toolStripItem.Click += new EventHandler(this.m_btnEditRole_Click);
			contextMenuStrip.Items.Add(toolStripItem);
			return contextMenuStrip;
		}

		private void SetView()
		{
			if (this.RoleManager != null)
			{
				CAppDefine appDefine = this.GetAppDefine();
				if (appDefine != null)
				{
					CRoleList cRoleList = this.RoleManager.FindRoleByApp(appDefine.AppID);
					if (cRoleList != null)
					{
						foreach (CRoleDefine cRoleDefine in cRoleList)
						{
							// Each list item keeps its CRoleDefine in Tag; the delete and edit
							// handlers read it back from there. Image 0 is the single role icon.
							ListViewItem listViewItem = this.RoleListView.Items.Add(cRoleDefine.Name, 0);
							listViewItem.ImageIndex = 0;
							listViewItem.Tag = cRoleDefine;
						}
					}
				}
			}
		}

		private frmRoleProperty GetRolePropertyDlg()
		{
			if (this.RolePropertyDlg == null)
			{
				this.RolePropertyDlg = new frmRoleProperty(this.OrganManagerPlatform);
			}
			return this.RolePropertyDlg;
		}

		private void CreateRole()
		{
			if (this.RoleManager != null)
			{
				CAppDefine appDefine = this.GetAppDefine();
				if (appDefine != null)
				{
					// The new role is bound to the selected product's AppID before the dialog
					// opens. ShowDialog takes it by ref and may return a different instance.
					CRoleDefine cRoleDefine = this.RoleManager.CreateRole();
					cRoleDefine.AppID = appDefine.AppID;
					frmRoleProperty rolePropertyDlg = this.GetRolePropertyDlg();
					if (rolePropertyDlg != null)
					{
                        if (!rolePropertyDlg.ShowDialog(ref cRoleDefine, appDefine, MaintenanceFlag.mfAddNew))
                        {
                            this.RoleManager.CancelEdit();
                            return;
                        }

                        // The list item is added only when BatchSave returns true. On failure
                        // nothing is shown and the list stays unchanged.
                        if (this.RoleManager.BatchSave())
                        {
                            ListViewItem listViewItem = this.RoleListView.Items.Add(cRoleDefine.Name);
                            listViewItem.ImageIndex = 0;
                            listViewItem.Tag = cRoleDefine;
                        }
					}
				}
			}
		}

        private void EditRoleDefine(CRoleDefine ARoleDefine)
        {
            if (ARoleDefine != null)
            {
                CAppDefine appDefine = this.GetAppDefine();
                if (appDefine != null)
                {
                    frmRoleProperty rolePropertyDlg = this.GetRolePropertyDlg();
                    // Unlike CreateRole, this uses the dialog without a null check, and the list
                    // item's text is not refreshed after saving.
                    if (!rolePropertyDlg.ShowDialog(ref ARoleDefine, appDefine, MaintenanceFlag.mfEdit))
                    {
                        this.RoleManager.CancelEdit();
                        return;
                    }
                    if (!this.RoleManager.BatchSave())
                    {
                        this.ShowSystemMessage("保存失败！");
                    }
                 }
            }
        }

		/// <summary>
		/// Returns true only when the user answers Yes and BatchSave succeeds. The caller removes
		/// the list item only in that case.
		/// </summary>
		private bool DeleteRoleDefine(CRoleDefine ARoleDefine)
		{
			bool result = false;
			if (ARoleDefine != null)
			{
				DialogResult flag = MessageBox.Show(base.GetLocalString("是否删除角色?"), base.GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (flag == DialogResult.Yes)
				{
					this.RoleManager.Delete(ARoleDefine);
					result = this.RoleManager.BatchSave();
					if (!result)
					{
						this.ShowSystemMessage("删除失败！");
					}
				}
			}
			return result;
		}

		private void m_btnNewRole_Click(object sender, EventArgs e)
		{
			this.CreateRole();
		}

		private void m_btnDeleteRole_Click(object sender, EventArgs e)
		{
			// MultiSelect is false, so at most one item is selected and index 0 is that item.
			if (this.RoleListView.SelectedItems.Count > 0)
			{
				ListViewItem listViewItem = this.RoleListView.SelectedItems[0];
				CRoleDefine ARoleDefine = (CRoleDefine)listViewItem.Tag;
				if (this.DeleteRoleDefine(ARoleDefine))
				{
					this.RoleListView.Items.Remove(listViewItem);
				}
			}
		}

		private void m_btnEditRole_Click(object sender, EventArgs e)
		{
			if (this.RoleListView.SelectedItems.Count > 0)
			{
				// Editing needs the "p_edit" permission on "r_role_define" from the platform.
				// Without it, a message is shown and the dialog never opens.
				if (!this.OrganManagerPlatform.CheckPermission("r_role_define", "p_edit"))
				{
					this.ShowSystemMessage("没有编辑权限");
					return;
				}
				CRoleDefine aRoleDefine = (CRoleDefine)this.RoleListView.SelectedItems[0].Tag;
				this.EditRoleDefine(aRoleDefine);
			}
		}

		private void m_trvSort_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.ClickNode();
		}
	}
}
