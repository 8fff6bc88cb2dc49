namespace Albelia.Common.Client.View
{
    partial class frmServerSelect
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.m_lstServer = new System.Windows.Forms.CheckedListBox();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lstServer
            // 
            this.m_lstServer.FormattingEnabled = true;
            this.m_lstServer.Location = new System.Drawing.Point( 3, 2 );
            this.m_lstServer.Name = "m_lstServer";
            this.m_lstServer.Size = new System.Drawing.Size( 364, 436 );
            this.m_lstServer.TabIndex = 0;
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point( 208, 444 );
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size( 75, 23 );
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Text = "选入";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler( this.m_btnOk_Click );
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point( 292, 444 );
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size( 75, 23 );
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "取消";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler( this.m_btnCancel_Click );
            // 
            // frmServerSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 372, 474 );
            this.Controls.Add( this.m_btnCancel );
            this.Controls.Add( this.m_btnOk );
            this.Controls.Add( this.m_lstServer );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmServerSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "服务器选取器";
            this.ResumeLayout( false );
        }

        private System.Windows.Forms.CheckedListBox m_lstServer;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
    }
}
