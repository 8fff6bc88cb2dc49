/*
 * Exposes the platform configuration controller through static methods that all run under one
 * shared lock, so registrations and lookups from different threads are serialized. The controller
 * is created lazily on first use. Each RegisterPlatformConfig overload takes the platform level
 * from a CPlatformAttribute on a type and forwards to the controller. That type is either the
 * calling method's declaring type or one passed in. When the attribute is absent, nothing is
 * registered and null is returned. GetPlatformConfig and FindUserInfo forward lookups to the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace quaveTia.Services
{
    /// <summary>
    /// 服务端平台配置管理器
    /// </summary>
    public static class CServerPlatformConfigManager
    {
        #region 属性
        /// <summary>
        /// Creates the controller lazily under m_Object. Callers in this class already hold that
        /// lock, and Monitor locks are re-entrant, so the nested lock on the same thread does not
        /// block.
        /// </summary>
        private static CServerPlatformConfigController PlatformConfigController
        {
            get
            {
                lock (m_Object)
                {
                    if (m_PlatformConfigController == null)
                    {
                        m_PlatformConfigController = new CServerPlatformConfigController();
                    }
                    return m_PlatformConfigController;
                }
            }
        }

        /// <summary>
        /// Returns the lock object itself, so outside code can lock on the same object these
        /// methods use.
        /// </summary>
        public static object Instance
        {
            get { return m_Object; }
        }
        #endregion

        #region 字段
        static readonly object m_Object = new object();
        private static CServerPlatformConfigController m_PlatformConfigController = null;
        #endregion

        #region 公共方法
        /// <summary>
        /// 注册平台配置
        /// </summary>
        /// <param name="AUserInfo">用户信息</param>
        /// <returns>返回系统配置角色ISysConfigRole</returns>
        public static quaveTia.Common.ISysConfigRole RegisterPlatformConfig(quaveTia.Common.IUserInfo AUserInfo)
        {
            lock (m_Object)
            {
                quaveTia.Common.ISysConfigRole aResult = null;
                quaveTia.Common.EAppType aAppType = AUserInfo.AppType;
                quaveTia.Common.EPlatformType aPlatformType;

                // Frame 0 is this method and frame 1 is its caller, so the platform attribute is
                // read from the class of whichever method called RegisterPlatformConfig.
                System.Diagnostics.StackTrace aStackTrace = new StackTrace();
                Type aRemoteObjectType = aStackTrace.GetFrame(1).GetMethod().DeclaringType;

                // GetCustomAttributes(false) ignores attributes inherited from base classes, so
                // the attribute must sit on that class itself. Only the first CPlatformAttribute
                // found is used.
                object[] aClassObjs = aRemoteObjectType.GetCustomAttributes(false);
                foreach (Attribute aCustomAttribute in aClassObjs)
                {
                    if (aCustomAttribute is quaveTia.Common.Attribute.CPlatformAttribute)
                    {
                        aPlatformType = ((quaveTia.Common.Attribute.CPlatformAttribute)aCustomAttribute).PlatformType;
                        // The empty path means the controller registers only the role and stores
                        // no config manager for the user.
                        aResult = PlatformConfigController.RegisterPlatformConfig(AUserInfo, aPlatformType, string.Empty);
                        break;
                    }
                }

                return aResult;
            }
        }

        /// <summary>
        /// 注册平台配置
        /// </summary>
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="AConfigFilePath">配置文件路径</param>
        /// <returns>返回系统配置角色ISysConfigRole</returns>
        public static quaveTia.Common.ISysConfigRole RegisterPlatformConfig(quaveTia.Common.IUserInfo AUserInfo, string AConfigFilePath)
        {
            lock (m_Object)
            {
                quaveTia.Common.ISysConfigRole aResult = null;
                quaveTia.Common.EAppType aAppType = AUserInfo.AppType;
                // The BizPlatform default never reaches the controller: the call is made only
                // inside the loop, after the attribute's own value has replaced it.
                quaveTia.Common.EPlatformType aPlatformType = quaveTia.Common.EPlatformType.BizPlatform;

                System.Diagnostics.StackTrace aStackTrace = new StackTrace();
                Type aRemoteObjectType = aStackTrace.GetFrame(1).GetMethod().DeclaringType;

                object[] aClassObjs = aRemoteObjectType.GetCustomAttributes(false);
                foreach (Attribute aCustomAttribute in aClassObjs)
                {
                    if (aCustomAttribute is quaveTia.Common.Attribute.CPlatformAttribute)
                    {
                        aPlatformType = ((quaveTia.Common.Attribute.CPlatformAttribute)aCustomAttribute).PlatformType;
                        // The given path is forwarded, so a manager is stored only if the path, as
                        // returned by CheckString, is non-empty and the file exists.
                        aResult = PlatformConfigController.RegisterPlatformConfig(AUserInfo, aPlatformType, AConfigFilePath);
                        break;
                    }
                }

                return aResult;
            }
        }

        /// <summary>
        /// 注册平台配置
        /// </summary>
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="AType">类型</param>
        /// <param name="AConfigFilePath">配置文件路径</param>
        /// <returns>返回系统配置角色ISysConfigRole</returns>
        public static quaveTia.Common.ISysConfigRole RegisterPlatformConfig(quaveTia.Common.IUserInfo AUserInfo, Type AType, string AConfigFilePath)
        {
            lock (m_Object)
            {
                quaveTia.Common.ISysConfigRole aResult = null;
                quaveTia.Common.EAppType aAppType = AUserInfo.AppType;
                quaveTia.Common.EPlatformType aPlatformType = quaveTia.Common.EPlatformType.BizPlatform;

                // Reads the attribute from AType rather than from the stack, so the result does
                // not depend on which method calls this overload.
                object[] aClassObjs = AType.GetCustomAttributes(false);
                foreach (Attribute aCustomAttribute in aClassObjs)
                {
                    if (aCustomAttribute is quaveTia.Common.Attribute.CPlatformAttribute)
                    {
                        aPlatformType = ((quaveTia.Common.Attribute.CPlatformAttribute)aCustomAttribute).PlatformType;
                        aResult = PlatformConfigController.RegisterPlatformConfig(AUserInfo, aPlatformType, AConfigFilePath);
                        break;
                    }
                }

                return aResult;
            }
        }

        /// <summary>
        /// Does the same work as the overload above, with the first two parameters swapped.
        /// </summary>
        public static quaveTia.Common.ISysConfigRole RegisterPlatformConfig(Type AType, quaveTia.Common.IUserInfo AUserInfo, string AConfigFilePath)
        {
            lock (m_Object)
            {
                quaveTia.Common.ISysConfigRole aResult = null;
                quaveTia.Common.EAppType aAppType = AUserInfo.AppType;
                quaveTia.Common.EPlatformType aPlatformType = quaveTia.Common.EPlatformType.BizPlatform;

                object[] aClassObjs = AType.GetCustomAttributes(false);
                foreach (Attribute aCustomAttribute in aClassObjs)
                {
                    if (aCustomAttribute is quaveTia.Common.Attribute.CPlatformAttribute)
                    {
                        aPlatformType = ((quaveTia.Common.Attribute.CPlatformAttribute)aCustomAttribute).PlatformType;
                        aResult = PlatformConfigController.RegisterPlatformConfig(AUserInfo, aPlatformType, AConfigFilePath);
                        break;
                    }
                }

                return aResult;
            }
        }

        /// <summary>
        /// 获取平台配置文件
        /// </summary>
        /// <param name="AConfigRole">平台配置角色</param>
        /// <param name="AUserInfo">用户信息</param>
        /// <returns>系统配置管理器</returns>
        public static quaveTia.Common.IAppConfigManager GetPlatformConfig(quaveTia.Common.ISysConfigRole AConfigRole, quaveTia.Common.IUserInfo AUserInfo)
        {
            lock (m_Object)
            {
                // Dispatches on the role's level. Anything other than Application and BizPlatform
                // is served by the part-platform getter, and returning from inside the lock still
                // releases it.
                if (AConfigRole.PlatformType == quaveTia.Common.EPlatformType.Application)
                {
                    return PlatformConfigController.GetAppPlatformConfig(AConfigRole, AUserInfo);
                }
                else if (AConfigRole.PlatformType == quaveTia.Common.EPlatformType.BizPlatform)
                {
                    return PlatformConfigController.GetBizPlatformConfig(AConfigRole, AUserInfo);
                }
                else
                {
                    return PlatformConfigController.GetPartPlatformConfig(AConfigRole, AUserInfo);
                }
            }
        }

        public static List<quaveTia.Common.IUserInfo> FindUserInfo(quaveTia.Common.ISysConfigRole ASysConfigRole, Type AType)
        {
            lock (m_Object)
            {
                // Runs under the shared lock, so registrations made through this class cannot
                // change the controller's lists while this search enumerates them.
                return PlatformConfigController.FindUserInfo(ASysConfigRole, AType);
            }
        }
        #endregion
    }
}
