namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌表的字段定义
    /// </summary>
    public struct BrandTableFieldDefine
    {
        /// <summary>
        /// 品牌表名称
        /// </summary>
        public const string TableName = "T_BrandList";
        /// <summary>
        /// 记录ID
        /// </summary>
        public const string RID = "m_id";
        /// <summary>
        /// 序号
        /// </summary>
        public const string SN = "m_sn";
        /// <summary>
        /// 品牌ID
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 英文名称
        /// </summary>
        public const string Nname_EN = "m_name_en";
        /// <summary>
        /// 中文名称
        /// </summary>
        public const string Name_CN = "m_brand_name";
        /// <summary>
        /// 排序字段号
        /// </summary>
        public const string Order = "m_order";
        /// <summary>
        /// 是否显示
        /// </summary>
        public const string IsDisplay = "m_is_display";
        /// <summary>
        /// 品牌目录类型
        /// </summary>
        public const string BrandProductType = "m_brand_product_type";
        /// <summary>
        /// 是否是测试数据
        /// </summary>
        public const string IsTest = "m_is_test";
        /// <summary>
        /// 是否是预加载数据
        /// </summary>
        public const string IsBeforehandLoad = "m_is_beforehandload";
        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";
        /// <summary>
        /// 时间戳
        /// </summary>
        public const string Time = "m_time";
    }
}
