namespace Albelia.Common.Client.View
{
    partial class frmAssociatorGrade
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAssociatorGrade));
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbAppDelete = new System.Windows.Forms.ToolStripButton();
            this.m_tbAppCancel = new System.Windows.Forms.ToolStripButton();
            this.m_tbAppSave = new System.Windows.Forms.ToolStripButton();
            this.m_dgvAssGrade = new FlexCell.Grid();
            this.label8 = new System.Windows.Forms.Label();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.m_dgvGradeModule = new FlexCell.Grid();
            this.label7 = new System.Windows.Forms.Label();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_WorkArea.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer4);
            this.m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(1041, 698);
            this.m_WorkArea.TabIndex = 0;
            // 
            // splitContainer4
            // 
            this.splitContainer4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer4.Panel1.Controls.Add(this.m_dgvAssGrade);
            this.splitContainer4.Panel1.Controls.Add(this.label8);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer4.Panel2.Controls.Add(this.m_dgvGradeModule);
            this.splitContainer4.Panel2.Controls.Add(this.label7);
            this.splitContainer4.Size = new System.Drawing.Size(1041, 698);
            this.splitContainer4.SplitterDistance = 330;
            this.splitContainer4.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton3,
            this.toolStripSeparator1,
            this.m_tbAppDelete,
            this.m_tbAppCancel,
            this.m_tbAppSave});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(328, 25);
            this.toolStrip1.TabIndex = 57;
            this.toolStrip1.Text = "toolStrip1";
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
            // m_tbAppSave
            // 
            this.m_tbAppSave.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAppSave.Image")));
            this.m_tbAppSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAppSave.Name = "m_tbAppSave";
            this.m_tbAppSave.Size = new System.Drawing.Size(49, 22);
            this.m_tbAppSave.Text = "保存";
            this.m_tbAppSave.Click += new System.EventHandler(this.m_tbAppSave_Click);
            // 
            // m_dgvAssGrade
            // 
            this.m_dgvAssGrade.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvAssGrade.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAssGrade.CheckedImage")));
            this.m_dgvAssGrade.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAssGrade.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAssGrade.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvAssGrade.Location = new System.Drawing.Point(3, 45);
            this.m_dgvAssGrade.Name = "m_dgvAssGrade";
            this.m_dgvAssGrade.Size = new System.Drawing.Size(322, 649);
            this.m_dgvAssGrade.TabIndex = 51;
            this.m_dgvAssGrade.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAssGrade.UncheckedImage")));
            this.m_dgvAssGrade.EditRow += new FlexCell.Grid.EditRowEventHandler(this.m_dgvAssGrade_EditRow);
            this.m_dgvAssGrade.MaskError += new FlexCell.Grid.MaskErrorEventHandler(this.m_dgvAssGrade_MaskError);
            this.m_dgvAssGrade.KeyDown += new FlexCell.Grid.KeyDownEventHandler(this.m_dgvAssGrade_KeyDown);
            this.m_dgvAssGrade.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvAssGrade_EnterRow);
            this.m_dgvAssGrade.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.m_dgvAssGrade_LeaveCell);
            this.m_dgvAssGrade.LeaveRow += new FlexCell.Grid.LeaveRowEventHandler(this.m_dgvAssGrade_LeaveRow);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 30);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 12);
            this.label8.TabIndex = 5;
            this.label8.Text = "会员等级";
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(705, 25);
            this.toolStrip2.TabIndex = 57;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton1.Text = "删除";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton2.Text = "取消";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // m_dgvGradeModule
            // 
            this.m_dgvGradeModule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvGradeModule.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvGradeModule.CheckedImage")));
            this.m_dgvGradeModule.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvGradeModule.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvGradeModule.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvGradeModule.Location = new System.Drawing.Point(5, 45);
            this.m_dgvGradeModule.Name = "m_dgvGradeModule";
            this.m_dgvGradeModule.Size = new System.Drawing.Size(693, 648);
            this.m_dgvGradeModule.TabIndex = 51;
            this.m_dgvGradeModule.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvGradeModule.UncheckedImage")));
            this.m_dgvGradeModule.EditRow += new FlexCell.Grid.EditRowEventHandler(this.m_dgvGradeModule_EditRow);
            this.m_dgvGradeModule.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvGradeModule_ComboClick);
            this.m_dgvGradeModule.KeyDown += new FlexCell.Grid.KeyDownEventHandler(this.m_dgvGradeModule_KeyDown);
            this.m_dgvGradeModule.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.m_dgvGradeModule_LeaveCell);
            this.m_dgvGradeModule.ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(this.m_dgvGradeModule_ComboDropDown);
            this.m_dgvGradeModule.LeaveRow += new FlexCell.Grid.LeaveRowEventHandler(this.m_dgvGradeModule_LeaveRow);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 30);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "模块列表";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton3.Text = "刷新";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // frmAssociatorGrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1041, 698);
            this.Controls.Add(this.m_WorkArea);
            this.Name = "frmAssociatorGrade";
            this.Text = "frmAssociatorGrade";
            this.m_WorkArea.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel1.PerformLayout();
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.Panel2.PerformLayout();
            this.splitContainer4.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_WorkArea;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private FlexCell.Grid m_dgvAssGrade;
        private FlexCell.Grid m_dgvGradeModule;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.ToolStripButton m_tbAppDelete;
        internal System.Windows.Forms.ToolStripButton m_tbAppCancel;
        internal System.Windows.Forms.ToolStripButton m_tbAppSave;
        internal System.Windows.Forms.ToolStrip toolStrip2;
        internal System.Windows.Forms.ToolStripButton toolStripButton1;
        internal System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
