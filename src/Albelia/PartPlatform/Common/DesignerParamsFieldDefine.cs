using System;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 设计参数表字段定义
    /// </summary>
    public static class DesignerParamsFieldDefine
    {
        /// <summary>
        /// 表(T_Designer_Params)名称
        /// </summary>
        public const string TableName = "T_Designer_Params";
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
        /// 设计参数ID(m_param_id)
        /// </summary>
        public const string ParamID = "m_param_id";
        /// <summary>
        /// 设计参数名称(m_name)
        /// </summary>
        public const string Name = "m_name";
        /// <summary>
        /// 设计参数显示名称(m_display_name)
        /// </summary>
        public const string DisplayName = "m_display_name";
        /// <summary>
        /// 参数编辑器ID(m_editor_id)
        /// </summary>
        public const string EditorID = "m_editor_id";
        /// <summary>
        /// 参数值类型(m_value_type)
        /// </summary>
        public const string ValueType = "m_value_type";
        /// <summary>
        /// 参数默认值(m_defvalue)
        /// </summary>
        public const string DefaultValue = "m_defvalue";
        /// <summary>
        /// 是否可见(m_is_show)
        /// </summary>
        public const string IsShow = "m_is_show";
        /// <summary>
        /// 描述(m_description)
        /// </summary>
        public const string Description = "m_description";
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
