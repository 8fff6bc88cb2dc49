/*
 * Implements IUserAccountsManager over the static CServerUserManager, so every adapter instance
 * finds, registers and unregisters users in the same locked, process-wide list.
 */
using System;

namespace quaveTia.Services
{
    using quaveTia.Common;

    /// <summary>
    /// 服务器端端调用客户端端程序适配器实现类
    /// </summary>
    [Serializable]
    public class CServerUserAdapter : IUserAccountsManager
    {
        #region   构造函数与析构

        #region    CServerUserAdapter - 构造函数
        // 构造函数
        public CServerUserAdapter()
        {
        }
        #endregion 

        #endregion 


        #region  属性方法

        #region    FindLocalUserInfo - 获取用户账户信息
        // 获取登陆者的安全信息
        public IUserInfo FindLocalUserInfo(string AppName)
        {
            // Returns the first ServerLocal user whose AppName matches ignoring case, or null.
            return CServerUserManager.FindLocalUserInfo(AppName);
        }
        #endregion 


        #region    RegisterUser - 注入用户
        // 根据身份信息注入用户
        /// <summary>
        /// 注入用户账户
        /// 以应用程序名称作为用户账号
        /// </summary>
        /// <param name="AppRole">应用程序角色</param>
        /// <param name="AUserType">用户类型</param>
        /// <returns></returns>
        public IUserInfo RegisterUser(IAppRole AppRole, ESysUserType AUserType)
        {
            // The role's AppName becomes the account name, registered with an empty password.
            return CServerUserManager.RegisterUser(AppRole, AUserType);
        }
        #endregion


        #region    UnRegisterUser - 注销用户
        // 根据用户ID注销用户
        public bool UnRegisterUser(IUserInfo AUserInfo)
        {
            // Only Associator and ServerLocal users can be removed; other user types give false.
            return CServerUserManager.UnRegisterUser(AUserInfo);
        }
        #endregion 


        #region    FreeServerPassport - 释放服务器通行证
        // 释放服务器通行证
        public void FreeServerPassport()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region    RequestServerPassport - 请求获取远程服匿名人团通行证
        // 请求获取远程服匿名人团通行证
        public byte[] RequestServerPassport()
        {
            throw new Exception("The method or operation is not implemented.");
            
        }
        #endregion 

        #endregion 
    }
}
