/*
 * Base view for property pages. It places a tab strip, docked fill, inside the inherited
 * m_WorkArea. m_MainWorkArea sits on the strip's shared controls page, so the same panel shows
 * under every tab.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;

namespace welmeTra.Client.ControlLibrary
{
	public class CBasePropertyPageView : TalbeRex.CBaseView
	{
		#region Field
		private System.ComponentModel.IContainer components;
		protected Infragistics.Win.UltraWinTabControl.UltraTabStripControl PropertyTab;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		protected System.Windows.Forms.Panel m_MainWorkArea;
		#endregion
		#region Base Method
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.PropertyTab = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.m_MainWorkArea = new System.Windows.Forms.Panel();
            this.m_WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PropertyTab)).BeginInit();
            this.PropertyTab.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.PropertyTab);
            this.m_WorkArea.Size = new System.Drawing.Size(640, 469);
            // 
            // PropertyTab
            // 
            appearance1.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance1.BackColor2 = System.Drawing.Color.White;
            appearance1.BorderColor = System.Drawing.Color.White;
            this.PropertyTab.Appearance = appearance1;
            this.PropertyTab.Controls.Add(this.ultraTabSharedControlsPage1);
            this.PropertyTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PropertyTab.Location = new System.Drawing.Point(0, 0);
            this.PropertyTab.Name = "PropertyTab";
            this.PropertyTab.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.m_MainWorkArea});
            this.PropertyTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.PropertyTab.Size = new System.Drawing.Size(640, 469);
            this.PropertyTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Office2000;
            this.PropertyTab.TabIndex = 6;
            this.PropertyTab.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.LeftTop;
            this.PropertyTab.TextOrientation = Infragistics.Win.UltraWinTabs.TextOrientation.VerticalLeftFacingRight;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.m_MainWorkArea);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(20, 1);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(617, 465);
            // 
            // m_MainWorkArea
            // 
            this.m_MainWorkArea.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_MainWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_MainWorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_MainWorkArea.Name = "m_MainWorkArea";
            this.m_MainWorkArea.Size = new System.Drawing.Size(617, 465);
            this.m_MainWorkArea.TabIndex = 8;
            // 
            // CBasePropertyPageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 469);
            this.Name = "CBasePropertyPageView";
            this.Text = "frmOrganManager";
            this.m_WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PropertyTab)).EndInit();
            this.PropertyTab.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// base() runs first, and InitializeComponent then relies on the inherited m_WorkArea
		/// already being non-null when it adds the tab strip.
		/// </summary>
		public CBasePropertyPageView():base()
		{
			InitializeComponent();
		}

		private void ultraTabbedMdiManager1_InitializeTab(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs e)
		{
		}
	}
}
