using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：用户角色关系表
    /// </summary>
    public struct TUserRoleRelationTable
    {
        /// <summary>
        /// 表名:"T_Base_UserRoleRelation"
        /// </summary>
        public static string TableName = "T_Base_UserRoleRelation";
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
        /// 用户角色ID:m_userrole_id
        /// </summary>
        public static string UserRoleID = "m_userrole_id";
        /// <summary>
        /// 角色编码:m_role_code
        /// </summary>
        public static string RoleCode = "m_role_code";
        /// <summary>
        /// 账户编码:m_account_code
        /// </summary>
        public static string AccountCode = "m_account_code";
    }
}
