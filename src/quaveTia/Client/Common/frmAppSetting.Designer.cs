namespace quaveTia.Client.Common
{
    partial class frmAppSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAppSetting));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_trvList = new System.Windows.Forms.TreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbNew = new System.Windows.Forms.ToolStripButton();
            this.m_tbDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbExit = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Location = new System.Drawing.Point(2, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_trvList);
            this.splitContainer1.Size = new System.Drawing.Size(743, 442);
            this.splitContainer1.SplitterDistance = 247;
            this.splitContainer1.TabIndex = 0;
            // 
            // m_trvList
            // 
            this.m_trvList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_trvList.Location = new System.Drawing.Point(0, 0);
            this.m_trvList.Name = "m_trvList";
            this.m_trvList.Size = new System.Drawing.Size(245, 440);
            this.m_trvList.TabIndex = 0;
            this.m_trvList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_trvList_AfterSelect);
            this.m_trvList.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_trvList_BeforeSelect);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tbNew,
            this.m_tbDelete,
            this.toolStripSeparator1,
            this.toolStripSeparator2,
            this.m_tbExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(748, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tbNew
            // 
            this.m_tbNew.Image = ((System.Drawing.Image)(resources.GetObject("m_tbNew.Image")));
            this.m_tbNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbNew.Name = "m_tbNew";
            this.m_tbNew.Size = new System.Drawing.Size(51, 22);
            this.m_tbNew.Text = "新建";
            this.m_tbNew.Click += new System.EventHandler(this.m_tbNew_Click);
            // 
            // m_tbDelete
            // 
            this.m_tbDelete.Image = ((System.Drawing.Image)(resources.GetObject("m_tbDelete.Image")));
            this.m_tbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbDelete.Name = "m_tbDelete";
            this.m_tbDelete.Size = new System.Drawing.Size(51, 22);
            this.m_tbDelete.Text = "删除";
            this.m_tbDelete.Click += new System.EventHandler(this.m_tbDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbExit
            // 
            this.m_tbExit.Image = ((System.Drawing.Image)(resources.GetObject("m_tbExit.Image")));
            this.m_tbExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbExit.Name = "m_tbExit";
            this.m_tbExit.Size = new System.Drawing.Size(51, 22);
            this.m_tbExit.Text = "退出";
            this.m_tbExit.Click += new System.EventHandler(this.m_tbExit_Click);
            // 
            // frmAppSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(748, 471);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAppSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmAppSetting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAppSetting_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton m_tbNew;
        private System.Windows.Forms.ToolStripButton m_tbDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_tbExit;
        private System.Windows.Forms.TreeView m_trvList;

    }
}
