namespace Albelia.Common
{
    /// <summary>
    /// 名称：机构种类权限项名
    /// 用途：定义机构种类权限接口配置的KEY值
    /// </summary>
    public struct SOrganKindRightKey 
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
