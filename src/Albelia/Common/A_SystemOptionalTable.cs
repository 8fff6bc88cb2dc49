using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：系统选项表定义
    /// 用途：系统选项表定义
    /// </summary>
    public class A_SystemOptionalTable
    {
        /// <summary>字段名：系列号</summary>
        public const string SN = "m_sn";
        /// <summary>表名</summary>
        public static readonly string TableName = "T_System_Optional";
        /// <summary>字段名：行标识字</summary>
        public static readonly string RID = "m_rid";
        /// <summary>字段名：系统编码</summary>
        public static readonly string Code = "m_optional_code";
        /// <summary>字段名：类别</summary>
        public static readonly string Key = "m_key";
        /// <summary>字段名：显示名称</summary>
        public static readonly string DisplayName = "m_display_name";
        /// <summary>字段名：是否组策略内容</summary>
        public static readonly string IsGroupPolicy = "m_is_group_policy";
        /// <summary>字段名：配置内容</summary>
        public static readonly string Value = "m_value";
    }
}
