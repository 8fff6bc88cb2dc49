namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 尺寸调整类别表T_AdjustSize_Mode的字段名定义
    /// </summary>
    public static class AdjustSize_ModeFieldName
    {
        ///	<summary>
        ///	表(T_AdjustSize_Mode)名称
        ///	</summary>
        public const string TableName = "T_AdjustSize_Mode";

        ///	<summary>
        ///	记录行号(m_rid)
        ///	</summary>
        public const string RID = "m_rid";
        ///	<summary>
        ///	品牌ID(m_brand_id)
        ///	</summary>
        public const string BrandID = "m_brand_id";
        ///	<summary>
        ///	调整模式ID(m_adjustmode_id)
        ///	</summary>
        public const string AdjustModeID = "m_adjustmode_id";
        ///	<summary>
        ///	类别名称(m_name)
        ///	</summary>
        public const string Name = "m_name";
        ///	<summary>
        ///	类别编码(m_code)
        ///	</summary>
        public const string Code = "m_code";
        ///	<summary>
        ///	记录状态(m_rec_state)
        ///	</summary>
        public const string RecState = "m_rec_state";
        ///	<summary>
        ///	时间戳(m_time)
        ///	</summary>
        public const string Time = "m_time";
    }

}
