/*
 * Keeps an in-memory registry of user accounts on the server side. CServerUserController owns the
 * list and does the work: it creates a server info object or an associator for each registration,
 * checks the requested account against the new object's UserID, and looks users up by type or by
 * application name. CServerUserManager wraps one lazily created controller and takes the m_Object
 * lock around every call, so all callers share one list; Instance exposes that same lock object.
 * Registration through the manager uses the role's application name as the account.
 */
using System;
using System.Collections.Generic;

using quaveTia.Common;

namespace quaveTia.Services
{
    using quaveTia.Common;
    using quaveTia.Services;
    /// <summary>
    /// 服务器端：用户控制器
    /// </summary>

    internal class CServerUserController : CBaseManager
    {
        /// <summary>
        /// Registered users in insertion order; nothing stops two entries with the same account.
        /// </summary>
        private List<IUserInfo> m_UserList = new List<IUserInfo>();
        /// <summary>
        /// Only stored and returned here; FindLocalUserInfo matches each user's own AppName
        /// instead.
        /// </summary>
        private string m_AppName = string.Empty;

        /*构造函数与析构函数*/
        public CServerUserController()
        {

        }

        /*属性*/
        #region    Count - 用户个数
        // 用户个数
        public int Count 
        {
            get { return this.m_UserList.Count; }
        }
        #endregion 

        #region    AppName - 程序名称
        // 程序名称
        public string AppName 
        {
            get { return this.m_AppName; }
            set { this.m_AppName = value; }
        }
        #endregion 


        #region    Items - 获取所有注入该应用程序用户账号
        // 获取所有注入该应用程序用户账号
        public List<IUserInfo> Items(ESysUserType AUserType)
        {
            // A new list is returned, so callers can change it without touching the registry,
            // though the user objects themselves are shared.
            List<IUserInfo> _Items = new List<IUserInfo>();

            foreach (IUserInfo _Item in this.m_UserList)
            {
                if( _Item.UserType == AUserType )
                {
                    _Items.Add(_Item);
                }
            }
            return _Items;
        }
        #endregion 


        #region    RegisterUser - 注入用户
        // 根据身份信息注入用户
        /// <summary>
        /// 注入用户账户
        /// 如果不提供用户名，用缺省账户
        /// </summary>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APassword">密码</param>
        /// <param name="AppRole">应用程序角色</param>
        /// <param name="AUserType">用户类型</param>
        /// <returns></returns>
        public IUserInfo RegisterUser(string AUserAccounts, string APassword, IAppRole AppRole, ESysUserType AUserType)
        {
            IUserInfo _UserInfo = null;
            try
            {
                if (AUserAccounts == null || AUserAccounts.Equals(string.Empty))
                {
                    // A missing account gets a fresh GUID in N format, 32 hex digits without
                    // hyphens, so each registration has a non-empty name.
                    AUserAccounts = Guid.NewGuid().ToString("N");
                }
                APassword = CCommonOperation.CheckString(APassword);
                _UserInfo = this.CreateUser(AUserAccounts, APassword, AppRole, AUserType);

                this.m_UserList.Add(_UserInfo);

            }
            catch (Exception e)
            {
                // A failure is logged through ErrorTransact and passed on to m_ErrorManager; the
                // return value is then whatever _UserInfo held when the exception occurred, null
                // if creation failed.
                this.ErrorTransact(e.Message);
                this.m_ErrorManager.RaiseException(e.Message);
            }
            return _UserInfo;
        }
        #endregion 


        #region    UnRegisterUser - 注销用户
        // 根据用户ID注销用户
        public bool UnRegisterUser(IUserInfo AUserInfo)
        {
            bool _Result = false;
            if (AUserInfo != null)
            {
                // Removal uses the list's equality test, so only the registered object, or one
                // equal to it, is removed; a null user gives false.
                if (this.m_UserList.Contains(AUserInfo))
                {
                    _Result = this.m_UserList.Remove(AUserInfo);
                }
            }
            return _Result;
        }
        #endregion 


        #region    CreateUser- 创建用户
        // 创建用户
        private IUserInfo CreateUser(string AUserAccounts, string APassword, IAppRole AppRole, ESysUserType AUserType)
        {
            IUserInfo _UserInfo = null;

            // ServerLocal users get a server info object, every other type a member (associator) one.
            if (ESysUserType.ServerLocal == AUserType)
            {
                // The server info object gets no account or password here; CheckUserAccounts fills
                // them in below.
                _UserInfo = new CServerUserInfo(AppRole, this.m_HelperContainer);
            }
            else
            {
                _UserInfo = new CAssociator(AUserAccounts, APassword, AppRole, this.m_HelperContainer);
            }
            // A rejected account leaves the result null and reports through m_ErrorManager.
            if (!this.CheckUserAccounts(_UserInfo, AUserAccounts, APassword))
            {
                _UserInfo = null;
                m_ErrorManager.RaiseException("UserAccounts is invalid.");
            }
            return _UserInfo;
        }
        // 对用户账户进行安全确认
        private bool CheckUserAccounts(IUserInfo AUserInfo, string AUserAccounts, string APassword)
        {
            bool Result = false;
            // A blank UserID takes the requested account and password. Example: registering
            // account Sales on a fresh object sets UserID to Sales.
            if (AUserInfo.UserID.Equals(string.Empty))
            {
                AUserInfo.UserID = AUserAccounts;
                AUserInfo.Password = APassword;
                Result = true;
            }
            else if (string.Compare(AUserInfo.UserID, AUserAccounts, StringComparison.CurrentCulture) == 0)
            {
                // An existing UserID must equal the account under a current-culture comparison,
                // and then only the password is replaced; any other UserID rejects the
                // registration.
                AUserInfo.Password = APassword;
                Result = true;
            }
            return Result;
        }
        #endregion 


