/*
 * Keeps one server-side system user and one platform configuration in static fields shared by
 * every instance and subclass. GetServerUserInfo registers both on the first call and returns the
 * cached values afterwards. GetDataSvc hands data-service creation to CServerCommonUnit.
 */
using System;

namespace quaveTia.Services
{
    public class CBaseInnerServiceManager
    {
        /// <summary>
        /// 客户端用户信息
        /// </summary>
        private static quaveTia.Common.IUserInfo m_UserInfo;
        private static quaveTia.Common.ISysConfigRole m_SysConfigRole;

        /// <summary>
        /// 构造器
        /// </summary>
        public CBaseInnerServiceManager()
        {

        }
        /// <summary>
        /// 用户登录到服务器端,并注册用户信息
        /// </summary>
        public virtual quaveTia.Common.IUserInfo GetServerUserInfo(Type AType,quaveTia.Common.IAppRole AppRole, ref quaveTia.Common.ISysConfigRole ASysConfigRole, String AConfigFilePath)
        {
            // Later calls ignore AType, AppRole and AConfigFilePath. A null result from
            // RegisterUser leaves the cache empty, so the next call tries again; ASysConfigRole is
            // then set to the cached role, which is null until one registers.
            if (m_UserInfo == null)
            {
                m_UserInfo = CServerUserManager.RegisterUser(AppRole, quaveTia.Common.ESysUserType.System);
                if (m_UserInfo != null)
                {
                    if (m_SysConfigRole == null)
                    {
                        m_SysConfigRole = CServerPlatformConfigManager.RegisterPlatformConfig(AType, m_UserInfo, AConfigFilePath);
                    }
                }
            }
            ASysConfigRole = m_SysConfigRole;
            return m_UserInfo;
        }

        /// <summary>
        /// 得到数据服务
        /// </summary>
        /// <returns></returns>
        public virtual quaveTia.Common.IDataAccess GetDataSvc(quaveTia.Common.ISysConfigRole ASysConfigRole, quaveTia.Common.IUserInfo AUserInfo, Type AType,ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            return CServerCommonUnit.GetDataSvc(ASysConfigRole, AUserInfo,AType,ref AErrorObj);
        }
    }
}
