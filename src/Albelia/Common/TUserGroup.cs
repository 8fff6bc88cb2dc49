using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：用户组表
    /// </summary>	
    public struct TUserGroup
    {
        /// <summary>
        /// 表名:"T_Base_UserGroup"
        /// </summary>
        public static string TableName = "T_Base_UserGroup";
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
        /// 用户组编码:m_usergroup_code
        /// </summary>
        public static string UserGroupCode = "m_usergroup_code";
        /// <summary>
        /// 名称:m_name
        /// </summary>
        public static string Name = "m_name";
        /// <summary>
        /// 状态:m_status
        /// </summary>
        public static string Status = "m_status";
        /// <summary>
        /// 描述:m_describe
        /// </summary>
        public static string Describe = "m_describe";
    }
}
