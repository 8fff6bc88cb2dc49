using quaveTia.Common;
using Albelia.PartPlatform.Client.ServiceImplement;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// Fills the inherited fields directly, because the base constructor takes no arguments.
    /// </summary>
    public class CPartPlatformServiceFactoryByConfig:CPartPlatformServiceFactory
    {
        public CPartPlatformServiceFactoryByConfig(ISysConfigRole ASysConfigRole,
            string ABrandID,
            IDataAccess ADataSvc)
        {
            this.m_SysConfigRole = ASysConfigRole;
            this.m_BrandID = ABrandID;
            this.m_DataSvc = ADataSvc;
        }
    }
}
