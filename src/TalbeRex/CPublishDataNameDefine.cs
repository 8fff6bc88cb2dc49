namespace TalbeRex
{
    /// <summary>
    /// 发布名称.
    /// </summary>
    public class CPublishDataNameDefine
    {
        /// <summary>
        /// 品牌配置数据.
        /// </summary>
        public const string BrandConfigData = "BrandConfigData";
        /// <summary>
        /// 品牌价格数据.
        /// </summary>
        public const string BrandPriceData = "BrandPriceData";
        /// <summary>
        /// 品牌分区数据.
        /// </summary>
        public const string BrandPartitionData = "BrandPartitionData";

        /// <summary>
        /// 业务数据.
        /// </summary>
        public const string BizData = "BizData";

        /// <summary>
        /// 系统数据数据.
        /// </summary>
        public const string SysData = "SysData";
        /// <summary>
        /// Not one of the publish names RefreshBrandList selects for an operation.
        /// </summary>
        public const string RALLEZOBrandData = "DB";
    }
}
