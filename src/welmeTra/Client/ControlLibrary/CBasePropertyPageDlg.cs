/*
 * Base dialog for property pages. A fill panel holds a vertical tab strip, 42 pixels wide and
 * docked left with its tabs on the left edge. It also holds a main work-area panel that starts at
 * x = 38 and is anchored on all four sides, so it grows with the dialog. Derived dialogs reach
 * both through the protected PropertyTab and m_MainWorkArea fields.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;


namespace welmeTra.Client.ControlLibrary
{
	public class CBasePropertyPageDlg : TalbeRex.CBaseDialog
	{

		#region Fields
		private System.Windows.Forms.Panel CBaseDialog_Fill_Panel;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		protected System.Windows.Forms.Panel m_MainWorkArea;
		protected Infragistics.Win.UltraWinTabControl.UltraTabStripControl PropertyTab;
		#endregion
		#region Construct
		public CBasePropertyPageDlg(): base()
		{
			InitializeComponent();
		}
		#endregion
		#region Events

		private void ultraTabbedMdiManager1_InitializeTab(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs e)
		{
		}
		#endregion
		#region Base Method
		/// <summary>
		/// Disposes the designer container only when called from Dispose() and only if the
		/// container exists, then lets the base dialog release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance Appearance18 = new Infragistics.Win.Appearance();
			this.CBaseDialog_Fill_Panel = new System.Windows.Forms.Panel();
			this.m_MainWorkArea = new System.Windows.Forms.Panel();
			this.PropertyTab = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.CBaseDialog_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PropertyTab)).BeginInit();
			this.PropertyTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// CBaseDialog_Fill_Panel
			// 
			this.CBaseDialog_Fill_Panel.Controls.Add(this.m_MainWorkArea);
			this.CBaseDialog_Fill_Panel.Controls.Add(this.PropertyTab);
			this.CBaseDialog_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.CBaseDialog_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CBaseDialog_Fill_Panel.Location = new System.Drawing.Point(0, 0);
			this.CBaseDialog_Fill_Panel.Name = "CBaseDialog_Fill_Panel";
			this.CBaseDialog_Fill_Panel.Size = new System.Drawing.Size(640, 469);
			this.CBaseDialog_Fill_Panel.TabIndex = 0;
			// 
			// m_MainWorkArea
			// 
			this.m_MainWorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_MainWorkArea.BackColor = System.Drawing.Color.WhiteSmoke;
			this.m_MainWorkArea.Location = new System.Drawing.Point(38, 0);
			this.m_MainWorkArea.Name = "m_MainWorkArea";
			this.m_MainWorkArea.Size = new System.Drawing.Size(602, 469);
			this.m_MainWorkArea.TabIndex = 3;
			// 
			// PropertyTab
			// 
			Appearance18.BackColor = System.Drawing.Color.WhiteSmoke;
			Appearance18.BackColor2 = System.Drawing.Color.White;
			Appearance18.BorderColor = System.Drawing.Color.White;
			this.PropertyTab.Appearance = Appearance18;
			this.PropertyTab.Controls.Add(this.ultraTabSharedControlsPage1);
			this.PropertyTab.Dock = System.Windows.Forms.DockStyle.Left;
			this.PropertyTab.Location = new System.Drawing.Point(0, 0);
			this.PropertyTab.Name = "PropertyTab";
			this.PropertyTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.PropertyTab.Size = new System.Drawing.Size(42, 469);
			this.PropertyTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Office2000;
			this.PropertyTab.TabIndex = 2;
			this.PropertyTab.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.LeftTop;
			this.PropertyTab.TextOrientation = Infragistics.Win.UltraWinTabs.TextOrientation.VerticalLeftFacingRight;
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(20, 1);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(19, 465);
			// 
			// CBasePropertyPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(640, 469);
			this.Controls.Add(this.CBaseDialog_Fill_Panel);
			this.Name = "CBasePropertyPage";
			this.Text = "frmOrganManager";
			this.CBaseDialog_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PropertyTab)).EndInit();
			this.PropertyTab.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
