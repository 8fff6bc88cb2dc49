namespace Albelia.Common.Client.View
{
    partial class frmSystemManager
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSystemManager));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_dgvAppDefine = new FlexCell.Grid();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnDeleteAppDefine = new System.Windows.Forms.ToolStripButton();
            this.m_btnCancelApp = new System.Windows.Forms.ToolStripButton();
            this.m_btnSaveApp = new System.Windows.Forms.ToolStripButton();
            this.m_lblAppRecNo = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.m_tpAppProperty = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.m_dgvModuleDefine = new FlexCell.Grid();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.m_btnDeleteMod = new System.Windows.Forms.ToolStripButton();
            this.m_btnCancelMod = new System.Windows.Forms.ToolStripButton();
            this.m_lblModuleRecNO = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_dgvGroupPolicy = new FlexCell.Grid();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.m_upAvailabilityAmount = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.m_cboAvailabilityMode = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.m_cboVerifyMode = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_chkChild_AutoBindMacByUse = new System.Windows.Forms.CheckBox();
            this.m_chkChild_AutoRecMacToList = new System.Windows.Forms.CheckBox();
            this.m_chkChild_AutoRecMachine = new System.Windows.Forms.CheckBox();
            this.m_chkChild_AutoBindMachine = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_chkRecComputerByEA = new System.Windows.Forms.CheckBox();
            this.m_E_ComputerAmount = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.m_chkAutoRegisterAppByEA = new System.Windows.Forms.CheckBox();
            this.m_chkEUser_AutoBindMacByUse = new System.Windows.Forms.CheckBox();
            this.m_chkEUser_AutoRecMacToList = new System.Windows.Forms.CheckBox();
            this.m_chkEUser_AutoRecMachine = new System.Windows.Forms.CheckBox();
            this.m_EUser_AutoBindMachine = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_chkRecComputer = new System.Windows.Forms.CheckBox();
            this.m_A_ComputerAmount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.m_chkAutoRegisterApp = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoBindMacByUse = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoRecMacToList = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_WebLogin = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoRecMachine = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoRegist = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoBindMachine = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.m_CertificateWorkArea = new System.Windows.Forms.Panel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.m_dgvBrands = new FlexCell.Grid();
            this.m_bsAppDefine = new System.Windows.Forms.BindingSource(this.components);
            this.m_bsAppDefineMod = new System.Windows.Forms.BindingSource(this.components);
            this.m_WorkArea.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.m_tpAppProperty.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_upAvailabilityAmount)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_E_ComputerAmount)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_A_ComputerAmount)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsAppDefine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsAppDefineMod)).BeginInit();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer1);
            this.m_WorkArea.Size = new System.Drawing.Size(997, 642);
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
            this.splitContainer1.Panel1.Controls.Add(this.m_dgvAppDefine);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip2);
            this.splitContainer1.Panel1.Controls.Add(this.m_lblAppRecNo);
            this.splitContainer1.Panel1.Controls.Add(this.label11);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_tpAppProperty);
            this.splitContainer1.Size = new System.Drawing.Size(997, 642);
            this.splitContainer1.SplitterDistance = 383;
            this.splitContainer1.TabIndex = 50;
            // 
            // m_dgvAppDefine
            // 
            this.m_dgvAppDefine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvAppDefine.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAppDefine.CheckedImage")));
            this.m_dgvAppDefine.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAppDefine.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAppDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvAppDefine.Location = new System.Drawing.Point(3, 44);
            this.m_dgvAppDefine.Name = "m_dgvAppDefine";
            this.m_dgvAppDefine.Size = new System.Drawing.Size(373, 594);
            this.m_dgvAppDefine.TabIndex = 53;
            this.m_dgvAppDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAppDefine.UncheckedImage")));
            this.m_dgvAppDefine.EditRow += new FlexCell.Grid.EditRowEventHandler(this.m_dgvAppDefine_EditRow);
            this.m_dgvAppDefine.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvAppDefine_EnterRow);
            this.m_dgvAppDefine.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.m_dgvAppDefine_LeaveCell);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.m_btnDeleteAppDefine,
            this.m_btnCancelApp,
            this.m_btnSaveApp});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(381, 25);
            this.toolStrip2.TabIndex = 52;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(51, 22);
            this.toolStripButton1.Text = "刷新";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnDeleteAppDefine
            // 
            this.m_btnDeleteAppDefine.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteAppDefine.Image")));
            this.m_btnDeleteAppDefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteAppDefine.Name = "m_btnDeleteAppDefine";
            this.m_btnDeleteAppDefine.Size = new System.Drawing.Size(51, 22);
            this.m_btnDeleteAppDefine.Text = "删除";
            this.m_btnDeleteAppDefine.Click += new System.EventHandler(this.m_btnDeleteAppDefine_Click);
            // 
            // m_btnCancelApp
            // 
            this.m_btnCancelApp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelApp.Image")));
            this.m_btnCancelApp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelApp.Name = "m_btnCancelApp";
            this.m_btnCancelApp.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancelApp.Text = "取消";
            this.m_btnCancelApp.Click += new System.EventHandler(this.m_btnCancelApp_Click);
            // 
            // m_btnSaveApp
            // 
            this.m_btnSaveApp.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSaveApp.Image")));
            this.m_btnSaveApp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSaveApp.Name = "m_btnSaveApp";
            this.m_btnSaveApp.Size = new System.Drawing.Size(51, 22);
            this.m_btnSaveApp.Text = "保存";
            this.m_btnSaveApp.Click += new System.EventHandler(this.m_btnSaveApp_Click);
            // 
            // m_lblAppRecNo
            // 
            this.m_lblAppRecNo.AutoSize = true;
            this.m_lblAppRecNo.Location = new System.Drawing.Point(74, 29);
            this.m_lblAppRecNo.Name = "m_lblAppRecNo";
            this.m_lblAppRecNo.Size = new System.Drawing.Size(23, 12);
            this.m_lblAppRecNo.TabIndex = 19;
            this.m_lblAppRecNo.Text = "0/0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 29);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 18;
            this.label11.Text = "系统列表：";
            // 
            // m_tpAppProperty
            // 
            this.m_tpAppProperty.Controls.Add(this.tabPage1);
            this.m_tpAppProperty.Controls.Add(this.tabPage2);
            this.m_tpAppProperty.Controls.Add(this.tabPage4);
            this.m_tpAppProperty.Controls.Add(this.tabPage3);
            this.m_tpAppProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tpAppProperty.Location = new System.Drawing.Point(0, 0);
            this.m_tpAppProperty.Name = "m_tpAppProperty";
            this.m_tpAppProperty.SelectedIndex = 0;
            this.m_tpAppProperty.Size = new System.Drawing.Size(608, 640);
            this.m_tpAppProperty.TabIndex = 0;
            this.m_tpAppProperty.SelectedIndexChanged += new System.EventHandler(this.m_tpAppProperty_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.m_dgvModuleDefine);
            this.tabPage1.Controls.Add(this.toolStrip3);
            this.tabPage1.Controls.Add(this.m_lblModuleRecNO);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(600, 615);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "模块";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // m_dgvModuleDefine
            // 
            this.m_dgvModuleDefine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvModuleDefine.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvModuleDefine.CheckedImage")));
            this.m_dgvModuleDefine.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvModuleDefine.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvModuleDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvModuleDefine.Location = new System.Drawing.Point(1, 31);
            this.m_dgvModuleDefine.Name = "m_dgvModuleDefine";
            this.m_dgvModuleDefine.Size = new System.Drawing.Size(600, 593);
            this.m_dgvModuleDefine.TabIndex = 73;
            this.m_dgvModuleDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvModuleDefine.UncheckedImage")));
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnDeleteMod,
            this.m_btnCancelMod});
            this.toolStrip3.Location = new System.Drawing.Point(3, 3);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip3.Size = new System.Drawing.Size(594, 25);
            this.toolStrip3.TabIndex = 72;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // m_btnDeleteMod
            // 
            this.m_btnDeleteMod.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteMod.Image")));
            this.m_btnDeleteMod.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteMod.Name = "m_btnDeleteMod";
            this.m_btnDeleteMod.Size = new System.Drawing.Size(51, 22);
            this.m_btnDeleteMod.Text = "删除";
            // 
            // m_btnCancelMod
            // 
            this.m_btnCancelMod.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelMod.Image")));
            this.m_btnCancelMod.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelMod.Name = "m_btnCancelMod";
            this.m_btnCancelMod.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancelMod.Text = "取消";
            // 
            // m_lblModuleRecNO
            // 
            this.m_lblModuleRecNO.AutoSize = true;
            this.m_lblModuleRecNO.Location = new System.Drawing.Point(70, 16);
            this.m_lblModuleRecNO.Name = "m_lblModuleRecNO";
            this.m_lblModuleRecNO.Size = new System.Drawing.Size(23, 12);
            this.m_lblModuleRecNO.TabIndex = 71;
            this.m_lblModuleRecNO.Text = "0/0";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(-1, 16);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(65, 12);
            this.label13.TabIndex = 70;
            this.label13.Text = "模块列表：";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(166, 239);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "策略";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.m_dgvGroupPolicy);
            this.groupBox3.Location = new System.Drawing.Point(6, 422);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(2323, 1687);
            this.groupBox3.TabIndex = 66;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "活动组策略";
            // 
            // m_dgvGroupPolicy
            // 
            this.m_dgvGroupPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvGroupPolicy.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvGroupPolicy.CheckedImage")));
            this.m_dgvGroupPolicy.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvGroupPolicy.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvGroupPolicy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvGroupPolicy.Location = new System.Drawing.Point(9, 20);
            this.m_dgvGroupPolicy.Name = "m_dgvGroupPolicy";
            this.m_dgvGroupPolicy.Size = new System.Drawing.Size(2308, 1661);
            this.m_dgvGroupPolicy.TabIndex = 0;
            this.m_dgvGroupPolicy.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvGroupPolicy.UncheckedImage")));
            this.m_dgvGroupPolicy.EditRow += new FlexCell.Grid.EditRowEventHandler(this.m_dgvGroupPolicy_EditRow);
            this.m_dgvGroupPolicy.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvGroupPolicy_ComboClick);
            this.m_dgvGroupPolicy.ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(this.m_dgvGroupPolicy_ComboDropDown);
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.m_upAvailabilityAmount);
            this.groupBox5.Controls.Add(this.label18);
            this.groupBox5.Controls.Add(this.m_cboAvailabilityMode);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.m_cboVerifyMode);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Location = new System.Drawing.Point(6, 325);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(2323, 79);
            this.groupBox5.TabIndex = 65;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "网站会员登记策略";
            // 
            // m_upAvailabilityAmount
            // 
            this.m_upAvailabilityAmount.Location = new System.Drawing.Point(289, 46);
            this.m_upAvailabilityAmount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.m_upAvailabilityAmount.Name = "m_upAvailabilityAmount";
            this.m_upAvailabilityAmount.Size = new System.Drawing.Size(188, 21);
            this.m_upAvailabilityAmount.TabIndex = 34;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(230, 50);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(53, 12);
            this.label18.TabIndex = 33;
            this.label18.Text = "有效次数";
            // 
            // m_cboAvailabilityMode
            // 
            this.m_cboAvailabilityMode.FormattingEnabled = true;
            this.m_cboAvailabilityMode.Location = new System.Drawing.Point(90, 46);
            this.m_cboAvailabilityMode.Name = "m_cboAvailabilityMode";
            this.m_cboAvailabilityMode.Size = new System.Drawing.Size(121, 20);
            this.m_cboAvailabilityMode.TabIndex = 32;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(19, 50);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(65, 12);
            this.label15.TabIndex = 31;
            this.label15.Text = "有效性校验";
            // 
            // m_cboVerifyMode
            // 
            this.m_cboVerifyMode.FormattingEnabled = true;
            this.m_cboVerifyMode.Location = new System.Drawing.Point(90, 20);
            this.m_cboVerifyMode.Name = "m_cboVerifyMode";
            this.m_cboVerifyMode.Size = new System.Drawing.Size(121, 20);
            this.m_cboVerifyMode.TabIndex = 20;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 19;
            this.label4.Text = "默认校验方式";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.m_chkChild_AutoBindMacByUse);
            this.groupBox4.Controls.Add(this.m_chkChild_AutoRecMacToList);
            this.groupBox4.Controls.Add(this.m_chkChild_AutoRecMachine);
            this.groupBox4.Controls.Add(this.m_chkChild_AutoBindMachine);
            this.groupBox4.Location = new System.Drawing.Point(6, 240);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(2323, 1572);
            this.groupBox4.TabIndex = 64;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "子帐号登录策略";
            // 
            // m_chkChild_AutoBindMacByUse
            // 
            this.m_chkChild_AutoBindMacByUse.AutoSize = true;
            this.m_chkChild_AutoBindMacByUse.Location = new System.Drawing.Point(229, 22);
            this.m_chkChild_AutoBindMacByUse.Name = "m_chkChild_AutoBindMacByUse";
            this.m_chkChild_AutoBindMacByUse.Size = new System.Drawing.Size(132, 16);
            this.m_chkChild_AutoBindMacByUse.TabIndex = 21;
            this.m_chkChild_AutoBindMacByUse.Text = "使用时自动绑定设备";
            this.m_chkChild_AutoBindMacByUse.UseVisualStyleBackColor = true;
            // 
            // m_chkChild_AutoRecMacToList
            // 
            this.m_chkChild_AutoRecMacToList.AutoSize = true;
            this.m_chkChild_AutoRecMacToList.Location = new System.Drawing.Point(229, 44);
            this.m_chkChild_AutoRecMacToList.Name = "m_chkChild_AutoRecMacToList";
            this.m_chkChild_AutoRecMacToList.Size = new System.Drawing.Size(312, 16);
            this.m_chkChild_AutoRecMacToList.TabIndex = 17;
            this.m_chkChild_AutoRecMacToList.Text = "身份验证成功后自动登记设备到主帐号的可用设备列表";
            this.m_chkChild_AutoRecMacToList.UseVisualStyleBackColor = true;
            // 
            // m_chkChild_AutoRecMachine
            // 
            this.m_chkChild_AutoRecMachine.AutoSize = true;
            this.m_chkChild_AutoRecMachine.Location = new System.Drawing.Point(11, 44);
            this.m_chkChild_AutoRecMachine.Name = "m_chkChild_AutoRecMachine";
            this.m_chkChild_AutoRecMachine.Size = new System.Drawing.Size(180, 16);
            this.m_chkChild_AutoRecMachine.TabIndex = 16;
            this.m_chkChild_AutoRecMachine.Text = "身份验证成功后自动登记设备";
            this.m_chkChild_AutoRecMachine.UseVisualStyleBackColor = true;
            // 
            // m_chkChild_AutoBindMachine
            // 
            this.m_chkChild_AutoBindMachine.AutoSize = true;
            this.m_chkChild_AutoBindMachine.Location = new System.Drawing.Point(11, 22);
            this.m_chkChild_AutoBindMachine.Name = "m_chkChild_AutoBindMachine";
            this.m_chkChild_AutoBindMachine.Size = new System.Drawing.Size(168, 16);
            this.m_chkChild_AutoBindMachine.TabIndex = 15;
            this.m_chkChild_AutoBindMachine.Text = "第一次使用时自动绑定设备";
            this.m_chkChild_AutoBindMachine.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.m_chkRecComputerByEA);
            this.groupBox2.Controls.Add(this.m_E_ComputerAmount);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.m_chkAutoRegisterAppByEA);
            this.groupBox2.Controls.Add(this.m_chkEUser_AutoBindMacByUse);
            this.groupBox2.Controls.Add(this.m_chkEUser_AutoRecMacToList);
            this.groupBox2.Controls.Add(this.m_chkEUser_AutoRecMachine);
            this.groupBox2.Controls.Add(this.m_EUser_AutoBindMachine);
            this.groupBox2.Location = new System.Drawing.Point(6, 135);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(2323, 92);
            this.groupBox2.TabIndex = 61;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "主帐号登录策略";
            // 
            // m_chkRecComputerByEA
            // 
            this.m_chkRecComputerByEA.AutoSize = true;
            this.m_chkRecComputerByEA.Location = new System.Drawing.Point(229, 66);
            this.m_chkRecComputerByEA.Name = "m_chkRecComputerByEA";
            this.m_chkRecComputerByEA.Size = new System.Drawing.Size(72, 16);
            this.m_chkRecComputerByEA.TabIndex = 43;
            this.m_chkRecComputerByEA.Text = "登记电脑";
            this.m_chkRecComputerByEA.UseVisualStyleBackColor = true;
            this.m_chkRecComputerByEA.CheckedChanged += new System.EventHandler(this.m_chkRecComputerByEA_CheckedChanged);
            // 
            // m_E_ComputerAmount
            // 
            this.m_E_ComputerAmount.Location = new System.Drawing.Point(366, 63);
            this.m_E_ComputerAmount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.m_E_ComputerAmount.Name = "m_E_ComputerAmount";
            this.m_E_ComputerAmount.Size = new System.Drawing.Size(58, 21);
            this.m_E_ComputerAmount.TabIndex = 42;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(307, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 41;
            this.label1.Text = "电脑数量";
            // 
            // m_chkAutoRegisterAppByEA
            // 
            this.m_chkAutoRegisterAppByEA.AutoSize = true;
            this.m_chkAutoRegisterAppByEA.Location = new System.Drawing.Point(11, 66);
            this.m_chkAutoRegisterAppByEA.Name = "m_chkAutoRegisterAppByEA";
            this.m_chkAutoRegisterAppByEA.Size = new System.Drawing.Size(120, 16);
            this.m_chkAutoRegisterAppByEA.TabIndex = 21;
            this.m_chkAutoRegisterAppByEA.Text = "自动注册应用程序";
            this.m_chkAutoRegisterAppByEA.UseVisualStyleBackColor = true;
            // 
            // m_chkEUser_AutoBindMacByUse
            // 
            this.m_chkEUser_AutoBindMacByUse.AutoSize = true;
            this.m_chkEUser_AutoBindMacByUse.Location = new System.Drawing.Point(229, 22);
            this.m_chkEUser_AutoBindMacByUse.Name = "m_chkEUser_AutoBindMacByUse";
            this.m_chkEUser_AutoBindMacByUse.Size = new System.Drawing.Size(132, 16);
            this.m_chkEUser_AutoBindMacByUse.TabIndex = 20;
            this.m_chkEUser_AutoBindMacByUse.Text = "使用时自动绑定设备";
            this.m_chkEUser_AutoBindMacByUse.UseVisualStyleBackColor = true;
            // 
            // m_chkEUser_AutoRecMacToList
            // 
            this.m_chkEUser_AutoRecMacToList.AutoSize = true;
            this.m_chkEUser_AutoRecMacToList.Location = new System.Drawing.Point(229, 44);
            this.m_chkEUser_AutoRecMacToList.Name = "m_chkEUser_AutoRecMacToList";
            this.m_chkEUser_AutoRecMacToList.Size = new System.Drawing.Size(300, 16);
            this.m_chkEUser_AutoRecMacToList.TabIndex = 18;
            this.m_chkEUser_AutoRecMacToList.Text = "身份验证成功后自动登记设备到帐号的可用设备列表";
            this.m_chkEUser_AutoRecMacToList.UseVisualStyleBackColor = true;
            // 
            // m_chkEUser_AutoRecMachine
            // 
            this.m_chkEUser_AutoRecMachine.AutoSize = true;
            this.m_chkEUser_AutoRecMachine.Location = new System.Drawing.Point(11, 44);
            this.m_chkEUser_AutoRecMachine.Name = "m_chkEUser_AutoRecMachine";
            this.m_chkEUser_AutoRecMachine.Size = new System.Drawing.Size(180, 16);
            this.m_chkEUser_AutoRecMachine.TabIndex = 16;
            this.m_chkEUser_AutoRecMachine.Text = "身份验证成功后自动登记设备";
            this.m_chkEUser_AutoRecMachine.UseVisualStyleBackColor = true;
            // 
            // m_EUser_AutoBindMachine
            // 
            this.m_EUser_AutoBindMachine.AutoSize = true;
            this.m_EUser_AutoBindMachine.Location = new System.Drawing.Point(11, 22);
            this.m_EUser_AutoBindMachine.Name = "m_EUser_AutoBindMachine";
            this.m_EUser_AutoBindMachine.Size = new System.Drawing.Size(168, 16);
            this.m_EUser_AutoBindMachine.TabIndex = 15;
            this.m_EUser_AutoBindMachine.Text = "第一次使用时自动绑定设备";
            this.m_EUser_AutoBindMachine.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_chkRecComputer);
            this.groupBox1.Controls.Add(this.m_A_ComputerAmount);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_chkAutoRegisterApp);
            this.groupBox1.Controls.Add(this.m_chkAssociator_AutoBindMacByUse);
            this.groupBox1.Controls.Add(this.m_chkAssociator_AutoRecMacToList);
            this.groupBox1.Controls.Add(this.m_chkAssociator_WebLogin);
            this.groupBox1.Controls.Add(this.m_chkAssociator_AutoRecMachine);
            this.groupBox1.Controls.Add(this.m_chkAssociator_AutoRegist);
            this.groupBox1.Controls.Add(this.m_chkAssociator_AutoBindMachine);
            this.groupBox1.Location = new System.Drawing.Point(6, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(2323, 111);
            this.groupBox1.TabIndex = 60;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "网站会员登录策略";
            // 
            // m_chkRecComputer
            // 
            this.m_chkRecComputer.AutoSize = true;
            this.m_chkRecComputer.Location = new System.Drawing.Point(229, 88);
            this.m_chkRecComputer.Name = "m_chkRecComputer";
            this.m_chkRecComputer.Size = new System.Drawing.Size(72, 16);
            this.m_chkRecComputer.TabIndex = 42;
            this.m_chkRecComputer.Text = "登记电脑";
            this.m_chkRecComputer.UseVisualStyleBackColor = true;
            this.m_chkRecComputer.CheckedChanged += new System.EventHandler(this.m_chkRecComputer_CheckedChanged);
            // 
            // m_A_ComputerAmount
            // 
            this.m_A_ComputerAmount.Location = new System.Drawing.Point(366, 84);
            this.m_A_ComputerAmount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.m_A_ComputerAmount.Name = "m_A_ComputerAmount";
            this.m_A_ComputerAmount.Size = new System.Drawing.Size(58, 21);
            this.m_A_ComputerAmount.TabIndex = 40;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(307, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 39;
            this.label2.Text = "电脑数量";
            // 
            // m_chkAutoRegisterApp
            // 
            this.m_chkAutoRegisterApp.AutoSize = true;
            this.m_chkAutoRegisterApp.Location = new System.Drawing.Point(11, 88);
            this.m_chkAutoRegisterApp.Name = "m_chkAutoRegisterApp";
            this.m_chkAutoRegisterApp.Size = new System.Drawing.Size(120, 16);
            this.m_chkAutoRegisterApp.TabIndex = 21;
            this.m_chkAutoRegisterApp.Text = "自动注册应用程序";
            this.m_chkAutoRegisterApp.UseVisualStyleBackColor = true;
            // 
            // m_chkAssociator_AutoBindMacByUse
            // 
            this.m_chkAssociator_AutoBindMacByUse.AutoSize = true;
            this.m_chkAssociator_AutoBindMacByUse.Location = new System.Drawing.Point(11, 44);
            this.m_chkAssociator_AutoBindMacByUse.Name = "m_chkAssociator_AutoBindMacByUse";
            this.m_chkAssociator_AutoBindMacByUse.Size = new System.Drawing.Size(132, 16);
            this.m_chkAssociator_AutoBindMacByUse.TabIndex = 19;
            this.m_chkAssociator_AutoBindMacByUse.Text = "使用时自动绑定设备";
            this.m_chkAssociator_AutoBindMacByUse.UseVisualStyleBackColor = true;
            // 
            // m_chkAssociator_AutoRecMacToList
            // 
            this.m_chkAssociator_AutoRecMacToList.AutoSize = true;
            this.m_chkAssociator_AutoRecMacToList.Location = new System.Drawing.Point(229, 66);
            this.m_chkAssociator_AutoRecMacToList.Name = "m_chkAssociator_AutoRecMacToList";
            this.m_chkAssociator_AutoRecMacToList.Size = new System.Drawing.Size(300, 16);
            this.m_chkAssociator_AutoRecMacToList.TabIndex = 18;
            this.m_chkAssociator_AutoRecMacToList.Text = "身份验证成功后自动登记设备到帐号的可用设备列表";
            this.m_chkAssociator_AutoRecMacToList.UseVisualStyleBackColor = true;
            // 
            // m_chkAssociator_WebLogin
            // 
            this.m_chkAssociator_WebLogin.AutoSize = true;
            this.m_chkAssociator_WebLogin.Location = new System.Drawing.Point(11, 66);
            this.m_chkAssociator_WebLogin.Name = "m_chkAssociator_WebLogin";
            this.m_chkAssociator_WebLogin.Size = new System.Drawing.Size(192, 16);
            this.m_chkAssociator_WebLogin.TabIndex = 9;
            this.m_chkAssociator_WebLogin.Text = "身份验证失败后到会员网站校验";
            this.m_chkAssociator_WebLogin.UseVisualStyleBackColor = true;
            // 
            // m_chkAssociator_AutoRecMachine
            // 
            this.m_chkAssociator_AutoRecMachine.AutoSize = true;
            this.m_chkAssociator_AutoRecMachine.Location = new System.Drawing.Point(229, 44);
            this.m_chkAssociator_AutoRecMachine.Name = "m_chkAssociator_AutoRecMachine";
            this.m_chkAssociator_AutoRecMachine.Size = new System.Drawing.Size(180, 16);
            this.m_chkAssociator_AutoRecMachine.TabIndex = 4;
            this.m_chkAssociator_AutoRecMachine.Text = "身份验证成功后自动登记设备";
            this.m_chkAssociator_AutoRecMachine.UseVisualStyleBackColor = true;
            // 
            // m_chkAssociator_AutoRegist
            // 
            this.m_chkAssociator_AutoRegist.AutoSize = true;
            this.m_chkAssociator_AutoRegist.Location = new System.Drawing.Point(11, 22);
            this.m_chkAssociator_AutoRegist.Name = "m_chkAssociator_AutoRegist";
            this.m_chkAssociator_AutoRegist.Size = new System.Drawing.Size(96, 16);
            this.m_chkAssociator_AutoRegist.TabIndex = 3;
            this.m_chkAssociator_AutoRegist.Text = "自动注册帐号";
            this.m_chkAssociator_AutoRegist.UseVisualStyleBackColor = true;
            // 
            // m_chkAssociator_AutoBindMachine
            // 
            this.m_chkAssociator_AutoBindMachine.AutoSize = true;
            this.m_chkAssociator_AutoBindMachine.Location = new System.Drawing.Point(229, 22);
            this.m_chkAssociator_AutoBindMachine.Name = "m_chkAssociator_AutoBindMachine";
            this.m_chkAssociator_AutoBindMachine.Size = new System.Drawing.Size(156, 16);
            this.m_chkAssociator_AutoBindMachine.TabIndex = 2;
            this.m_chkAssociator_AutoBindMachine.Text = "注册帐号时自动绑定设备";
            this.m_chkAssociator_AutoBindMachine.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.m_CertificateWorkArea);
            this.tabPage4.Location = new System.Drawing.Point(4, 21);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(600, 615);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "数字证书";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // m_CertificateWorkArea
            // 
            this.m_CertificateWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CertificateWorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_CertificateWorkArea.Name = "m_CertificateWorkArea";
            this.m_CertificateWorkArea.Size = new System.Drawing.Size(600, 615);
            this.m_CertificateWorkArea.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.m_dgvBrands);
            this.tabPage3.Location = new System.Drawing.Point(4, 21);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(166, 239);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "默认厂牌";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // m_dgvBrands
            // 
            this.m_dgvBrands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvBrands.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrands.CheckedImage")));
            this.m_dgvBrands.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrands.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvBrands.Location = new System.Drawing.Point(6, 8);
            this.m_dgvBrands.Name = "m_dgvBrands";
            this.m_dgvBrands.Size = new System.Drawing.Size(4006, 3354);
            this.m_dgvBrands.TabIndex = 1;
            this.m_dgvBrands.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrands.UncheckedImage")));
            this.m_dgvBrands.EditRow += new FlexCell.Grid.EditRowEventHandler(this.m_dgvBrands_EditRow);
            this.m_dgvBrands.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvBrands_ComboClick);
            // 
            // frmSystemManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(997, 642);
            this.Name = "frmSystemManager";
            this.Text = "frmSystemManager";
            this.m_WorkArea.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.m_tpAppProperty.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_upAvailabilityAmount)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_E_ComputerAmount)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_A_ComputerAmount)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_bsAppDefine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsAppDefineMod)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        internal System.Windows.Forms.Label m_lblAppRecNo;
        private System.Windows.Forms.Label label11;
        internal System.Windows.Forms.ToolStrip toolStrip2;
        internal System.Windows.Forms.ToolStripButton m_btnDeleteAppDefine;
        internal System.Windows.Forms.ToolStripButton m_btnCancelApp;
        internal System.Windows.Forms.ToolStripButton m_btnSaveApp;
        private System.Windows.Forms.BindingSource m_bsAppDefine;
        private System.Windows.Forms.BindingSource m_bsAppDefineMod;
        private FlexCell.Grid m_dgvAppDefine;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.TabControl m_tpAppProperty;
        private System.Windows.Forms.TabPage tabPage1;
        private FlexCell.Grid m_dgvModuleDefine;
        internal System.Windows.Forms.ToolStrip toolStrip3;
        internal System.Windows.Forms.ToolStripButton m_btnDeleteMod;
        internal System.Windows.Forms.ToolStripButton m_btnCancelMod;
        internal System.Windows.Forms.Label m_lblModuleRecNO;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox m_chkChild_AutoBindMacByUse;
        private System.Windows.Forms.CheckBox m_chkChild_AutoRecMacToList;
        private System.Windows.Forms.CheckBox m_chkChild_AutoRecMachine;
        private System.Windows.Forms.CheckBox m_chkChild_AutoBindMachine;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox m_chkEUser_AutoBindMacByUse;
        private System.Windows.Forms.CheckBox m_chkEUser_AutoRecMacToList;
        private System.Windows.Forms.CheckBox m_chkEUser_AutoRecMachine;
        private System.Windows.Forms.CheckBox m_EUser_AutoBindMachine;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoBindMacByUse;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoRecMacToList;
        private System.Windows.Forms.CheckBox m_chkAssociator_WebLogin;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoRecMachine;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoRegist;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoBindMachine;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.NumericUpDown m_upAvailabilityAmount;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox m_cboAvailabilityMode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox m_cboVerifyMode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabPage tabPage3;
        private FlexCell.Grid m_dgvBrands;
        private System.Windows.Forms.GroupBox groupBox3;
        private FlexCell.Grid m_dgvGroupPolicy;
        private System.Windows.Forms.CheckBox m_chkAutoRegisterAppByEA;
        private System.Windows.Forms.CheckBox m_chkAutoRegisterApp;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Panel m_CertificateWorkArea;
        private System.Windows.Forms.NumericUpDown m_E_ComputerAmount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown m_A_ComputerAmount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox m_chkRecComputer;
        private System.Windows.Forms.CheckBox m_chkRecComputerByEA;
    }
}