        #region    GetSysUserInfo - 获取登陆者的安全信息
        // 获取登陆者的安全信息
        public IUserInfo FindLocalUserInfo(string AppName)
        {
            IUserInfo AUserInfo = null;
            foreach (IUserInfo _UserInfo in this.m_UserList)
            {
                // AppName is matched ordinally ignoring case, only ServerLocal users qualify, and
                // the first match wins.
                if (_UserInfo.AppName.Equals(AppName, StringComparison.OrdinalIgnoreCase)
                    && _UserInfo.UserType == ESysUserType.ServerLocal)
                {
                    AUserInfo = _UserInfo;
                    break;
                }
            }
            return AUserInfo;
        }
        #endregion 
    }

    /// <summary>
    /// 用户信息登录操作
    /// </summary>
    public static class CServerUserManager
    {
        #region    UserAccountsController - 桌面客户端程序用户管理器
        // 桌面客户端程序用户管理器
        private static CServerUserController UserAccountsController
        {
            get
            {
                // Created on first use under the lock, so concurrent first calls still share one
                // controller; public members already hold the same lock, and re-entering it on the
                // same thread is allowed.
                lock (m_Object)
                {
                    if (m_UserAccountsManager == null)
                    {
                        m_UserAccountsManager = new CServerUserController();
                    }
                    return m_UserAccountsManager;
                }
            }
        }
        #endregion 


        #region    Instance - 锁定对象实例
        // 锁定对象实例
        private static readonly object m_Object = new object();

        // 锁定对象实例
        public static object Instance
        {
            // Hands out the lock object so outside code can hold it across several calls.
            get { return m_Object; }
        }
        #endregion 


        #region    AppName - 三方提供的程序
        // 三方提供的程序
        internal static string AppName
        {
            get
            {
                lock (m_Object)
                {
                    return UserAccountsController.AppName;
                }
            }
            set
            {
                lock (m_Object)
                {
                    UserAccountsController.AppName = value;
                }
            }
        }
        #endregion 


        #region    Items - 获取所有注入该应用程序用户账号
        // 获取所有注入该应用程序用户账号
        public static List<IUserInfo> Items(ESysUserType AUserType)
        {
            lock (m_Object)
            {
                return UserAccountsController.Items(AUserType);
            }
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
        public static IUserInfo RegisterUser(IAppRole AppRole, ESysUserType AUserType)
        {
            lock (m_Object)
            {
                // The account is the role's AppName with an empty password; a null or empty
                // AppName falls back to a generated GUID in the controller.
                return UserAccountsController.RegisterUser(AppRole.AppName, "", AppRole, AUserType);
            }
        }
        #endregion 


        #region    UnRegisterUser - 注销用户
        // 根据用户ID注销用户
        public static bool UnRegisterUser(IUserInfo AUserInfo)
        {
            lock (m_Object)
            {
                // Dispatches on user type; both branches end in the same controller removal, and
                // any other type is refused.
                if (AUserInfo.UserType == ESysUserType.Associator)
                {
                    return UnRegisterAssociator(AUserInfo);
                }
                else if (AUserInfo.UserType == ESysUserType.ServerLocal)
                {
                    return UnRegisterLocalUser(AUserInfo);
                }
                else
                    return false;
            }
        }

        private static bool UnRegisterAssociator(IUserInfo AUserInfo)
        {
            return UserAccountsController.UnRegisterUser(AUserInfo);
        }

        private static bool UnRegisterLocalUser(IUserInfo AUserInfo)
        {
            return UserAccountsController.UnRegisterUser(AUserInfo);
        }
        #endregion 


        #region    GetSysUserInfo - 获取登陆者的安全信息
        // 获取登陆者的安全信息
        public static IUserInfo FindLocalUserInfo(string AppName)
        {
            lock (m_Object)
            {
                return UserAccountsController.FindLocalUserInfo(AppName);
            }
        }
        #endregion 

        /// <summary>
        /// Null until UserAccountsController first runs; read and set only under m_Object.
        /// </summary>
        private static CServerUserController m_UserAccountsManager = null;
    }
}
