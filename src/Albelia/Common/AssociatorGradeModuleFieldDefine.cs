using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
	/// 等级模块列表字段定义
	/// </summary>
	public static class AssociatorGradeModuleFieldDefine
	{
		/// <summary>
		/// 表名:"T_Grade_ModuleList"
		/// </summary>
        public const string TableName = "T_Grade_ModuleList";
		/// <summary>
		/// 行标识字:m_rid
		/// </summary>
        public const string RId = "m_rid";
		/// <summary>
		/// 序列号:m_sn
		/// </summary>
        public const string SN = "m_sn";
		/// <summary>
		/// 等级编码:m_grade_id
		/// </summary>
        public const string GradeID = "m_grade_id";
		/// <summary>
		/// 应用编码:m_app_id
		/// </summary>
        public const string AppID = "m_app_id";
		/// <summary>
		/// 应用名称:m_app_name
		/// </summary>
        public const string AppName = "m_app_name";
		/// <summary>
		/// 模块编码:m_module_id
		/// </summary>
        public const string ModuleID = "m_module_id";
		/// <summary>
		/// 模块英文名:m_name_en
		/// </summary>
        public const string ModuleNameEn = "m_name_en";
		/// <summary>
		/// 模块中文名:m_name_cn
		/// </summary>
        public const string ModuleNameCn = "m_name_cn";
	}
}
