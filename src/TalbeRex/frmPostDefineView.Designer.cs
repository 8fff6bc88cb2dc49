using System;
using System.Drawing;
using System.Windows.Forms;
using quaveTia.Common.Client;
using Albelia.Common;
using FlexCell;
namespace TalbeRex
{
	public partial class frmPostDefineView : CBaseView
	{
		private System.ComponentModel.IContainer components;
			
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private Grid m_dgvPostDefine;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton m_btnRefresh;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton m_btnNew;
		private System.Windows.Forms.ToolStripButton m_btnDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton m_btnCancel;
		private System.Windows.Forms.ToolStripButton m_btnSave;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPostDefineView));
			this.m_dgvPostDefine = new FlexCell.Grid();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.m_btnRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_btnNew = new System.Windows.Forms.ToolStripButton();
			this.m_btnDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_btnCancel = new System.Windows.Forms.ToolStripButton();
			this.m_btnSave = new System.Windows.Forms.ToolStripButton();
			this.m_WorkArea.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_WorkArea
			// 
  			this.m_WorkArea.Controls.Add(this.toolStrip1);
  			this.m_WorkArea.Controls.Add(this.m_dgvPostDefine);
  			this.m_WorkArea.Size = new System.Drawing.Size(558, 483);
			// 
			// m_dgvPostDefine
			// 
			this.m_dgvPostDefine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_dgvPostDefine.BorderStyle = FlexCell.BorderStyleEnum.Style3D;
			this.m_dgvPostDefine.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPostDefine.CheckedImage")));
			this.m_dgvPostDefine.DefaultFont = new System.Drawing.Font("宋体", 9F);
			this.m_dgvPostDefine.Font = new System.Drawing.Font("宋体", 9F);
			this.m_dgvPostDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_dgvPostDefine.Location = new System.Drawing.Point(3, 28);
			this.m_dgvPostDefine.Name = "m_dgvPostDefine";
			this.m_dgvPostDefine.Size = new System.Drawing.Size(552, 451);
			this.m_dgvPostDefine.TabIndex = 0;
			this.m_dgvPostDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPostDefine.UncheckedImage")));
			this.m_dgvPostDefine.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvPostDefine_CellChange);
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
  			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefresh,
            this.toolStripSeparator1,
            this.m_btnNew,
            this.m_btnDelete,
            this.toolStripSeparator2,
            this.m_btnCancel,
            this.m_btnSave});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(558, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// m_btnRefresh
			// 
			this.m_btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefresh.Image")));
			this.m_btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnRefresh.Name = "m_btnRefresh";
			this.m_btnRefresh.Size = new System.Drawing.Size(49, 22);
			this.m_btnRefresh.Text = "刷新";
			this.m_btnRefresh.Click += new System.EventHandler(this.m_btnRefresh_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// m_btnNew
			// 
			this.m_btnNew.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNew.Image")));
			this.m_btnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnNew.Name = "m_btnNew";
			this.m_btnNew.Size = new System.Drawing.Size(49, 22);
			this.m_btnNew.Text = "新增";
			this.m_btnNew.Click += new System.EventHandler(this.m_btnNew_Click);
			// 
			// m_btnDelete
			// 
			this.m_btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDelete.Image")));
			this.m_btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Size = new System.Drawing.Size(49, 22);
			this.m_btnDelete.Text = "删除";
			this.m_btnDelete.Click += new System.EventHandler(this.m_btnDelete_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
			this.m_btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(49, 22);
			this.m_btnCancel.Text = "取消";
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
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
			// frmPostDefineView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(558, 483);
			this.Name = "frmPostDefineView";
			this.Text = "frmPostDefineView";
			this.m_WorkArea.ResumeLayout(false);
			this.m_WorkArea.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
