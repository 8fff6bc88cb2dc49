namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌计算模式资源表的字段定义
    /// </summary>
    public static class BrandCalculateModeFieldDefine
    {
        /// <summary>
        /// 表(T_Brand_CalculateMode)名称
        /// </summary>
        public const string TableName = "T_Brand_CalculateMode";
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
        /// 计价1(m_calculate_1)
        /// </summary>
        public const string Calculate_1 = "m_calculate_1";
        /// <summary>
        /// 计价2(m_calculate_2)
        /// </summary>
        public const string Calculate_2 = "m_calculate_2";
        /// <summary>
        /// 计价3(m_calculate_3)
        /// </summary>
        public const string Calculate_3 = "m_calculate_3";
        /// <summary>
        /// 计价1的展现名称(m_displayname_1)
        /// </summary>
        public const string DisplayName_1 = "m_displayname_1";
        /// <summary>
        /// 计价2的展现名称(m_displayname_2)
        /// </summary>
        public const string DisplayName_2 = "m_displayname_2";
        /// <summary>
        /// 计价3的展现名称(m_displayname_3)
        /// </summary>
        public const string DisplayName_3 = "m_displayname_3";
    }

}
