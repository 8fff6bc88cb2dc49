/*
 * Base form whose content sits in one docked work-area panel, so a host can embed the view.
 * ShowView moves that panel into the host's panel, and CloseView empties the host panel again.
 */
using System.Windows.Forms;
using quaveTia.Common;

namespace quaveTia.Client
{
    public partial class CBaseView : TalbeRex.CBaseForm
    {
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 构造函数
        public CBaseView()
        {
            InitializeComponent();
        }
        #endregion

        #region 方法

        #region IView Members
        /// <summary>
        /// Empty virtual hook that subclasses override to refresh what the work area shows.
        /// </summary>
        public virtual void UpdateView()
        {
            
        }

        public virtual void ShowView(Panel APanel)
        {
            this.m_WorkArea.Parent = APanel;
            this.m_WorkArea.Dock = DockStyle.Fill;
        }

        public void CloseView(Panel APanel)
        {
            if (APanel.Controls.Count > 0)
            {
                // Runs from the last index down so each RemoveAt leaves the remaining indices
                // valid; it removes every child of the host panel, not only this view's work area.
                for (int i = APanel.Controls.Count; i > 0; i--)
                {
                    APanel.Controls.RemoveAt(i - 1);
                }
            }
        }
        #endregion 

        #endregion
    }
}
