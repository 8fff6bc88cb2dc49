using System.Collections.Generic;
using System.Windows.Forms;
using quaveTia.Common;


namespace quaveTia.Client.Common
{
    /// <summary>
    /// 服务器地址管理器
    /// </summary>
    public interface IServerList
    {
        /// <summary>
        /// 数量
        /// </summary>
        int ServerCount { get; }

        /// <summary>
        /// 按序号访问
        /// </summary>
        CRemoteServerInfo this[int AIndex]
        { get; }

        #region 查询方法
        /// <summary>
        /// 查询本地登录点列表
        /// </summary>
        /// <returns>本地登录点列表</returns>
        List<CRemoteServerInfo> FindLocalLoginServer();

       /// <summary>
       /// 查询远程登录点列表
       /// </summary>
       /// <returns>远程登录点列表</returns>
        List<CRemoteServerInfo> FindRemoteLoginServer();

       /// <summary>
       /// 查询本地业务服务点
       /// </summary>
       /// <returns>本地业务服务点列表</returns>
        List<CRemoteServerInfo> FindLocalBizServer();

       /// <summary>
       /// 查询远程业务服务点
       /// </summary>
       /// <returns>远程业务服务点列表</returns>
        List<CRemoteServerInfo> FindRemoteBizServer();

        /// <summary>
        /// 查询本地合作平台服务点
        /// </summary>
        /// <returns>本地合作平台服务点列表</returns>
        List<CRemoteServerInfo> FindLocalPartServer(); 

        /// <summary>
        /// 查询远程合作平台服务点
        /// </summary>
        /// <returns>远程合作平台服务点列表</returns>
        List<CRemoteServerInfo> FindRemotePartServer();
        #endregion

        #region 服务点方法

        /// <summary>
        /// 查询可用的远程服务点
        /// </summary>
        CRemoteServerInfo FindUsableRemoteServer(EPlatformType APlatformType,EServerBizType AServerBiztype);

        /// <summary>
        /// 添加服务点
        /// </summary>
        void AddRemoteServer(CRemoteServerInfo AServer);
        #endregion 
    }

    /// <summary>
    /// Values are fixed at 0 and 1, so reordering members keeps their numbers. A new member needs
    /// its own explicit value to avoid a clash.
    /// </summary>
    public enum EditType
    {
        Server = 0,
        DB = 1
    }


}
