namespace TalbeRex
{
    partial class frmOrganGeneralInfo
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
            this.m_txtOrganCode = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_txtAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cboOrganKind = new System.Windows.Forms.ComboBox();
            this.m_txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtFullName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_txtDisplayName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.m_txtDisplayName);
            this.m_WorkArea.Controls.Add(this.label6);
            this.m_WorkArea.Controls.Add(this.m_txtFullName);
            this.m_WorkArea.Controls.Add(this.label5);
            this.m_WorkArea.Controls.Add(this.m_txtOrganCode);
            this.m_WorkArea.Controls.Add(this.label4);
            this.m_WorkArea.Controls.Add(this.m_txtAddress);
            this.m_WorkArea.Controls.Add(this.label3);
            this.m_WorkArea.Controls.Add(this.m_cboOrganKind);
            this.m_WorkArea.Controls.Add(this.m_txtName);
            this.m_WorkArea.Controls.Add(this.label2);
            this.m_WorkArea.Controls.Add(this.label1);
            this.m_WorkArea.Size = new System.Drawing.Size(514, 181);
            // 
            // m_txtOrganCode
            // 
            this.m_txtOrganCode.Enabled = false;
            this.m_txtOrganCode.Location = new System.Drawing.Point(65, 14);
            this.m_txtOrganCode.Name = "m_txtOrganCode";
            this.m_txtOrganCode.Size = new System.Drawing.Size(431, 21);
            this.m_txtOrganCode.TabIndex = 17;
            this.m_txtOrganCode.TextChanged += new System.EventHandler(this.m_txtOrganCode_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 16;
            this.label4.Text = "机构编号";
            // 
            // m_txtAddress
            // 
            this.m_txtAddress.Location = new System.Drawing.Point(65, 122);
            this.m_txtAddress.Name = "m_txtAddress";
            this.m_txtAddress.Size = new System.Drawing.Size(431, 21);
            this.m_txtAddress.TabIndex = 15;
            this.m_txtAddress.TextChanged += new System.EventHandler(this.m_txtAddress_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 125);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 14;
            this.label3.Text = "机构地址";
            // 
            // m_cboOrganKind
            // 
            this.m_cboOrganKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboOrganKind.FormattingEnabled = true;
            this.m_cboOrganKind.Location = new System.Drawing.Point(65, 149);
            this.m_cboOrganKind.Name = "m_cboOrganKind";
            this.m_cboOrganKind.Size = new System.Drawing.Size(121, 20);
            this.m_cboOrganKind.TabIndex = 13;
            this.m_cboOrganKind.SelectedIndexChanged += new System.EventHandler(this.m_cboOrganKind_SelectedIndexChanged);
            // 
            // m_txtName
            // 
            this.m_txtName.Location = new System.Drawing.Point(65, 41);
            this.m_txtName.Name = "m_txtName";
            this.m_txtName.Size = new System.Drawing.Size(431, 21);
            this.m_txtName.TabIndex = 12;
            this.m_txtName.TextChanged += new System.EventHandler(this.m_txtName_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 153);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "机构性质";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "机构简称";
            // 
            // m_txtFullName
            // 
            this.m_txtFullName.Location = new System.Drawing.Point(65, 68);
            this.m_txtFullName.Name = "m_txtFullName";
            this.m_txtFullName.Size = new System.Drawing.Size(431, 21);
            this.m_txtFullName.TabIndex = 19;
            this.m_txtFullName.TextChanged += new System.EventHandler(this.m_txtFullName_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 18;
            this.label5.Text = "机构全名";
            // 
            // m_txtDisplayName
            // 
            this.m_txtDisplayName.Location = new System.Drawing.Point(65, 95);
            this.m_txtDisplayName.Name = "m_txtDisplayName";
            this.m_txtDisplayName.Size = new System.Drawing.Size(431, 21);
            this.m_txtDisplayName.TabIndex = 21;
            this.m_txtDisplayName.TextChanged += new System.EventHandler(this.m_txtDisplayName_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 98);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 20;
            this.label6.Text = "显示名称";
            // 
            // frmOrganGeneralInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 181);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOrganGeneralInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "机构信息";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox m_txtOrganCode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_txtAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox m_cboOrganKind;
        private System.Windows.Forms.TextBox m_txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtFullName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_txtDisplayName;
        private System.Windows.Forms.Label label6;
    }
}
