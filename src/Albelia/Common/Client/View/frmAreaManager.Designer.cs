namespace Albelia.Common.Client.View
{
    partial class frmAreaManager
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAreaManager));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbRefreshArea = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbAreaDelete = new System.Windows.Forms.ToolStripButton();
            this.m_tbAreaCancel = new System.Windows.Forms.ToolStripButton();
            this.m_tbSave = new System.Windows.Forms.ToolStripButton();
            this.m_dgvArea = new FlexCell.Grid();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.m_tbRefreshCity = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbDeleteCity = new System.Windows.Forms.ToolStripButton();
            this.m_tbCancelCityEdit = new System.Windows.Forms.ToolStripButton();
            this.m_dgvCity = new FlexCell.Grid();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_WorkArea.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer1);
            this.m_WorkArea.Size = new System.Drawing.Size(668, 415);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1.Controls.Add(this.m_dgvArea);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Panel2.Controls.Add(this.m_dgvCity);
            this.splitContainer1.Size = new System.Drawing.Size(668, 415);
            this.splitContainer1.SplitterDistance = 353;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator3,
            this.m_tbRefreshArea,
            this.toolStripSeparator1,
            this.m_tbAreaDelete,
            this.m_tbAreaCancel,
            this.m_tbSave});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(351, 25);
            this.toolStrip1.TabIndex = 58;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tbRefreshArea
            // 
            this.m_tbRefreshArea.Image = ((System.Drawing.Image)(resources.GetObject("m_tbRefreshArea.Image")));
            this.m_tbRefreshArea.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbRefreshArea.Name = "m_tbRefreshArea";
            this.m_tbRefreshArea.Size = new System.Drawing.Size(49, 22);
            this.m_tbRefreshArea.Text = "刷新";
            this.m_tbRefreshArea.Click += new System.EventHandler(this.m_tbRefreshArea_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbAreaDelete
            // 
            this.m_tbAreaDelete.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAreaDelete.Image")));
            this.m_tbAreaDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAreaDelete.Name = "m_tbAreaDelete";
            this.m_tbAreaDelete.Size = new System.Drawing.Size(49, 22);
            this.m_tbAreaDelete.Text = "删除";
            this.m_tbAreaDelete.Click += new System.EventHandler(this.m_tbAreaDelete_Click);
            // 
            // m_tbAreaCancel
            // 
            this.m_tbAreaCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAreaCancel.Image")));
            this.m_tbAreaCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAreaCancel.Name = "m_tbAreaCancel";
            this.m_tbAreaCancel.Size = new System.Drawing.Size(49, 22);
            this.m_tbAreaCancel.Text = "取消";
            this.m_tbAreaCancel.Click += new System.EventHandler(this.m_tbAreaCancel_Click);
            // 
            // m_tbSave
            // 
            this.m_tbSave.Image = ((System.Drawing.Image)(resources.GetObject("m_tbSave.Image")));
            this.m_tbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbSave.Name = "m_tbSave";
            this.m_tbSave.Size = new System.Drawing.Size(49, 22);
            this.m_tbSave.Text = "保存";
            this.m_tbSave.Click += new System.EventHandler(this.m_tbSave_Click);
            // 
            // m_dgvArea
            // 
            this.m_dgvArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvArea.BorderStyle = FlexCell.BorderStyleEnum.Light3D;
            this.m_dgvArea.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvArea.CheckedImage")));
            this.m_dgvArea.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvArea.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvArea.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvArea.Location = new System.Drawing.Point(3, 28);
            this.m_dgvArea.Name = "m_dgvArea";
            this.m_dgvArea.Size = new System.Drawing.Size(345, 385);
            this.m_dgvArea.TabIndex = 0;
            this.m_dgvArea.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvArea.UncheckedImage")));
            this.m_dgvArea.EditRow += new FlexCell.Grid.EditRowEventHandler(this.m_dgvArea_EditRow);
            this.m_dgvArea.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.m_dgvArea_EnterRow);
            this.m_dgvArea.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvArea_CellChange);
            this.m_dgvArea.LeaveRow += new FlexCell.Grid.LeaveRowEventHandler(this.m_dgvArea_LeaveRow);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.toolStripSeparator4,
            this.m_tbRefreshCity,
            this.toolStripSeparator2,
            this.m_tbDeleteCity,
            this.m_tbCancelCityEdit});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(309, 25);
            this.toolStrip2.TabIndex = 58;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // m_tbRefreshCity
            // 
            this.m_tbRefreshCity.Image = ((System.Drawing.Image)(resources.GetObject("m_tbRefreshCity.Image")));
            this.m_tbRefreshCity.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbRefreshCity.Name = "m_tbRefreshCity";
            this.m_tbRefreshCity.Size = new System.Drawing.Size(49, 22);
            this.m_tbRefreshCity.Text = "刷新";
            this.m_tbRefreshCity.Click += new System.EventHandler(this.m_tbRefreshCity_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbDeleteCity
            // 
            this.m_tbDeleteCity.Image = ((System.Drawing.Image)(resources.GetObject("m_tbDeleteCity.Image")));
            this.m_tbDeleteCity.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbDeleteCity.Name = "m_tbDeleteCity";
            this.m_tbDeleteCity.Size = new System.Drawing.Size(49, 22);
            this.m_tbDeleteCity.Text = "删除";
            this.m_tbDeleteCity.Click += new System.EventHandler(this.m_tbDeleteCity_Click);
            // 
            // m_tbCancelCityEdit
            // 
            this.m_tbCancelCityEdit.Image = ((System.Drawing.Image)(resources.GetObject("m_tbCancelCityEdit.Image")));
            this.m_tbCancelCityEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbCancelCityEdit.Name = "m_tbCancelCityEdit";
            this.m_tbCancelCityEdit.Size = new System.Drawing.Size(49, 22);
            this.m_tbCancelCityEdit.Text = "取消";
            this.m_tbCancelCityEdit.Click += new System.EventHandler(this.m_tbCancelCityEdit_Click);
            // 
            // m_dgvCity
            // 
            this.m_dgvCity.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvCity.BorderStyle = FlexCell.BorderStyleEnum.Light3D;
            this.m_dgvCity.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvCity.CheckedImage")));
            this.m_dgvCity.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvCity.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvCity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvCity.Location = new System.Drawing.Point(0, 28);
            this.m_dgvCity.Name = "m_dgvCity";
            this.m_dgvCity.Size = new System.Drawing.Size(306, 385);
            this.m_dgvCity.TabIndex = 1;
            this.m_dgvCity.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvCity.UncheckedImage")));
            this.m_dgvCity.EditRow += new FlexCell.Grid.EditRowEventHandler(this.m_dgvCity_EditRow);
            this.m_dgvCity.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.m_dgvCity_LeaveCell);
            this.m_dgvCity.LeaveRow += new FlexCell.Grid.LeaveRowEventHandler(this.m_dgvCity_LeaveRow);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(29, 22);
            this.toolStripLabel1.Text = "区域";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(29, 22);
            this.toolStripLabel2.Text = "城市";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // frmAreaManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 415);
            this.Name = "frmAreaManager";
            this.Text = "frmAreaManager";
            this.m_WorkArea.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private FlexCell.Grid m_dgvArea;
        private FlexCell.Grid m_dgvCity;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton m_tbRefreshArea;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton m_tbAreaDelete;
        internal System.Windows.Forms.ToolStripButton m_tbAreaCancel;
        internal System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton m_tbRefreshCity;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        internal System.Windows.Forms.ToolStripButton m_tbDeleteCity;
        internal System.Windows.Forms.ToolStripButton m_tbCancelCityEdit;
        private System.Windows.Forms.ToolStripButton m_tbSave;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    }
}
