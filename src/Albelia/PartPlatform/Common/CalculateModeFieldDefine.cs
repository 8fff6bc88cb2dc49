namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 产品计价模式类型定义
    /// </summary>
    public static class CalculateModeFieldDefine
    {
        /// <summary>
        /// 表(T_Price_CalculateMode)名称
        /// </summary>
        public const string TableName = "T_Price_CalculateMode";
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
        /// 名称(m_name)
        /// </summary>
        public const string Name = "m_name";
        /// <summary>
        /// 显示名称(m_display_name)
        /// </summary>
        public const string DisplayName = "m_display_name";
        /// <summary>
        /// 调整模式ID(m_adjustmode_id)
        /// </summary>
        public const string AdjustModeID = "m_adjustmode_id";
        /// <summary>
        /// 最小订单数(m_minamount)
        /// </summary>
        public const string MinAmount = "m_minamount";
        /// <summary>
        /// 计价单位(m_computunit)
        /// </summary>
        public const string ComputUnit = "m_computunit";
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
        /// 计价公式(m_expressions)
        /// </summary>
        public const string Expressions = "m_expressions";
        /// <summary>
        /// 最小进位值(m_pricecarry)
        /// </summary>
        public const string PriceCarry = "m_pricecarry";
        /// <summary>
        /// 宽度方向县级差价(m_pricegrade_1)
        /// </summary>
        public const string PriceGrade_1 = "m_pricegrade_1";
        /// <summary>
        /// 高度方向级差价(m_pricegrade_2)
        /// </summary>
        public const string PriceGrade_2 = "m_pricegrade_2";
        /// <summary>
        /// 深度方向级差价(m_pricegrade_3)
        /// </summary>
        public const string PriceGrade_3 = "m_pricegrade_3";
        /// <summary>
        /// 第皿档下级差价(m_pricegrade_4)
        /// </summary>
        public const string PriceGrade_4 = "m_pricegrade_4";
        /// <summary>
        /// 第五档下层级差价(m_pricegrade_5)
        /// </summary>
        public const string PriceGrade_5 = "m_pricegrade_5";
        /// <summary>
        /// 第六档下层级差价(m_pricegrade_6)
        /// </summary>
        public const string PriceGrade_6 = "m_pricegrade_6";
        /// <summary>
        /// 第七档下层级差价(m_pricegrade_7)
        /// </summary>
        public const string PriceGrade_7 = "m_pricegrade_7";
        /// <summary>
        /// 第八档下层级差价(m_pricegrade_8)
        /// </summary>
        public const string PriceGrade_8 = "m_pricegrade_8";
        /// <summary>
        /// 第九档下层级差价(m_pricegrade_9)
        /// </summary>
        public const string PriceGrade_9 = "m_pricegrade_9";
        /// <summary>
        /// 第十档下层级差价(m_pricegrade_10)
        /// </summary>
        public const string PriceGrade_10 = "m_pricegrade_10";
        /// <summary>
        /// 记录状态(m_rec_state)
        /// </summary>
        public const string RecState = "m_rec_state";
        /// <summary>
        /// 时间截(m_time)
        /// </summary>
        public const string Time = "m_time";
    }
}
