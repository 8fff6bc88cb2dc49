/*
 * Each lookup resolves an ILocal... type through the base GetServiceObject, casts the result to
 * the shared service interface and keeps it in a field of its own. Once a field holds an object,
 * later calls return that object without another lookup. A lookup that yields null, or an object
 * that lacks the interface, leaves the field null, so the next call looks it up again.
 */
namespace Albelia.PartPlatform.Client
{
    using Albelia.BizPlatform.Common.Interfaces;
    using Albelia.PartPlatform.Common.Interfaces;

    /// <summary>
    /// The local price service set: every Find method asks GetServiceObject for the local twin of
    /// its interface (ILocal...), which the configuration points at the local price services, and
    /// caches it as CPublicBrandPriceService caches the shared ones.
    /// </summary>
    public partial class CLocalBrandPriceService
    {
        /// <summary>
        /// The ILocal type only chooses which configured object comes back; callers get it through
        /// the same IComponentPriceService return type as the overridden lookup.
        /// </summary>
        public override IComponentPriceService FindComponentPriceService()
        {
            if (this.m_ComponentPriceService == null)
            {
                // The as-cast gives null instead of throwing when the object does not implement
                // IComponentPriceService.
                this.m_ComponentPriceService = base.GetServiceObject(typeof(ILocalComponentPriceService)) as IComponentPriceService;
            }
            // Can be null when nothing suitable was found; the next call repeats the lookup.
            return this.m_ComponentPriceService;
        }

        /// <summary>
        /// Write and query services are looked up separately, each into its own field, so they can
        /// be different objects.
        /// </summary>
        public override IComponentPriceQueryService FindComponentPriceQueryService()
        {
            if (this.m_ComponentPriceQueryService == null)
            {
                this.m_ComponentPriceQueryService = base.GetServiceObject(typeof(ILocalComponentPriceQueryService)) as IComponentPriceQueryService;
            }
            return this.m_ComponentPriceQueryService;
        }

        /// <summary>
        /// Despite the method name, this returns the adjust size mode query service, resolved from
        /// ILocalAdjustSizeModeQueryService.
        /// </summary>
        public override IAdjustSizeModeQueryService FindAdjustSizeQueryService()
        {
            if (this.m_AdjustSizeModeQueryService == null)
            {
                this.m_AdjustSizeModeQueryService = base.GetServiceObject(typeof(ILocalAdjustSizeModeQueryService)) as IAdjustSizeModeQueryService;
            }
            return this.m_AdjustSizeModeQueryService;
        }

        /// <summary>
        /// Resolves the mode service; the two adjust size detail lookups below use their own ILocal
        /// types and fields.
        /// </summary>
        public override IAdjustSizeModeService FindAdjustSizeModeService()
        {
            if (this.m_AdjustSizeModeService == null)
            {
                this.m_AdjustSizeModeService = base.GetServiceObject(typeof(ILocalAdjustSizeModeService)) as IAdjustSizeModeService;
            }
            return this.m_AdjustSizeModeService;
        }

        /// <summary>
        /// The field is assigned only while it is null, so a detail service found once is kept for
        /// the life of this object.
        /// </summary>
        public override IAdjustSizeDetailService FindAdjustSizeDetailService()
        {
            if (this.m_AdjustSizeDetailService == null)
            {
                this.m_AdjustSizeDetailService = base.GetServiceObject(typeof(ILocalAdjustSizeDetailService)) as IAdjustSizeDetailService;
            }
            return this.m_AdjustSizeDetailService;
        }

        /// <summary>
        /// Query counterpart of the detail service, cached in its own field; a failed lookup here
        /// does not affect the detail service.
        /// </summary>
        public override IAdjustSizeDetailQueryService FindAdjustSizeDetailQueryService()
        {
            if (this.m_AdjustSizeDetailQueryService == null)
            {
                this.m_AdjustSizeDetailQueryService = base.GetServiceObject(typeof(ILocalAdjustSizeDetailQueryService)) as IAdjustSizeDetailQueryService;
            }
            return this.m_AdjustSizeDetailQueryService;
        }

