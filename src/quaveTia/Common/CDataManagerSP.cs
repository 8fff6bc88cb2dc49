/*
 * Exposes the base database manager as a data-query and general service, forwarding
 * IService.Nothing to the base.
 */
using quaveTia.Common.Interfaces;

namespace quaveTia.Common
{
    public class CDataManagerSP : CBaseDBManager, IDataQueryService, IService
    {
        public CDataManagerSP() : base()
        {

        }

        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
