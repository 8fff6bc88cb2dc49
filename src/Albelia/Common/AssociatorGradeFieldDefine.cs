using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
	/// 会员等级表字段定义
	/// </summary>
	public static class AssociatorGradeFieldDefine
	{
		/// <summary>
		/// 表名:"T_Associator_Grade"
		/// </summary>
        public const string TableName = "T_Associator_Grade";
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
		/// 等级键:m_code
		/// </summary>
        public const string Code = "m_code";
		/// <summary>
		/// 等级名称:m_name
		/// </summary>
        public const string Name = "m_name";
		/// <summary>
		/// 是否通用等级:m_isgeneral
		/// </summary>
        public const string IsGeneral = "m_isgeneral";
	}
}