        /// <summary>
        /// Brand info is resolved through ILocalBrandInfoService, so brand data comes from the
        /// local configuration rather than the shared one.
        /// </summary>
        public override IBrandInfoService FindBrandInfoService()
        {
            if (this.m_BrandInfoService == null)
            {
                this.m_BrandInfoService = base.GetServiceObject(typeof(ILocalBrandInfoService)) as IBrandInfoService;
            }
            return this.m_BrandInfoService;
        }

        /// <summary>
        /// A null result is not stored for good; the lookup is retried on each call until it
        /// succeeds.
        /// </summary>
        public override IBrandInfoQueryService FindBrandInfoQueryService()
        {
            if (this.m_BrandInfoQueryService == null)
            {
                this.m_BrandInfoQueryService = base.GetServiceObject(typeof(ILocalBrandInfoQueryService)) as IBrandInfoQueryService;
            }
            return this.m_BrandInfoQueryService;
        }

        /// <summary>
        /// Same lazy pattern: the first successful GetServiceObject result is kept and returned
        /// from then on.
        /// </summary>
        public override ICalculateModeService FindCalculateModeService()
        {
            if (this.m_CalculateModeService == null)
            {
                this.m_CalculateModeService = base.GetServiceObject(typeof(ILocalCalculateModeService)) as ICalculateModeService;
            }
            return this.m_CalculateModeService;
        }

        /// <summary>
        /// Resolved independently of the calculate mode write service above, through
        /// ILocalCalculateModeQueryService.
        /// </summary>
        public override ICalculateModeQueryService FindCalculateModeQueryService()
        {
            if (this.m_CalculateModeQueryService == null)
            {
                this.m_CalculateModeQueryService = base.GetServiceObject(typeof(ILocalCalculateModeQueryService)) as ICalculateModeQueryService;
            }
            return this.m_CalculateModeQueryService;
        }

        /// <summary>
        /// Color sorts have only a query lookup here; there is no write-service counterpart for
        /// them in this set.
        /// </summary>
        public override IColorSortQueryService FindColorSortQueryService()
        {
            if (this.m_ColorSortQueryService == null)
            {
                this.m_ColorSortQueryService = base.GetServiceObject(typeof(ILocalColorSortQueryService)) as IColorSortQueryService;
            }
            return this.m_ColorSortQueryService;
        }

        /// <summary>
        /// Color price writes go through the local twin, cast to IColorPriceService.
        /// </summary>
        public override IColorPriceService FindColorPriceService()
        {
            if (this.m_ColorPriceService == null)
            {
                this.m_ColorPriceService = base.GetServiceObject(typeof(ILocalColorPriceService)) as IColorPriceService;
            }
            return this.m_ColorPriceService;
        }

        /// <summary>
        /// Query side of color prices, kept in m_ColorPriceQueryService.
        /// </summary>
        public override IColorPriceQueryService FindColorPriceQueryService()
        {
            if (this.m_ColorPriceQueryService == null)
            {
                this.m_ColorPriceQueryService = base.GetServiceObject(typeof(ILocalColorPriceQueryService)) as IColorPriceQueryService;
            }
            return this.m_ColorPriceQueryService;
        }

        /// <summary>
        /// The manager service is resolved from ILocalComponentSortManagerService and cast to
        /// IComponentSortManagerService.
        /// </summary>
        public override IComponentSortManagerService FindComponentSortManagerService()
        {
            if (this.m_ComponentSortManagerService == null)
            {
                this.m_ComponentSortManagerService = base.GetServiceObject(typeof(ILocalComponentSortManagerService)) as IComponentSortManagerService;
            }
            return this.m_ComponentSortManagerService;
        }

        /// <summary>
        /// Component sort queries use a separate ILocal type and field from the manager service
        /// above.
        /// </summary>
        public override IComponentSortQueryService FindComponentSortQueryService()
        {
            if (this.m_ComponentSortQueryService == null)
            {
                this.m_ComponentSortQueryService = base.GetServiceObject(typeof(ILocalComponentSortQueryService)) as IComponentSortQueryService;
            }
            return this.m_ComponentSortQueryService;
        }

