using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：角色定义表
    /// </summary>
    public struct TRoleTable
    {
        /// <summary>
        /// 表名:"T_Base_Role"
        /// </summary>
        public static string TableName = "T_Base_Role";
        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 应用系统:m_app_id
        /// </summary>
        public static string AppID = "m_app_id";
        /// <summary>
        /// 角色编码:m_role_code
        /// </summary>
        public static string RoleCode = "m_role_code";
        /// <summary>
        /// 角色名称:m_name
        /// </summary>
        public static string RoleName = "m_name";

        /// <summary>
        /// 字段名：角色类型
        /// </summary>
        public static string RoleType = "m_type";
        /// <summary>
        /// 备注:m_remark
        /// </summary>
        public static string Remark = "m_remark";
    }
}
