namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 专家设计事实表字段定义
    /// </summary>
    public static class Expert_Fact
    {
        /// <summary>
        /// 表(T_Expert_Fact)名称
        /// </summary>
        public const string TableName = "T_Expert_Fact";
        /// <summary>
        /// 品牌ID(m_brand_id)
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 事实ID(m_id)
        /// </summary>
        public const string FactID = "m_id";
        /// <summary>
        /// 事实名称(m_name)
        /// </summary>
        public const string Name = "m_name";
        /// <summary>
        /// 事实级数(m_arg)
        /// </summary>
        public const string Arg = "m_arg";
        /// <summary>
        /// 级数序号(m_arg_order)
        /// </summary>
        public const string ArgOrder = "m_arg_order";
    }
}
