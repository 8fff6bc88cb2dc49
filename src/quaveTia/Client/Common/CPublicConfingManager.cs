/*
 * Static entry point to one lazily created CPublicConfingController that every method forwards to.
 * Each call runs under the same lock, so registration, lookup and merging never overlap across
 * threads. GetPlatformConfig chooses the controller getter by the role's platform type.
 * MergeConfig reads the user's edited copy of the platform config file and folds its servers and
 * default database into a config that is already loaded. Nothing is merged when the user file is
 * missing.
 */
using System.IO;
using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 公用配置服务：进程内唯一的 CPublicConfingController 的静态入口
    /// </summary>
    public static class CPublicConfingManager
    {
        private static readonly object m_Object = new object();
        private static CPublicConfingController m_Controller;

        /// <summary>
        /// The controller is created on first use and then kept for the life of the process.
        /// </summary>
        private static CPublicConfingController Controller
        {
            get
            {
                // Every public method already holds m_Object when it reaches this getter. Monitor
                // locks are reentrant, so taking the lock a second time on the same thread does
                // not block.
                lock (m_Object)
                {
                    if (m_Controller == null)
                    {
                        m_Controller = new CPublicConfingController();
                    }
                    return m_Controller;
                }
            }
        }

        public static ISysConfigRole RegisterPlatformConfig(IAppRole AppRole, EPlatformType APlatformType)
        {
            lock (m_Object) { return Controller.RegisterPlatformConfig(AppRole, APlatformType); }
        }

        public static ISysConfigRole RegisterPlatformConfig(IAppRole AppRole, EPlatformType APlatformType, string AConfigFilePath)
        {
            lock (m_Object) { return Controller.RegisterPlatformConfig(AppRole, APlatformType, AConfigFilePath); }
        }

        public static ISysConfigRole MergePlatformConfig(IUserInfo AUserInfo, EPlatformType APlatformType, string ATargetConfigFilePath, string AConfigFilePath)
        {
            lock (m_Object) { return Controller.MergePlatformConfig(AUserInfo, APlatformType, ATargetConfigFilePath, AConfigFilePath); }
        }

        public static ISysConfigRole RegisterPlatformConfigRole(IUserInfo AUserInfo, EPlatformType APlatformType)
        {
            lock (m_Object) { return Controller.RegisterPlatformConfigRole(AUserInfo, APlatformType); }
        }

        public static ISysConfigRole RegisterPlatformConfigRole(IAppRole AppRole, EPlatformType APlatformType)
        {
            lock (m_Object) { return Controller.RegisterPlatformConfigRole(AppRole, APlatformType); }
        }

        public static ISysConfigRole QueryConfigRole(IAppRole AppRole, EPlatformType APlatformType)
        {
            lock (m_Object) { return Controller.QueryConfigRole(AppRole, APlatformType); }
        }

        /// <summary>
        /// 按角色的平台类型取配置（经权限审核）
        /// </summary>
        public static IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole)
        {
            lock (m_Object)
            {
                // Routing by platform type: Application goes to the app getter and BizPlatform to
                // the biz getter. Every other type goes to the part getter, and so does a null
                // role, because both null checks fail.
                if (AConfigRole != null && AConfigRole.PlatformType == EPlatformType.Application)
                {
                    return Controller.GetAppPlatformConfig(AConfigRole);
                }
                else if (AConfigRole != null && AConfigRole.PlatformType == EPlatformType.BizPlatform)
                {
                    return Controller.GetBizPlatformConfig(AConfigRole);
                }
                return Controller.GetPartPlatformConfig(AConfigRole);
            }
        }

        public static void MergeConfig(IUserInfo AUserInfo, IAppConfigManager AAppConfigManager)
        {
            // The user overload only picks out the user's AppRole, so both overloads merge in the
            // same way.
            MergeConfig(AUserInfo.AppRole, AAppConfigManager);
        }

        /// <summary>
        /// 将用户修改后的配置文件（平台默认文件的用户版）中的服务器与数据库合并到已加载的配置：
        /// 同号者取用户文件的值，新号者加入
        /// </summary>
        public static void MergeConfig(IAppRole AppRole, IAppConfigManager AAppConfigManager)
        {
            lock (m_Object)
            {
                // The controller works out where the user's copy of this platform's file lives. An
                // empty path or a file not yet on disk means the user has changed nothing, so the
                // loaded config stays as it is.
                string vUserFile = Controller.GetUserConfigFilePath(AppRole, AAppConfigManager.PlatformType);
                if (string.IsNullOrEmpty(vUserFile) || !File.Exists(vUserFile))
                {
                    return;
                }
                // The user file is read with the same root element and remote-object path as the
                // platform file, so its servers and databases come out in the same shape.
                IAppConfigManager vUserConfig = new CClientAppConfigManager(AppRole, vUserFile, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", new CHelperContainer());
                for (int i = 0; i < vUserConfig.ServerCount; i++)
                {
                    CRemoteServerInfo vServer = vUserConfig.GetServerInfo(i);
                    // Servers are matched by ID. If the user file has servers 1 and 3 and the
                    // loaded config has 1 and 2, server 1 takes the user's values, server 3 is
                    // added, and server 2 is left untouched.
                    CRemoteServerInfo vTarget = AAppConfigManager.GetServerInfoByID(vServer.ID);
                    if (vTarget == null)
                    {
                        AAppConfigManager.AddRemoteServer(vServer);
                    }
                    else
                    {
                        Controller.CopyServerInfo(vServer, vTarget);
                    }
                }
                // Only the user file's default database is merged. It is matched on DBInfoID, and
                // any other database entries in the user file are not read.
                CDBInfo vDBInfo = vUserConfig.GetDefaultDBInfo();
                if (vDBInfo != null)
                {
                    CDBInfo vTargetDB = AAppConfigManager.GetSpecifityDBInfo(vDBInfo.DBInfoID);
                    if (vTargetDB == null)
                    {
                        AAppConfigManager.AddDBInfo(vDBInfo);
                    }
                    else
                    {
                        Controller.CopyDBInfo(vDBInfo, vTargetDB);
                    }
                }
            }
        }
    }
}
