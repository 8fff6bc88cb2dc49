namespace TalbeRex
{
    partial class frmUserAppProductProperty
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

        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserAppProductProperty));
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.m_dgvBrands = new FlexCell.Grid();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefreshByBrand = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByBrand = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByBrand = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByBrand = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnExit = new System.Windows.Forms.ToolStripButton();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.m_dgvBrands);
            this.ultraTabPageControl1.Controls.Add(this.toolStrip2);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(845, 522);
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.m_dgvBrands,
            this.toolStrip2});
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(849, 548);
            this.ultraTabControl1.TabIndex = 0;
            ultraTab1.Key = "tpAuthorizedBrand";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "授权厂牌";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.m_dgvBrands);
            this.ultraTabSharedControlsPage1.Controls.Add(this.toolStrip2);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(845, 522);
            // 
            // m_dgvBrands
            // 
            this.m_dgvBrands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvBrands.BorderStyle = FlexCell.BorderStyleEnum.Light3D;
            this.m_dgvBrands.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrands.CheckedImage")));
            this.m_dgvBrands.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrands.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvBrands.Location = new System.Drawing.Point(4, 28);
            this.m_dgvBrands.Name = "m_dgvBrands";
            this.m_dgvBrands.Size = new System.Drawing.Size(838, 489);
            this.m_dgvBrands.TabIndex = 3;
            this.m_dgvBrands.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrands.UncheckedImage")));
            this.m_dgvBrands.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvBrands_ComboClick);
            this.m_dgvBrands.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvBrands_CellChange);
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefreshByBrand,
            this.toolStripSeparator3,
            this.m_btnNewByBrand,
            this.m_btnDeleteByBrand,
            this.toolStripSeparator5,
            this.m_btnCancelByBrand,
            this.toolStripSeparator1,
            this.m_btnSave,
            this.toolStripSeparator2,
            this.m_btnExit});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(845, 25);
            this.toolStrip2.TabIndex = 2;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // m_btnRefreshByBrand
            // 
            this.m_btnRefreshByBrand.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByBrand.Image")));
            this.m_btnRefreshByBrand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByBrand.Name = "m_btnRefreshByBrand";
            this.m_btnRefreshByBrand.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefreshByBrand.Text = "刷新";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByBrand
            // 
            this.m_btnNewByBrand.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByBrand.Image")));
            this.m_btnNewByBrand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByBrand.Name = "m_btnNewByBrand";
            this.m_btnNewByBrand.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByBrand.Text = "新增";
            this.m_btnNewByBrand.Click += new System.EventHandler(this.m_btnNewByBrand_Click);
            // 
            // m_btnDeleteByBrand
            // 
            this.m_btnDeleteByBrand.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByBrand.Image")));
            this.m_btnDeleteByBrand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByBrand.Name = "m_btnDeleteByBrand";
            this.m_btnDeleteByBrand.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByBrand.Text = "删除";
            this.m_btnDeleteByBrand.Click += new System.EventHandler(this.m_btnDeleteByBrand_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByBrand
            // 
            this.m_btnCancelByBrand.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByBrand.Image")));
            this.m_btnCancelByBrand.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByBrand.Name = "m_btnCancelByBrand";
            this.m_btnCancelByBrand.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByBrand.Text = "取消";
            this.m_btnCancelByBrand.Click += new System.EventHandler(this.m_btnCancelByBrand_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnSave
            // 
            this.m_btnSave.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSave.Image")));
            this.m_btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(49, 22);
            this.m_btnSave.Text = "保存";
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnExit
            // 
            this.m_btnExit.Image = ((System.Drawing.Image)(resources.GetObject("m_btnExit.Image")));
            this.m_btnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnExit.Name = "m_btnExit";
            this.m_btnExit.Size = new System.Drawing.Size(49, 22);
            this.m_btnExit.Text = "退出";
            this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
            // 
            // frmUserAppProductProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(849, 548);
            this.Controls.Add(this.ultraTabControl1);
            this.Name = "frmUserAppProductProperty";
            this.Text = "frmUserAppProductProperty";
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private FlexCell.Grid m_dgvBrands;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByBrand;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_btnNewByBrand;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByBrand;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton m_btnCancelByBrand;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_btnSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnExit;
    }
}
