/*
 * Holds string keys for part price data and an enum naming three material parameter slots; neither
 * type has state or behaviour.
 */
using quaveTia.Common;

namespace Albelia.PartPlatform.Common
{
    public struct SPriceKey
    {
        public const string HasOwnPrice = "_HasOwnPrice";
        public const string ProcessMode = "_ProcessMode"; // 计价方式
        public const string Price = "_Price";
        public const string PriceUnit = "_PriceUnit";
    }
}

namespace Albelia.PartPlatform.Common.Entity
{
    public enum EMatParamKey
    {
        MatParams1,
        MatParams2,
        MatParams3
    }
}
