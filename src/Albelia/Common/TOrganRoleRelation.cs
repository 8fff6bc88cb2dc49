using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
	/// 名称：角色和机构关系表
	/// </summary>  
	public struct TOrganRoleRelation
	{
        /// <summary>
        /// 表名:"T_OrganRoleRelation"
        /// </summary>
        public static string TableName = "T_OrganRoleRelation";		
        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 机构编码:m_organ_code
        /// </summary>
        public static string OrganCode = "m_organ_code";
        /// <summary>
        /// 角色编码:m_role_code
        /// </summary>
        public static string RoleCode = "m_role_code";
        /// <summary>
        /// 角色名称:m_role_name
        /// </summary>
        public static string RoleName = "m_role_name";
        /// <summary>
        ///机构名称
        /// </summary>
        public static string OrganName = "m_organ_name";
    }
}
