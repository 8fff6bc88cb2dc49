namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 设计组件表的字段定义
    /// </summary>
    public static class DesignerFieldDefine
    {
        /// <summary>
        /// 表(T_ProductDesigner)名称
        /// </summary>
        public const string TableName = "T_ProductDesigner";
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
        /// 插件ID(m_plugin_id)
        /// </summary>
        public const string PluginID = "m_plugin_id";
        /// <summary>
        /// 编码(m_code)
        /// </summary>
        public const string Code = "m_code";
        /// <summary>
        /// 名称(m_name)
        /// </summary>
        public const string Name = "m_name";
        /// <summary>
        /// 路径(m_picture_path)
        /// </summary>
        public const string PicPath = "m_picture_path";
        /// <summary>
        /// 类定义程序集名称(m_program_name)
        /// </summary>
        public const string ProgramName = "m_program_name";
        /// <summary>
        /// 备注(m_remark)
        /// </summary>
        public const string Remark = "m_remark";
        /// <summary>
        /// 程序描述信息(m_program_description)
        /// </summary>
        public const string Description = "m_program_description";
        /// <summary>
        /// 零件定义ID(m_partdefine_id)
        /// </summary>
        public const string PartDefineID = "m_partdefine_id";
        /// <summary>
        /// 零件模板ID(m_template_id)
        /// </summary>
        public const string PartTemplateID = "m_template_id";
        /// <summary>
        /// 对应的程序ID(m_belrevia_dimension_program_id)
        /// </summary>
        public const string BelreviaDimensionProgramID = "m_belrevia_dimension_program_id";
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
