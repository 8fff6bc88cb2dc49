namespace quaveTia.Client.Common
{
    partial class frmAccountSelect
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
            this.m_cboAccount = new System.Windows.Forms.ComboBox();
            this.m_lblAccount = new System.Windows.Forms.Label();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnExit = new System.Windows.Forms.Button();
            this.m_chkDefault = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_cboAccount
            // 
            this.m_cboAccount.FormattingEnabled = true;
            this.m_cboAccount.Location = new System.Drawing.Point(59, 24);
            this.m_cboAccount.Name = "m_cboAccount";
            this.m_cboAccount.Size = new System.Drawing.Size(221, 20);
            this.m_cboAccount.TabIndex = 0;
            // 
            // m_lblAccount
            // 
            this.m_lblAccount.AutoSize = true;
            this.m_lblAccount.Location = new System.Drawing.Point(12, 27);
            this.m_lblAccount.Name = "m_lblAccount";
            this.m_lblAccount.Size = new System.Drawing.Size(29, 12);
            this.m_lblAccount.TabIndex = 1;
            this.m_lblAccount.Text = "帐号";
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point(124, 76);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "登录";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnExit
            // 
            this.m_btnExit.Location = new System.Drawing.Point(205, 76);
            this.m_btnExit.Name = "m_btnExit";
            this.m_btnExit.Size = new System.Drawing.Size(75, 23);
            this.m_btnExit.TabIndex = 3;
            this.m_btnExit.Text = "取消";
            this.m_btnExit.UseVisualStyleBackColor = true;
            this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
            // 
            // m_chkDefault
            // 
            this.m_chkDefault.AutoSize = true;
            this.m_chkDefault.Location = new System.Drawing.Point(59, 50);
            this.m_chkDefault.Name = "m_chkDefault";
            this.m_chkDefault.Size = new System.Drawing.Size(96, 16);
            this.m_chkDefault.TabIndex = 4;
            this.m_chkDefault.Text = "默认登录帐号";
            this.m_chkDefault.UseVisualStyleBackColor = true;
            // 
            // frmAccountSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 107);
            this.Controls.Add(this.m_chkDefault);
            this.Controls.Add(this.m_btnExit);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_lblAccount);
            this.Controls.Add(this.m_cboAccount);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAccountSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmAccountSelect";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.ComboBox m_cboAccount;
        private System.Windows.Forms.Label m_lblAccount;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnExit;
        private System.Windows.Forms.CheckBox m_chkDefault;
    }
}
