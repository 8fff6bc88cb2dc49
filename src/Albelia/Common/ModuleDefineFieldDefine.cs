using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
	/// 模块定义表字段定义
	/// </summary>
	public static class ModuleDefineFieldDefine
	{
		/// <summary>
		/// 表名:"T_Base_ModuleDefine"
		/// </summary>
        public const string TableName = "T_Base_ModuleDefine";
		/// <summary>
		/// 行标识字:m_rid
		/// </summary>
        public const string RId = "m_rid";
		/// <summary>
		/// 序列号:m_sn
		/// </summary>
        public const string SN = "m_sn";
		/// <summary>
		/// 应用编码:m_app_id
		/// </summary>
        public const string App_id = "m_app_id";
		/// <summary>
		/// 模块编码:m_module_id
		/// </summary>
        public const string Module_id = "m_module_id";
		/// <summary>
		/// 模块英文名:m_name_en
		/// </summary>
        public const string Name_en = "m_name_en";
		/// <summary>
		/// 模块中文名:m_name_cn
		/// </summary>
        public const string Name_cn = "m_name_cn";
		/// <summary>
		/// 摘要:m_summarize
		/// </summary>
        public const string Summarize = "m_summarize";
		/// <summary>
		/// 验证比较方式:m_hascheck
		/// </summary>
        public const string Hascheck = "m_hascheck";
		/// <summary>
		/// 是否可授权:m_isauthorize
		/// </summary>
        public const string IsAuthorize = "m_isauthorize";
		/// <summary>
		/// 服务ID最大不得超过30位:m_service_id
		/// </summary>
        public const string ServiceID = "m_service_id";
	}
}
