namespace Albelia.Common.Client.View
{
    partial class frmRemoteService
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("公共服务");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("应用平台服务", new System.Windows.Forms.TreeNode[] {
            treeNode1});
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("业务平台服务");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("部件平台服务");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRemoteService));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_trvSort = new System.Windows.Forms.TreeView();
            this.m_dgvRemoteService = new FlexCell.Grid();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNew = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteAppDefine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelApp = new System.Windows.Forms.ToolStripButton();
            this.m_btnSaveApp = new System.Windows.Forms.ToolStripButton();
            this.m_WorkArea.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer1);
            this.m_WorkArea.Controls.Add(this.toolStrip2);
            this.m_WorkArea.Size = new System.Drawing.Size(864, 564);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(4, 28);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_trvSort);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_dgvRemoteService);
            this.splitContainer1.Size = new System.Drawing.Size(857, 531);
            this.splitContainer1.SplitterDistance = 209;
            this.splitContainer1.TabIndex = 54;
            // 
            // m_trvSort
            // 
            this.m_trvSort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_trvSort.HideSelection = false;
            this.m_trvSort.Location = new System.Drawing.Point(0, 0);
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
            this.m_trvSort.Size = new System.Drawing.Size(209, 531);
            this.m_trvSort.TabIndex = 0;
            this.m_trvSort.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_trvSort_AfterSelect);
            // 
            // m_dgvRemoteService
            // 
            this.m_dgvRemoteService.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvRemoteService.CheckedImage")));
            this.m_dgvRemoteService.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvRemoteService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dgvRemoteService.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvRemoteService.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvRemoteService.Location = new System.Drawing.Point(0, 0);
            this.m_dgvRemoteService.Name = "m_dgvRemoteService";
            this.m_dgvRemoteService.Size = new System.Drawing.Size(644, 531);
            this.m_dgvRemoteService.TabIndex = 0;
            this.m_dgvRemoteService.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvRemoteService.UncheckedImage")));
            this.m_dgvRemoteService.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvRemoteService_ComboClick);
            this.m_dgvRemoteService.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvRemoteService_CellChange);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.m_btnRefresh,
            this.toolStripSeparator3,
            this.m_btnNew,
            this.m_btnDeleteAppDefine,
            this.toolStripSeparator2,
            this.m_btnCancelApp,
            this.m_btnSaveApp});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(864, 25);
            this.toolStrip2.TabIndex = 57;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(77, 22);
            this.toolStripLabel1.Text = "远程服务定义";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefresh.Image")));
            this.m_btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefresh.Text = "刷新";
            this.m_btnRefresh.Click += new System.EventHandler(this.m_btnRefresh_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNew
            // 
            this.m_btnNew.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNew.Image")));
            this.m_btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNew.Name = "m_btnNew";
            this.m_btnNew.Size = new System.Drawing.Size(49, 22);
            this.m_btnNew.Text = "新增";
            this.m_btnNew.Click += new System.EventHandler(this.m_btnNew_Click);
            // 
            // m_btnDeleteAppDefine
            // 
            this.m_btnDeleteAppDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteAppDefine.Image")));
            this.m_btnDeleteAppDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteAppDefine.Name = "m_btnDeleteAppDefine";
            this.m_btnDeleteAppDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteAppDefine.Text = "删除";
            this.m_btnDeleteAppDefine.Click += new System.EventHandler(this.m_btnDeleteAppDefine_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelApp
            // 
            this.m_btnCancelApp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelApp.Image")));
            this.m_btnCancelApp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelApp.Name = "m_btnCancelApp";
            this.m_btnCancelApp.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelApp.Text = "取消";
            this.m_btnCancelApp.Click += new System.EventHandler(this.m_btnCancelApp_Click);
            // 
            // m_btnSaveApp
            // 
            this.m_btnSaveApp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveApp.Image")));
            this.m_btnSaveApp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSaveApp.Name = "m_btnSaveApp";
            this.m_btnSaveApp.Size = new System.Drawing.Size(49, 22);
            this.m_btnSaveApp.Text = "保存";
            this.m_btnSaveApp.Click += new System.EventHandler(this.m_btnSaveApp_Click);
            // 
            // frmRemoteService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(864, 564);
            this.Name = "frmRemoteService";
            this.Text = "frmRemoteService";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView m_trvSort;
        private FlexCell.Grid m_dgvRemoteService;
        internal System.Windows.Forms.ToolStrip toolStrip2;
        internal System.Windows.Forms.ToolStripButton m_btnDeleteAppDefine;
        internal System.Windows.Forms.ToolStripButton m_btnCancelApp;
        internal System.Windows.Forms.ToolStripButton m_btnSaveApp;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_btnNew;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
