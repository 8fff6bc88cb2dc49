using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
	/// 应用定义表字段定义
	/// </summary>
	public static class TAppDefineTable
	{
		/// <summary>
		/// 表名:"T_Base_AppDefine"
		/// </summary>
        public const string TableName = "T_Base_AppDefine";
		
		/// <summary>
		/// 序列号:m_sn
		/// </summary>
        public const string SN = "m_sn";
		/// <summary>
		/// 行标识字:m_rid
		/// </summary>
        public const string RID = "m_rid";
		/// <summary>
		/// 应用编码:m_app_id
		/// </summary>
        public const string AppID = "m_app_id";
		/// <summary>
		/// 中文简称:m_name_cn
		/// </summary>
        public const string NameCN = "m_name_cn";
		/// <summary>
		/// 英文简称:m_name_en
		/// </summary>
        public const string NameEN = "m_name_en";
		/// <summary>
		/// 能否包含模块:m_hasmodule
		/// </summary>
        public const string HasModule = "m_hasmodule";
		/// <summary>
		/// 摘要:m_summarize
		/// </summary>
        public const string Summarize = "m_summarize";
		/// <summary>
		/// 组策略编码:m_group_policy
		/// </summary>
        public const string GroupPolicy = "m_group_policy";
		/// <summary>
		/// 证书策略编码:m_certificate_policy
		/// </summary>
        public const string CertificatePolicy = "m_certificate_policy";
		/// <summary>
		/// 附加配置:m_attach
		/// </summary>
        public const string Attach = "m_attach";
	}
}
