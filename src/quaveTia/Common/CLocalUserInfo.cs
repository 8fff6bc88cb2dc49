/*
 * Builds local-user records: each constructor stores the login name, password, application role
 * and helper container in fields from CBaseUserInfo and marks the user type as LocalUser. The two
 * public constructors differ only in where the user ID comes from: a new GUID or one the caller
 * supplies. The private parameterless constructor instead creates its own helper container and
 * role. LoginServer's getter throws an exception on every read.
 */
using System;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    /// <summary>
    /// 本地用户信息类
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CLocalUserInfo: CBaseUserInfo,IUserInfo
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        private CLocalUserInfo() 
        {
            // Only this constructor creates a helper container and a CUserRole itself; the public
            // constructors leave m_Role as it is and take the helper container from the caller.
            m_HelperContainer = new CHelperContainer();
            m_UserType = ESysUserType.LocalUser;
            m_Role = new CUserRole();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ALoginName">用户登录名</param>
        /// <param name="APassword">用户登录密码</param>
        /// <param name="AppRole"></param>
        /// <param name="AHelperContainer"></param>
        public CLocalUserInfo(
            string ALoginName, 
            string APassword,
            IAppRole AppRole,
            CHelperContainer AHelperContainer
            ) 
        {
            this.m_LoginName = ALoginName;
            this.m_Password = APassword;
            // The "N" format gives 32 hex digits with no hyphens, so every user built through this
            // constructor gets a new ID, even for the same login name.
            this.m_UserID = Guid.NewGuid().ToString("N");
            this.m_UserType = ESysUserType.LocalUser;
            this.m_AppRole = AppRole;
            this.m_HelperContainer = AHelperContainer;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ALoginName">用户登录名</param>
        /// <param name="AUserID">用户生成ID</param>
        /// <param name="APassword">用户登录密码</param>
        /// <param name="AppRole"></param>
        /// <param name="AHelperContainer"></param>
        public CLocalUserInfo(
            string ALoginName, 
            string AUserID, 
            string APassword,
            IAppRole AppRole,
            CHelperContainer AHelperContainer
            )
        {
            this.m_LoginName = ALoginName;
            this.m_Password = APassword;
            // The caller's ID is kept as given, so a user rebuilt from stored data keeps the same
            // identity.
            this.m_UserID = AUserID;
            this.m_UserType = ESysUserType.LocalUser;
            this.m_AppRole = AppRole;
            this.m_HelperContainer = AHelperContainer;
        }

        /// <summary>
        /// 登录服务器的信息
        /// </summary>
        public CServerInfo LoginServer
        {
            get
            {
                throw (new Exception("The method or operation is not implemented."));
            }
        }
    }
}
