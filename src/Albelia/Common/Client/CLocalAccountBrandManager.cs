using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 本地账户厂牌管理器：通过本地厂牌服务
    /// </summary>
    public class CLocalAccountBrandManager : CAccountBrandManager
    {
        /// <summary>
        /// Behaves as CAccountBrandManager, with CLocalAccountBrandCS as its brand service.
        /// </summary>
        public CLocalAccountBrandManager(ISysConfigRole ASysConfigRole, CLocalAccountBrandCS ASvc)
            : base(ASysConfigRole, ASvc)
        {
        }
    }
}
