/*
 * Price service factory chosen for personal users outside AppC and for users without an owner
 * brand; its constructor only records the configuration role.
 */
namespace Albelia.PartPlatform.Client
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using Albelia.BizPlatform.Common.Interfaces;
    using Albelia.PartPlatform.Common.Interfaces;

    public partial class CLocalBrandPriceService : CComponentPriceServiceFactory
    {
        public CLocalBrandPriceService(ISysConfigRole ASysConfigRole)
        {
            this.m_SysConfigRole = ASysConfigRole;
        }
    }
}
