namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 配置Order的值
    /// </summary>
    public static class OrderIDconfiguration
    {
        /// <summary>
        /// 节点为空时返回的值
        /// </summary>
        public const int Isnull_FourNine =9999;
        /// <summary>
        /// 节点为空字符串时返回的值
        /// </summary>
        public const int Zero_ThreeNine = 999 ;
    }
}
