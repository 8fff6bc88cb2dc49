/*
 * Shows a fixed-border options window whose layout holds a single label.
 */
using System.Windows.Forms;
using Albelia.Common.Client.View;

namespace Albelia.Common.Client.View
{
    public partial class frmSystemOptional : Form
    {
        public frmSystemOptional()
        {
            InitializeComponent();
        }
    }
}
