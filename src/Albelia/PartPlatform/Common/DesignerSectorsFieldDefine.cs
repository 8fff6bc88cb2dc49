namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 设计组件扇面表字段定义
    /// </summary>
    public static class DesignerSectorsFieldDefine
    {
        /// <summary>
        /// 表(T_Designer_Sectors)名称
        /// </summary>
        public const string TableName = "T_Designer_Sectors";
        /// <summary>
        /// 记录ID(m_rid)
        /// </summary>
        public const string RID = "m_rid";
        /// <summary>
        /// 序号(m_sn)
        /// </summary>
        public const string SN = "m_sn";
        /// <summary>
        /// 品牌ID(m_brand_id)
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 设计组件ID(m_designer_id)
        /// </summary>
        public const string DesignerID = "m_designer_id";
        /// <summary>
        /// 扇面ID(m_sector_id)
        /// </summary>
        public const string SectorID = "m_sector_id";
        /// <summary>
        /// 编码(m_name)
        /// </summary>
        public const string Name = "m_name";
        /// <summary>
        /// 显示名称(m_display_name)
        /// </summary>
        public const string DisplayName = "m_display_name";
        /// <summary>
        /// 级数(m_facts)
        /// </summary>
        public const string Facts = "m_facts";
        /// <summary>
        /// 索引设计组件ID(m_sector_searcher_id)
        /// </summary>
        public const string SectorSearchID = "m_sector_searcher_id";
        /// <summary>
        /// 设计组件ID(m_sector_designer_id)
        /// </summary>
        public const string SectorDesignerID = "m_sector_designer_id";
        /// <summary>
        /// 描述(m_description)
        /// </summary>
        public const string Description = "m_description";
        /// <summary>
        /// 备注(m_remark)
        /// </summary>
        public const string Remark = "m_remark";
        /// <summary>
        /// 是否自定义(m_iscustom)
        /// </summary>
        public const string IsCustom = "m_iscustom";
        /// <summary>
        /// 默认零件定义ID(m_default_partdefine_id)
        /// </summary>
        public const string DefaultPartDefineID = "m_default_partdefine_id";
        /// <summary>
        /// 默认零件模板ID(m_default_template_id)
        /// </summary>
        public const string DefaultTemplateID = "m_default_template_id";
        /// <summary>
        /// 默认参数(m_default_params)
        /// </summary>
        public const string DefaultParams = "m_default_params";
        /// <summary>
        /// 时间截(m_time)
        /// </summary>
        public const string Timestamp = "m_time";
        /// <summary>
        /// 记录版本(m_row_version)
        /// </summary>
        public const string RowVersion = "m_row_version";
        /// <summary>
        /// 记录状态(m_rec_state)
        /// </summary>
        public const string RecState = "m_rec_state";
    }
}
