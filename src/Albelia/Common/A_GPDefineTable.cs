using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：组策略定义表
    /// 用途：组策略相关表的表名、字段名
    /// </summary>
    public class A_GPDefineTable
    {
        /// <summary>表名</summary>
        public static readonly string TableName = "T_System_GroupPolicyDefine";
        /// <summary>字段名：行标识字</summary>
        public static readonly string RID = "m_rid";
        /// <summary>字段名：系列号 </summary>
        public static readonly string SN = "m_sn";
        /// <summary>字段名：版本编码</summary>
        public static readonly string VersionCode = "m_version_code";
        /// <summary>字段名：编码</summary>
        public static readonly string Code = "m_code";
        /// <summary>字段名：组策略名称</summary>
        public static readonly string Name = "m_name";
        /// <summary>字段名：组策略配置信息</summary>
        public static readonly string Value = "m_value";
        /// <summary>字段名：组策略处理器类型的全名</summary>
        public static readonly string ProcessorName = "m_processor_name";
        /// <summary>字段名：说明</summary>
        public static readonly string ProgramSummarize = "m_program_summarize";
    }
}
