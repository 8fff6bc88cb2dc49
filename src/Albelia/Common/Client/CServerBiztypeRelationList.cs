/*
 * Declares a typed list of CServerBiztypeRelationDefine items that adds nothing to its base.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
    public class CServerBiztypeRelationList : CBaseListEx<CServerBiztypeRelationDefine>
    {
        public CServerBiztypeRelationList()
        {   
        }
    }
}
