/*
 * Typed list of CMaterials entries exposed as IMaterialsList; its indexer returns null for any
 * index below zero or at or past Count instead of throwing.
 */
using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Common;

namespace Albelia.BizPlatform.Client
{
    public class CMaterialsList : CBaseListEx<CMaterials>, IMaterialsList
    {
        public IMaterials this[int AIndex]
        {
            get
            {
                if (AIndex >= 0 && AIndex < Count)
                {
                    return base[AIndex];
                }

                return null;
            }
        }
        public CMaterialsList()
        {
        }
    }
}
