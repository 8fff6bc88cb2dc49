namespace TalbeRex
{
    partial class frmOrganManager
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
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab(true);
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ((System.ComponentModel.ISupportInitialize)(this.PropertyTab)).BeginInit();
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // PropertyTab
            // 
            this.PropertyTab.Size = new System.Drawing.Size(640, 547);
            this.PropertyTab.Style = (Infragistics.Win.UltraWinTabControl.UltraTabControlStyle)2;
            this.PropertyTab.TabPageMargins.ForceSerialization = true;
            ultraTab1.Key = "tpRoleDefine";
            ultraTab1.Text = "角色定义";
            ultraTab2.Key = "tpOrganKind";
            ultraTab2.Text = "机构性质定义";
            ultraTab3.Key = "tpOrganManager";
            ultraTab3.Text = "机构管理";
            ultraTab4.Key = "tpPermission";
            ultraTab4.Text = "权限管理";
            ultraTab5.Key = "tpBrandManager";
            ultraTab5.Text = "厂牌管理";
            this.PropertyTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
            this.PropertyTab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabStripControl1_SelectedTabChanged);
            // 
            // m_MainWorkArea
            // 
            this.m_MainWorkArea.Size = new System.Drawing.Size(549, 543);
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Size = new System.Drawing.Size(640, 547);
            // 
            // frmOrganManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 547);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "frmOrganManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.PropertyTab)).EndInit();
            this.m_WorkArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
