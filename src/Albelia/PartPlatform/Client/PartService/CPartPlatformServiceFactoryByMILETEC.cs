/*
 * Style service factory for non-client applications; it resolves each service through
 * GetServiceObject and keeps it for later calls.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    public  class CPartPlatformServiceFactoryByMILETEC
        : CPartPlatformServiceFactory
    {
        /// <summary>
        /// The base constructor takes no arguments, so the inherited role, brand and data service
        /// fields are set here directly.
        /// </summary>
        public CPartPlatformServiceFactoryByMILETEC(ISysConfigRole ASysConfigRole,
            string ABrandID,
            IDataAccess ADataSvc)
        {
            m_SysConfigRole = ASysConfigRole;
            m_BrandID = ABrandID;
            m_DataSvc = ADataSvc;
        }

        /// <summary>
        /// Cache for the factory style query service, kept beside the two inherited caches.
        /// </summary>
        protected IStyleDefineQueryService m_FactStyleDefineQueryService = null;

        // The factory's own tools find its style services beside them: the factory styles it
        // edits, the standard styles and the factory style query.
        public override IStyleDefineService FindStyleDefineService()
        {
            // A null lookup result is not kept, so the next call tries again; a found object that
            // doesn't implement the cast target throws InvalidCastException.
            if (m_StyleDefineService == null)
                m_StyleDefineService = (IStyleDefineService)GetServiceObject(typeof(IFactoryStyleService));
            return m_StyleDefineService;
        }

        public override IStyleDefineQueryService FindStyleDefineQueryService()
        {
            if (m_StyleDefineQueryService == null)
                m_StyleDefineQueryService = (IStyleDefineQueryService)GetServiceObject(typeof(ILoaclStandedStyleQueryService));
            return m_StyleDefineQueryService;
        }

        public override IStyleDefineQueryService FindFactoryStyleQueryService()
        {
            if (m_FactStyleDefineQueryService == null)
                m_FactStyleDefineQueryService = (IStyleDefineQueryService)GetServiceObject(typeof(ILoaclFactoryStyleQueryService));
            return m_FactStyleDefineQueryService;
        }
    }
}
