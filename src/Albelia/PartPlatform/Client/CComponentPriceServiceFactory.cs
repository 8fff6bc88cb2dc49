/*
 * Abstract price service factory. It declares a finder for each component-price, sizing, brand,
 * color, calculation, sort, keyword, raw-material and statistics service, plus protected fields
 * that subclasses use to cache what they find. The static GetServiceFactory picks the concrete
 * subclass from the local user's kind, the application type and whether the brand manager reports
 * an owner brand, and returns a new instance for the given role. Callers such as
 * CBasePriceManager.GetServiceFactory then request services through the finders.
 */
namespace Albelia.PartPlatform.Client
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using Albelia.BizPlatform.Common;
    using Albelia.PartPlatform.Common;
    using Albelia.BizPlatform.Common.Interfaces;
    using Albelia.PartPlatform.Common.Interfaces;

    /// <summary>
    /// Derives from CBasePriceManager, so each factory is also a price manager with its own role
    /// and cached state.
    /// </summary>
    public abstract class CComponentPriceServiceFactory : CBasePriceManager
    {
        /// <summary>
        /// Cache fields for the finders; each stays null until a subclass finder fills it.
        /// </summary>
        protected IComponentPriceService m_ComponentPriceService;
        protected IComponentPriceQueryService m_ComponentPriceQueryService;
        protected IAdjustSizeModeService m_AdjustSizeModeService;
        protected IAdjustSizeModeQueryService m_AdjustSizeModeQueryService;
        protected IAdjustSizeDetailQueryService m_AdjustSizeDetailQueryService;
        protected IAdjustSizeDetailService m_AdjustSizeDetailService;
        protected IBrandInfoService m_BrandInfoService;
        protected IBrandInfoQueryService m_BrandInfoQueryService;
        protected IColorSortQueryService m_ColorSortQueryService;
        protected IColorPriceService m_ColorPriceService;
        protected IColorPriceQueryService m_ColorPriceQueryService;
        protected ICalculateModeService m_CalculateModeService;
        protected ICalculateModeQueryService m_CalculateModeQueryService;
        protected IComponentSortManagerService m_ComponentSortManagerService;
        protected IComponentSortQueryService m_ComponentSortQueryService;
        protected IPropertyKeyWordService m_PropertyKeyWordService;
        protected IPropertyKeyWordQueryService m_PropertyKeyWordQueryService;
        protected IRawMaterialService m_RawMaterialService;
        protected IRawMaterialQueryServer m_RawMaterialQueryServer;
        protected IStatSortService m_StatSortService;
        protected IStatSortQueryService m_StatSortQueryService;
        protected IStatItemService m_StatItemService;
        protected IStatItemQueryService m_StatItemQueryService;
        protected IWorkingSortService m_WorkingSortService;
        protected IWorkingSortQueryService m_WorkingSortQueryService;

        /// <summary>
        /// Each finder returns one service; the public-brand subclass resolves it on the first call
        /// and returns the cached object after that.
        /// </summary>
        public abstract IComponentPriceService FindComponentPriceService();
        public abstract IComponentPriceQueryService FindComponentPriceQueryService();
        public abstract IAdjustSizeModeQueryService FindAdjustSizeQueryService();
        public abstract IAdjustSizeModeService FindAdjustSizeModeService();
        public abstract IAdjustSizeDetailService FindAdjustSizeDetailService();
        public abstract IAdjustSizeDetailQueryService FindAdjustSizeDetailQueryService();
        public abstract IBrandInfoService FindBrandInfoService();
        public abstract IBrandInfoQueryService FindBrandInfoQueryService();
        public abstract ICalculateModeService FindCalculateModeService();
        public abstract ICalculateModeQueryService FindCalculateModeQueryService();
        public abstract IColorSortQueryService FindColorSortQueryService();
        public abstract IColorPriceService FindColorPriceService();
        public abstract IColorPriceQueryService FindColorPriceQueryService();
        public abstract IComponentSortManagerService FindComponentSortManagerService();
        public abstract IComponentSortQueryService FindComponentSortQueryService();
        public abstract IPropertyKeyWordService FindPropertyKeyWordService();
        public abstract IPropertyKeyWordQueryService FindPropertyKeyWordQueryService();
        public abstract IRawMaterialService FindRawMaterialService();
        public abstract IRawMaterialQueryServer FindRawMaterialQueryServer();
        public abstract IWorkingSortService FindWorkingSortService();
        public abstract IWorkingSortQueryService FindWorkingSortQueryService();
        public abstract IStatSortService FindStatSortService();
        public abstract IStatSortQueryService FindStatSortQueryService();
        public abstract IStatItemService FindStatItemService();
        public abstract IStatItemQueryService FindStatItemQueryService();

        public static CComponentPriceServiceFactory GetServiceFactory(ISysConfigRole ASysConfigRole)
        {
            CComponentPriceServiceFactory factory = null;
            // The local user for the role's application decides the personal branch below; it is
            // read before the brand service is checked.
            IUserInfo aUserInfo = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
            CBrandInfoManager brandInfoSvc = (CBrandInfoManager)CBrandInfoFactory.GetBrandInfoSvc(ASysConfigRole);
            // With no brand info service, no factory is built and null is returned.
            if (brandInfoSvc != null)
            {
                // Personal users get the public-brand factory only in AppC applications and the
                // local one otherwise; for other users an owner brand selects the public factory.
                // For example, a non-personal user whose brand manager has an owner brand gets
                // CPublicBrandPriceService.
                if (aUserInfo.LocalUserKind == ELocalUserKind.PERSONAL)
                {
                    if (ASysConfigRole.AppRole.AppType == EAppType.AppC)
                    {
                        factory = new CPublicBrandPriceService(ASysConfigRole);
                    }
                    else
                    {
                        factory = new CLocalBrandPriceService(ASysConfigRole);
                    }
                }
                else if (brandInfoSvc.IsHasOwnerBrand())
                {
                    factory = new CPublicBrandPriceService(ASysConfigRole);
                }
                else
                {
                    factory = new CLocalBrandPriceService(ASysConfigRole);
                }
            }
            // A new instance is created on every call; caching is left to the caller.
            return factory;
        }
    }
}
