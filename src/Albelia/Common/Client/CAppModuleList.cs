/*
 * Holds CAppModule items in a list, adding nothing to the base list.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
    public class CAppModuleList : CBaseListEx<CAppModule>
    {
        #region Construction Method
        public CAppModuleList() : base() { }
        #endregion
    }
}
