using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：角色权利列表
    /// </summary>
    public struct TRoleRightList
    {
        #region 变量

        /// <summary>
        /// 表名:"T_Base_RoleRightList"
        /// </summary>
        public static string TableName = "T_Base_RoleRightList";
        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 角色编码:m_role_code
        /// </summary>
        public static string RoleCode = "m_role_code";
        /// <summary>
        /// 权利对象编码: m_rightobj_code
        /// </summary>
        public static string RightObjectCode = "m_rightobj_code";
        /// <summary>
        /// 权利编码:m_right_code
        /// </summary>
        public static string RightCode = "m_right_code";
        #endregion
    }
}
