namespace Albelia.Common
{
    /// <summary>
    /// 名称：机构权限项名
    /// 用途：定义机构权限接口配置的KEY值
    /// </summary>
    public struct SOrganRightKey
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
        /// <summary>
        /// 管理下级机构权限
        /// </summary>
        public const string ManagerNextLevel = "p_manager_next_level"; // key
        /// <summary>
        /// 管理所有机构权限
        /// </summary>
        public const string ManagerAll = "p_manager_all"; // key
        /// <summary>
        /// 在自身机构创建用户的权限
        /// </summary>
        public const string CreateUserofSelf = "p_create_userofself"; // key
        /// <summary>
        /// 下级机构创建用户的权限
        /// </summary>
        public const string CreateNextLevelUser = "p_create_next_level_user"; // key
    }
}
