namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 资源表字段定义
    /// </summary>
    public static class BrandResFieldDefine
    {
        /// <summary>
        /// 表(T_Brand_Res)名称
        /// </summary>
        public const string TableName = "T_Brand_Res";
        /// <summary>
        /// 记录ID(m_rid)
        /// </summary>
        public const string RID = "m_rid";
        /// <summary>
        /// 品牌ID(m_brand_id)
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 价格模式ID(m_calculate_mode_id)
        /// </summary>
        public const string CalculateModeID = "m_calculate_mode_id";
        /// <summary>
        /// 编码(m_code)
        /// </summary>
        public const string Code = "m_code";
        /// <summary>
        /// 名称(m_name)
        /// </summary>
        public const string Name = "m_name";
    }
}
