using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 计价共用的常量
    /// </summary>
    public static class CCommonDictionary
    {
        /// <summary>
        /// 平台自有品牌的ID
        /// </summary>
        public const string ALBELIA_BRAND_ID = CBrandID.Albelia;
    }
}
