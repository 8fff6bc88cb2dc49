namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 组件价格表的字段定义
    /// </summary>
    public static class ComponentPriceFieldDefine
    {
        /// <summary>
        /// 表(T_Price_ComponentPrice)名称
        /// </summary>
        public const string TableName = "T_Price_ComponentPrice";
        /// <summary>
        /// 记录ID(m_rid)
        /// </summary>
        public const string RID = "m_rid";
        /// <summary>
        /// 品牌ID(m_brand_id)
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 排序ID(m_sort_id)
        /// </summary>
        public const string SortID = "m_sort_id";
        /// <summary>
        /// 组件ID(m_component_id)
        /// </summary>
        public const string ComponentID = "m_component_id";
        /// <summary>
        /// 工序(m_workingsort_code)
        /// </summary>
        public const string WorkingSortCode= "m_workingsort_code";
        /// <summary>
        /// 原材料(m_rawmaterial_code)
        /// </summary>
        public const string RawMaterialCode = "m_rawmaterial_code";
        /// <summary>
        /// 组件编码(m_component_code)
        /// </summary>
        public const string ComponentCode = "m_component_code";
        /// <summary>
        /// 名称(m_name)
        /// </summary>
        public const string Name = "m_name";
        /// <summary>
        /// 说明数据(ｍ_descriptionData)
        /// </summary>
        public const string DescriptionData = "m_descriptionData";
        /// <summary>
        /// 价格模式ID(m_calculate_mode_id)
        /// </summary>
        public const string CalculateModeID = "m_calculate_mode_id";
        /// <summary>
        /// 是否检查尺寸(m_ischecksize)
        /// </summary>
        public const string IsCheckSize = "m_ischecksize";
        /// <summary>
        /// 调整模式ID(m_adjustmode_id)
        /// </summary>
        public const string AdjustMode_id = "m_adjustmode_id";
        /// <summary>
        /// 地方1条件(m_process_mode)
        /// </summary>
        public const string ProcessMode = "m_process_mode";
        /// <summary>
        /// 是否关键组件(m_iskey)
        /// </summary>
        public const string IsKey = "m_iskey";
        /// <summary>
        /// 是否计价(m_is_calculate_price)
        /// </summary>
        public const string IsCalculatePrice = "m_is_calculate_price";
        /// <summary>
        /// 规格(m_sizespec)
        /// </summary>
        public const string Sizespec = "m_sizespec";
        /// <summary>
        /// 最小订单数量(m_minamount)
        /// </summary>
        public const string MinAmount = "m_minamount";
        /// <summary>
        /// 地方1条件(m_pricegrade_1)
        /// </summary>
        public const string PriceGrade_1 = "m_pricegrade_1";
        /// <summary>
        /// 地方2条件(m_pricegrade_2)
        /// </summary>
        public const string PriceGrade_2 = "m_pricegrade_2";
        /// <summary>
        /// 地方3条件(m_pricegrade_3)
        /// </summary>
        public const string PriceGrade_3 = "m_pricegrade_3";
        /// <summary>
        /// 地方4条件(m_pricegrade_4)
        /// </summary>
        public const string PriceGrade_4 = "m_pricegrade_4";
        /// <summary>
        /// 地方5条件(m_pricegrade_5)
        /// </summary>
        public const string PriceGrade_5 = "m_pricegrade_5";
        /// <summary>
        /// 地方6条件(m_pricegrade_6)
        /// </summary>
        public const string PriceGrade_6 = "m_pricegrade_6";
        /// <summary>
        /// 地方7条件(m_pricegrade_7)
        /// </summary>
        public const string PriceGrade_7 = "m_pricegrade_7";
        /// <summary>
        /// 地方8条件(m_pricegrade_8)
        /// </summary>
        public const string PriceGrade_8 = "m_pricegrade_8";
        /// <summary>
        /// 地方9条件(m_pricegrade_9)
        /// </summary>
        public const string PriceGrade_9 = "m_pricegrade_9";
        /// <summary>
        /// 地方10条件(m_pricegrade_10)
        /// </summary>
        public const string PriceGrade_10 = "m_pricegrade_10";
        /// <summary>
        /// 尺寸价格(m_size_price)
        /// </summary>
        public const string SizePrice = "m_size_price";
        /// <summary>
        /// 颜色价格(m_color_price)
        /// </summary>
        public const string ColorPrice = "m_color_price";
        /// <summary>
        /// 备注(m_remark)
        /// </summary>
        public const string Remark = "m_remark";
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
