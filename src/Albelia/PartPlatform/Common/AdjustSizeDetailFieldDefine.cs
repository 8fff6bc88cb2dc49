namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 调整尺寸详细表的字段定义
    /// </summary>
    public static class AdjustSizeDetailFieldDefine
    {
        /// <summary>
        /// 表(T_AdjustSize_Detail)名称
        /// </summary>
        public const string TableName = "T_AdjustSize_Detail";
        /// <summary>
        /// 记录ID(m_rid)
        /// </summary>
        public const string RID = "m_rid";
        /// <summary>
        /// 品牌ID(m_brand_id)
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 调整模式ID(m_adjustmode_id)
        /// </summary>
        public const string AdjustmodeID = "m_adjustmode_id";
        /// <summary>
        /// 规格(m_size_spec)
        /// </summary>
        public const string SizeSpec = "m_size_spec";
        /// <summary>
        /// 顺序号(m_size_sn)
        /// </summary>
        public const string SizeSN = "m_size_sn";
        /// <summary>
        /// 显示值范围(m_size_value)
        /// </summary>
        public const string SizeValue = "m_size_value";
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
