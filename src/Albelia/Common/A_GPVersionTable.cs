using System;
using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：组策略版本表定义
    /// 用途：组策略相关表的表名、字段名
    /// </summary>
    public class A_GPVersionTable
    {
        /// <summary>字段名：系列号 </summary>
        public const string SN = "m_sn";
        /// <summary>表名</summary>
        public static readonly string TableName = "T_System_GroupPolicyVersion";
        /// <summary>字段名：行标识字</summary>
        public static readonly string RID = "m_rid";
        /// <summary>字段名：对象组编码</summary>
        public static readonly string GroupCode = "m_group_code";
        /// <summary>字段名：版本编码</summary>
        public static readonly string VersionCode = "m_version_code";
        /// <summary>字段名：版本名称</summary>
        public static readonly string Name = "m_name";
        /// <summary>字段名：版本信息 </summary>
        public static readonly string Version = "m_version";
        /// <summary>字段名：界面定义类名</summary>
        public static readonly string ViewClass = "m_view_class";
        /// <summary>字段名：编辑界面定义</summary>
        public static readonly string EditviewDefine = "m_editview_define";
    }
}
