using System;
using System.Drawing;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using Albelia.Common;
namespace TalbeRex
{
	partial class frmBrandSelect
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

		private System.Windows.Forms.CheckedListBox m_BrandListView;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		
		private void InitializeComponent()
		{
			this.m_BrandListView = new System.Windows.Forms.CheckedListBox();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_BrandListView
			// 
			this.m_BrandListView.FormattingEnabled = true;
			this.m_BrandListView.Location = new System.Drawing.Point(2, 2);
			this.m_BrandListView.Name = "m_BrandListView";
			this.m_BrandListView.Size = new System.Drawing.Size(263, 324);
			this.m_BrandListView.TabIndex = 4;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.Location = new System.Drawing.Point(190, 332);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 7;
			this.m_btnCancel.Text = "取消";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.Location = new System.Drawing.Point(109, 332);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(75, 23);
			this.m_btnOk.TabIndex = 6;
			this.m_btnOk.Text = "选入";
			this.m_btnOk.UseVisualStyleBackColor = true;
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// frmBrandSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(267, 359);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_BrandListView);
			this.Name = "frmBrandSelect";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmBrandSelect";
			this.ResumeLayout(false);
		}
	}
}
