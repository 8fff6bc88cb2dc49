/*
 * Typed CBaseListEx of CAppModule items with no members beyond its constructor.
 */
using quaveTia.Common;
using Albelia.Common;


namespace TalbeRex
{
    public class CAppModuleList : CBaseListEx<CAppModule>
    {
        #region construction
        public CAppModuleList()
        {
        }
        #endregion

    }
}
