using System;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    ///  品牌库参数数据库字段定义
    /// </summary>
    public class TBrandPartitionParameterFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Brand_Partition_Parameter";

        /// <summary>
        /// 递增列
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 参数编号
        /// </summary>
        public const string ParamID = "m_param_id";

        /// <summary>
        /// 品牌编号
        /// </summary>
        public const string BrandID = "m_brand_id";

        /// <summary>
        /// 名称
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 配置的显示名称
        /// </summary> 
        public const string DisplayName = "m_display_name";

        /// <summary>
        /// 默认值
        /// </summary>
        public const string DefaultValue = "m_default_value";

        /// <summary>
        /// 当前值
        /// </summary>
        public const string Value = "m_value";

        /// <summary>
        /// 参数类型
        /// </summary>
        public const string Type = "m_type";

        /// <summary>
        /// 备注
        /// </summary>
        public const string Remark = "m_remark";

        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";

        /// <summary>
        /// 操作时间
        /// </summary>
        public const string RowVersion = "m_time";
    }
}
