namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌类型
    /// </summary>
    public enum EBrandType
    {
        /// <summary>
        /// 为产品类型,此类型的品牌做零件类型
        /// </summary>
        Product = 0,
        /// <summary>
        /// 为零件类型,此类型的品牌不做零件类型,只做零件
        /// </summary>
        Part = 1,
        /// <summary>
        /// 产品+零件类型,此类型的品牌可以做零件类型也可以做零件
        /// </summary>
        Both = 2
    }
    /// <summary>
    /// 品牌ID
    /// </summary>
    public static class CBrandID
    {
        /// <summary>
        /// 标准品牌的ID albelia
        /// </summary>
        public const string Stand = "albelia";

        /// <summary>
        /// 默认品牌的ID albelia
        /// </summary>
        public const string Default = "albelia";
        /// <summary>
        /// 品牌的ID albelia
        /// </summary>
        public const string Albelia = "albelia";
        /// <summary>
        /// 品牌的ID belrevia
        /// </summary>
        public const string Belrevia = "belrevia";
        /// <summary>
        /// 索引繁体产品的品牌ID BelreviaProductBrandTW
        /// </summary>
        public const string BelreviaProductBrandTW = "BelreviaProductBrandTW";
        /// <summary>
        /// 索引简体产品的品牌ID BelreviaProductBrandCN
        /// </summary>
        public const string BelreviaProductBrandCN = "BelreviaProductBrandCN";

        /// <summary>
        /// 使用者的的品牌的ID CustomerBrand
        /// </summary>
        public const string UserBrnad = "CustomerBrand";

        /// <summary>
        /// 归档文件后缀名称 dat
        /// </summary>
        public const string AccessExtendName = "dat";
    }
}
