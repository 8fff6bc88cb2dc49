/*
 * Base form for views: instead of showing the form, ShowView moves its m_WorkArea panel into a
 * host panel and fills it, and CloseView empties a host panel. Subclasses override UpdateView to
 * refresh their content.
 */
using System.ComponentModel;
using System.Windows.Forms;
using quaveTia.Common;
using System.Drawing;
using quaveTia.Client.Common;

namespace TalbeRex
{
    public class CBaseView : CBaseForm
    {
        protected System.Windows.Forms.Panel m_WorkArea;

        private System.ComponentModel.IContainer components;

        public CBaseView()
        {
            InitializeComponent();
        }

        public virtual void UpdateView()
        {
        }

        public virtual void ShowView(Panel APanel)
        {
            // Setting Parent takes the panel out of this form's Controls and into APanel.
            m_WorkArea.Parent = APanel;

            m_WorkArea.Dock = DockStyle.Fill;
        }

        public void CloseView(Panel APanel)
        {
            if (APanel.Controls.Count > 0)
            {
                // Goes from the last index down so the remaining indexes stay valid: with 3
                // controls it removes index 2, then 1, then 0.
                for (int i = APanel.Controls.Count; i > 0; i--)
                {
                    APanel.Controls.RemoveAt(i - 1);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(292, 266);
            this.m_WorkArea.TabIndex = 0;
            // 
            // CBaseView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.m_WorkArea);
            this.Name = "CBaseView";
            this.Text = "CBaseView";
            this.ResumeLayout(false);

        }

    }
}
