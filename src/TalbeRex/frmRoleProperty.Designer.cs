namespace TalbeRex
{
    partial class frmRoleProperty
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRoleProperty));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.m_tpGeneral = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRemark = new System.Windows.Forms.TextBox();
            this.txtRoleName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_tpRights = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_RightObjectListView = new System.Windows.Forms.ListView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnRefreshByObject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByObject = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByObject = new System.Windows.Forms.ToolStripButton();
            this.m_btnCancelByObject = new System.Windows.Forms.ToolStripButton();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByDetail = new System.Windows.Forms.ToolStripButton();
            this.m_RightDetailListView = new System.Windows.Forms.CheckedListBox();
            this.m_tpUser = new System.Windows.Forms.TabPage();
            this.m_pnlUser = new System.Windows.Forms.Panel();
            this.m_btnAddRole = new System.Windows.Forms.Button();
            this.m_lvUser = new System.Windows.Forms.ListView();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnApp = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.m_tpGeneral.SuspendLayout();
            this.m_tpRights.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.m_tpUser.SuspendLayout();
            this.m_pnlUser.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.m_tpGeneral);
            this.tabControl1.Controls.Add(this.m_tpRights);
            this.tabControl1.Controls.Add(this.m_tpUser);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(539, 345);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // m_tpGeneral
            // 
            this.m_tpGeneral.Controls.Add(this.label3);
            this.m_tpGeneral.Controls.Add(this.txtRemark);
            this.m_tpGeneral.Controls.Add(this.txtRoleName);
            this.m_tpGeneral.Controls.Add(this.label1);
            this.m_tpGeneral.Location = new System.Drawing.Point(4, 21);
            this.m_tpGeneral.Name = "m_tpGeneral";
            this.m_tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpGeneral.Size = new System.Drawing.Size(531, 320);
            this.m_tpGeneral.TabIndex = 0;
            this.m_tpGeneral.Text = "常规";
            this.m_tpGeneral.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(32, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "备注";
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new System.Drawing.Point(67, 41);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new System.Drawing.Size(456, 21);
            this.txtRemark.TabIndex = 7;
            // 
            // txtRoleName
            // 
            this.txtRoleName.Location = new System.Drawing.Point(67, 15);
            this.txtRoleName.Name = "txtRoleName";
            this.txtRoleName.Size = new System.Drawing.Size(456, 21);
            this.txtRoleName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "角色名称";
            // 
            // m_tpRights
            // 
            this.m_tpRights.Controls.Add(this.splitContainer2);
            this.m_tpRights.Location = new System.Drawing.Point(4, 21);
            this.m_tpRights.Name = "m_tpRights";
            this.m_tpRights.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpRights.Size = new System.Drawing.Size(531, 320);
            this.m_tpRights.TabIndex = 2;
            this.m_tpRights.Text = "权限";
            this.m_tpRights.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(3, 3);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.m_RightObjectListView);
            this.splitContainer2.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer2.Panel2.Controls.Add(this.m_RightDetailListView);
            this.splitContainer2.Size = new System.Drawing.Size(525, 314);
            this.splitContainer2.SplitterDistance = 164;
            this.splitContainer2.TabIndex = 1;
            // 
            // m_RightObjectListView
            // 
            this.m_RightObjectListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RightObjectListView.HideSelection = false;
            this.m_RightObjectListView.Location = new System.Drawing.Point(1, 27);
            this.m_RightObjectListView.MultiSelect = false;
            this.m_RightObjectListView.Name = "m_RightObjectListView";
            this.m_RightObjectListView.Size = new System.Drawing.Size(522, 134);
            this.m_RightObjectListView.TabIndex = 4;
            this.m_RightObjectListView.UseCompatibleStateImageBehavior = false;
            this.m_RightObjectListView.View = System.Windows.Forms.View.List;
            this.m_RightObjectListView.ItemActivate += new System.EventHandler(this.m_RightObjectListView_ItemActivate);
            this.m_RightObjectListView.SelectedIndexChanged += new System.EventHandler(this.m_RightObjectListView_SelectedIndexChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.m_btnRefreshByObject,
            this.toolStripSeparator2,
            this.m_btnNewByObject,
            this.m_btnDeleteByObject,
            this.m_btnCancelByObject});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(525, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(53, 22);
            this.toolStripLabel1.Text = "权限对象";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnRefreshByObject
            // 
            this.m_btnRefreshByObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshByObject.Image")));
            this.m_btnRefreshByObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefreshByObject.Name = "m_btnRefreshByObject";
            this.m_btnRefreshByObject.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefreshByObject.Text = "刷新";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByObject
            // 
            this.m_btnNewByObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByObject.Image")));
            this.m_btnNewByObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByObject.Name = "m_btnNewByObject";
            this.m_btnNewByObject.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByObject.Text = "新增";
            this.m_btnNewByObject.Click += new System.EventHandler(this.m_btnNewByObject_Click);
            // 
            // m_btnDeleteByObject
            // 
            this.m_btnDeleteByObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByObject.Image")));
            this.m_btnDeleteByObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByObject.Name = "m_btnDeleteByObject";
            this.m_btnDeleteByObject.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByObject.Text = "删除";
            this.m_btnDeleteByObject.Click += new System.EventHandler(this.m_btnDeleteByObject_Click);
            // 
            // m_btnCancelByObject
            // 
            this.m_btnCancelByObject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByObject.Image")));
            this.m_btnCancelByObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByObject.Name = "m_btnCancelByObject";
            this.m_btnCancelByObject.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByObject.Text = "取消";
            this.m_btnCancelByObject.Click += new System.EventHandler(this.m_btnCancelByObject_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripSeparator3,
            this.m_btnCancelByDetail});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(525, 25);
            this.toolStrip2.TabIndex = 3;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(29, 22);
            this.toolStripLabel2.Text = "权限";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByDetail
            // 
            this.m_btnCancelByDetail.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByDetail.Image")));
            this.m_btnCancelByDetail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByDetail.Name = "m_btnCancelByDetail";
            this.m_btnCancelByDetail.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByDetail.Text = "取消";
            this.m_btnCancelByDetail.Click += new System.EventHandler(this.m_btnCancelByDetail_Click);
            // 
            // m_RightDetailListView
            // 
            this.m_RightDetailListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RightDetailListView.FormattingEnabled = true;
            this.m_RightDetailListView.Location = new System.Drawing.Point(0, 28);
            this.m_RightDetailListView.Name = "m_RightDetailListView";
            this.m_RightDetailListView.Size = new System.Drawing.Size(522, 116);
            this.m_RightDetailListView.TabIndex = 2;
            this.m_RightDetailListView.SelectedIndexChanged += new System.EventHandler(this.m_RightDetailListView_SelectedIndexChanged);
            this.m_RightDetailListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_RightDetailListView_ItemCheck);
            // 
            // m_tpUser
            // 
            this.m_tpUser.Controls.Add(this.m_pnlUser);
            this.m_tpUser.Location = new System.Drawing.Point(4, 21);
            this.m_tpUser.Name = "m_tpUser";
            this.m_tpUser.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpUser.Size = new System.Drawing.Size(531, 320);
            this.m_tpUser.TabIndex = 1;
            this.m_tpUser.Text = "用户";
            this.m_tpUser.UseVisualStyleBackColor = true;
            // 
            // m_pnlUser
            // 
            this.m_pnlUser.Controls.Add(this.m_btnAddRole);
            this.m_pnlUser.Controls.Add(this.m_lvUser);
            this.m_pnlUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlUser.Location = new System.Drawing.Point(3, 3);
            this.m_pnlUser.Name = "m_pnlUser";
            this.m_pnlUser.Size = new System.Drawing.Size(525, 314);
            this.m_pnlUser.TabIndex = 0;
            // 
            // m_btnAddRole
            // 
            this.m_btnAddRole.Location = new System.Drawing.Point(3, 288);
            this.m_btnAddRole.Name = "m_btnAddRole";
            this.m_btnAddRole.Size = new System.Drawing.Size(75, 23);
            this.m_btnAddRole.TabIndex = 12;
            this.m_btnAddRole.Text = "添加...";
            this.m_btnAddRole.UseVisualStyleBackColor = true;
            // 
            // m_lvUser
            // 
            this.m_lvUser.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lvUser.Location = new System.Drawing.Point(0, 0);
            this.m_lvUser.Name = "m_lvUser";
            this.m_lvUser.Size = new System.Drawing.Size(525, 282);
            this.m_lvUser.TabIndex = 11;
            this.m_lvUser.UseCompatibleStateImageBehavior = false;
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point(298, 351);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Text = "确定";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(379, 351);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "取消";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnApp
            // 
            this.m_btnApp.Location = new System.Drawing.Point(460, 351);
            this.m_btnApp.Name = "m_btnApp";
            this.m_btnApp.Size = new System.Drawing.Size(75, 23);
            this.m_btnApp.TabIndex = 3;
            this.m_btnApp.Text = "应用";
            this.m_btnApp.UseVisualStyleBackColor = true;
            this.m_btnApp.Click += new System.EventHandler(this.m_btnApp_Click);
            // 
            // frmRoleProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 377);
            this.Controls.Add(this.m_btnApp);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "frmRoleProperty";
            this.Text = "属性";
            this.tabControl1.ResumeLayout(false);
            this.m_tpGeneral.ResumeLayout(false);
            this.m_tpGeneral.PerformLayout();
            this.m_tpRights.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.m_tpUser.ResumeLayout(false);
            this.m_pnlUser.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage m_tpGeneral;
        private System.Windows.Forms.TabPage m_tpUser;
        private System.Windows.Forms.TabPage m_tpRights;
        private System.Windows.Forms.Panel m_pnlUser;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnApp;
        private System.Windows.Forms.TextBox txtRoleName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtRemark;
        private System.Windows.Forms.Button m_btnAddRole;
        private System.Windows.Forms.ListView m_lvUser;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_btnRefreshByObject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_btnNewByObject;
        private System.Windows.Forms.ToolStripButton m_btnDeleteByObject;
        private System.Windows.Forms.ToolStripButton m_btnCancelByObject;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_btnCancelByDetail;
        private System.Windows.Forms.ListView m_RightObjectListView;
        private System.Windows.Forms.CheckedListBox m_RightDetailListView;
    }
}
