/*
 * Price service factory used for owner brands and for personal users in AppC applications. Each
 * finder follows one pattern: if its cache field, declared in CComponentPriceServiceFactory, is
 * null, it asks the inherited GetServiceObject for the service by interface type, casts with as,
 * stores the result and returns it. A result that does not implement the interface becomes null,
 * is not kept, and is requested again on the next call. Caches live per instance, so each factory
 * made by GetServiceFactory resolves its services afresh.
 */
namespace Albelia.PartPlatform.Client
{
    using quaveTia.Common;
    using Albelia.BizPlatform.Common.Interfaces;
    using Albelia.PartPlatform.Common.Interfaces;

    public class CPublicBrandPriceService : CComponentPriceServiceFactory
    {
        /// <summary>
        /// Chains to the parameterless base constructor; the configuration role is the only state
        /// set here.
        /// </summary>
        public CPublicBrandPriceService(ISysConfigRole ASysConfigRole)
        {
            this.m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// Component price maintenance service; fetched once, then returned from
        /// m_ComponentPriceService.
        /// </summary>
        public override IComponentPriceService FindComponentPriceService()
        {
            if (this.m_ComponentPriceService == null)
            {
                this.m_ComponentPriceService = base.GetServiceObject(typeof(IComponentPriceService)) as IComponentPriceService;
            }
            return this.m_ComponentPriceService;
        }

        /// <summary>
        /// Query counterpart of the component price service, cached separately in its own field.
        /// </summary>
        public override IComponentPriceQueryService FindComponentPriceQueryService()
        {
            if (this.m_ComponentPriceQueryService == null)
            {
                this.m_ComponentPriceQueryService = base.GetServiceObject(typeof(IComponentPriceQueryService)) as IComponentPriceQueryService;
            }
            return this.m_ComponentPriceQueryService;
        }

        /// <summary>
        /// The name drops the word Mode, but it fills and returns m_AdjustSizeModeQueryService.
        /// </summary>
        public override IAdjustSizeModeQueryService FindAdjustSizeQueryService()
        {
            if (this.m_AdjustSizeModeQueryService == null)
            {
                this.m_AdjustSizeModeQueryService = base.GetServiceObject(typeof(IAdjustSizeModeQueryService)) as IAdjustSizeModeQueryService;
            }
            return this.m_AdjustSizeModeQueryService;
        }

        /// <summary>
        /// Size adjustment mode service, cached in m_AdjustSizeModeService, apart from the query
        /// field above.
        /// </summary>
        public override IAdjustSizeModeService FindAdjustSizeModeService()
        {
            if (this.m_AdjustSizeModeService == null)
            {
                this.m_AdjustSizeModeService = base.GetServiceObject(typeof(IAdjustSizeModeService)) as IAdjustSizeModeService;
            }
            return this.m_AdjustSizeModeService;
        }

        /// <summary>
        /// Size adjustment detail service; a null lookup result leaves the field null for a retry.
        /// </summary>
        public override IAdjustSizeDetailService FindAdjustSizeDetailService()
        {
            if (this.m_AdjustSizeDetailService == null)
            {
                this.m_AdjustSizeDetailService = base.GetServiceObject(typeof(IAdjustSizeDetailService)) as IAdjustSizeDetailService;
            }
            return this.m_AdjustSizeDetailService;
        }

        /// <summary>
        /// Detail query service for size adjustment, cached in m_AdjustSizeDetailQueryService.
        /// </summary>
        public override IAdjustSizeDetailQueryService FindAdjustSizeDetailQueryService()
        {
            if (this.m_AdjustSizeDetailQueryService == null)
            {
                this.m_AdjustSizeDetailQueryService = base.GetServiceObject(typeof(IAdjustSizeDetailQueryService)) as IAdjustSizeDetailQueryService;
            }
            return this.m_AdjustSizeDetailQueryService;
        }

        /// <summary>
        /// Brand information service, looked up by the IBrandInfoService type and held for later
        /// calls.
        /// </summary>
        public override IBrandInfoService FindBrandInfoService()
        {
            if (this.m_BrandInfoService == null)
            {
                this.m_BrandInfoService = base.GetServiceObject(typeof(IBrandInfoService)) as IBrandInfoService;
            }
            return this.m_BrandInfoService;
        }

        /// <summary>
        /// Brand information query service; repeated calls return the same object once it is set.
        /// </summary>
        public override IBrandInfoQueryService FindBrandInfoQueryService()
        {
            if (this.m_BrandInfoQueryService == null)
            {
                this.m_BrandInfoQueryService = base.GetServiceObject(typeof(IBrandInfoQueryService)) as IBrandInfoQueryService;
            }
            return this.m_BrandInfoQueryService;
        }

        /// <summary>
        /// Calculation mode service, resolved by interface type on first use and cached.
        /// </summary>
        public override ICalculateModeService FindCalculateModeService()
        {
            if (this.m_CalculateModeService == null)
            {
                this.m_CalculateModeService = base.GetServiceObject(typeof(ICalculateModeService)) as ICalculateModeService;
            }
            return this.m_CalculateModeService;
        }

        /// <summary>
        /// Calculation mode query service, cached apart from the calculation mode service.
        /// </summary>
        public override ICalculateModeQueryService FindCalculateModeQueryService()
        {
            if (this.m_CalculateModeQueryService == null)
            {
                this.m_CalculateModeQueryService = base.GetServiceObject(typeof(ICalculateModeQueryService)) as ICalculateModeQueryService;
            }
            return this.m_CalculateModeQueryService;
        }

        /// <summary>
        /// Color sort query service; the factory declares no editing-service finder for color
        /// sorts.
        /// </summary>
        public override IColorSortQueryService FindColorSortQueryService()
        {
            if (this.m_ColorSortQueryService == null)
            {
                this.m_ColorSortQueryService = base.GetServiceObject(typeof(IColorSortQueryService)) as IColorSortQueryService;
            }
            return this.m_ColorSortQueryService;
        }

        /// <summary>
        /// Color price service, cached in m_ColorPriceService after its first successful lookup.
        /// </summary>
        public override IColorPriceService FindColorPriceService()
        {
            if (this.m_ColorPriceService == null)
            {
                this.m_ColorPriceService = base.GetServiceObject(typeof(IColorPriceService)) as IColorPriceService;
            }
            return this.m_ColorPriceService;
        }

        /// <summary>
        /// Color price query service, held in m_ColorPriceQueryService separately from the editing
        /// service.
        /// </summary>
        public override IColorPriceQueryService FindColorPriceQueryService()
        {
            if (this.m_ColorPriceQueryService == null)
            {
                this.m_ColorPriceQueryService = base.GetServiceObject(typeof(IColorPriceQueryService)) as IColorPriceQueryService;
            }
            return this.m_ColorPriceQueryService;
        }

        /// <summary>
        /// Component sort manager service, requested by the IComponentSortManagerService type.
        /// </summary>
        public override IComponentSortManagerService FindComponentSortManagerService()
        {
            if (this.m_ComponentSortManagerService == null)
            {
                this.m_ComponentSortManagerService = base.GetServiceObject(typeof(IComponentSortManagerService)) as IComponentSortManagerService;
            }
            return this.m_ComponentSortManagerService;
        }

        /// <summary>
        /// Component sort query service, cached on its first successful lookup.
        /// </summary>
        public override IComponentSortQueryService FindComponentSortQueryService()
        {
            if (this.m_ComponentSortQueryService == null)
            {
                this.m_ComponentSortQueryService = base.GetServiceObject(typeof(IComponentSortQueryService)) as IComponentSortQueryService;
            }
            return this.m_ComponentSortQueryService;
        }

        /// <summary>
        /// Property keyword service, resolved once and then served from m_PropertyKeyWordService.
        /// </summary>
        public override IPropertyKeyWordService FindPropertyKeyWordService()
        {
            if (this.m_PropertyKeyWordService == null)
            {
                this.m_PropertyKeyWordService = base.GetServiceObject(typeof(IPropertyKeyWordService)) as IPropertyKeyWordService;
            }
            return this.m_PropertyKeyWordService;
        }

        /// <summary>
        /// Property keyword query service; the cast yields null if GetServiceObject returns another
        /// type.
        /// </summary>
        public override IPropertyKeyWordQueryService FindPropertyKeyWordQueryService()
        {
            if (this.m_PropertyKeyWordQueryService == null)
            {
                this.m_PropertyKeyWordQueryService = base.GetServiceObject(typeof(IPropertyKeyWordQueryService)) as IPropertyKeyWordQueryService;
            }
            return this.m_PropertyKeyWordQueryService;
        }

        /// <summary>
        /// Raw material service, cached in m_RawMaterialService.
        /// </summary>
        public override IRawMaterialService FindRawMaterialService()
        {
            if (this.m_RawMaterialService == null)
            {
                this.m_RawMaterialService = base.GetServiceObject(typeof(IRawMaterialService)) as IRawMaterialService;
            }
            return this.m_RawMaterialService;
        }

        /// <summary>
        /// Query side for raw materials; the interface and field are named Server rather than
        /// Service and are used as they stand.
        /// </summary>
        public override IRawMaterialQueryServer FindRawMaterialQueryServer()
        {
            if (this.m_RawMaterialQueryServer == null)
            {
                this.m_RawMaterialQueryServer = base.GetServiceObject(typeof(IRawMaterialQueryServer)) as IRawMaterialQueryServer;
            }
            return this.m_RawMaterialQueryServer;
        }

        /// <summary>
        /// Working sort service, fetched by interface type and cached.
        /// </summary>
        public override IWorkingSortService FindWorkingSortService()
        {
            if (this.m_WorkingSortService == null)
            {
                this.m_WorkingSortService = base.GetServiceObject(typeof(IWorkingSortService)) as IWorkingSortService;
            }
            return this.m_WorkingSortService;
        }

        /// <summary>
        /// Working sort query service, cached in m_WorkingSortQueryService.
        /// </summary>
        public override IWorkingSortQueryService FindWorkingSortQueryService()
        {
            if (this.m_WorkingSortQueryService == null)
            {
                this.m_WorkingSortQueryService = base.GetServiceObject(typeof(IWorkingSortQueryService)) as IWorkingSortQueryService;
            }
            return this.m_WorkingSortQueryService;
        }

        /// <summary>
        /// Stat sort service, resolved lazily like the rest and kept in m_StatSortService.
        /// </summary>
        public override IStatSortService FindStatSortService()
        {
            if (this.m_StatSortService == null)
            {
                this.m_StatSortService = base.GetServiceObject(typeof(IStatSortService)) as IStatSortService;
            }
            return this.m_StatSortService;
        }

        /// <summary>
        /// Stat sort query service, cached separately from the stat sort service.
        /// </summary>
        public override IStatSortQueryService FindStatSortQueryService()
        {
            if (this.m_StatSortQueryService == null)
            {
                this.m_StatSortQueryService = base.GetServiceObject(typeof(IStatSortQueryService)) as IStatSortQueryService;
            }
            return this.m_StatSortQueryService;
        }

        /// <summary>
        /// Stat item service, fetched by interface type on the first call.
        /// </summary>
        public override IStatItemService FindStatItemService()
        {
            if (this.m_StatItemService == null)
            {
                this.m_StatItemService = base.GetServiceObject(typeof(IStatItemService)) as IStatItemService;
            }
            return this.m_StatItemService;
        }

        /// <summary>
        /// Stat item query service; like the others, it returns null while no matching service has
        /// been obtained.
        /// </summary>
        public override IStatItemQueryService FindStatItemQueryService()
        {
            if (this.m_StatItemQueryService == null)
            {
                this.m_StatItemQueryService = base.GetServiceObject(typeof(IStatItemQueryService)) as IStatItemQueryService;
            }
            return this.m_StatItemQueryService;
        }
    }
}
