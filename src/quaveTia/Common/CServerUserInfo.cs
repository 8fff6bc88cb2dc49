/*
 * User-information type whose instances are created as local users. The public constructor takes
 * the application role and helper container from the caller and stores them as given.
 */
using System;
using System.Runtime.InteropServices;

using quaveTia.Common;

namespace quaveTia.Common
{
    /// <summary>
    /// 应用中央服务器),负责本地用户用户、角色与权限管理，主要用于客户端在线边缘系统
    /// 自建用户授权模式-本地用户授权
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CServerUserInfo : CBaseUserInfo, IUserInfo
    {
        #region 构造方法
        /// <summary>
        /// 构造实例
        /// </summary>
        private CServerUserInfo()
        {
            // The private constructor creates its own empty helper container and leaves the
            // application role unset.
            this.m_HelperContainer = new CHelperContainer();
            this.m_UserType = ESysUserType.LocalUser;
        }

        /// <summary>
        /// 构造用户信息参考
        /// </summary>
        /// <param name="AppRole"></param>
        public CServerUserInfo(IAppRole AppRole, CHelperContainer AHelperContainer)
        {
            this.m_HelperContainer = AHelperContainer;
            this.m_AppRole = AppRole;
            this.m_UserType = ESysUserType.LocalUser;
        }
        #endregion
    }
}
