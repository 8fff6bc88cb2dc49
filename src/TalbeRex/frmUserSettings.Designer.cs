namespace TalbeRex
{
    partial class frmUserSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserSettings));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_dgvAppDefine = new FlexCell.Grid();
            this.m_lblAppRecNo = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_IsBindWebDevice = new System.Windows.Forms.CheckBox();
            this.m_IsBindLanDevice = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_Enable_ReLoginLan = new System.Windows.Forms.CheckBox();
            this.m_WebUserAmount = new System.Windows.Forms.NumericUpDown();
            this.m_LanUserAmount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_IsLimitWeb = new System.Windows.Forms.CheckBox();
            this.m_IsLimitLan = new System.Windows.Forms.CheckBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancel = new System.Windows.Forms.ToolStripButton();
            this.m_btnSave = new System.Windows.Forms.ToolStripButton();
            this.m_Enable_ReLoginWeb = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_WebUserAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LanUserAmount)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.m_lblAppRecNo);
            this.splitContainer1.Panel1.Controls.Add(this.label11);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Size = new System.Drawing.Size(845, 520);
            this.splitContainer1.SplitterDistance = 444;
            this.splitContainer1.TabIndex = 0;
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
            this.m_dgvAppDefine.Location = new System.Drawing.Point(3, 25);
            this.m_dgvAppDefine.Name = "m_dgvAppDefine";
            this.m_dgvAppDefine.Size = new System.Drawing.Size(436, 489);
            this.m_dgvAppDefine.TabIndex = 56;
            this.m_dgvAppDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAppDefine.UncheckedImage")));
            this.m_dgvAppDefine.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvAppDefine_EnterRow);
            // 
            // m_lblAppRecNo
            // 
            this.m_lblAppRecNo.AutoSize = true;
            this.m_lblAppRecNo.Location = new System.Drawing.Point(74, 10);
            this.m_lblAppRecNo.Name = "m_lblAppRecNo";
            this.m_lblAppRecNo.Size = new System.Drawing.Size(23, 12);
            this.m_lblAppRecNo.TabIndex = 55;
            this.m_lblAppRecNo.Text = "0/0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 10);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 54;
            this.label11.Text = "系统列表：";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_IsBindWebDevice);
            this.groupBox2.Controls.Add(this.m_IsBindLanDevice);
            this.groupBox2.Location = new System.Drawing.Point(3, 180);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(389, 334);
            this.groupBox2.TabIndex = 70;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "设备绑定";
            // 
            // m_IsBindWebDevice
            // 
            this.m_IsBindWebDevice.AutoSize = true;
            this.m_IsBindWebDevice.Location = new System.Drawing.Point(10, 42);
            this.m_IsBindWebDevice.Name = "m_IsBindWebDevice";
            this.m_IsBindWebDevice.Size = new System.Drawing.Size(96, 16);
            this.m_IsBindWebDevice.TabIndex = 1;
            this.m_IsBindWebDevice.Text = "绑定公网设备";
            this.m_IsBindWebDevice.UseVisualStyleBackColor = true;
            // 
            // m_IsBindLanDevice
            // 
            this.m_IsBindLanDevice.AutoSize = true;
            this.m_IsBindLanDevice.Location = new System.Drawing.Point(10, 20);
            this.m_IsBindLanDevice.Name = "m_IsBindLanDevice";
            this.m_IsBindLanDevice.Size = new System.Drawing.Size(108, 16);
            this.m_IsBindLanDevice.TabIndex = 0;
            this.m_IsBindLanDevice.Text = "绑定局域网设备";
            this.m_IsBindLanDevice.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.m_Enable_ReLoginWeb);
            this.groupBox1.Controls.Add(this.m_Enable_ReLoginLan);
            this.groupBox1.Controls.Add(this.m_WebUserAmount);
            this.groupBox1.Controls.Add(this.m_LanUserAmount);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_IsLimitWeb);
            this.groupBox1.Controls.Add(this.m_IsLimitLan);
            this.groupBox1.Location = new System.Drawing.Point(2, 28);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(390, 146);
            this.groupBox1.TabIndex = 69;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "应用程序用户许可";
            // 
            // m_Enable_ReLoginLan
            // 
            this.m_Enable_ReLoginLan.AutoSize = true;
            this.m_Enable_ReLoginLan.Location = new System.Drawing.Point(11, 82);
            this.m_Enable_ReLoginLan.Name = "m_Enable_ReLoginLan";
            this.m_Enable_ReLoginLan.Size = new System.Drawing.Size(132, 16);
            this.m_Enable_ReLoginLan.TabIndex = 24;
            this.m_Enable_ReLoginLan.Text = "允许局域网重复登录";
            this.m_Enable_ReLoginLan.UseVisualStyleBackColor = true;
            // 
            // m_WebUserAmount
            // 
            this.m_WebUserAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_WebUserAmount.Location = new System.Drawing.Point(226, 48);
            this.m_WebUserAmount.Name = "m_WebUserAmount";
            this.m_WebUserAmount.Size = new System.Drawing.Size(115, 21);
            this.m_WebUserAmount.TabIndex = 23;
            // 
            // m_LanUserAmount
            // 
            this.m_LanUserAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LanUserAmount.Location = new System.Drawing.Point(226, 18);
            this.m_LanUserAmount.Name = "m_LanUserAmount";
            this.m_LanUserAmount.Size = new System.Drawing.Size(115, 21);
            this.m_LanUserAmount.TabIndex = 22;
            this.m_LanUserAmount.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(179, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 21;
            this.label2.Text = "用户数";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(179, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 20;
            this.label1.Text = "用户数";
            // 
            // m_IsLimitWeb
            // 
            this.m_IsLimitWeb.AutoSize = true;
            this.m_IsLimitWeb.Location = new System.Drawing.Point(11, 52);
            this.m_IsLimitWeb.Name = "m_IsLimitWeb";
            this.m_IsLimitWeb.Size = new System.Drawing.Size(108, 16);
            this.m_IsLimitWeb.TabIndex = 19;
            this.m_IsLimitWeb.Text = "限制公网用户数";
            this.m_IsLimitWeb.UseVisualStyleBackColor = true;
            // 
            // m_IsLimitLan
            // 
            this.m_IsLimitLan.AutoSize = true;
            this.m_IsLimitLan.Location = new System.Drawing.Point(11, 22);
            this.m_IsLimitLan.Name = "m_IsLimitLan";
            this.m_IsLimitLan.Size = new System.Drawing.Size(120, 16);
            this.m_IsLimitLan.TabIndex = 3;
            this.m_IsLimitLan.Text = "限制局域网用户数";
            this.m_IsLimitLan.UseVisualStyleBackColor = true;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefresh,
            this.toolStripSeparator1,
            this.m_btnCancel,
            this.m_btnSave});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(395, 25);
            this.toolStrip2.TabIndex = 53;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefresh.Image")));
            this.m_btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.Size = new System.Drawing.Size(51, 22);
            this.m_btnRefresh.Text = "刷新";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(51, 22);
            this.m_btnCancel.Text = "取消";
            // 
            // m_btnSave
            // 
            this.m_btnSave.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSave.Image")));
            this.m_btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(51, 22);
            this.m_btnSave.Text = "保存";
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // m_Enable_ReLoginWeb
            // 
            this.m_Enable_ReLoginWeb.AutoSize = true;
            this.m_Enable_ReLoginWeb.Location = new System.Drawing.Point(11, 111);
            this.m_Enable_ReLoginWeb.Name = "m_Enable_ReLoginWeb";
            this.m_Enable_ReLoginWeb.Size = new System.Drawing.Size(120, 16);
            this.m_Enable_ReLoginWeb.TabIndex = 25;
            this.m_Enable_ReLoginWeb.Text = "允许公网重复登录";
            this.m_Enable_ReLoginWeb.UseVisualStyleBackColor = true;
            // 
            // frmUserSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(845, 520);
            this.Controls.Add(this.splitContainer1);
            this.Name = "frmUserSettings";
            this.ShowInTaskbar = false;
            this.Text = "应用系统用户设置";
            this.Load += new System.EventHandler(this.frmUserSettings_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_WebUserAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LanUserAmount)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private FlexCell.Grid m_dgvAppDefine;
        internal System.Windows.Forms.Label m_lblAppRecNo;
        private System.Windows.Forms.Label label11;
        internal System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton m_btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton m_btnCancel;
        internal System.Windows.Forms.ToolStripButton m_btnSave;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_IsLimitWeb;
        private System.Windows.Forms.CheckBox m_IsLimitLan;
        private System.Windows.Forms.NumericUpDown m_WebUserAmount;
        private System.Windows.Forms.NumericUpDown m_LanUserAmount;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox m_IsBindWebDevice;
        private System.Windows.Forms.CheckBox m_IsBindLanDevice;
        private System.Windows.Forms.CheckBox m_Enable_ReLoginLan;
        private System.Windows.Forms.CheckBox m_Enable_ReLoginWeb;
    }
}
