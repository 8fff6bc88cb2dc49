namespace Albelia.Common.Client.View
{
    partial class frmLoginGroupPolicy
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLoginGroupPolicy));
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_upPromptDays = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtProcessor = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.m_chkEnableAccount = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_E_ComputerAmount = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.m_chkAutoRegisterAppByEA = new System.Windows.Forms.CheckBox();
            this.m_chkEUser_AutoBindMacByUse = new System.Windows.Forms.CheckBox();
            this.m_chkEUser_AutoRecMacToList = new System.Windows.Forms.CheckBox();
            this.m_chkEUser_AutoRecMachine = new System.Windows.Forms.CheckBox();
            this.m_EUser_AutoBindMachine = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_A_ComputerAmount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.m_chkAutoRegisterApp = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoBindMacByUse = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoRecMacToList = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_WebLogin = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoRecMachine = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoRegist = new System.Windows.Forms.CheckBox();
            this.m_chkAssociator_AutoBindMachine = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_chkRecComputer = new System.Windows.Forms.CheckBox();
            this.m_chkRecComputerByEA = new System.Windows.Forms.CheckBox();
            this.m_WorkArea.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_upAvailabilityAmount)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_upPromptDays)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_E_ComputerAmount)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_A_ComputerAmount)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.groupBox5);
            this.m_WorkArea.Controls.Add(this.groupBox4);
            this.m_WorkArea.Controls.Add(this.groupBox3);
            this.m_WorkArea.Controls.Add(this.groupBox2);
            this.m_WorkArea.Controls.Add(this.groupBox1);
            this.m_WorkArea.Controls.Add(this.toolStrip1);
            this.m_WorkArea.Size = new System.Drawing.Size(882, 601);
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.m_upAvailabilityAmount);
            this.groupBox5.Controls.Add(this.label18);
            this.groupBox5.Controls.Add(this.m_cboAvailabilityMode);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.m_cboVerifyMode);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Location = new System.Drawing.Point(8, 413);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(867, 335);
            this.groupBox5.TabIndex = 88;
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
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.Controls.Add(this.m_chkChild_AutoBindMacByUse);
            this.groupBox4.Controls.Add(this.m_chkChild_AutoRecMacToList);
            this.groupBox4.Controls.Add(this.m_chkChild_AutoRecMachine);
            this.groupBox4.Controls.Add(this.m_chkChild_AutoBindMachine);
            this.groupBox4.Location = new System.Drawing.Point(8, 338);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(867, 66);
            this.groupBox4.TabIndex = 87;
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
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.m_upPromptDays);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.m_txtProcessor);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.m_chkEnableAccount);
            this.groupBox3.Location = new System.Drawing.Point(8, 30);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(867, 73);
            this.groupBox3.TabIndex = 86;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "公共登录策略";
            // 
            // m_upPromptDays
            // 
            this.m_upPromptDays.Location = new System.Drawing.Point(253, 48);
            this.m_upPromptDays.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.m_upPromptDays.Name = "m_upPromptDays";
            this.m_upPromptDays.Size = new System.Drawing.Size(188, 21);
            this.m_upPromptDays.TabIndex = 36;
            this.m_upPromptDays.ValueChanged += new System.EventHandler(this.m_upPromptDays_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(170, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 35;
            this.label1.Text = "到期提示天数";
            // 
            // m_txtProcessor
            // 
            this.m_txtProcessor.Location = new System.Drawing.Point(90, 20);
            this.m_txtProcessor.Name = "m_txtProcessor";
            this.m_txtProcessor.Size = new System.Drawing.Size(442, 21);
            this.m_txtProcessor.TabIndex = 12;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(19, 24);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 12);
            this.label10.TabIndex = 11;
            this.label10.Text = "规则处理器";
            // 
            // m_chkEnableAccount
            // 
            this.m_chkEnableAccount.AutoSize = true;
            this.m_chkEnableAccount.Location = new System.Drawing.Point(11, 52);
            this.m_chkEnableAccount.Name = "m_chkEnableAccount";
            this.m_chkEnableAccount.Size = new System.Drawing.Size(144, 16);
            this.m_chkEnableAccount.TabIndex = 10;
            this.m_chkEnableAccount.Text = "允许使用注册帐号登录";
            this.m_chkEnableAccount.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.m_chkRecComputerByEA);
            this.groupBox2.Controls.Add(this.m_E_ComputerAmount);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.m_chkAutoRegisterAppByEA);
            this.groupBox2.Controls.Add(this.m_chkEUser_AutoBindMacByUse);
            this.groupBox2.Controls.Add(this.m_chkEUser_AutoRecMacToList);
            this.groupBox2.Controls.Add(this.m_chkEUser_AutoRecMachine);
            this.groupBox2.Controls.Add(this.m_EUser_AutoBindMachine);
            this.groupBox2.Location = new System.Drawing.Point(8, 240);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(867, 87);
            this.groupBox2.TabIndex = 85;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "企业帐号登录策略";
            // 
            // m_E_ComputerAmount
            // 
            this.m_E_ComputerAmount.Location = new System.Drawing.Point(364, 63);
            this.m_E_ComputerAmount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.m_E_ComputerAmount.Name = "m_E_ComputerAmount";
            this.m_E_ComputerAmount.Size = new System.Drawing.Size(57, 21);
            this.m_E_ComputerAmount.TabIndex = 40;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(308, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 39;
            this.label3.Text = "电脑数量";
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
            this.groupBox1.Location = new System.Drawing.Point(8, 119);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(867, 110);
            this.groupBox1.TabIndex = 84;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "网站会员登录策略";
            // 
            // m_A_ComputerAmount
            // 
            this.m_A_ComputerAmount.Location = new System.Drawing.Point(364, 84);
            this.m_A_ComputerAmount.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.m_A_ComputerAmount.Name = "m_A_ComputerAmount";
            this.m_A_ComputerAmount.Size = new System.Drawing.Size(57, 21);
            this.m_A_ComputerAmount.TabIndex = 38;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(308, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 37;
            this.label2.Text = "电脑数量";
            // 
            // m_chkAutoRegisterApp
            // 
            this.m_chkAutoRegisterApp.AutoSize = true;
            this.m_chkAutoRegisterApp.Location = new System.Drawing.Point(11, 88);
            this.m_chkAutoRegisterApp.Name = "m_chkAutoRegisterApp";
            this.m_chkAutoRegisterApp.Size = new System.Drawing.Size(120, 16);
            this.m_chkAutoRegisterApp.TabIndex = 20;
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
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tbCancel,
            this.toolStripSeparator1,
            this.m_tbSave,
            this.toolStripSeparator5});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(882, 25);
            this.toolStrip1.TabIndex = 83;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tbCancel
            // 
            this.m_tbCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_tbCancel.Image")));
            this.m_tbCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbCancel.Name = "m_tbCancel";
            this.m_tbCancel.Size = new System.Drawing.Size(51, 22);
            this.m_tbCancel.Text = "取消";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbSave
            // 
            this.m_tbSave.Image = ((System.Drawing.Image)(resources.GetObject("m_tbSave.Image")));
            this.m_tbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbSave.Name = "m_tbSave";
            this.m_tbSave.Size = new System.Drawing.Size(51, 22);
            this.m_tbSave.Text = "保存";
            this.m_tbSave.Click += new System.EventHandler(this.m_tbSave_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // m_chkRecComputer
            // 
            this.m_chkRecComputer.AutoSize = true;
            this.m_chkRecComputer.Location = new System.Drawing.Point(229, 88);
            this.m_chkRecComputer.Name = "m_chkRecComputer";
            this.m_chkRecComputer.Size = new System.Drawing.Size(72, 16);
            this.m_chkRecComputer.TabIndex = 39;
            this.m_chkRecComputer.Text = "登记电脑";
            this.m_chkRecComputer.UseVisualStyleBackColor = true;
            this.m_chkRecComputer.CheckedChanged += new System.EventHandler(this.m_chkRecComputer_CheckedChanged);
            // 
            // m_chkRecComputerByEA
            // 
            this.m_chkRecComputerByEA.AutoSize = true;
            this.m_chkRecComputerByEA.Location = new System.Drawing.Point(229, 66);
            this.m_chkRecComputerByEA.Name = "m_chkRecComputerByEA";
            this.m_chkRecComputerByEA.Size = new System.Drawing.Size(72, 16);
            this.m_chkRecComputerByEA.TabIndex = 41;
            this.m_chkRecComputerByEA.Text = "登记电脑";
            this.m_chkRecComputerByEA.UseVisualStyleBackColor = true;
            this.m_chkRecComputerByEA.CheckedChanged += new System.EventHandler(this.m_chkRecComputerByEA_CheckedChanged);
            // 
            // frmLoginGroupPolicy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(882, 601);
            this.Name = "frmLoginGroupPolicy";
            this.Text = "登录组策略";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_upAvailabilityAmount)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_upPromptDays)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_E_ComputerAmount)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_A_ComputerAmount)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        internal System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.ToolStripButton m_tbCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton m_tbSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoRegist;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoBindMachine;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoRecMachine;
        private System.Windows.Forms.CheckBox m_chkEUser_AutoRecMachine;
        private System.Windows.Forms.CheckBox m_EUser_AutoBindMachine;
        private System.Windows.Forms.CheckBox m_chkAssociator_WebLogin;
        private System.Windows.Forms.CheckBox m_chkEUser_AutoRecMacToList;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoRecMacToList;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox m_chkEnableAccount;
        private System.Windows.Forms.TextBox m_txtProcessor;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_chkAutoRegisterAppByEA;
        private System.Windows.Forms.CheckBox m_chkChild_AutoRecMacToList;
        private System.Windows.Forms.CheckBox m_chkChild_AutoRecMachine;
        private System.Windows.Forms.CheckBox m_chkChild_AutoBindMachine;
        private System.Windows.Forms.CheckBox m_chkAutoRegisterApp;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.NumericUpDown m_upAvailabilityAmount;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox m_cboAvailabilityMode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox m_cboVerifyMode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox m_chkEUser_AutoBindMacByUse;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.NumericUpDown m_upPromptDays;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_chkChild_AutoBindMacByUse;
        private System.Windows.Forms.CheckBox m_chkAssociator_AutoBindMacByUse;
        private System.Windows.Forms.NumericUpDown m_E_ComputerAmount;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown m_A_ComputerAmount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox m_chkRecComputerByEA;
        private System.Windows.Forms.CheckBox m_chkRecComputer;

    }
}
