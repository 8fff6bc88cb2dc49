namespace quaveTia.Client.Common
{
    /// <summary>
    /// 客户端数据服务管理：与服务器端按应用、库、线程缓存数据服务的方式相同
    /// </summary>
    public class CDataSvcManager : quaveTia.Services.CServerDataSvcManager
    {
    }
}
