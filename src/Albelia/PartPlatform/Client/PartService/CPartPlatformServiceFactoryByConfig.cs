/*
 * Supplies style-definition services to client applications, since GetServiceFactory picks this
 * subclass when the app type is Client. The edit and query services are resolved through their
 * remote config interfaces on first request and then cached in the inherited fields. The factory
 * style query service is looked up again on every call.
 */
using quaveTia.Common;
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

        // A client finds the style services its config names at the server.
        public override IStyleDefineService FindStyleDefineService()
        {
            // A null lookup result leaves the field null, so the next call tries the lookup again.
            if (m_StyleDefineService == null)
                m_StyleDefineService = (IStyleDefineService)GetServiceObject(typeof(IRemoteStyleDefineServiceByConfig));
            return m_StyleDefineService;
        }

        public override IStyleDefineQueryService FindStyleDefineQueryService()
        {
            if (m_StyleDefineQueryService == null)
                m_StyleDefineQueryService = (IStyleDefineQueryService)GetServiceObject(typeof(IRemoteStyleDefineQueryServiceByConfig));
            return m_StyleDefineQueryService;
        }

        public override IStyleDefineQueryService FindFactoryStyleQueryService()
        {
            // Nothing is cached here, so each call repeats the lookup.
            return (IStyleDefineQueryService)GetServiceObject(typeof(IRemoteFactoryStyleQueryService));
        }
    }
}
