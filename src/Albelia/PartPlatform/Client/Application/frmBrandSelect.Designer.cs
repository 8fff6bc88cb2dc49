namespace Albelia.PartPlatform.Client.Application
{
    partial class frmBrandSelect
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBrandSelect));
            this.m_dgvBrand = new FlexCell.Grid();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_dgvBrand
            // 
            this.m_dgvBrand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvBrand.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrand.CheckedImage")));
            this.m_dgvBrand.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrand.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrand.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvBrand.Location = new System.Drawing.Point(2, 32);
            this.m_dgvBrand.Name = "m_dgvBrand";
            this.m_dgvBrand.Size = new System.Drawing.Size(672, 485);
            this.m_dgvBrand.TabIndex = 0;
            this.m_dgvBrand.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrand.UncheckedImage")));
            this.m_dgvBrand.DoubleClick += new FlexCell.Grid.DoubleClickEventHandler(this.m_dgvBrand_DoubleClick);
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.Location = new System.Drawing.Point(599, 523);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Text = "确定";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "厂牌列表";
            // 
            // frmBrandSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(680, 558);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_dgvBrand);
            this.MinimizeBox = false;
            this.Name = "frmBrandSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmBrandSelect";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FlexCell.Grid m_dgvBrand;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Label label1;
    }
}
