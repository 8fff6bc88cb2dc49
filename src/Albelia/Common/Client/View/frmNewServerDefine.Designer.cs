namespace Albelia.Common.Client.View
{
    partial class frmNewServerDefine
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewServerDefine));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpServerDeploy = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_dgvArea = new FlexCell.Grid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefreshByArea = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnSaveByArea = new System.Windows.Forms.ToolStripButton();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_dgvMainServer = new FlexCell.Grid();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefreshByMain = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByMain = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByMain = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByMain = new System.Windows.Forms.ToolStripButton();
            this.m_dgvChildServer = new FlexCell.Grid();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefreshByChild = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByChild = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByChild = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByChild = new System.Windows.Forms.ToolStripButton();
            this.tpServerDefine = new System.Windows.Forms.TabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.m_dgvServerDefine = new FlexCell.Grid();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefreshByServer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByServer = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByServer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByServer = new System.Windows.Forms.ToolStripButton();
            this.m_btnSaveByServer = new System.Windows.Forms.ToolStripButton();
            this.m_dgvActivateBizType = new FlexCell.Grid();
            this.toolStrip5 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByCurrBizType = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByCurrBizType = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByCurrBizType = new System.Windows.Forms.ToolStripButton();
            this.tpBizTypeDefine = new System.Windows.Forms.TabPage();
            this.m_dgvBusinessType = new FlexCell.Grid();
            this.toolStrip6 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefreshByBizType = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByBizType = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByBizType = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByBizType = new System.Windows.Forms.ToolStripButton();
            this.m_btnSaveByBizType = new System.Windows.Forms.ToolStripButton();
            this.m_WorkArea.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpServerDeploy.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.tpServerDefine.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.toolStrip4.SuspendLayout();
            this.toolStrip5.SuspendLayout();
            this.tpBizTypeDefine.SuspendLayout();
            this.toolStrip6.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.tabControl1);
            this.m_WorkArea.Size = new System.Drawing.Size(687, 581);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpServerDeploy);
            this.tabControl1.Controls.Add(this.tpServerDefine);
            this.tabControl1.Controls.Add(this.tpBizTypeDefine);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(687, 581);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tpServerDeploy
            // 
            this.tpServerDeploy.Controls.Add(this.splitContainer1);
            this.tpServerDeploy.Location = new System.Drawing.Point(4, 21);
            this.tpServerDeploy.Name = "tpServerDeploy";
            this.tpServerDeploy.Padding = new System.Windows.Forms.Padding(3);
            this.tpServerDeploy.Size = new System.Drawing.Size(679, 556);
            this.tpServerDeploy.TabIndex = 0;
            this.tpServerDeploy.Text = "服务器部署";
            this.tpServerDeploy.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_dgvArea);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(673, 550);
            this.splitContainer1.SplitterDistance = 224;
            this.splitContainer1.TabIndex = 0;
            // 
            // m_dgvArea
            // 
            this.m_dgvArea.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgvArea.BorderStyle = FlexCell.BorderStyleEnum.Inset3D;
            this.m_dgvArea.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvArea.CheckedImage")));
            this.m_dgvArea.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvArea.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvArea.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvArea.Location = new System.Drawing.Point(5, 28);
            this.m_dgvArea.Name = "m_dgvArea";
            this.m_dgvArea.Size = new System.Drawing.Size(216, 519);
            this.m_dgvArea.TabIndex = 1;
            this.m_dgvArea.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvArea.UncheckedImage")));
            this.m_dgvArea.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvArea_EnterRow);
            this.m_dgvArea.KeyUp += new FlexCell.Grid.KeyUpEventHandler(this.m_dgvArea_KeyUp);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.m_btnRefreshByArea,
            this.toolStripSeparator16,
            this.m_btnSaveByArea});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(224, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(31, 22);
            this.toolStripLabel1.Text = "区域";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefreshByArea
            // 
            this.m_btnRefreshByArea.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByArea.Image")));
            this.m_btnRefreshByArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByArea.Name = "m_btnRefreshByArea";
            this.m_btnRefreshByArea.Size = new System.Drawing.Size(51, 22);
            this.m_btnRefreshByArea.Text = "刷新";
            this.m_btnRefreshByArea.Click += new System.EventHandler(this.m_btnRefreshByArea_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnSaveByArea
            // 
            this.m_btnSaveByArea.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveByArea.Image")));
            this.m_btnSaveByArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSaveByArea.Name = "m_btnSaveByArea";
            this.m_btnSaveByArea.Size = new System.Drawing.Size(51, 22);
            this.m_btnSaveByArea.Text = "保存";
            this.m_btnSaveByArea.Click += new System.EventHandler(this.m_btnSaveByArea_Click);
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
            this.splitContainer2.Panel1.Controls.Add(this.m_dgvMainServer);
            this.splitContainer2.Panel1.Controls.Add(this.toolStrip2);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.m_dgvChildServer);
            this.splitContainer2.Panel2.Controls.Add(this.toolStrip3);
            this.splitContainer2.Size = new System.Drawing.Size(445, 550);
            this.splitContainer2.SplitterDistance = 296;
            this.splitContainer2.TabIndex = 0;
            // 
            // m_dgvMainServer
            // 
            this.m_dgvMainServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgvMainServer.BorderStyle = FlexCell.BorderStyleEnum.Inset3D;
            this.m_dgvMainServer.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvMainServer.CheckedImage")));
            this.m_dgvMainServer.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvMainServer.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvMainServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvMainServer.Location = new System.Drawing.Point(3, 28);
            this.m_dgvMainServer.Name = "m_dgvMainServer";
            this.m_dgvMainServer.Size = new System.Drawing.Size(439, 265);
            this.m_dgvMainServer.TabIndex = 1;
            this.m_dgvMainServer.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvMainServer.UncheckedImage")));
            this.m_dgvMainServer.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvMainServer_EnterRow);
            this.m_dgvMainServer.KeyUp += new FlexCell.Grid.KeyUpEventHandler(this.m_dgvMainServer_KeyUp);
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripSeparator2,
            this.m_btnRefreshByMain,
            this.toolStripSeparator3,
            this.m_btnNewByMain,
            this.m_btnDeleteByMain,
            this.toolStripSeparator4,
            this.m_btnCancelByMain});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(445, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabel2.Text = "主服务器";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefreshByMain
            // 
            this.m_btnRefreshByMain.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByMain.Image")));
            this.m_btnRefreshByMain.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByMain.Name = "m_btnRefreshByMain";
            this.m_btnRefreshByMain.Size = new System.Drawing.Size(51, 22);
            this.m_btnRefreshByMain.Text = "刷新";
            this.m_btnRefreshByMain.Click += new System.EventHandler(this.m_btnRefreshByMain_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByMain
            // 
            this.m_btnNewByMain.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByMain.Image")));
            this.m_btnNewByMain.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByMain.Name = "m_btnNewByMain";
            this.m_btnNewByMain.Size = new System.Drawing.Size(51, 22);
            this.m_btnNewByMain.Text = "新增";
            this.m_btnNewByMain.Click += new System.EventHandler(this.m_btnNewByMain_Click);
            // 
            // m_btnDeleteByMain
            // 
            this.m_btnDeleteByMain.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByMain.Image")));
            this.m_btnDeleteByMain.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByMain.Name = "m_btnDeleteByMain";
            this.m_btnDeleteByMain.Size = new System.Drawing.Size(51, 22);
            this.m_btnDeleteByMain.Text = "删除";
            this.m_btnDeleteByMain.Click += new System.EventHandler(this.m_btnDeleteByMain_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByMain
            // 
            this.m_btnCancelByMain.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByMain.Image")));
            this.m_btnCancelByMain.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByMain.Name = "m_btnCancelByMain";
            this.m_btnCancelByMain.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancelByMain.Text = "取消";
            this.m_btnCancelByMain.Click += new System.EventHandler(this.m_btnCancelByMain_Click);
            // 
            // m_dgvChildServer
            // 
            this.m_dgvChildServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgvChildServer.BorderStyle = FlexCell.BorderStyleEnum.Inset3D;
            this.m_dgvChildServer.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvChildServer.CheckedImage")));
            this.m_dgvChildServer.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvChildServer.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvChildServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvChildServer.Location = new System.Drawing.Point(3, 28);
            this.m_dgvChildServer.Name = "m_dgvChildServer";
            this.m_dgvChildServer.Size = new System.Drawing.Size(439, 217);
            this.m_dgvChildServer.TabIndex = 1;
            this.m_dgvChildServer.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvChildServer.UncheckedImage")));
            // 
            // toolStrip3
            // 
            this.toolStrip3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.toolStripSeparator5,
            this.m_btnRefreshByChild,
            this.toolStripSeparator6,
            this.m_btnNewByChild,
            this.m_btnDeleteByChild,
            this.toolStripSeparator7,
            this.m_btnCancelByChild});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip3.Size = new System.Drawing.Size(445, 25);
            this.toolStrip3.TabIndex = 0;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(67, 22);
            this.toolStripLabel3.Text = "二级服务器";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefreshByChild
            // 
            this.m_btnRefreshByChild.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByChild.Image")));
            this.m_btnRefreshByChild.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByChild.Name = "m_btnRefreshByChild";
            this.m_btnRefreshByChild.Size = new System.Drawing.Size(51, 22);
            this.m_btnRefreshByChild.Text = "刷新";
            this.m_btnRefreshByChild.Click += new System.EventHandler(this.m_btnRefreshByChild_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByChild
            // 
            this.m_btnNewByChild.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByChild.Image")));
            this.m_btnNewByChild.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByChild.Name = "m_btnNewByChild";
            this.m_btnNewByChild.Size = new System.Drawing.Size(51, 22);
            this.m_btnNewByChild.Text = "新增";
            this.m_btnNewByChild.Click += new System.EventHandler(this.m_btnNewByChild_Click);
            // 
            // m_btnDeleteByChild
            // 
            this.m_btnDeleteByChild.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByChild.Image")));
            this.m_btnDeleteByChild.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByChild.Name = "m_btnDeleteByChild";
            this.m_btnDeleteByChild.Size = new System.Drawing.Size(51, 22);
            this.m_btnDeleteByChild.Text = "删除";
            this.m_btnDeleteByChild.Click += new System.EventHandler(this.m_btnDeleteByChild_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByChild
            // 
            this.m_btnCancelByChild.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByChild.Image")));
            this.m_btnCancelByChild.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByChild.Name = "m_btnCancelByChild";
            this.m_btnCancelByChild.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancelByChild.Text = "取消";
            this.m_btnCancelByChild.Click += new System.EventHandler(this.m_btnCancelByChild_Click);
            // 
            // tpServerDefine
            // 
            this.tpServerDefine.Controls.Add(this.splitContainer3);
            this.tpServerDefine.Location = new System.Drawing.Point(4, 21);
            this.tpServerDefine.Name = "tpServerDefine";
            this.tpServerDefine.Padding = new System.Windows.Forms.Padding(3);
            this.tpServerDefine.Size = new System.Drawing.Size(679, 556);
            this.tpServerDefine.TabIndex = 1;
            this.tpServerDefine.Text = "服务器定义";
            this.tpServerDefine.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(3, 3);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.m_dgvServerDefine);
            this.splitContainer3.Panel1.Controls.Add(this.toolStrip4);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.m_dgvActivateBizType);
            this.splitContainer3.Panel2.Controls.Add(this.toolStrip5);
            this.splitContainer3.Size = new System.Drawing.Size(673, 550);
            this.splitContainer3.SplitterDistance = 389;
            this.splitContainer3.TabIndex = 0;
            // 
            // m_dgvServerDefine
            // 
            this.m_dgvServerDefine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgvServerDefine.BorderStyle = FlexCell.BorderStyleEnum.Inset3D;
            this.m_dgvServerDefine.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvServerDefine.CheckedImage")));
            this.m_dgvServerDefine.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvServerDefine.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvServerDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvServerDefine.Location = new System.Drawing.Point(3, 28);
            this.m_dgvServerDefine.Name = "m_dgvServerDefine";
            this.m_dgvServerDefine.Size = new System.Drawing.Size(382, 515);
            this.m_dgvServerDefine.TabIndex = 1;
            this.m_dgvServerDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvServerDefine.UncheckedImage")));
            this.m_dgvServerDefine.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvServerDefine_ComboClick);
            this.m_dgvServerDefine.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvServerDefine_EnterRow);
            this.m_dgvServerDefine.KeyUp += new FlexCell.Grid.KeyUpEventHandler(this.m_dgvServerDefine_KeyUp);
            this.m_dgvServerDefine.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvServerDefine_CellChange);
            // 
            // toolStrip4
            // 
            this.toolStrip4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel4,
            this.toolStripSeparator8,
            this.m_btnRefreshByServer,
            this.toolStripSeparator9,
            this.m_btnNewByServer,
            this.m_btnDeleteByServer,
            this.toolStripSeparator10,
            this.m_btnCancelByServer,
            this.m_btnSaveByServer});
            this.toolStrip4.Location = new System.Drawing.Point(0, 0);
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip4.Size = new System.Drawing.Size(387, 25);
            this.toolStrip4.TabIndex = 0;
            this.toolStrip4.Text = "toolStrip4";
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(67, 22);
            this.toolStripLabel4.Text = "服务器定义";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefreshByServer
            // 
            this.m_btnRefreshByServer.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByServer.Image")));
            this.m_btnRefreshByServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByServer.Name = "m_btnRefreshByServer";
            this.m_btnRefreshByServer.Size = new System.Drawing.Size(51, 22);
            this.m_btnRefreshByServer.Text = "刷新";
            this.m_btnRefreshByServer.Click += new System.EventHandler(this.m_btnRefreshByServer_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByServer
            // 
            this.m_btnNewByServer.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByServer.Image")));
            this.m_btnNewByServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByServer.Name = "m_btnNewByServer";
            this.m_btnNewByServer.Size = new System.Drawing.Size(51, 22);
            this.m_btnNewByServer.Text = "新增";
            this.m_btnNewByServer.Click += new System.EventHandler(this.m_btnNewByServer_Click);
            // 
            // m_btnDeleteByServer
            // 
            this.m_btnDeleteByServer.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByServer.Image")));
            this.m_btnDeleteByServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByServer.Name = "m_btnDeleteByServer";
            this.m_btnDeleteByServer.Size = new System.Drawing.Size(51, 22);
            this.m_btnDeleteByServer.Text = "删除";
            this.m_btnDeleteByServer.Click += new System.EventHandler(this.m_btnDeleteByServer_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByServer
            // 
            this.m_btnCancelByServer.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByServer.Image")));
            this.m_btnCancelByServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByServer.Name = "m_btnCancelByServer";
            this.m_btnCancelByServer.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancelByServer.Text = "取消";
            this.m_btnCancelByServer.Click += new System.EventHandler(this.m_btnCancelByServer_Click);
            // 
            // m_btnSaveByServer
            // 
            this.m_btnSaveByServer.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveByServer.Image")));
            this.m_btnSaveByServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSaveByServer.Name = "m_btnSaveByServer";
            this.m_btnSaveByServer.Size = new System.Drawing.Size(51, 22);
            this.m_btnSaveByServer.Text = "保存";
            this.m_btnSaveByServer.Click += new System.EventHandler(this.m_btnSaveByServer_Click);
            // 
            // m_dgvActivateBizType
            // 
            this.m_dgvActivateBizType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgvActivateBizType.BorderStyle = FlexCell.BorderStyleEnum.Inset3D;
            this.m_dgvActivateBizType.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvActivateBizType.CheckedImage")));
            this.m_dgvActivateBizType.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvActivateBizType.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvActivateBizType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvActivateBizType.Location = new System.Drawing.Point(3, 28);
            this.m_dgvActivateBizType.Name = "m_dgvActivateBizType";
            this.m_dgvActivateBizType.Size = new System.Drawing.Size(270, 515);
            this.m_dgvActivateBizType.TabIndex = 1;
            this.m_dgvActivateBizType.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvActivateBizType.UncheckedImage")));
            this.m_dgvActivateBizType.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvActivateBizType_ComboClick);
            this.m_dgvActivateBizType.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvActivateBizType_CellChange);
            // 
            // toolStrip5
            // 
            this.toolStrip5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel5,
            this.toolStripSeparator11,
            this.m_btnNewByCurrBizType,
            this.m_btnDeleteByCurrBizType,
            this.toolStripSeparator12,
            this.m_btnCancelByCurrBizType});
            this.toolStrip5.Location = new System.Drawing.Point(0, 0);
            this.toolStrip5.Name = "toolStrip5";
            this.toolStrip5.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip5.Size = new System.Drawing.Size(278, 25);
            this.toolStrip5.TabIndex = 0;
            this.toolStrip5.Text = "toolStrip5";
            // 
            // toolStripLabel5
            // 
            this.toolStripLabel5.Name = "toolStripLabel5";
            this.toolStripLabel5.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabel5.Text = "业务类型";
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByCurrBizType
            // 
            this.m_btnNewByCurrBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByCurrBizType.Image")));
            this.m_btnNewByCurrBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByCurrBizType.Name = "m_btnNewByCurrBizType";
            this.m_btnNewByCurrBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnNewByCurrBizType.Text = "新增";
            this.m_btnNewByCurrBizType.Click += new System.EventHandler(this.m_btnNewByCurrBizType_Click);
            // 
            // m_btnDeleteByCurrBizType
            // 
            this.m_btnDeleteByCurrBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByCurrBizType.Image")));
            this.m_btnDeleteByCurrBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByCurrBizType.Name = "m_btnDeleteByCurrBizType";
            this.m_btnDeleteByCurrBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnDeleteByCurrBizType.Text = "删除";
            this.m_btnDeleteByCurrBizType.Click += new System.EventHandler(this.m_btnDeleteByCurrBizType_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByCurrBizType
            // 
            this.m_btnCancelByCurrBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByCurrBizType.Image")));
            this.m_btnCancelByCurrBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByCurrBizType.Name = "m_btnCancelByCurrBizType";
            this.m_btnCancelByCurrBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancelByCurrBizType.Text = "取消";
            this.m_btnCancelByCurrBizType.Click += new System.EventHandler(this.m_btnCancelByCurrBizType_Click);
            // 
            // tpBizTypeDefine
            // 
            this.tpBizTypeDefine.Controls.Add(this.m_dgvBusinessType);
            this.tpBizTypeDefine.Controls.Add(this.toolStrip6);
            this.tpBizTypeDefine.Location = new System.Drawing.Point(4, 21);
            this.tpBizTypeDefine.Name = "tpBizTypeDefine";
            this.tpBizTypeDefine.Padding = new System.Windows.Forms.Padding(3);
            this.tpBizTypeDefine.Size = new System.Drawing.Size(284, 241);
            this.tpBizTypeDefine.TabIndex = 2;
            this.tpBizTypeDefine.Text = "业务类型定义";
            this.tpBizTypeDefine.UseVisualStyleBackColor = true;
            // 
            // m_dgvBusinessType
            // 
            this.m_dgvBusinessType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_dgvBusinessType.BorderStyle = FlexCell.BorderStyleEnum.Inset3D;
            this.m_dgvBusinessType.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBusinessType.CheckedImage")));
            this.m_dgvBusinessType.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBusinessType.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBusinessType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvBusinessType.Location = new System.Drawing.Point(3, 31);
            this.m_dgvBusinessType.Name = "m_dgvBusinessType";
            this.m_dgvBusinessType.Size = new System.Drawing.Size(278, 207);
            this.m_dgvBusinessType.TabIndex = 1;
            this.m_dgvBusinessType.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBusinessType.UncheckedImage")));
            this.m_dgvBusinessType.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvBusinessType_ComboClick);
            this.m_dgvBusinessType.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvBusinessType_CellChange);
            // 
            // toolStrip6
            // 
            this.toolStrip6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip6.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel6,
            this.toolStripSeparator13,
            this.m_btnRefreshByBizType,
            this.toolStripSeparator14,
            this.m_btnNewByBizType,
            this.m_btnDeleteByBizType,
            this.toolStripSeparator15,
            this.m_btnCancelByBizType,
            this.m_btnSaveByBizType});
            this.toolStrip6.Location = new System.Drawing.Point(3, 3);
            this.toolStrip6.Name = "toolStrip6";
            this.toolStrip6.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip6.Size = new System.Drawing.Size(278, 25);
            this.toolStrip6.TabIndex = 0;
            this.toolStrip6.Text = "toolStrip6";
            // 
            // toolStripLabel6
            // 
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Size = new System.Drawing.Size(79, 22);
            this.toolStripLabel6.Text = "业务类型定义";
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefreshByBizType
            // 
            this.m_btnRefreshByBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByBizType.Image")));
            this.m_btnRefreshByBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByBizType.Name = "m_btnRefreshByBizType";
            this.m_btnRefreshByBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnRefreshByBizType.Text = "刷新";
            this.m_btnRefreshByBizType.Click += new System.EventHandler(this.m_btnRefreshByBizType_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByBizType
            // 
            this.m_btnNewByBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByBizType.Image")));
            this.m_btnNewByBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByBizType.Name = "m_btnNewByBizType";
            this.m_btnNewByBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnNewByBizType.Text = "新增";
            this.m_btnNewByBizType.Click += new System.EventHandler(this.m_btnNewByBizType_Click);
            // 
            // m_btnDeleteByBizType
            // 
            this.m_btnDeleteByBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByBizType.Image")));
            this.m_btnDeleteByBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByBizType.Name = "m_btnDeleteByBizType";
            this.m_btnDeleteByBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnDeleteByBizType.Text = "删除";
            this.m_btnDeleteByBizType.Click += new System.EventHandler(this.m_btnDeleteByBizType_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByBizType
            // 
            this.m_btnCancelByBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByBizType.Image")));
            this.m_btnCancelByBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByBizType.Name = "m_btnCancelByBizType";
            this.m_btnCancelByBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancelByBizType.Text = "取消";
            this.m_btnCancelByBizType.Click += new System.EventHandler(this.m_btnCancelByBizType_Click);
            // 
            // m_btnSaveByBizType
            // 
            this.m_btnSaveByBizType.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveByBizType.Image")));
            this.m_btnSaveByBizType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSaveByBizType.Name = "m_btnSaveByBizType";
            this.m_btnSaveByBizType.Size = new System.Drawing.Size(51, 22);
            this.m_btnSaveByBizType.Text = "保存";
            this.m_btnSaveByBizType.Click += new System.EventHandler(this.m_btnSaveBizType_Click);
            // 
            // frmNewServerDefine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(687, 581);
            this.Name = "frmNewServerDefine";
            this.Text = "frmNewServerDefine";
            this.m_WorkArea.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpServerDeploy.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.tpServerDefine.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout(false);
            this.toolStrip4.ResumeLayout(false);
            this.toolStrip4.PerformLayout();
            this.toolStrip5.ResumeLayout(false);
            this.toolStrip5.PerformLayout();
            this.tpBizTypeDefine.ResumeLayout(false);
            this.tpBizTypeDefine.PerformLayout();
            this.toolStrip6.ResumeLayout(false);
            this.toolStrip6.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpServerDeploy;
        private System.Windows.Forms.TabPage tpServerDefine;
        private System.Windows.Forms.TabPage tpBizTypeDefine;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByArea;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_btnNewByMain;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton m_btnCancelByMain;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByChild;
        private FlexCell.Grid m_dgvArea;
        private FlexCell.Grid m_dgvMainServer;
        private FlexCell.Grid m_dgvChildServer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton m_btnNewByChild;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByChild;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton m_btnCancelByChild;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private FlexCell.Grid m_dgvServerDefine;
        private System.Windows.Forms.ToolStrip toolStrip4;
        private System.Windows.Forms.ToolStrip toolStrip5;
        private FlexCell.Grid m_dgvActivateBizType;
        private FlexCell.Grid m_dgvBusinessType;
        private System.Windows.Forms.ToolStrip toolStrip6;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByServer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton m_btnNewByServer;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByServer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton m_btnCancelByServer;
        private System.Windows.Forms.ToolStripButton m_btnSaveByServer;
        private System.Windows.Forms.ToolStripLabel toolStripLabel5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton m_btnNewByCurrBizType;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByCurrBizType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripButton m_btnCancelByCurrBizType;
        private System.Windows.Forms.ToolStripLabel toolStripLabel6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByBizType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripButton m_btnNewByBizType;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByBizType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripButton m_btnCancelByBizType;
        private System.Windows.Forms.ToolStripButton m_btnSaveByBizType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripButton m_btnSaveByArea;
    }
}
