using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：组角色关系表
    /// </summary>
    public struct TGroupRoleRelation
    {
        /// <summary>
        /// 表名:"T_Base_GroupRoleRelation"
        /// </summary>
        public static string TableName = "T_Base_GroupRoleRelation";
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
        /// 组角色ID:m_grouprole_id
        /// </summary>
        public static string GroupRoleID = "m_grouprole_id";
        /// <summary>
        /// 用户组的编码:m_usergroup_code
        /// </summary>
        public static string UserGroupCode = "m_usergroup_code";
        /// <summary>
        /// 角色的编码:m_role_code
        /// </summary>
        public static string RoleCode = "m_role_code";
    }
}
