using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：组用户关系表
    /// </summary>
    public struct TGroupUserRelation
    {
        /// <summary>
        /// 表名:"T_Base_GroupUserRelation"
        /// </summary>
        public static string TableName = "T_Base_GroupUserRelation";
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
        /// 组用户ID:m_groupuser_id
        /// </summary>
        public static string GroupUserID = "m_groupuser_id";
        /// <summary>
        /// 用户组的编码:m_usergroup_code
        /// </summary>
        public static string UserGroupCode = "m_usergroup_code";
        /// <summary>
        /// 账号编码:m_account_code
        /// </summary>
        public static string AccountCode = "m_account_code";
    }
}
