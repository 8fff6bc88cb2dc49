namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 专家设计规则定义表 
    /// </summary>
    public static class Expert_Rule
    {
        /// <summary>
        /// 表(T_Expert_Rule)名称
        /// </summary>
        public const string TableName = "T_Expert_Rule";
        /// <summary>
        /// 品牌ID(m_brand_id)
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 规则ID(m_id)
        /// </summary>
        public const string RuleID = "m_id";
        /// <summary>
        /// 规则名称(m_rule_name)
        /// </summary>
        public const string Name = "m_rule_name";
        /// <summary>
        /// 绑定对象ID类型(m_bind_object_type)
        /// </summary>
        public const string BindObjectType = "m_bind_object_type";
        /// <summary>
        /// 零件定义ID(m_partDefine_id)
        /// </summary>
        public const string PartDefineID = "m_partDefine_id";
        /// <summary>
        /// 备注(m_remark)
        /// </summary>
        public const string Remark = "m_remark";
    }
}
