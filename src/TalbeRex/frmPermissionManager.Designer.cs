using System.Windows.Forms;
namespace TalbeRex
{
	partial class frmPermissionManager
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("公共服务");
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("应用平台服务", new System.Windows.Forms.TreeNode[] {
            treeNode1});
			System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("业务平台服务");
			System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("部件平台服务");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPermissionManager));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.m_trvSort = new System.Windows.Forms.TreeView();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_btnNewByRightObject = new System.Windows.Forms.ToolStripButton();
			this.m_btnDeleteByRightObject = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_btnCancelByRightObject = new System.Windows.Forms.ToolStripButton();
			this.m_dgvRightObject = new FlexCell.Grid();
			this.m_dgvRightDetail = new FlexCell.Grid();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.m_btnNewByRight = new System.Windows.Forms.ToolStripButton();
			this.m_btnDeleteByRight = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.m_btnCancelByRight = new System.Windows.Forms.ToolStripButton();
			this.toolStrip3 = new System.Windows.Forms.ToolStrip();
			this.m_btnRefrespByPlatform = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.m_btnSaveByRightObject = new System.Windows.Forms.ToolStripButton();
			this.m_btnRefreshByRightObject = new System.Windows.Forms.ToolStripButton();
			this.m_WorkArea.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.toolStrip3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_WorkArea
			// 
			this.m_WorkArea.Controls.Add(this.splitContainer1);
			this.m_WorkArea.Size = new System.Drawing.Size(689, 567);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.toolStrip3);
			this.splitContainer1.Panel1.Controls.Add(this.m_trvSort);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(689, 567);
			this.splitContainer1.SplitterDistance = 144;
			this.splitContainer1.TabIndex = 0;
			// 
			// m_trvSort
			// 
			this.m_trvSort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.m_trvSort.HideSelection = false;
			this.m_trvSort.Location = new System.Drawing.Point(0, 28);
			this.m_trvSort.Name = "m_trvSort";
			treeNode1.Name = "m_CommAppNode";
			treeNode1.Text = "公共服务";
			treeNode2.Name = "m_AppNode";
			treeNode2.Text = "应用平台服务";
			treeNode3.Name = "m_BizPlatformNode";
			treeNode3.Text = "业务平台服务";
			treeNode4.Name = "m_PartPlatformNode";
			treeNode4.Text = "部件平台服务";
			this.m_trvSort.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode2,
            treeNode3,
            treeNode4});
			this.m_trvSort.Size = new System.Drawing.Size(144, 539);
			this.m_trvSort.TabIndex = 1;
			this.m_trvSort.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_trvSort_AfterSelect);
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.toolStrip1);
			this.splitContainer2.Panel1.Controls.Add(this.m_dgvRightObject);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.m_dgvRightDetail);
			this.splitContainer2.Panel2.Controls.Add(this.toolStrip2);
			this.splitContainer2.Size = new System.Drawing.Size(541, 567);
			this.splitContainer2.SplitterDistance = 351;
			this.splitContainer2.TabIndex = 0;
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.m_btnRefreshByRightObject,
            this.toolStripSeparator2,
            this.m_btnNewByRightObject,
            this.m_btnDeleteByRightObject,
            this.toolStripSeparator3,
            this.m_btnCancelByRightObject});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(541, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(53, 22);
			this.toolStripLabel1.Text = "权限对象";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// m_btnNewByRightObject
			// 
			this.m_btnNewByRightObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByRightObject.Image")));
			this.m_btnNewByRightObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnNewByRightObject.Name = "m_btnNewByRightObject";
			this.m_btnNewByRightObject.Size = new System.Drawing.Size(49, 22);
			this.m_btnNewByRightObject.Text = "新增";
			this.m_btnNewByRightObject.Click += new System.EventHandler(this.m_btnNewByRightObject_Click);
			// 
			// m_btnDeleteByRightObject
			// 
			this.m_btnDeleteByRightObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByRightObject.Image")));
			this.m_btnDeleteByRightObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnDeleteByRightObject.Name = "m_btnDeleteByRightObject";
			this.m_btnDeleteByRightObject.Size = new System.Drawing.Size(49, 22);
			this.m_btnDeleteByRightObject.Text = "删除";
			this.m_btnDeleteByRightObject.Click += new System.EventHandler(this.m_btnDeleteByRightObject_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// m_btnCancelByRightObject
			// 
			this.m_btnCancelByRightObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByRightObject.Image")));
			this.m_btnCancelByRightObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnCancelByRightObject.Name = "m_btnCancelByRightObject";
			this.m_btnCancelByRightObject.Size = new System.Drawing.Size(49, 22);
			this.m_btnCancelByRightObject.Text = "取消";
			this.m_btnCancelByRightObject.Click += new System.EventHandler(this.m_btnCancelByRightObject_Click);
			// 
			// m_dgvRightObject
			// 
			this.m_dgvRightObject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_dgvRightObject.BorderStyle = FlexCell.BorderStyleEnum.FlatSingle;
			this.m_dgvRightObject.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvRightObject.CheckedImage")));
			this.m_dgvRightObject.DefaultFont = new System.Drawing.Font("宋体", 9F);
			this.m_dgvRightObject.Font = new System.Drawing.Font("宋体", 9F);
			this.m_dgvRightObject.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_dgvRightObject.Location = new System.Drawing.Point(3, 28);
			this.m_dgvRightObject.Name = "m_dgvRightObject";
			this.m_dgvRightObject.Size = new System.Drawing.Size(535, 320);
			this.m_dgvRightObject.TabIndex = 0;
			this.m_dgvRightObject.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvRightObject.UncheckedImage")));
			this.m_dgvRightObject.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvRightObject_EnterRow);
			this.m_dgvRightObject.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvRightObject_CellChange);
			this.m_dgvRightObject.KeyUp += new FlexCell.Grid.KeyUpEventHandler(this.m_dgvRightObject_KeyUp);
			// 
			// m_dgvRightDetail
			// 
			this.m_dgvRightDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_dgvRightDetail.BorderStyle = FlexCell.BorderStyleEnum.FlatSingle;
			this.m_dgvRightDetail.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvRightDetail.CheckedImage")));
			this.m_dgvRightDetail.DefaultFont = new System.Drawing.Font("宋体", 9F);
			this.m_dgvRightDetail.Font = new System.Drawing.Font("宋体", 9F);
			this.m_dgvRightDetail.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_dgvRightDetail.Location = new System.Drawing.Point(3, 28);
			this.m_dgvRightDetail.Name = "m_dgvRightDetail";
			this.m_dgvRightDetail.Size = new System.Drawing.Size(535, 177);
			this.m_dgvRightDetail.TabIndex = 3;
			this.m_dgvRightDetail.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvRightDetail.UncheckedImage")));
			this.m_dgvRightDetail.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvRightDetail_CellChange);
			// 
			// toolStrip2
			// 
			this.toolStrip2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripSeparator4,
            this.m_btnNewByRight,
            this.m_btnDeleteByRight,
            this.toolStripSeparator5,
            this.m_btnCancelByRight});
			this.toolStrip2.Location = new System.Drawing.Point(0, 0);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip2.Size = new System.Drawing.Size(541, 25);
			this.toolStrip2.TabIndex = 2;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size(53, 22);
			this.toolStripLabel2.Text = "权限明细";
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// m_btnNewByRight
			// 
			this.m_btnNewByRight.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByRight.Image")));
			this.m_btnNewByRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnNewByRight.Name = "m_btnNewByRight";
			this.m_btnNewByRight.Size = new System.Drawing.Size(49, 22);
			this.m_btnNewByRight.Text = "新增";
			this.m_btnNewByRight.Click += new System.EventHandler(this.m_btnNewByRight_Click);
			// 
			// m_btnDeleteByRight
			// 
			this.m_btnDeleteByRight.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByRight.Image")));
			this.m_btnDeleteByRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnDeleteByRight.Name = "m_btnDeleteByRight";
			this.m_btnDeleteByRight.Size = new System.Drawing.Size(49, 22);
			this.m_btnDeleteByRight.Text = "删除";
			this.m_btnDeleteByRight.Click += new System.EventHandler(this.m_btnDeleteByRight_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// m_btnCancelByRight
			// 
			this.m_btnCancelByRight.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByRight.Image")));
			this.m_btnCancelByRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnCancelByRight.Name = "m_btnCancelByRight";
			this.m_btnCancelByRight.Size = new System.Drawing.Size(49, 22);
			this.m_btnCancelByRight.Text = "取消";
			this.m_btnCancelByRight.Click += new System.EventHandler(this.m_btnCancelByRight_Click);
			// 
			// toolStrip3
			// 
			this.toolStrip3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefrespByPlatform,
            this.toolStripSeparator6,
            this.m_btnSaveByRightObject});
			this.toolStrip3.Location = new System.Drawing.Point(0, 0);
			this.toolStrip3.Name = "toolStrip3";
			this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip3.Size = new System.Drawing.Size(144, 25);
			this.toolStrip3.TabIndex = 2;
			this.toolStrip3.Text = "toolStrip3";
			// 
			// m_btnRefrespByPlatform
			// 
			this.m_btnRefrespByPlatform.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefrespByPlatform.Image")));
			this.m_btnRefrespByPlatform.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnRefrespByPlatform.Name = "m_btnRefrespByPlatform";
			this.m_btnRefrespByPlatform.Size = new System.Drawing.Size(49, 22);
			this.m_btnRefrespByPlatform.Text = "刷新";
			this.m_btnRefrespByPlatform.Click += new System.EventHandler(this.m_btnRefreshByRightObject_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// m_btnSaveByRightObject
			// 
			this.m_btnSaveByRightObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveByRightObject.Image")));
			this.m_btnSaveByRightObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnSaveByRightObject.Name = "m_btnSaveByRightObject";
			this.m_btnSaveByRightObject.Size = new System.Drawing.Size(49, 22);
			this.m_btnSaveByRightObject.Text = "保存";
			this.m_btnSaveByRightObject.Click += new System.EventHandler(this.m_btnSaveByRightObject_Click);
			// 
			// m_btnRefreshByRightObject
			// 
			this.m_btnRefreshByRightObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByRightObject.Image")));
			this.m_btnRefreshByRightObject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnRefreshByRightObject.Name = "m_btnRefreshByRightObject";
			this.m_btnRefreshByRightObject.Size = new System.Drawing.Size(49, 22);
			this.m_btnRefreshByRightObject.Text = "刷新";
			this.m_btnRefreshByRightObject.Click += new System.EventHandler(this.m_btnRefreshByRightObject_Click);
			// 
			// frmPermissionManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(689, 567);
			this.Name = "frmPermissionManager";
			this.Text = "frmPermissionManager";
			this.m_WorkArea.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.Panel2.PerformLayout();
			this.splitContainer2.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.toolStrip3.ResumeLayout(false);
			this.toolStrip3.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion


	}
}
