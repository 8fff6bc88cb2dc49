namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 组件分类表字段定义
    /// </summary>
    public static class ComponentSortFieldDefine
    {
        /// <summary>
        /// 表(T_ComponentSort)名称
        /// </summary>
        public const string TableName = "T_ComponentSort";
        /// <summary>
        /// 记录ID(m_rid)
        /// </summary>
        public const string RID = "m_rid";
        /// <summary>
        /// 品牌ID(m_brand_id)
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 父排序ID(m_parentsort_id)
        /// </summary>
        public const string ParentSortID = "m_parentsort_id";
        /// <summary>
        /// 排序ID(m_sort_id)
        /// </summary>
        public const string SortID = "m_sort_id";
        /// <summary>
        /// 编码(m_code)
        /// </summary>
        public const string Code = "m_code";
        /// <summary>
        /// 标题(m_caption)
        /// </summary>
        public const string Caption = "m_caption";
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
