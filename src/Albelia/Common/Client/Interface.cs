/*
 * Defines the account-management application: log in with a key, log out, list remote servers and
 * open one. It also declares a delegate that passes the DataRow of a newly set account.
 */
using System.Data;

using quaveTia.Common.Data;
using quaveTia.Common;

using Albelia.Common.Client;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 典型用户管理应用程序接口定义
    /// </summary>
    public interface IAccountsManagerApp
    {
        string AccountsServerInfo
        {
            get;
        }
        System.Collections.Generic.List<CRemoteServerInfo> ServerList
        {
            get;
        }
        bool Login(string sKey);
        bool Logout();
        bool OpenServer(CRemoteServerInfo AServerInfo);
        System.Collections.Generic.List<CRemoteServerInfo> GetServerList();
    }
    #region 事件代理
    public delegate void OnSetNewAccountEvent(DataRow ARow);
    #endregion
}
