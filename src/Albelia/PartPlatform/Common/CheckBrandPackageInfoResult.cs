namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 检查品牌包信息的结果
    /// </summary>
    public enum CheckBrandPackageInfoResult
    {
        /// <summary>
        /// 客户端计算机上是最新版本
        /// </summary>
        ClientIsNewest,
        /// <summary>
        /// 是最新版本
        /// </summary>
        Newest,
        /// <summary>
        /// 不是最新版本
        /// </summary>
        Old,
        /// <summary>
        /// 没有找到
        /// </summary>
        NotFound,
        /// <summary>
        /// 查询出错
        /// </summary>
        QueryError
    }
}
