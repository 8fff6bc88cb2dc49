/*
 * Online data publishing form whose constructor only builds the designer-laid server fields,
 * toolbar buttons and grid.
 */
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Data.SqlClient;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform;

namespace TalbeRex.View
{
    public partial class frmOnLinePublishData : Form
    {
        public frmOnLinePublishData()
        {
            InitializeComponent();
        }
    }
}
