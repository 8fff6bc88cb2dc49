namespace Albelia.Common
{
    /// <summary>
    /// 权利管理权限项名
    /// </summary>
    public struct SRightManagerRightKey 
    {
        /// <summary>
        /// 查询权限
        /// </summary>
        public const string Query = "p_query"; // key
        /// <summary>
        /// 编辑权限
        /// </summary>
        public const string Edit = "p_edit"; // key
    }
}
