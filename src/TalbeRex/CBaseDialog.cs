/*
 * Base dialog that gives derived forms one shared CHelperContainer per instance through the
 * protected HelperContainer property.
 */
using System.Windows.Forms;
using quaveTia.Common;

namespace TalbeRex
{
    public partial class CBaseDialog : CBaseForm
    {
        protected CHelperContainer HelperContainer
        {
            get
            {
                return this.m_HelperContainer;
            }
        }

        private CHelperContainer m_HelperContainer = new CHelperContainer();

        public CBaseDialog()
        {
            InitializeComponent();
        }
    }
}
