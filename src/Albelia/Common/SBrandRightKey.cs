namespace Albelia.Common
{
    /// <summary>
    /// 名称：品牌接口权限项名
    /// 用途：定义品牌接口权限接口配置的KEY值
    /// </summary>
    public struct SBrandRightKey 
    {
        /// <summary>
        /// 行使权
        /// </summary>
        public const string Execute="p_execute";
    }
}
