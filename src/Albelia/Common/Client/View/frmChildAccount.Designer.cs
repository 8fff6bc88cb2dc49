namespace Albelia.Common.Client.View
{
    partial class frmChildAccount
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChildAccount));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_dgvAccount = new FlexCell.Grid();
            this.m_dgvAccountApp = new FlexCell.Grid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbAppDelete = new System.Windows.Forms.ToolStripButton();
            this.m_tbAppCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbAppSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 28);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_dgvAccount);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_dgvAccountApp);
            this.splitContainer1.Size = new System.Drawing.Size(867, 571);
            this.splitContainer1.SplitterDistance = 308;
            this.splitContainer1.TabIndex = 0;
            // 
            // m_dgvAccount
            // 
            this.m_dgvAccount.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAccount.CheckedImage")));
            this.m_dgvAccount.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dgvAccount.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAccount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvAccount.Location = new System.Drawing.Point(0, 0);
            this.m_dgvAccount.Name = "m_dgvAccount";
            this.m_dgvAccount.Size = new System.Drawing.Size(867, 308);
            this.m_dgvAccount.TabIndex = 0;
            this.m_dgvAccount.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAccount.UncheckedImage")));
            this.m_dgvAccount.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvAccount_EnterRow);
            this.m_dgvAccount.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.m_dgvAccount_LeaveCell);
            this.m_dgvAccount.LeaveRow += new FlexCell.Grid.LeaveRowEventHandler(this.m_dgvAccount_LeaveRow);
            // 
            // m_dgvAccountApp
            // 
            this.m_dgvAccountApp.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAccountApp.CheckedImage")));
            this.m_dgvAccountApp.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAccountApp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dgvAccountApp.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAccountApp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvAccountApp.Location = new System.Drawing.Point(0, 0);
            this.m_dgvAccountApp.Name = "m_dgvAccountApp";
            this.m_dgvAccountApp.Size = new System.Drawing.Size(867, 259);
            this.m_dgvAccountApp.TabIndex = 1;
            this.m_dgvAccountApp.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAccountApp.UncheckedImage")));
            this.m_dgvAccountApp.ButtonClick += new FlexCell.Grid.ButtonClickEventHandler(this.m_dgvAccountApp_ButtonClick);
            this.m_dgvAccountApp.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvAccountApp_ComboClick);
            this.m_dgvAccountApp.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.m_dgvAccountApp_LeaveCell);
            this.m_dgvAccountApp.ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(this.m_dgvAccountApp_ComboDropDown);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator2,
            this.toolStripButton2,
            this.toolStripSeparator3,
            this.toolStripButton5,
            this.toolStripSeparator4,
            this.m_tbAppDelete,
            this.m_tbAppCancel,
            this.toolStripSeparator1,
            this.m_tbAppSave,
            this.toolStripSeparator5,
            this.toolStripButton3});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(867, 25);
            this.toolStrip1.TabIndex = 57;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(73, 22);
            this.toolStripButton1.Text = "创建帐号";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(73, 22);
            this.toolStripButton2.Text = "重置密码";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton5.Text = "刷新";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbAppDelete
            // 
            this.m_tbAppDelete.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAppDelete.Image")));
            this.m_tbAppDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAppDelete.Name = "m_tbAppDelete";
            this.m_tbAppDelete.Size = new System.Drawing.Size(49, 22);
            this.m_tbAppDelete.Text = "删除";
            this.m_tbAppDelete.Click += new System.EventHandler(this.m_tbAppDelete_Click);
            // 
            // m_tbAppCancel
            // 
            this.m_tbAppCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAppCancel.Image")));
            this.m_tbAppCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAppCancel.Name = "m_tbAppCancel";
            this.m_tbAppCancel.Size = new System.Drawing.Size(49, 22);
            this.m_tbAppCancel.Text = "取消";
            this.m_tbAppCancel.Click += new System.EventHandler(this.m_tbAppCancel_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbAppSave
            // 
            this.m_tbAppSave.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAppSave.Image")));
            this.m_tbAppSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAppSave.Name = "m_tbAppSave";
            this.m_tbAppSave.Size = new System.Drawing.Size(49, 22);
            this.m_tbAppSave.Text = "保存";
            this.m_tbAppSave.Click += new System.EventHandler(this.m_tbAppSave_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton3.Text = "退出";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // frmChildAccount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(867, 599);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmChildAccount";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmChildAccount";
            this.Load += new System.EventHandler(this.frmChildAccount_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmChildAccount_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private FlexCell.Grid m_dgvAccount;
        private FlexCell.Grid m_dgvAccountApp;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripButton m_tbAppDelete;
        internal System.Windows.Forms.ToolStripButton m_tbAppCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton m_tbAppSave;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
    }
}
