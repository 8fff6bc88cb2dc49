using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 在线用户数据服务接口
    /// </summary>
    internal interface IOnlineUserDataSvc
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ADataSvc"></param>
        void Init(IDataAccess ADataSvc);
        /// <summary>
        /// 获取在线用户
        /// </summary>
        /// <param name="AMessage"></param>
        /// <returns></returns>
        ExDataTable GetOnlineUser(out string AMessage);
        /// <summary>
        /// 验证用户是否注册
        /// </summary>
        /// <param name="ALoginInfo"></param>
        /// <param name="AMessage"></param>
        /// <returns></returns>
        bool IsUserOnline(SFactoryUserLoginInfo ALoginInfo, out string AMessage);
        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="ALoginInfo"></param>
        /// <param name="AMessage">用户信息</param>
        /// <returns></returns>
        bool RegistOnlineUser(SFactoryUserLoginInfo ALoginInfo, out string AMessage);
        /// <summary>
        /// 用户退出
        /// </summary>
        /// <param name="ALoginInfo"></param>
        /// <param name="AMessage"></param>
        /// <returns></returns>
        bool UnRegisterOnlineUser(SFactoryUserLoginInfo ALoginInfo, out string AMessage);
        /// <summary>
        /// 查询应用系统的在线用户数量
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="AMessage"></param>
        /// <returns></returns>
        long QueryOnlineUserAmount(string AppID, out string AMessage);
        /// <summary>
        /// 整理数据
        /// </summary>
        /// <returns></returns>
        bool TrimData(out string AMessage);
    }
}