        /// <summary>
        /// Keyword service for properties, resolved and cached like the price services.
        /// </summary>
        public override IPropertyKeyWordService FindPropertyKeyWordService()
        {
            if (this.m_PropertyKeyWordService == null)
            {
                this.m_PropertyKeyWordService = base.GetServiceObject(typeof(ILocalPropertyKeyWordService)) as IPropertyKeyWordService;
            }
            return this.m_PropertyKeyWordService;
        }

        /// <summary>
        /// The query counterpart for property keywords; an object not implementing the interface
        /// leaves the field null.
        /// </summary>
        public override IPropertyKeyWordQueryService FindPropertyKeyWordQueryService()
        {
            if (this.m_PropertyKeyWordQueryService == null)
            {
                this.m_PropertyKeyWordQueryService = base.GetServiceObject(typeof(ILocalPropertyKeyWordQueryService)) as IPropertyKeyWordQueryService;
            }
            return this.m_PropertyKeyWordQueryService;
        }

        /// <summary>
        /// Raw material writes resolve through ILocalRawMaterialService.
        /// </summary>
        public override IRawMaterialService FindRawMaterialService()
        {
            if (this.m_RawMaterialService == null)
            {
                this.m_RawMaterialService = base.GetServiceObject(typeof(ILocalRawMaterialService)) as IRawMaterialService;
            }
            return this.m_RawMaterialService;
        }

        /// <summary>
        /// Keeps the Server spelling of both the interface and its ILocal twin; it resolves and
        /// caches like the other lookups.
        /// </summary>
        public override IRawMaterialQueryServer FindRawMaterialQueryServer()
        {
            if (this.m_RawMaterialQueryServer == null)
            {
                this.m_RawMaterialQueryServer = base.GetServiceObject(typeof(ILocalRawMaterialQueryServer)) as IRawMaterialQueryServer;
            }
            return this.m_RawMaterialQueryServer;
        }

        /// <summary>
        /// Working sort writes go through the local twin and are kept once found.
        /// </summary>
        public override IWorkingSortService FindWorkingSortService()
        {
            if (this.m_WorkingSortService == null)
            {
                this.m_WorkingSortService = base.GetServiceObject(typeof(ILocalWorkingSortService)) as IWorkingSortService;
            }
            return this.m_WorkingSortService;
        }

        /// <summary>
        /// Working sort queries are cached separately from the working sort service.
        /// </summary>
        public override IWorkingSortQueryService FindWorkingSortQueryService()
        {
            if (this.m_WorkingSortQueryService == null)
            {
                this.m_WorkingSortQueryService = base.GetServiceObject(typeof(ILocalWorkingSortQueryService)) as IWorkingSortQueryService;
            }
            return this.m_WorkingSortQueryService;
        }

        /// <summary>
        /// Stat sort service, resolved through ILocalStatSortService.
        /// </summary>
        public override IStatSortService FindStatSortService()
        {
            if (this.m_StatSortService == null)
            {
                this.m_StatSortService = base.GetServiceObject(typeof(ILocalStatSortService)) as IStatSortService;
            }
            return this.m_StatSortService;
        }

        /// <summary>
        /// Query side of stat sorts, in its own field.
        /// </summary>
        public override IStatSortQueryService FindStatSortQueryService()
        {
            if (this.m_StatSortQueryService == null)
            {
                this.m_StatSortQueryService = base.GetServiceObject(typeof(ILocalStatSortQueryService)) as IStatSortQueryService;
            }
            return this.m_StatSortQueryService;
        }

        /// <summary>
        /// Stat item writes resolve through ILocalStatItemService.
        /// </summary>
        public override IStatItemService FindStatItemService()
        {
            if (this.m_StatItemService == null)
            {
                this.m_StatItemService = base.GetServiceObject(typeof(ILocalStatItemService)) as IStatItemService;
            }
            return this.m_StatItemService;
        }

        /// <summary>
        /// Query side of stat items: like every lookup here, it returns the cached object or null.
        /// </summary>
        public override IStatItemQueryService FindStatItemQueryService()
        {
            if (this.m_StatItemQueryService == null)
            {
                this.m_StatItemQueryService = base.GetServiceObject(typeof(ILocalStatItemQueryService)) as IStatItemQueryService;
            }
            return this.m_StatItemQueryService;
        }
    }
}
