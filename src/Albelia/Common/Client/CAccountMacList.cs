using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;
using Albelia.Common.Interfaces;
using System.Windows.Forms;

namespace Albelia.Common.Client 
{
    #region CAccountMacList
    /// <summary>
    /// CAccountMacList
    /// </summary>
    public class CAccountMacList : CBaseListEx<CAccountMac>
	{
        /// <summary>
        /// default constructor
        /// </summary>
		public CAccountMacList()
		{
		}
    }
    #endregion CAccountMacList
}
