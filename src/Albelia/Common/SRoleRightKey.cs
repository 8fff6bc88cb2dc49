namespace Albelia.Common
{
    /// <summary>
    /// 名称：角色权限项名
    /// 用途：定义角色权限接口配置的KEY值
    /// </summary>
    public struct SRoleRightKey
    {
        /// <summary>
        /// 查询清单权限
        /// </summary>
        public const string QueryList = "p_query_list"; // key
        /// <summary>
        /// 查询详细权限
        /// </summary>
        public const string Query = "p_query"; // key
        /// <summary>
        /// 添加权限
        /// </summary>
        public const string Add = "p_add"; // key
        /// <summary>
        /// 编辑权限
        /// </summary>
        public const string Edit = "p_edit"; // key
        /// <summary>
        /// 删除权限
        /// </summary>
        public const string Delete = "p_delete"; // key
    }
}
