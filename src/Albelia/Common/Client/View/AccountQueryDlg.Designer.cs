namespace Albelia.Common.Client.View
{
    partial class AccountQueryDlg
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel m_WorkArea;
        private System.Windows.Forms.ComboBox m_cboGrade;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtAccountCode;
        private System.Windows.Forms.CheckBox m_chkEnterpriseUser;
        private System.Windows.Forms.CheckBox m_chkDisableAccount;
        private System.Windows.Forms.TextBox m_txtCustomerName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox m_chkWebUser;
        private System.Windows.Forms.CheckBox m_chkActivate;
        private System.Windows.Forms.CheckBox m_chkAll;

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

        #region 谁费饭
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.m_chkEnterpriseUser = new System.Windows.Forms.CheckBox();
            this.m_chkDisableAccount = new System.Windows.Forms.CheckBox();
            this.m_txtCustomerName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cboGrade = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtAccountCode = new System.Windows.Forms.TextBox();
            this.m_chkActivate = new System.Windows.Forms.CheckBox();
            this.m_chkWebUser = new System.Windows.Forms.CheckBox();
            this.m_chkAll = new System.Windows.Forms.CheckBox();
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.m_chkAll);
            this.m_WorkArea.Controls.Add(this.m_chkWebUser);
            this.m_WorkArea.Controls.Add(this.m_chkActivate);
            this.m_WorkArea.Controls.Add(this.m_chkEnterpriseUser);
            this.m_WorkArea.Controls.Add(this.m_chkDisableAccount);
            this.m_WorkArea.Controls.Add(this.m_txtCustomerName);
            this.m_WorkArea.Controls.Add(this.label3);
            this.m_WorkArea.Controls.Add(this.label2);
            this.m_WorkArea.Controls.Add(this.m_cboGrade);
            this.m_WorkArea.Controls.Add(this.label1);
            this.m_WorkArea.Controls.Add(this.m_txtAccountCode);
            this.m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(424, 108);
            this.m_WorkArea.TabIndex = 0;
            // 
            // m_chkEnterpriseUser
            // 
            this.m_chkEnterpriseUser.AutoSize = true;
            this.m_chkEnterpriseUser.Location = new System.Drawing.Point(322, 65);
            this.m_chkEnterpriseUser.Name = "m_chkEnterpriseUser";
            this.m_chkEnterpriseUser.Size = new System.Drawing.Size(72, 16);
            this.m_chkEnterpriseUser.TabIndex = 8;
            this.m_chkEnterpriseUser.Text = "企业帐号";
            this.m_chkEnterpriseUser.UseVisualStyleBackColor = true;
            // 
            // m_chkDisableAccount
            // 
            this.m_chkDisableAccount.AutoSize = true;
            this.m_chkDisableAccount.Location = new System.Drawing.Point(140, 65);
            this.m_chkDisableAccount.Name = "m_chkDisableAccount";
            this.m_chkDisableAccount.Size = new System.Drawing.Size(96, 16);
            this.m_chkDisableAccount.TabIndex = 7;
            this.m_chkDisableAccount.Text = "查询停用帐号";
            this.m_chkDisableAccount.UseVisualStyleBackColor = true;
            // 
            // m_txtCustomerName
            // 
            this.m_txtCustomerName.Location = new System.Drawing.Point(81, 38);
            this.m_txtCustomerName.Name = "m_txtCustomerName";
            this.m_txtCustomerName.Size = new System.Drawing.Size(121, 21);
            this.m_txtCustomerName.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(24, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "客户姓名";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(234, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "会员等级";
            // 
            // m_cboGrade
            // 
            this.m_cboGrade.FormattingEnabled = true;
            this.m_cboGrade.Location = new System.Drawing.Point(297, 42);
            this.m_cboGrade.Name = "m_cboGrade";
            this.m_cboGrade.Size = new System.Drawing.Size(121, 20);
            this.m_cboGrade.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "帐号/登录名";
            // 
            // m_txtAccountCode
            // 
            this.m_txtAccountCode.Location = new System.Drawing.Point(81, 11);
            this.m_txtAccountCode.Name = "m_txtAccountCode";
            this.m_txtAccountCode.Size = new System.Drawing.Size(337, 21);
            this.m_txtAccountCode.TabIndex = 0;
            // 
            // m_chkActivate
            // 
            this.m_chkActivate.AutoSize = true;
            this.m_chkActivate.Location = new System.Drawing.Point(38, 65);
            this.m_chkActivate.Name = "m_chkActivate";
            this.m_chkActivate.Size = new System.Drawing.Size(96, 16);
            this.m_chkActivate.TabIndex = 9;
            this.m_chkActivate.Text = "查询可用帐号";
            this.m_chkActivate.UseVisualStyleBackColor = true;
            // 
            // m_chkWebUser
            // 
            this.m_chkWebUser.AutoSize = true;
            this.m_chkWebUser.Location = new System.Drawing.Point(244, 65);
            this.m_chkWebUser.Name = "m_chkWebUser";
            this.m_chkWebUser.Size = new System.Drawing.Size(72, 16);
            this.m_chkWebUser.TabIndex = 10;
            this.m_chkWebUser.Text = "网站会员";
            this.m_chkWebUser.UseVisualStyleBackColor = true;
            // 
            // m_chkAll
            // 
            this.m_chkAll.AutoSize = true;
            this.m_chkAll.Location = new System.Drawing.Point(38, 87);
            this.m_chkAll.Name = "m_chkAll";
            this.m_chkAll.Size = new System.Drawing.Size(72, 16);
            this.m_chkAll.TabIndex = 11;
            this.m_chkAll.Text = "查询所有";
            this.m_chkAll.UseVisualStyleBackColor = true;
            // 
            // AccountQueryDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 108);
            this.Controls.Add(this.m_WorkArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountQueryDlg";
            this.ShowInTaskbar = false;
            this.Text = "AccountQueryDlg";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
