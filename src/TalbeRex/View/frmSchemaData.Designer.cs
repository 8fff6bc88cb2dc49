namespace TalbeRex.View
{
    partial class frmSchemaData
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSchemaData));
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.m_cboSQLServers = new System.Windows.Forms.ComboBox();
            this.lblDataList = new System.Windows.Forms.Label();
            this.m_dgvSchemaInfo = new FlexCell.Grid();
            this.m_btnOpen = new System.Windows.Forms.Button();
            this.m_txtFilePath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_cboDataSource = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cboDBName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtPassWord = new System.Windows.Forms.TextBox();
            this.lblPass = new System.Windows.Forms.Label();
            this.m_txtUserName = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbTest = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbCollect = new System.Windows.Forms.ToolStripButton();
            this.m_btnExit = new System.Windows.Forms.Button();
            this.m_btnExec = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.m_bsBrand = new System.Windows.Forms.BindingSource(this.components);
            this.m_WorkArea.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).BeginInit();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_WorkArea.Controls.Add(this.m_cboSQLServers);
            this.m_WorkArea.Controls.Add(this.lblDataList);
            this.m_WorkArea.Controls.Add(this.m_dgvSchemaInfo);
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
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(463, 458);
            this.m_WorkArea.TabIndex = 0;
            // 
            // m_cboSQLServers
            // 
            this.m_cboSQLServers.FormattingEnabled = true;
            this.m_cboSQLServers.Location = new System.Drawing.Point(96, 91);
            this.m_cboSQLServers.Name = "m_cboSQLServers";
            this.m_cboSQLServers.Size = new System.Drawing.Size(358, 20);
            this.m_cboSQLServers.TabIndex = 80;
            // 
            // lblDataList
            // 
            this.lblDataList.AutoSize = true;
            this.lblDataList.Location = new System.Drawing.Point(3, 207);
            this.lblDataList.Name = "lblDataList";
            this.lblDataList.Size = new System.Drawing.Size(65, 12);
            this.lblDataList.TabIndex = 79;
            this.lblDataList.Text = "数据列表：";
            this.lblDataList.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_dgvSchemaInfo
            // 
            this.m_dgvSchemaInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvSchemaInfo.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvSchemaInfo.CheckedImage")));
            this.m_dgvSchemaInfo.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvSchemaInfo.DisplayRowArrow = true;
            this.m_dgvSchemaInfo.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvSchemaInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvSchemaInfo.Location = new System.Drawing.Point(5, 232);
            this.m_dgvSchemaInfo.Name = "m_dgvSchemaInfo";
            this.m_dgvSchemaInfo.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
            this.m_dgvSchemaInfo.Size = new System.Drawing.Size(451, 204);
            this.m_dgvSchemaInfo.TabIndex = 78;
            this.m_dgvSchemaInfo.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvSchemaInfo.UncheckedImage")));
            this.m_dgvSchemaInfo.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvSchemaInfo_EnterRow);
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
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(25, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 75;
            this.label4.Text = "文件路径：";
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
            this.m_cboDBName.Click += new System.EventHandler(this.m_cboDBName_Click);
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
            this.m_tbCollect});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(463, 25);
            this.toolStrip1.TabIndex = 57;
            this.toolStrip1.Text = "toolStrip1";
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
            this.m_tbTest.Click += new System.EventHandler(this.m_tbTest_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbCollect
            // 
            this.m_tbCollect.Image = ((System.Drawing.Image)(resources.GetObject("m_tbCollect.Image")));
            this.m_tbCollect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbCollect.Name = "m_tbCollect";
            this.m_tbCollect.Size = new System.Drawing.Size(103, 22);
            this.m_tbCollect.Text = "架构收集/安装";
            this.m_tbCollect.Click += new System.EventHandler(this.m_tbCollect_Click);
            // 
            // m_btnExit
            // 
            this.m_btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnExit.Location = new System.Drawing.Point(388, 464);
            this.m_btnExit.Name = "m_btnExit";
            this.m_btnExit.Size = new System.Drawing.Size(75, 23);
            this.m_btnExit.TabIndex = 63;
            this.m_btnExit.Text = "取消";
            this.m_btnExit.UseVisualStyleBackColor = true;
            this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
            // 
            // m_btnExec
            // 
            this.m_btnExec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnExec.Location = new System.Drawing.Point(307, 464);
            this.m_btnExec.Name = "m_btnExec";
            this.m_btnExec.Size = new System.Drawing.Size(75, 23);
            this.m_btnExec.TabIndex = 62;
            this.m_btnExec.Text = "执行";
            this.m_btnExec.UseVisualStyleBackColor = true;
            this.m_btnExec.Click += new System.EventHandler(this.m_btnExec_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "MS Access文件|*.mdb|所有文件|*.*";
            // 
            // frmSchemaData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(463, 489);
            this.Controls.Add(this.m_btnExit);
            this.Controls.Add(this.m_btnExec);
            this.Controls.Add(this.m_WorkArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "frmSchemaData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "收集/安装架构";
            this.Load += new System.EventHandler(this.frmDataCollect_Load);
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel m_WorkArea;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_tbTest;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.Button m_btnExit;
        private System.Windows.Forms.Button m_btnExec;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtPassWord;
        private System.Windows.Forms.Label lblPass;
        private System.Windows.Forms.TextBox m_txtUserName;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox m_cboDBName;
        private System.Windows.Forms.ComboBox m_cboDataSource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripButton m_tbCollect;
        private System.Windows.Forms.TextBox m_txtFilePath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button m_btnOpen;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label lblDataList;
        private FlexCell.Grid m_dgvSchemaInfo;
        private System.Windows.Forms.BindingSource m_bsBrand;
        private System.Windows.Forms.ComboBox m_cboSQLServers;
    }
}
