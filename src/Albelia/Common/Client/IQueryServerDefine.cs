namespace Albelia.Common.Client
{
    /// <summary>
    /// 查询服务器定义相关服务定义
    /// </summary>
    public interface IQueryServerDefine
    {
        /// <summary>
        /// 根据服务器定义ID查询服务器定义
        /// </summary>
        CServerDefine QueryServerDefine(int AServerID);
    }
}
