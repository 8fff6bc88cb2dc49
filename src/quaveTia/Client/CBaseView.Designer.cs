namespace quaveTia.Client
{
    partial class CBaseView
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(292, 266);
            this.m_WorkArea.TabIndex = 0;
            // 
            // CBaseView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.m_WorkArea);
            this.Name = "CBaseView";
            this.Text = "CBaseView";
            this.ResumeLayout(false);
        }
        #endregion

        protected System.Windows.Forms.Panel m_WorkArea;
    }
}
