namespace TalbeRex
{
    partial class frmOrganAppProductView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOrganAppProductView));
            this.AppListView = new System.Windows.Forms.ListView();
            this.LargeimageList = new System.Windows.Forms.ImageList(this.components);
            this.SmallimageList = new System.Windows.Forms.ImageList(this.components);
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.AppListView);
            this.m_WorkArea.Size = new System.Drawing.Size(570, 506);
            // 
            // AppListView
            // 
            this.AppListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppListView.HideSelection = false;
            this.AppListView.LargeImageList = this.LargeimageList;
            this.AppListView.Location = new System.Drawing.Point(0, 0);
            this.AppListView.MultiSelect = false;
            this.AppListView.Name = "AppListView";
            this.AppListView.Size = new System.Drawing.Size(570, 506);
            this.AppListView.SmallImageList = this.SmallimageList;
            this.AppListView.TabIndex = 4;
            this.AppListView.UseCompatibleStateImageBehavior = false;
            // 
            // LargeimageList
            // 
            this.LargeimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("LargeimageList.ImageStream")));
            this.LargeimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.LargeimageList.Images.SetKeyName(0, "program_big.png");
            // 
            // SmallimageList
            // 
            this.SmallimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallimageList.ImageStream")));
            this.SmallimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallimageList.Images.SetKeyName(0, "program_sm.png");
            // 
            // frmOrganAppProductView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 506);
            this.Name = "frmOrganAppProductView";
            this.Text = "frmOrganAppProductView";
            this.m_WorkArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView AppListView;
        private System.Windows.Forms.ImageList LargeimageList;
        private System.Windows.Forms.ImageList SmallimageList;
    }
}
