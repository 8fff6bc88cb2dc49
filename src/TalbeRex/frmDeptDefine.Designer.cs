namespace TalbeRex
{
    partial class frmDeptDefine
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；
        /// 否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab tpGeneralInfo = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tpDeptPost = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tpDeptEmployee = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tpDeptRole = new Infragistics.Win.UltraWinTabControl.UltraTab();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDeptDefine));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab tpPostEmployee = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab tpPostRole = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("m_post_code");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("m_post_code");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("m_name");
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.m_PostEmployeeListView = new System.Windows.Forms.ListView();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.m_PostRoleListView = new System.Windows.Forms.ListView();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefreshByDeptPost = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByDeptPost = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByDeptPost = new System.Windows.Forms.ToolStripButton();
            this.m_btnCancelByDeptPost = new System.Windows.Forms.ToolStripButton();
            this.m_dgvPostDefine = new FlexCell.Grid();
            this.tbPostProp = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefreshByDeptEmp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByDeptEmp = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByDeptEmp = new System.Windows.Forms.ToolStripButton();
            this.m_btnCancelByDeptEmp = new System.Windows.Forms.ToolStripButton();
            this.m_DeptEmployeeListView = new System.Windows.Forms.ListView();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefreshByDeptRole = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByDeptRole = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByDeptRole = new System.Windows.Forms.ToolStripButton();
            this.m_btnCancelByDeptRole = new System.Windows.Forms.ToolStripButton();
            this.m_DeptRoleListView = new System.Windows.Forms.ListView();
            this.m_txtRemark = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByDeptDefine = new System.Windows.Forms.ToolStripButton();
            this.m_btnEditByDept = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByDeptDefine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByDeptDefine = new System.Windows.Forms.ToolStripButton();
            this.m_btnSaveByDeptDefine = new System.Windows.Forms.ToolStripButton();
            this.m_trvDept = new Infragistics.Win.UltraWinTree.UltraTree();
            this.tbDeptDefine = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.ultraDataSource2 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.SmallimageList = new System.Windows.Forms.ImageList(this.components);
            this.m_WorkArea.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();

            this.toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbPostProp)).BeginInit();
            this.tbPostProp.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.toolStrip4.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_trvDept)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbDeptDefine)).BeginInit();
            this.tbDeptDefine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource2)).BeginInit();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer1);
            this.m_WorkArea.Size = new System.Drawing.Size(698, 534);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.m_PostEmployeeListView);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(690, 130);

            // 
            // m_PostEmployeeListView
            // 
            this.m_PostEmployeeListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PostEmployeeListView.Location = new System.Drawing.Point(0, 0);
            this.m_PostEmployeeListView.Name = "m_PostEmployeeListView";
            this.m_PostEmployeeListView.Size = new System.Drawing.Size(690, 130);
            this.m_PostEmployeeListView.TabIndex = 0;
            this.m_PostEmployeeListView.UseCompatibleStateImageBehavior = false;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.m_PostRoleListView);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(690, 130);
            // 
            // m_PostRoleListView
            // 
            this.m_PostRoleListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PostRoleListView.Location = new System.Drawing.Point(0, 0);
            this.m_PostRoleListView.Name = "m_PostRoleListView";
            this.m_PostRoleListView.Size = new System.Drawing.Size(690, 130);
            this.m_PostRoleListView.TabIndex = 1;
            this.m_PostRoleListView.UseCompatibleStateImageBehavior = false;
            // 
            // ultraTabPageControl1
            // 
            
             this.ultraTabPageControl1.Controls.Add(this.m_txtRemark);
            this.ultraTabPageControl1.Controls.Add(this.label2);
            this.ultraTabPageControl1.Controls.Add(this.m_txtName);
            this.ultraTabPageControl1.Controls.Add(this.label1);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(694, 307);
            // 
            // m_txtRemark
            // 
            this.m_txtRemark.Location = new System.Drawing.Point(80, 38);
            this.m_txtRemark.Name = "m_txtRemark";
            this.m_txtRemark.Size = new System.Drawing.Size(324, 21);
            this.m_txtRemark.TabIndex = 11;
            this.m_txtRemark.TextChanged += new System.EventHandler(this.m_txtRemark_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(45, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "备注";
            // 
            // m_txtName
            // 
            this.m_txtName.Location = new System.Drawing.Point(80, 11);
            this.m_txtName.Name = "m_txtName";
            this.m_txtName.Size = new System.Drawing.Size(324, 21);
            this.m_txtName.TabIndex = 9;
            this.m_txtName.TextChanged += new System.EventHandler(this.m_txtName_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "部门名称";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.splitContainer2);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(694, 307);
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
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitContainer2.Panel1.Controls.Add(this.toolStrip2);
            this.splitContainer2.Panel1.Controls.Add(this.m_dgvPostDefine);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tbPostProp);
            this.splitContainer2.Size = new System.Drawing.Size(694, 307);
            this.splitContainer2.SplitterDistance = 147;
            this.splitContainer2.TabIndex = 0;
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefreshByDeptPost,
            this.toolStripSeparator4,
            this.m_btnNewByDeptPost,
            this.m_btnDeleteByDeptPost,
            this.m_btnCancelByDeptPost});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(694, 25);
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // m_btnRefreshByDeptPost
            // 
            this.m_btnRefreshByDeptPost.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByDeptPost.Image")));
            this.m_btnRefreshByDeptPost.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByDeptPost.Name = "m_btnRefreshByDeptPost";
            this.m_btnRefreshByDeptPost.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefreshByDeptPost.Text = "刷新";
            this.m_btnRefreshByDeptPost.Click += new System.EventHandler(this.m_btnRefreshByDeptPost_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByDeptPost
            // 
            this.m_btnNewByDeptPost.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByDeptPost.Image")));
            this.m_btnNewByDeptPost.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByDeptPost.Name = "m_btnNewByDeptPost";
            this.m_btnNewByDeptPost.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByDeptPost.Text = "新增";
            this.m_btnNewByDeptPost.Click += new System.EventHandler(this.m_btnNewByDeptPost_Click);
            // 
            // m_btnDeleteByDeptPost
            // 
            this.m_btnDeleteByDeptPost.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByDeptPost.Image")));
            this.m_btnDeleteByDeptPost.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByDeptPost.Name = "m_btnDeleteByDeptPost";
            this.m_btnDeleteByDeptPost.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByDeptPost.Text = "删除";
            this.m_btnDeleteByDeptPost.Click += new System.EventHandler(this.m_btnDeleteByDeptPost_Click);
            // 
            // m_btnCancelByDeptPost
            // 
            this.m_btnCancelByDeptPost.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByDeptPost.Image")));
            this.m_btnCancelByDeptPost.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByDeptPost.Name = "m_btnCancelByDeptPost";
            this.m_btnCancelByDeptPost.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByDeptPost.Text = "取消";
            this.m_btnCancelByDeptPost.Click += new System.EventHandler(this.m_btnCancelByDeptPost_Click);
            // 
            // m_dgvPostDefine
            // 
            this.m_dgvPostDefine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvPostDefine.BorderStyle = FlexCell.BorderStyleEnum.Light3D;
            this.m_dgvPostDefine.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPostDefine.CheckedImage")));
            this.m_dgvPostDefine.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvPostDefine.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvPostDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvPostDefine.Location = new System.Drawing.Point(0, 28);
            this.m_dgvPostDefine.Name = "m_dgvPostDefine";
            this.m_dgvPostDefine.Size = new System.Drawing.Size(694, 119);
            this.m_dgvPostDefine.TabIndex = 0;
            this.m_dgvPostDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPostDefine.UncheckedImage")));
            this.m_dgvPostDefine.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvPostDefine_ComboClick);
            this.m_dgvPostDefine.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvPostDefine_EnterRow);
            this.m_dgvPostDefine.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvPostDefine_CellChange);
            this.m_dgvPostDefine.KeyUp += new FlexCell.Grid.KeyUpEventHandler(this.m_dgvPostDefine_KeyUp);
            // 
            // tbPostProp
            // 
            appearance1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbPostProp.Appearance = appearance1;
            this.tbPostProp.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tbPostProp.Controls.Add(this.ultraTabPageControl5);
            this.tbPostProp.Controls.Add(this.ultraTabPageControl6);
            this.tbPostProp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbPostProp.Location = new System.Drawing.Point(0, 0);
            this.tbPostProp.Name = "tbPostProp";
            this.tbPostProp.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tbPostProp.Size = new System.Drawing.Size(694, 156);
            this.tbPostProp.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            this.tbPostProp.TabIndex = 0;
            this.tbPostProp.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.TopLeft;
            tpPostEmployee.Key = "tpPostEmployee";
            tpPostEmployee.TabPage = this.ultraTabPageControl5;
            tpPostEmployee.Text = "岗位员工";
            tpPostRole.Key = "tpPostRole";
            tpPostRole.TabPage = this.ultraTabPageControl6;
            tpPostRole.Text = "岗位角色";
            this.tbPostProp.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            tpPostEmployee,
            tpPostRole});
            this.tbPostProp.TextOrientation = Infragistics.Win.UltraWinTabs.TextOrientation.Horizontal;
            this.tbPostProp.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabControl1_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(690, 130);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.toolStrip3);
            this.ultraTabPageControl3.Controls.Add(this.m_DeptEmployeeListView);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(694, 307);
            // 
            // toolStrip3
            // 
            this.toolStrip3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefreshByDeptEmp,
            this.toolStripSeparator5,
            this.m_btnNewByDeptEmp,
            this.m_btnDeleteByDeptEmp,
            this.m_btnCancelByDeptEmp});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip3.Size = new System.Drawing.Size(694, 25);
            this.toolStrip3.TabIndex = 2;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // m_btnRefreshByDeptEmp
            // 
            this.m_btnRefreshByDeptEmp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByDeptEmp.Image")));
            this.m_btnRefreshByDeptEmp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByDeptEmp.Name = "m_btnRefreshByDeptEmp";
            this.m_btnRefreshByDeptEmp.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefreshByDeptEmp.Text = "刷新";
            this.m_btnRefreshByDeptEmp.Click += new System.EventHandler(this.m_btnRefreshByDeptEmp_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByDeptEmp
            // 
            this.m_btnNewByDeptEmp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByDeptEmp.Image")));
            this.m_btnNewByDeptEmp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByDeptEmp.Name = "m_btnNewByDeptEmp";
            this.m_btnNewByDeptEmp.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByDeptEmp.Text = "新增";
            this.m_btnNewByDeptEmp.Click += new System.EventHandler(this.m_btnNewByDeptEmp_Click);
            // 
            // m_btnDeleteByDeptEmp
            // 
            this.m_btnDeleteByDeptEmp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByDeptEmp.Image")));
            this.m_btnDeleteByDeptEmp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByDeptEmp.Name = "m_btnDeleteByDeptEmp";
            this.m_btnDeleteByDeptEmp.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByDeptEmp.Text = "删除";
            this.m_btnDeleteByDeptEmp.Click += new System.EventHandler(this.m_btnDeleteByDeptEmp_Click);
            // 
            // m_btnCancelByDeptEmp
            // 
            this.m_btnCancelByDeptEmp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByDeptEmp.Image")));
            this.m_btnCancelByDeptEmp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByDeptEmp.Name = "m_btnCancelByDeptEmp";
            this.m_btnCancelByDeptEmp.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByDeptEmp.Text = "取消";
            this.m_btnCancelByDeptEmp.Click += new System.EventHandler(this.m_btnCancelByDeptEmp_Click);
            // 
            // m_DeptEmployeeListView
            // 
            this.m_DeptEmployeeListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DeptEmployeeListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_DeptEmployeeListView.Location = new System.Drawing.Point(2, 28);
            this.m_DeptEmployeeListView.Name = "m_DeptEmployeeListView";
            this.m_DeptEmployeeListView.Size = new System.Drawing.Size(689, 276);
            this.m_DeptEmployeeListView.TabIndex = 0;
            this.m_DeptEmployeeListView.UseCompatibleStateImageBehavior = false;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.toolStrip4);
            this.ultraTabPageControl4.Controls.Add(this.m_DeptRoleListView);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(694, 307);
            // 
            // toolStrip4
            // 
            this.toolStrip4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefreshByDeptRole,
            this.toolStripSeparator6,
            this.m_btnNewByDeptRole,
            this.m_btnDeleteByDeptRole,
            this.m_btnCancelByDeptRole});
            this.toolStrip4.Location = new System.Drawing.Point(0, 0);
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip4.Size = new System.Drawing.Size(694, 25);
            this.toolStrip4.TabIndex = 3;
            this.toolStrip4.Text = "toolStrip4";
            // 
            // m_btnRefreshByDeptRole
            // 
            this.m_btnRefreshByDeptRole.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByDeptRole.Image")));
            this.m_btnRefreshByDeptRole.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByDeptRole.Name = "m_btnRefreshByDeptRole";
            this.m_btnRefreshByDeptRole.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefreshByDeptRole.Text = "刷新";
            this.m_btnRefreshByDeptRole.Click += new System.EventHandler(this.m_btnRefreshByDeptRole_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByDeptRole
            // 
            this.m_btnNewByDeptRole.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByDeptRole.Image")));
            this.m_btnNewByDeptRole.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByDeptRole.Name = "m_btnNewByDeptRole";
            this.m_btnNewByDeptRole.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByDeptRole.Text = "新增";
            this.m_btnNewByDeptRole.Click += new System.EventHandler(this.m_btnNewByDeptRole_Click);
            // 
            // m_btnDeleteByDeptRole
            // 
            this.m_btnDeleteByDeptRole.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByDeptRole.Image")));
            this.m_btnDeleteByDeptRole.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByDeptRole.Name = "m_btnDeleteByDeptRole";
            this.m_btnDeleteByDeptRole.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByDeptRole.Text = "删除";
            this.m_btnDeleteByDeptRole.Click += new System.EventHandler(this.m_btnDeleteByDeptRole_Click);
            // 
            // m_btnCancelByDeptRole
            // 
            this.m_btnCancelByDeptRole.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByDeptRole.Image")));
            this.m_btnCancelByDeptRole.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByDeptRole.Name = "m_btnCancelByDeptRole";
            this.m_btnCancelByDeptRole.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByDeptRole.Text = "取消";
            this.m_btnCancelByDeptRole.Click += new System.EventHandler(this.m_btnCancelByDeptRole_Click);
            // 
            // m_DeptRoleListView
            // 
            this.m_DeptRoleListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DeptRoleListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_DeptRoleListView.Location = new System.Drawing.Point(2, 28);
            this.m_DeptRoleListView.Name = "m_DeptRoleListView";
            this.m_DeptRoleListView.Size = new System.Drawing.Size(691, 276);
            this.m_DeptRoleListView.TabIndex = 1;
            this.m_DeptRoleListView.UseCompatibleStateImageBehavior = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1.Controls.Add(this.m_trvDept);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tbDeptDefine);
            this.splitContainer1.Size = new System.Drawing.Size(698, 534);
            this.splitContainer1.SplitterDistance = 197;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.m_btnRefresh,
            this.toolStripSeparator3,
            this.m_btnNewByDeptDefine,
            this.m_btnEditByDept,
            this.m_btnDeleteByDeptDefine,
            this.toolStripSeparator2,
            this.m_btnCancelByDeptDefine,
            this.m_btnSaveByDeptDefine});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(698, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(53, 22);
            this.toolStripLabel1.Text = "部门定义";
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
            // m_btnNewByDeptDefine
            // 
            this.m_btnNewByDeptDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByDeptDefine.Image")));
            this.m_btnNewByDeptDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByDeptDefine.Name = "m_btnNewByDeptDefine";
            this.m_btnNewByDeptDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByDeptDefine.Text = "新增";
            this.m_btnNewByDeptDefine.Click += new System.EventHandler(this.m_btnNewByDeptDefine_Click);
            // 
            // m_btnEditByDept
            // 
            this.m_btnEditByDept.Image = ((System.Drawing.Image)(resources.GetObject("m_btnEditByDept.Image")));
            this.m_btnEditByDept.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnEditByDept.Name = "m_btnEditByDept";
            this.m_btnEditByDept.Size = new System.Drawing.Size(49, 22);
            this.m_btnEditByDept.Text = "编辑";
            this.m_btnEditByDept.Click += new System.EventHandler(this.m_btnEditByDept_Click);
            // 
            // m_btnDeleteByDeptDefine
            // 
            this.m_btnDeleteByDeptDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByDeptDefine.Image")));
            this.m_btnDeleteByDeptDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByDeptDefine.Name = "m_btnDeleteByDeptDefine";
            this.m_btnDeleteByDeptDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByDeptDefine.Text = "删除";
            this.m_btnDeleteByDeptDefine.Click += new System.EventHandler(this.m_btnDeleteByDeptDefine_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByDeptDefine
            // 
            this.m_btnCancelByDeptDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByDeptDefine.Image")));
            this.m_btnCancelByDeptDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByDeptDefine.Name = "m_btnCancelByDeptDefine";
            this.m_btnCancelByDeptDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByDeptDefine.Text = "取消";
            this.m_btnCancelByDeptDefine.Click += new System.EventHandler(this.m_btnCancelByDeptDefine_Click);
            // 
            // m_btnSaveByDeptDefine
            // 
            this.m_btnSaveByDeptDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveByDeptDefine.Image")));
            this.m_btnSaveByDeptDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSaveByDeptDefine.Name = "m_btnSaveByDeptDefine";
            this.m_btnSaveByDeptDefine.Size = new System.Drawing.Size(49, 22);
            this.m_btnSaveByDeptDefine.Text = "保存";
            this.m_btnSaveByDeptDefine.Click += new System.EventHandler(this.m_btnSaveByDeptDefine_Click);
            // 
            // m_trvDept
            // 
            this.m_trvDept.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_trvDept.HideSelection = false;
            this.m_trvDept.Location = new System.Drawing.Point(3, 28);
            this.m_trvDept.Name = "m_trvDept";
            this.m_trvDept.Size = new System.Drawing.Size(692, 166);
            this.m_trvDept.TabIndex = 0;
            this.m_trvDept.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.m_trvDept_AfterSelect);
            // 
            // tbDeptDefine
            // 
            appearance2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbDeptDefine.Appearance = appearance2;
            this.tbDeptDefine.Controls.Add(this.ultraTabPageControl1);
            this.tbDeptDefine.Controls.Add(this.ultraTabSharedControlsPage2);
            this.tbDeptDefine.Controls.Add(this.ultraTabPageControl2);
            this.tbDeptDefine.Controls.Add(this.ultraTabPageControl3);
            this.tbDeptDefine.Controls.Add(this.ultraTabPageControl4);
            this.tbDeptDefine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDeptDefine.Location = new System.Drawing.Point(0, 0);
            this.tbDeptDefine.Name = "tbDeptDefine";
            this.tbDeptDefine.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.tbDeptDefine.Size = new System.Drawing.Size(698, 333);
            this.tbDeptDefine.TabIndex = 1;
            tpGeneralInfo.Key = "tpGeneralInfo";
            tpGeneralInfo.TabPage = this.ultraTabPageControl1;
            tpGeneralInfo.Text = "基本信息";
            tpDeptPost.Key = "tpDeptPost";
            tpDeptPost.TabPage = this.ultraTabPageControl2;
            tpDeptPost.Text = "部门岗位";
            tpDeptEmployee.Key = "tpDeptEmployee";
            tpDeptEmployee.TabPage = this.ultraTabPageControl3;
            tpDeptEmployee.Text = "部门员工";
            tpDeptRole.Key = "tpDeptRole";
            tpDeptRole.TabPage = this.ultraTabPageControl4;
            tpDeptRole.Text = "部门角色";
            this.tbDeptDefine.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            tpGeneralInfo,
            tpDeptPost,
            tpDeptEmployee,
            tpDeptRole});
            this.tbDeptDefine.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tbDeptDefine_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(694, 307);
            // 
            // ultraDataSource1
            // 
            this.ultraDataSource1.Band.Columns.AddRange(new object[] {
            ultraDataColumn4});
            // 
            // ultraDataSource2
            // 
            this.ultraDataSource2.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn3});
            // 
            // SmallimageList
            // 
            this.SmallimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallimageList.ImageStream")));
            this.SmallimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallimageList.Images.SetKeyName(0, "dep_sm.png");
            // 
            // frmDeptDefine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 534);
            this.Name = "frmDeptDefine";
            this.Text = "frmDeptDefine";
            this.m_WorkArea.ResumeLayout(false);
            this.ultraTabPageControl5.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbPostProp)).EndInit();
            this.tbPostProp.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl4.PerformLayout();
            this.toolStrip4.ResumeLayout(false);
            this.toolStrip4.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_trvDept)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbDeptDefine)).EndInit();
            this.tbDeptDefine.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private Infragistics.Win.UltraWinTree.UltraTree m_trvDept;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_btnNewByDeptDefine;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByDeptDefine;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnCancelByDeptDefine;
        private System.Windows.Forms.ToolStripButton m_btnSaveByDeptDefine;
        private System.Windows.Forms.ToolStripButton m_btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tbDeptDefine;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
         private System.Windows.Forms.TextBox m_txtRemark;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtName;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tbPostProp;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource2;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        private FlexCell.Grid m_dgvPostDefine;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByDeptPost;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton m_btnNewByDeptPost;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByDeptPost;
        private System.Windows.Forms.ToolStripButton m_btnCancelByDeptPost;
        private System.Windows.Forms.ListView m_DeptEmployeeListView;
        private System.Windows.Forms.ListView m_DeptRoleListView;
        private System.Windows.Forms.ListView m_PostEmployeeListView;
        private System.Windows.Forms.ListView m_PostRoleListView;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByDeptEmp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton m_btnNewByDeptEmp;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByDeptEmp;
        private System.Windows.Forms.ToolStripButton m_btnCancelByDeptEmp;
        private System.Windows.Forms.ToolStrip toolStrip4;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByDeptRole;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton m_btnNewByDeptRole;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByDeptRole;
        private System.Windows.Forms.ToolStripButton m_btnCancelByDeptRole;
        private System.Windows.Forms.ToolStripButton m_btnEditByDept;
        private System.Windows.Forms.ImageList SmallimageList;
    }
}
