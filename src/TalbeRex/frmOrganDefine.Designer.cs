namespace TalbeRex
{
    partial class frmOrganDefine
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalbeRex.frmOrganDefine));
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tlsOrganTree = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefreshByOrgan = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByDefine = new System.Windows.Forms.ToolStripButton();
            this.m_btnEditByOrgan = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByDefine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByDefine = new System.Windows.Forms.ToolStripButton();
            this.m_btnSaveByDefine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnExitByDefine = new System.Windows.Forms.ToolStripButton();
            this.m_trvOrganDefine = new Infragistics.Win.UltraWinTree.UltraTree();
            this.SmallimageList = new System.Windows.Forms.ImageList(this.components);
            this.m_MainWorkArea = new System.Windows.Forms.Panel();
            this.tbOrganDefine = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.LargeimageList = new System.Windows.Forms.ImageList(this.components);
            this.m_WorkArea.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tlsOrganTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_trvOrganDefine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOrganDefine)).BeginInit();
            this.tbOrganDefine.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer1);
            this.m_WorkArea.Size = new System.Drawing.Size(869, 559);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tlsOrganTree);
            this.splitContainer1.Panel1.Controls.Add(this.m_trvOrganDefine);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_MainWorkArea);
            this.splitContainer1.Panel2.Controls.Add(this.tbOrganDefine);
            this.splitContainer1.Size = new System.Drawing.Size(869, 559);
            this.splitContainer1.SplitterDistance = 353;
            this.splitContainer1.TabIndex = 0;
            // 
            // tlsOrganTree
            // 
            this.tlsOrganTree.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tlsOrganTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.m_btnRefreshByOrgan,
            this.toolStripSeparator4,
            this.m_btnNewByDefine,
            this.m_btnEditByOrgan,
            this.m_btnDeleteByDefine,
            this.toolStripSeparator2,
            this.m_btnCancelByDefine,
            this.m_btnSaveByDefine,
            this.toolStripSeparator3,
            this.m_btnExitByDefine});
            this.tlsOrganTree.Location = new System.Drawing.Point(0, 0);
            this.tlsOrganTree.Name = "tlsOrganTree";
            this.tlsOrganTree.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tlsOrganTree.Size = new System.Drawing.Size(351, 25);
            this.tlsOrganTree.TabIndex = 1;
            this.tlsOrganTree.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(53, 22);
            this.toolStripLabel1.Text = "机构定义";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefreshByOrgan
            // 
            this.m_btnRefreshByOrgan.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByOrgan.Image")));
            this.m_btnRefreshByOrgan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByOrgan.Name = "m_btnRefreshByOrgan";
            this.m_btnRefreshByOrgan.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefreshByOrgan.Text = "刷新";
            this.m_btnRefreshByOrgan.Click += new System.EventHandler(this.m_btnRefreshByOrgan_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByDefine
            // 
            this.m_btnNewByDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByDefine.Image")));
            this.m_btnNewByDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByDefine.Name = "m_btnNewByDefine";
            this.m_btnNewByDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByDefine.Text = "新增";
            this.m_btnNewByDefine.Click += new System.EventHandler(this.m_btnNewByDefine_Click);
            // 
            // m_btnEditByOrgan
            // 
            this.m_btnEditByOrgan.Image = ((System.Drawing.Image)(resources.GetObject("m_btnEditByOrgan.Image")));
            this.m_btnEditByOrgan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnEditByOrgan.Name = "m_btnEditByOrgan";
            this.m_btnEditByOrgan.Size = new System.Drawing.Size(49, 22);
            this.m_btnEditByOrgan.Text = "编辑";
            this.m_btnEditByOrgan.Click += new System.EventHandler(this.m_btnEditByOrgan_Click);
            // 
            // m_btnDeleteByDefine
            // 
            this.m_btnDeleteByDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByDefine.Image")));
            this.m_btnDeleteByDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByDefine.Name = "m_btnDeleteByDefine";
            this.m_btnDeleteByDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByDefine.Text = "删除";
            this.m_btnDeleteByDefine.Click += new System.EventHandler(this.m_btnDeleteByDefine_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByDefine
            // 
            this.m_btnCancelByDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByDefine.Image")));
            this.m_btnCancelByDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByDefine.Name = "m_btnCancelByDefine";
            this.m_btnCancelByDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByDefine.Text = "取消";
            this.m_btnCancelByDefine.Click += new System.EventHandler(this.m_btnCancelByDefine_Click);
            // 
            // m_btnSaveByDefine
            // 
            this.m_btnSaveByDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveByDefine.Image")));
            this.m_btnSaveByDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSaveByDefine.Name = "m_btnSaveByDefine";
            this.m_btnSaveByDefine.Size = new System.Drawing.Size(49, 20);
            this.m_btnSaveByDefine.Text = "保存";
            this.m_btnSaveByDefine.Click += new System.EventHandler(this.m_btnSaveByDefine_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnExitByDefine
            // 
            this.m_btnExitByDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnExitByDefine.Image")));
            this.m_btnExitByDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnExitByDefine.Name = "m_btnExitByDefine";
            this.m_btnExitByDefine.Size = new System.Drawing.Size(49, 20);
            this.m_btnExitByDefine.Text = "退出";
            // 
            // m_trvOrganDefine
            // 
            this.m_trvOrganDefine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_trvOrganDefine.HideSelection = false;
            this.m_trvOrganDefine.ImageList = this.SmallimageList;
            this.m_trvOrganDefine.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.m_trvOrganDefine.Location = new System.Drawing.Point(3, 28);
            this.m_trvOrganDefine.Name = "m_trvOrganDefine";
            this.m_trvOrganDefine.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            ultraTreeNode1.LeftImages.Add(resources.GetObject("ultraTreeNode1.LeftImages"));
            ultraTreeNode1.Text = "Node0";
            this.m_trvOrganDefine.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode1});
            this.m_trvOrganDefine.Size = new System.Drawing.Size(345, 526);
            this.m_trvOrganDefine.TabIndex = 0;
            this.m_trvOrganDefine.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.m_trvOrganDefine_AfterSelect);
            // 
            // SmallimageList
            // 
            this.SmallimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallimageList.ImageStream")));
            this.SmallimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallimageList.Images.SetKeyName(0, "organ_sm.gif");
            // 
            // m_MainWorkArea
            // 
            this.m_MainWorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_MainWorkArea.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_MainWorkArea.Location = new System.Drawing.Point(3, 27);
            this.m_MainWorkArea.Name = "m_MainWorkArea";
            this.m_MainWorkArea.Size = new System.Drawing.Size(504, 527);
            this.m_MainWorkArea.TabIndex = 3;
            // 
            // tbOrganDefine
            // 
            appearance3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbOrganDefine.Appearance = appearance3;
            this.tbOrganDefine.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tbOrganDefine.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbOrganDefine.Location = new System.Drawing.Point(0, 0);
            this.tbOrganDefine.Name = "tbOrganDefine";
            this.tbOrganDefine.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tbOrganDefine.Size = new System.Drawing.Size(510, 24);
            this.tbOrganDefine.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            this.tbOrganDefine.TabIndex = 2;
            ultraTab1.Key = "tpGeneralInfo";
            ultraTab1.Text = "基本信息";
            ultraTab2.Key = "tpPostDefine";
            ultraTab2.Text = "岗位定义";
            ultraTab3.Key = "tpDeptDefine";
            ultraTab3.Text = "部门定义";
            ultraTab4.Key = "tpEmployeeDefine";
            ultraTab4.Text = "员工定义";
            ultraTab5.Key = "tpUserManager";
            ultraTab5.Text = "用户管理";
            ultraTab6.Key = "tpActivateRole";
            ultraTab6.Text = "可用角色";
            ultraTab7.Key = "tpActivateProduct";
            ultraTab7.Text = "可用软件产品";
            ultraTab8.Key = "tpOrganBrand";
            ultraTab8.Text = "可用厂牌";
            this.tbOrganDefine.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8});
            this.tbOrganDefine.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabStripControl1_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(506, 0);
            // 
            // LargeimageList
            // 
            this.LargeimageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.LargeimageList.ImageSize = new System.Drawing.Size(16, 16);
            this.LargeimageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // frmOrganDefine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(869, 559);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmOrganDefine";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmOrganDefine";
            this.m_WorkArea.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tlsOrganTree.ResumeLayout(false);
            this.tlsOrganTree.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_trvOrganDefine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOrganDefine)).EndInit();
            this.tbOrganDefine.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTabControl.UltraTabStripControl tbOrganDefine;
        private System.Windows.Forms.Panel m_MainWorkArea;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.ToolStrip tlsOrganTree;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_btnNewByDefine;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByDefine;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnCancelByDefine;
        private System.Windows.Forms.ToolStripButton m_btnSaveByDefine;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_btnExitByDefine;
        private Infragistics.Win.UltraWinTree.UltraTree m_trvOrganDefine;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByOrgan;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton m_btnEditByOrgan;
        private System.Windows.Forms.ImageList SmallimageList;
        private System.Windows.Forms.ImageList LargeimageList;
    }
}
