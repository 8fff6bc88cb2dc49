namespace Albelia.Common.Client.View
{
    partial class frmCertificateManager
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCertificateManager));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_C_Over = new System.Windows.Forms.CheckBox();
            this.m_C_AutoInstall = new System.Windows.Forms.CheckBox();
            this.m_C_AutoBindByUse = new System.Windows.Forms.CheckBox();
            this.m_C_ManualUnderwrite = new System.Windows.Forms.CheckBox();
            this.m_C_AutoCreatByReg = new System.Windows.Forms.CheckBox();
            this.m_C_AutoBindByFirstUse = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_E_CheckUsefullife = new System.Windows.Forms.CheckBox();
            this.m_E_Over = new System.Windows.Forms.CheckBox();
            this.m_E_AutoInstall = new System.Windows.Forms.CheckBox();
            this.m_E_AutoBindByUse = new System.Windows.Forms.CheckBox();
            this.m_E_ManualUnderwrite = new System.Windows.Forms.CheckBox();
            this.m_E_AutoDownloadByLogin = new System.Windows.Forms.CheckBox();
            this.m_E_AutoCreateByUse = new System.Windows.Forms.CheckBox();
            this.m_E_AutoCreatByReg = new System.Windows.Forms.CheckBox();
            this.m_E_AutoBindByFirstUse = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_A_CheckUsefullife = new System.Windows.Forms.CheckBox();
            this.m_A_Over = new System.Windows.Forms.CheckBox();
            this.m_A_AutoInstall = new System.Windows.Forms.CheckBox();
            this.m_A_AutoBindByUse = new System.Windows.Forms.CheckBox();
            this.m_A_ManualUnderwrite = new System.Windows.Forms.CheckBox();
            this.m_A_AutoDownloadByLogin = new System.Windows.Forms.CheckBox();
            this.m_A_AutoCreateByUse = new System.Windows.Forms.CheckBox();
            this.m_A_AutoCreatByReg = new System.Windows.Forms.CheckBox();
            this.m_A_AutoBindByFirstUse = new System.Windows.Forms.CheckBox();
            this.m_WorkArea.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.groupBox3);
            this.m_WorkArea.Controls.Add(this.groupBox2);
            this.m_WorkArea.Controls.Add(this.label6);
            this.m_WorkArea.Controls.Add(this.label5);
            this.m_WorkArea.Controls.Add(this.label4);
            this.m_WorkArea.Controls.Add(this.label3);
            this.m_WorkArea.Controls.Add(this.label2);
            this.m_WorkArea.Controls.Add(this.label1);
            this.m_WorkArea.Controls.Add(this.toolStrip1);
            this.m_WorkArea.Controls.Add(this.groupBox1);
            this.m_WorkArea.Size = new System.Drawing.Size(807, 545);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.m_C_Over);
            this.groupBox3.Controls.Add(this.m_C_AutoInstall);
            this.groupBox3.Controls.Add(this.m_C_AutoBindByUse);
            this.groupBox3.Controls.Add(this.m_C_ManualUnderwrite);
            this.groupBox3.Controls.Add(this.m_C_AutoCreatByReg);
            this.groupBox3.Controls.Add(this.m_C_AutoBindByFirstUse);
            this.groupBox3.Location = new System.Drawing.Point(4, 323);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(797, 115);
            this.groupBox3.TabIndex = 77;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "子帐号数字证书策略";
            // 
            // m_C_Over
            // 
            this.m_C_Over.AutoSize = true;
            this.m_C_Over.Location = new System.Drawing.Point(229, 66);
            this.m_C_Over.Name = "m_C_Over";
            this.m_C_Over.Size = new System.Drawing.Size(156, 16);
            this.m_C_Over.TabIndex = 23;
            this.m_C_Over.Text = "安装证书时覆盖已有证书";
            this.m_C_Over.UseVisualStyleBackColor = true;
            // 
            // m_C_AutoInstall
            // 
            this.m_C_AutoInstall.AutoSize = true;
            this.m_C_AutoInstall.Location = new System.Drawing.Point(11, 66);
            this.m_C_AutoInstall.Name = "m_C_AutoInstall";
            this.m_C_AutoInstall.Size = new System.Drawing.Size(96, 16);
            this.m_C_AutoInstall.TabIndex = 20;
            this.m_C_AutoInstall.Text = "自动安装证书";
            this.m_C_AutoInstall.UseVisualStyleBackColor = true;
            // 
            // m_C_AutoBindByUse
            // 
            this.m_C_AutoBindByUse.AutoSize = true;
            this.m_C_AutoBindByUse.Location = new System.Drawing.Point(11, 44);
            this.m_C_AutoBindByUse.Name = "m_C_AutoBindByUse";
            this.m_C_AutoBindByUse.Size = new System.Drawing.Size(132, 16);
            this.m_C_AutoBindByUse.TabIndex = 19;
            this.m_C_AutoBindByUse.Text = "使用时自动绑定证书";
            this.m_C_AutoBindByUse.UseVisualStyleBackColor = true;
            // 
            // m_C_ManualUnderwrite
            // 
            this.m_C_ManualUnderwrite.AutoSize = true;
            this.m_C_ManualUnderwrite.Location = new System.Drawing.Point(229, 44);
            this.m_C_ManualUnderwrite.Name = "m_C_ManualUnderwrite";
            this.m_C_ManualUnderwrite.Size = new System.Drawing.Size(120, 16);
            this.m_C_ManualUnderwrite.TabIndex = 18;
            this.m_C_ManualUnderwrite.Text = "允许手动发放证书";
            this.m_C_ManualUnderwrite.UseVisualStyleBackColor = true;
            // 
            // m_C_AutoCreatByReg
            // 
            this.m_C_AutoCreatByReg.AutoSize = true;
            this.m_C_AutoCreatByReg.Location = new System.Drawing.Point(11, 22);
            this.m_C_AutoCreatByReg.Name = "m_C_AutoCreatByReg";
            this.m_C_AutoCreatByReg.Size = new System.Drawing.Size(156, 16);
            this.m_C_AutoCreatByReg.TabIndex = 3;
            this.m_C_AutoCreatByReg.Text = "注册产品时自动创建证书";
            this.m_C_AutoCreatByReg.UseVisualStyleBackColor = true;
            // 
            // m_C_AutoBindByFirstUse
            // 
            this.m_C_AutoBindByFirstUse.AutoSize = true;
            this.m_C_AutoBindByFirstUse.Location = new System.Drawing.Point(229, 22);
            this.m_C_AutoBindByFirstUse.Name = "m_C_AutoBindByFirstUse";
            this.m_C_AutoBindByFirstUse.Size = new System.Drawing.Size(168, 16);
            this.m_C_AutoBindByFirstUse.TabIndex = 2;
            this.m_C_AutoBindByFirstUse.Text = "第一次使用时自动绑定证书";
            this.m_C_AutoBindByFirstUse.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.m_E_CheckUsefullife);
            this.groupBox2.Controls.Add(this.m_E_Over);
            this.groupBox2.Controls.Add(this.m_E_AutoInstall);
            this.groupBox2.Controls.Add(this.m_E_AutoBindByUse);
            this.groupBox2.Controls.Add(this.m_E_ManualUnderwrite);
            this.groupBox2.Controls.Add(this.m_E_AutoDownloadByLogin);
            this.groupBox2.Controls.Add(this.m_E_AutoCreateByUse);
            this.groupBox2.Controls.Add(this.m_E_AutoCreatByReg);
            this.groupBox2.Controls.Add(this.m_E_AutoBindByFirstUse);
            this.groupBox2.Location = new System.Drawing.Point(4, 183);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(797, 134);
            this.groupBox2.TabIndex = 76;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "企业帐号数字证书策略";
            // 
            // m_E_CheckUsefullife
            // 
            this.m_E_CheckUsefullife.AutoSize = true;
            this.m_E_CheckUsefullife.Location = new System.Drawing.Point(11, 110);
            this.m_E_CheckUsefullife.Name = "m_E_CheckUsefullife";
            this.m_E_CheckUsefullife.Size = new System.Drawing.Size(144, 16);
            this.m_E_CheckUsefullife.TabIndex = 24;
            this.m_E_CheckUsefullife.Text = "是否检查证书有效日期";
            this.m_E_CheckUsefullife.UseVisualStyleBackColor = true;
            // 
            // m_E_Over
            // 
            this.m_E_Over.AutoSize = true;
            this.m_E_Over.Location = new System.Drawing.Point(229, 88);
            this.m_E_Over.Name = "m_E_Over";
            this.m_E_Over.Size = new System.Drawing.Size(156, 16);
            this.m_E_Over.TabIndex = 23;
            this.m_E_Over.Text = "安装证书时覆盖已有证书";
            this.m_E_Over.UseVisualStyleBackColor = true;
            // 
            // m_E_AutoInstall
            // 
            this.m_E_AutoInstall.AutoSize = true;
            this.m_E_AutoInstall.Location = new System.Drawing.Point(11, 88);
            this.m_E_AutoInstall.Name = "m_E_AutoInstall";
            this.m_E_AutoInstall.Size = new System.Drawing.Size(96, 16);
            this.m_E_AutoInstall.TabIndex = 20;
            this.m_E_AutoInstall.Text = "自动安装证书";
            this.m_E_AutoInstall.UseVisualStyleBackColor = true;
            // 
            // m_E_AutoBindByUse
            // 
            this.m_E_AutoBindByUse.AutoSize = true;
            this.m_E_AutoBindByUse.Location = new System.Drawing.Point(11, 44);
            this.m_E_AutoBindByUse.Name = "m_E_AutoBindByUse";
            this.m_E_AutoBindByUse.Size = new System.Drawing.Size(132, 16);
            this.m_E_AutoBindByUse.TabIndex = 19;
            this.m_E_AutoBindByUse.Text = "使用时自动绑定证书";
            this.m_E_AutoBindByUse.UseVisualStyleBackColor = true;
            // 
            // m_E_ManualUnderwrite
            // 
            this.m_E_ManualUnderwrite.AutoSize = true;
            this.m_E_ManualUnderwrite.Location = new System.Drawing.Point(229, 66);
            this.m_E_ManualUnderwrite.Name = "m_E_ManualUnderwrite";
            this.m_E_ManualUnderwrite.Size = new System.Drawing.Size(120, 16);
            this.m_E_ManualUnderwrite.TabIndex = 18;
            this.m_E_ManualUnderwrite.Text = "允许手动发放证书";
            this.m_E_ManualUnderwrite.UseVisualStyleBackColor = true;
            // 
            // m_E_AutoDownloadByLogin
            // 
            this.m_E_AutoDownloadByLogin.AutoSize = true;
            this.m_E_AutoDownloadByLogin.Location = new System.Drawing.Point(11, 66);
            this.m_E_AutoDownloadByLogin.Name = "m_E_AutoDownloadByLogin";
            this.m_E_AutoDownloadByLogin.Size = new System.Drawing.Size(132, 16);
            this.m_E_AutoDownloadByLogin.TabIndex = 9;
            this.m_E_AutoDownloadByLogin.Text = "登录时自动下载证书";
            this.m_E_AutoDownloadByLogin.UseVisualStyleBackColor = true;
            // 
            // m_E_AutoCreateByUse
            // 
            this.m_E_AutoCreateByUse.AutoSize = true;
            this.m_E_AutoCreateByUse.Location = new System.Drawing.Point(229, 44);
            this.m_E_AutoCreateByUse.Name = "m_E_AutoCreateByUse";
            this.m_E_AutoCreateByUse.Size = new System.Drawing.Size(168, 16);
            this.m_E_AutoCreateByUse.TabIndex = 4;
            this.m_E_AutoCreateByUse.Text = "当没有证书时自动创建证书";
            this.m_E_AutoCreateByUse.UseVisualStyleBackColor = true;
            // 
            // m_E_AutoCreatByReg
            // 
            this.m_E_AutoCreatByReg.AutoSize = true;
            this.m_E_AutoCreatByReg.Location = new System.Drawing.Point(11, 22);
            this.m_E_AutoCreatByReg.Name = "m_E_AutoCreatByReg";
            this.m_E_AutoCreatByReg.Size = new System.Drawing.Size(156, 16);
            this.m_E_AutoCreatByReg.TabIndex = 3;
            this.m_E_AutoCreatByReg.Text = "注册产品时自动创建证书";
            this.m_E_AutoCreatByReg.UseVisualStyleBackColor = true;
            // 
            // m_E_AutoBindByFirstUse
            // 
            this.m_E_AutoBindByFirstUse.AutoSize = true;
            this.m_E_AutoBindByFirstUse.Location = new System.Drawing.Point(229, 22);
            this.m_E_AutoBindByFirstUse.Name = "m_E_AutoBindByFirstUse";
            this.m_E_AutoBindByFirstUse.Size = new System.Drawing.Size(168, 16);
            this.m_E_AutoBindByFirstUse.TabIndex = 2;
            this.m_E_AutoBindByFirstUse.Text = "第一次使用时自动绑定证书";
            this.m_E_AutoBindByFirstUse.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Red;
            this.label6.Location = new System.Drawing.Point(34, 528);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(443, 12);
            this.label6.TabIndex = 75;
            this.label6.Text = "4：如果启用自动安装证书和安装时覆盖已有证书则允许用户可以使用任何一台机器";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(34, 512);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(323, 12);
            this.label5.TabIndex = 74;
            this.label5.Text = "3：证书只允许下载一次，如果证书过期必须手动发放证书。";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(51, 480);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(269, 12);
            this.label4.TabIndex = 73;
            this.label4.Text = "当启用证书绑定后默认强制安装并覆盖已有证书。";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(34, 495);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(263, 12);
            this.label3.TabIndex = 72;
            this.label3.Text = "2：手动发放的证书会强制安装并覆盖已有证书。";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(34, 463);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(455, 12);
            this.label2.TabIndex = 71;
            this.label2.Text = "1：绑定证书是指在登录时需要校验用户提交的证书是否与服务器的证书副本相匹配，";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(15, 451);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 70;
            this.label1.Text = "注：";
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
            this.toolStrip1.Size = new System.Drawing.Size(807, 25);
            this.toolStrip1.TabIndex = 69;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tbCancel
            // 
            this.m_tbCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_tbCancel.Image")));
            this.m_tbCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbCancel.Name = "m_tbCancel";
            this.m_tbCancel.Size = new System.Drawing.Size(49, 22);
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
            this.m_tbSave.Size = new System.Drawing.Size(49, 22);
            this.m_tbSave.Text = "保存";
            this.m_tbSave.Click += new System.EventHandler(this.m_tbSave_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_A_CheckUsefullife);
            this.groupBox1.Controls.Add(this.m_A_Over);
            this.groupBox1.Controls.Add(this.m_A_AutoInstall);
            this.groupBox1.Controls.Add(this.m_A_AutoBindByUse);
            this.groupBox1.Controls.Add(this.m_A_ManualUnderwrite);
            this.groupBox1.Controls.Add(this.m_A_AutoDownloadByLogin);
            this.groupBox1.Controls.Add(this.m_A_AutoCreateByUse);
            this.groupBox1.Controls.Add(this.m_A_AutoCreatByReg);
            this.groupBox1.Controls.Add(this.m_A_AutoBindByFirstUse);
            this.groupBox1.Location = new System.Drawing.Point(4, 43);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(797, 134);
            this.groupBox1.TabIndex = 68;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "会员数字证书策略";
            // 
            // m_A_CheckUsefullife
            // 
            this.m_A_CheckUsefullife.AutoSize = true;
            this.m_A_CheckUsefullife.Location = new System.Drawing.Point(11, 110);
            this.m_A_CheckUsefullife.Name = "m_A_CheckUsefullife";
            this.m_A_CheckUsefullife.Size = new System.Drawing.Size(144, 16);
            this.m_A_CheckUsefullife.TabIndex = 24;
            this.m_A_CheckUsefullife.Text = "是否检查证书有效日期";
            this.m_A_CheckUsefullife.UseVisualStyleBackColor = true;
            // 
            // m_A_Over
            // 
            this.m_A_Over.AutoSize = true;
            this.m_A_Over.Location = new System.Drawing.Point(229, 88);
            this.m_A_Over.Name = "m_A_Over";
            this.m_A_Over.Size = new System.Drawing.Size(156, 16);
            this.m_A_Over.TabIndex = 23;
            this.m_A_Over.Text = "安装证书时覆盖已有证书";
            this.m_A_Over.UseVisualStyleBackColor = true;
            // 
            // m_A_AutoInstall
            // 
            this.m_A_AutoInstall.AutoSize = true;
            this.m_A_AutoInstall.Location = new System.Drawing.Point(11, 88);
            this.m_A_AutoInstall.Name = "m_A_AutoInstall";
            this.m_A_AutoInstall.Size = new System.Drawing.Size(96, 16);
            this.m_A_AutoInstall.TabIndex = 20;
            this.m_A_AutoInstall.Text = "自动安装证书";
            this.m_A_AutoInstall.UseVisualStyleBackColor = true;
            // 
            // m_A_AutoBindByUse
            // 
            this.m_A_AutoBindByUse.AutoSize = true;
            this.m_A_AutoBindByUse.Location = new System.Drawing.Point(11, 44);
            this.m_A_AutoBindByUse.Name = "m_A_AutoBindByUse";
            this.m_A_AutoBindByUse.Size = new System.Drawing.Size(132, 16);
            this.m_A_AutoBindByUse.TabIndex = 19;
            this.m_A_AutoBindByUse.Text = "使用时自动绑定证书";
            this.m_A_AutoBindByUse.UseVisualStyleBackColor = true;
            // 
            // m_A_ManualUnderwrite
            // 
            this.m_A_ManualUnderwrite.AutoSize = true;
            this.m_A_ManualUnderwrite.Location = new System.Drawing.Point(229, 66);
            this.m_A_ManualUnderwrite.Name = "m_A_ManualUnderwrite";
            this.m_A_ManualUnderwrite.Size = new System.Drawing.Size(120, 16);
            this.m_A_ManualUnderwrite.TabIndex = 18;
            this.m_A_ManualUnderwrite.Text = "允许手动发放证书";
            this.m_A_ManualUnderwrite.UseVisualStyleBackColor = true;
            // 
            // m_A_AutoDownloadByLogin
            // 
            this.m_A_AutoDownloadByLogin.AutoSize = true;
            this.m_A_AutoDownloadByLogin.Location = new System.Drawing.Point(11, 66);
            this.m_A_AutoDownloadByLogin.Name = "m_A_AutoDownloadByLogin";
            this.m_A_AutoDownloadByLogin.Size = new System.Drawing.Size(132, 16);
            this.m_A_AutoDownloadByLogin.TabIndex = 9;
            this.m_A_AutoDownloadByLogin.Text = "登录时自动下载证书";
            this.m_A_AutoDownloadByLogin.UseVisualStyleBackColor = true;
            // 
            // m_A_AutoCreateByUse
            // 
            this.m_A_AutoCreateByUse.AutoSize = true;
            this.m_A_AutoCreateByUse.Location = new System.Drawing.Point(229, 44);
            this.m_A_AutoCreateByUse.Name = "m_A_AutoCreateByUse";
            this.m_A_AutoCreateByUse.Size = new System.Drawing.Size(168, 16);
            this.m_A_AutoCreateByUse.TabIndex = 4;
            this.m_A_AutoCreateByUse.Text = "当没有证书时自动创建证书";
            this.m_A_AutoCreateByUse.UseVisualStyleBackColor = true;
            // 
            // m_A_AutoCreatByReg
            // 
            this.m_A_AutoCreatByReg.AutoSize = true;
            this.m_A_AutoCreatByReg.Location = new System.Drawing.Point(11, 22);
            this.m_A_AutoCreatByReg.Name = "m_A_AutoCreatByReg";
            this.m_A_AutoCreatByReg.Size = new System.Drawing.Size(156, 16);
            this.m_A_AutoCreatByReg.TabIndex = 3;
            this.m_A_AutoCreatByReg.Text = "注册产品时自动创建证书";
            this.m_A_AutoCreatByReg.UseVisualStyleBackColor = true;
            // 
            // m_A_AutoBindByFirstUse
            // 
            this.m_A_AutoBindByFirstUse.AutoSize = true;
            this.m_A_AutoBindByFirstUse.Location = new System.Drawing.Point(229, 22);
            this.m_A_AutoBindByFirstUse.Name = "m_A_AutoBindByFirstUse";
            this.m_A_AutoBindByFirstUse.Size = new System.Drawing.Size(168, 16);
            this.m_A_AutoBindByFirstUse.TabIndex = 2;
            this.m_A_AutoBindByFirstUse.Text = "第一次使用时自动绑定证书";
            this.m_A_AutoBindByFirstUse.UseVisualStyleBackColor = true;
            // 
            // frmCertificateManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(807, 545);
            this.Name = "frmCertificateManager";
            this.Text = "frmCertificateManager";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox m_C_Over;
        private System.Windows.Forms.CheckBox m_C_AutoInstall;
        private System.Windows.Forms.CheckBox m_C_AutoBindByUse;
        private System.Windows.Forms.CheckBox m_C_ManualUnderwrite;
        private System.Windows.Forms.CheckBox m_C_AutoCreatByReg;
        private System.Windows.Forms.CheckBox m_C_AutoBindByFirstUse;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox m_E_CheckUsefullife;
        private System.Windows.Forms.CheckBox m_E_Over;
        private System.Windows.Forms.CheckBox m_E_AutoInstall;
        private System.Windows.Forms.CheckBox m_E_AutoBindByUse;
        private System.Windows.Forms.CheckBox m_E_ManualUnderwrite;
        private System.Windows.Forms.CheckBox m_E_AutoDownloadByLogin;
        private System.Windows.Forms.CheckBox m_E_AutoCreateByUse;
        private System.Windows.Forms.CheckBox m_E_AutoCreatByReg;
        private System.Windows.Forms.CheckBox m_E_AutoBindByFirstUse;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.ToolStripButton m_tbCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton m_tbSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_A_CheckUsefullife;
        private System.Windows.Forms.CheckBox m_A_Over;
        private System.Windows.Forms.CheckBox m_A_AutoInstall;
        private System.Windows.Forms.CheckBox m_A_AutoBindByUse;
        private System.Windows.Forms.CheckBox m_A_ManualUnderwrite;
        private System.Windows.Forms.CheckBox m_A_AutoDownloadByLogin;
        private System.Windows.Forms.CheckBox m_A_AutoCreateByUse;
        private System.Windows.Forms.CheckBox m_A_AutoCreatByReg;
        private System.Windows.Forms.CheckBox m_A_AutoBindByFirstUse;
    }
}
