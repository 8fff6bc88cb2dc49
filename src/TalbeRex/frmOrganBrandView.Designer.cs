namespace TalbeRex
{
    partial class frmOrganBrandView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOrganBrandView));
            this.BrandListView = new System.Windows.Forms.ListView();
            this.LargeimageList = new System.Windows.Forms.ImageList(this.components);
            this.SmallimageList = new System.Windows.Forms.ImageList(this.components);
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.BrandListView);
            this.m_WorkArea.Size = new System.Drawing.Size(561, 444);
            // 
            // BrandListView
            // 
            this.BrandListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrandListView.HideSelection = false;
            this.BrandListView.LargeImageList = this.LargeimageList;
            this.BrandListView.Location = new System.Drawing.Point(0, 0);
            this.BrandListView.MultiSelect = false;
            this.BrandListView.Name = "BrandListView";
            this.BrandListView.Size = new System.Drawing.Size(561, 444);
            this.BrandListView.SmallImageList = this.SmallimageList;
            this.BrandListView.TabIndex = 4;
            this.BrandListView.UseCompatibleStateImageBehavior = false;
            // 
            // LargeimageList
            // 
            this.LargeimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("LargeimageList.ImageStream")));
            this.LargeimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.LargeimageList.Images.SetKeyName(0, "brand_big.png");
            // 
            // SmallimageList
            // 
            this.SmallimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallimageList.ImageStream")));
            this.SmallimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallimageList.Images.SetKeyName(0, "brand_sm.png");
            // 
            // frmOrganBrandView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(561, 444);
            this.Name = "frmOrganBrandView";
            this.Text = "frmOrganBrandView";
            this.m_WorkArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView BrandListView;
        private System.Windows.Forms.ImageList LargeimageList;
        private System.Windows.Forms.ImageList SmallimageList;


    }
}
