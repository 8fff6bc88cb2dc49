namespace TalbeRex.View
{
    partial class frmDataInstall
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDataInstall));
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbInstall = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbTest = new System.Windows.Forms.ToolStripButton();
            this.m_btnExit = new System.Windows.Forms.Button();
            this.lblPass = new System.Windows.Forms.Label();
            this.m_txtUserName = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.m_btnExec = new System.Windows.Forms.Button();
            this.m_cboSQLServers = new System.Windows.Forms.ComboBox();
            this.m_bsBrand = new System.Windows.Forms.BindingSource(this.components);
            this.m_txtPassWord = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_dgvPublishInfo = new FlexCell.Grid();
            this.m_btnOpen = new System.Windows.Forms.Button();
            this.m_txtFilePath = new System.Windows.Forms.TextBox();
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.m_cboDataSource = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cboDBName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).BeginInit();
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbInstall
            // 
            this.m_tbInstall.Image = ((System.Drawing.Image)(resources.GetObject("m_tbInstall.Image")));
            this.m_tbInstall.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbInstall.Name = "m_tbInstall";
            this.m_tbInstall.Size = new System.Drawing.Size(75, 22);
            this.m_tbInstall.Text = "数据安装";
            this.m_tbInstall.Click += new System.EventHandler(this.m_tbInstall_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbTest
            // 
            this.m_tbTest.Image = ((System.Drawing.Image)(resources.GetObject("m_tbTest.Image")));
            this.m_tbTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbTest.Name = "m_tbTest";
            this.m_tbTest.Size = new System.Drawing.Size(51, 22);
            this.m_tbTest.Text = "测试";
            // 
            // m_btnExit
            // 
            this.m_btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnExit.Location = new System.Drawing.Point(390, 467);
            this.m_btnExit.Name = "m_btnExit";
            this.m_btnExit.Size = new System.Drawing.Size(75, 23);
            this.m_btnExit.TabIndex = 66;
            this.m_btnExit.Text = "取消";
            this.m_btnExit.UseVisualStyleBackColor = true;
            // 
            // lblPass
            // 
            this.lblPass.AutoSize = true;
            this.lblPass.Location = new System.Drawing.Point(49, 151);
            this.lblPass.Name = "lblPass";
            this.lblPass.Size = new System.Drawing.Size(41, 12);
            this.lblPass.TabIndex = 67;
            this.lblPass.Text = "密码：";
            this.lblPass.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_txtUserName
            // 
            this.m_txtUserName.BackColor = System.Drawing.SystemColors.Window;
            this.m_txtUserName.Location = new System.Drawing.Point(96, 119);
            this.m_txtUserName.Name = "m_txtUserName";
            this.m_txtUserName.Size = new System.Drawing.Size(358, 21);
            this.m_txtUserName.TabIndex = 10;
            this.m_txtUserName.Text = "sa";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(37, 123);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(53, 12);
            this.lblUser.TabIndex = 65;
            this.lblUser.Text = "用户名：";
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.m_tbTest,
            this.toolStripSeparator4,
            this.m_tbInstall});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(463, 25);
            this.toolStrip1.TabIndex = 57;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "MS Access文件|*.mdb|所有文件|*.*";
            // 
            // m_btnExec
            // 
            this.m_btnExec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnExec.Location = new System.Drawing.Point(309, 467);
            this.m_btnExec.Name = "m_btnExec";
            this.m_btnExec.Size = new System.Drawing.Size(75, 23);
            this.m_btnExec.TabIndex = 65;
            this.m_btnExec.Text = "执行";
            this.m_btnExec.UseVisualStyleBackColor = true;
            // 
            // m_cboSQLServers
            // 
            this.m_cboSQLServers.FormattingEnabled = true;
            this.m_cboSQLServers.Location = new System.Drawing.Point(96, 91);
            this.m_cboSQLServers.Name = "m_cboSQLServers";
            this.m_cboSQLServers.Size = new System.Drawing.Size(358, 20);
            this.m_cboSQLServers.TabIndex = 80;
            // 
            // m_txtPassWord
            // 
            this.m_txtPassWord.Location = new System.Drawing.Point(96, 147);
            this.m_txtPassWord.Name = "m_txtPassWord";
            this.m_txtPassWord.PasswordChar = '*';
            this.m_txtPassWord.Size = new System.Drawing.Size(358, 21);
            this.m_txtPassWord.TabIndex = 11;
            this.m_txtPassWord.Text = "sa";
            this.m_txtPassWord.UseSystemPasswordChar = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 203);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 79;
            this.label6.Text = "数据列表：";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_dgvPublishInfo
            // 
            this.m_dgvPublishInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvPublishInfo.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPublishInfo.CheckedImage")));
            this.m_dgvPublishInfo.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvPublishInfo.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvPublishInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvPublishInfo.Location = new System.Drawing.Point(5, 223);
            this.m_dgvPublishInfo.Name = "m_dgvPublishInfo";
            this.m_dgvPublishInfo.Size = new System.Drawing.Size(451, 235);
            this.m_dgvPublishInfo.TabIndex = 78;
            this.m_dgvPublishInfo.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPublishInfo.UncheckedImage")));
            // 
            // m_btnOpen
            // 
            this.m_btnOpen.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.m_btnOpen.Location = new System.Drawing.Point(423, 63);
            this.m_btnOpen.Name = "m_btnOpen";
            this.m_btnOpen.Size = new System.Drawing.Size(31, 22);
            this.m_btnOpen.TabIndex = 8;
            this.m_btnOpen.Text = "...";
            this.m_btnOpen.UseVisualStyleBackColor = true;
            this.m_btnOpen.Click += new System.EventHandler(this.m_btnOpen_Click);
            // 
            // m_txtFilePath
            // 
            this.m_txtFilePath.Location = new System.Drawing.Point(96, 63);
            this.m_txtFilePath.Name = "m_txtFilePath";
            this.m_txtFilePath.Size = new System.Drawing.Size(321, 21);
            this.m_txtFilePath.TabIndex = 7;
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.m_WorkArea.Controls.Add(this.m_cboSQLServers);
            this.m_WorkArea.Controls.Add(this.label6);
            this.m_WorkArea.Controls.Add(this.m_dgvPublishInfo);
            this.m_WorkArea.Controls.Add(this.m_btnOpen);
            this.m_WorkArea.Controls.Add(this.m_txtFilePath);
            this.m_WorkArea.Controls.Add(this.label4);
            this.m_WorkArea.Controls.Add(this.m_cboDataSource);
            this.m_WorkArea.Controls.Add(this.label3);
            this.m_WorkArea.Controls.Add(this.m_cboDBName);
            this.m_WorkArea.Controls.Add(this.label2);
            this.m_WorkArea.Controls.Add(this.label1);
            this.m_WorkArea.Controls.Add(this.m_txtPassWord);
            this.m_WorkArea.Controls.Add(this.lblPass);
            this.m_WorkArea.Controls.Add(this.m_txtUserName);
            this.m_WorkArea.Controls.Add(this.lblUser);
            this.m_WorkArea.Controls.Add(this.toolStrip1);
            this.m_WorkArea.Location = new System.Drawing.Point(2, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(463, 461);
            this.m_WorkArea.TabIndex = 64;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(25, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 75;
            this.label4.Text = "数据目录：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_cboDataSource
            // 
            this.m_cboDataSource.FormattingEnabled = true;
            this.m_cboDataSource.Location = new System.Drawing.Point(96, 36);
            this.m_cboDataSource.Name = "m_cboDataSource";
            this.m_cboDataSource.Size = new System.Drawing.Size(358, 20);
            this.m_cboDataSource.TabIndex = 6;
            this.m_cboDataSource.SelectedIndexChanged += new System.EventHandler(this.m_cboDataSource_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(37, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 73;
            this.label3.Text = "数据源：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_cboDBName
            // 
            this.m_cboDBName.FormattingEnabled = true;
            this.m_cboDBName.Location = new System.Drawing.Point(96, 175);
            this.m_cboDBName.Name = "m_cboDBName";
            this.m_cboDBName.Size = new System.Drawing.Size(358, 20);
            this.m_cboDBName.TabIndex = 12;
            this.m_cboDBName.DropDown += new System.EventHandler(this.m_cboDBName_DropDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(37, 179);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 71;
            this.label2.Text = "数据库：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 95);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 69;
            this.label1.Text = "服务器地址：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmDataInstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(469, 498);
            this.Controls.Add(this.m_btnExit);
            this.Controls.Add(this.m_btnExec);
            this.Controls.Add(this.m_WorkArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDataInstall";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "安装数据";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).EndInit();
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private global::System.Windows.Forms.ToolStripButton m_tbInstall;
        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private global::System.Windows.Forms.ToolStripButton m_tbTest;
        private global::System.Windows.Forms.Button m_btnExit;
        private global::System.Windows.Forms.Label lblPass;
        private global::System.Windows.Forms.TextBox m_txtUserName;
        private global::System.Windows.Forms.Label lblUser;
        internal global::System.Windows.Forms.ToolStrip toolStrip1;
        private global::System.Windows.Forms.OpenFileDialog openFileDialog1;
        private global::System.Windows.Forms.Button m_btnExec;
        private global::System.Windows.Forms.ComboBox m_cboSQLServers;
        private global::System.Windows.Forms.BindingSource m_bsBrand;
        private global::System.Windows.Forms.TextBox m_txtPassWord;
        private global::System.Windows.Forms.Label label6;
        private FlexCell.Grid m_dgvPublishInfo;
        private global::System.Windows.Forms.Button m_btnOpen;
        private global::System.Windows.Forms.TextBox m_txtFilePath;
        private global::System.Windows.Forms.Panel m_WorkArea;
        private global::System.Windows.Forms.Label label4;
        private global::System.Windows.Forms.ComboBox m_cboDataSource;
        private global::System.Windows.Forms.Label label3;
        private global::System.Windows.Forms.ComboBox m_cboDBName;
        private global::System.Windows.Forms.Label label2;
        private global::System.Windows.Forms.Label label1;
    }
}
