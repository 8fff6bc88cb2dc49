using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    public  class CPartPlatformServiceFactoryByMILETEC
        : CPartPlatformServiceFactory
    {
        /// <summary>
        /// Fills the inherited fields directly, because the base constructor takes no arguments.
        /// </summary>
        public CPartPlatformServiceFactoryByMILETEC(ISysConfigRole ASysConfigRole,
            string ABrandID,
            IDataAccess ADataSvc)
        {
            m_SysConfigRole = ASysConfigRole;
            m_BrandID = ABrandID;
            m_DataSvc = ADataSvc;
        }

        protected IStyleDefineQueryService m_FactStyleDefineQueryService = null;
    }
}
