namespace TalbeRex
{
    partial class frmUserManagerView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserManagerView));
            this.UserListView = new System.Windows.Forms.ListView();
            this.LargeimageList = new System.Windows.Forms.ImageList(this.components);
            this.SmallimageList = new System.Windows.Forms.ImageList(this.components);
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.UserListView);
            this.m_WorkArea.Size = new System.Drawing.Size(557, 374);
            // 
            // UserListView
            // 
            this.UserListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UserListView.HideSelection = false;
            this.UserListView.LabelWrap = false;
            this.UserListView.LargeImageList = this.LargeimageList;
            this.UserListView.Location = new System.Drawing.Point(0, 0);
            this.UserListView.MultiSelect = false;
            this.UserListView.Name = "UserListView";
            this.UserListView.Size = new System.Drawing.Size(557, 374);
            this.UserListView.SmallImageList = this.SmallimageList;
            this.UserListView.TabIndex = 3;
            this.UserListView.UseCompatibleStateImageBehavior = false;
            this.UserListView.ItemActivate += new System.EventHandler(this.UserListView_ItemActivate);
            this.UserListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.UserListView_MouseClick);
            this.UserListView.DoubleClick += new System.EventHandler(this.UserListView_DoubleClick);
            this.UserListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UserListView_MouseUp);
            // 
            // LargeimageList
            // 
            this.LargeimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("LargeimageList.ImageStream")));
            this.LargeimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.LargeimageList.Images.SetKeyName(0, "user_big.png");
            // 
            // SmallimageList
            // 
            this.SmallimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallimageList.ImageStream")));
            this.SmallimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallimageList.Images.SetKeyName(0, "user_sm.png");
            // 
            // frmUserManagerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(557, 374);
            this.Name = "frmUserManagerView";
            this.Text = "frmUserManager";
            this.m_WorkArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView UserListView;
        private System.Windows.Forms.ImageList LargeimageList;
        private System.Windows.Forms.ImageList SmallimageList;
    }
}
