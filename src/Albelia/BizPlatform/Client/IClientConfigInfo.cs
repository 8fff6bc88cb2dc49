/*
 * Exposes the client's database connection string read-only over COM; nothing else is declared.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClientConfigInfo
    {
        #region 获取报价平台客户端相关的配置信息
        string DBConnectionString { get;}
        #endregion
    }
}
