using System;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 订单零件属性表的字段定义
    /// </summary>
    public static class BizPartPropFieldDefine
    {
        /// <summary>
        /// 表(T_Part_Property)名称
        /// </summary>
        public const string TableName = "T_Part_Property";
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
        /// 零件ID(m_part_id)
        /// </summary>
        public const string PartID = "m_part_id";
        /// <summary>
        /// 零件属性ID(m_partprop_id)
        /// </summary>
        public const string PartPropID = "m_partprop_id";
        /// <summary>
        /// 代码(m_code)
        /// </summary>
        public const string Code = "m_code";
        /// <summary>
        /// 名称(m_name)
        /// </summary>
        public const string Name = "m_name";
        /// <summary>
        /// 类型(m_type)
        /// </summary>
        public const string ValueType = "m_type";
        /// <summary>
        /// 布尔值(m_bool_value)
        /// </summary>
        public const string BoolValue = "m_bool_value";
        /// <summary>
        /// 数值(m_number_value)
        /// </summary>
        public const string NumValue = "m_number_value";
        /// <summary>
        /// 字符值(m_string_value)
        /// </summary>
        public const string StringValue = "m_string_value";
        /// <summary>
        /// 引用类型值(m_reference_value)
        /// </summary>
        public const string RefValue = "m_reference_value";
        /// <summary>
        /// 是否是锁定属性
        /// </summary>
        public const string IsReadOnlyForUser = "m_IsReadOnlyForUser";
    }
}
