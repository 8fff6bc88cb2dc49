/*
 * Keeps system configuration roles keyed by application name and config managers keyed by user
 * info, one set for each platform level (Application, BizPlatform, PartPlatform), and answers
 * lookups against them. RegisterPlatformConfig reuses or creates a role. When a config file
 * exists, it also builds a config manager bound to that role and stores it under the user. The
 * Get...PlatformConfig methods return a user's stored manager after a privilege check, and
 * FindUserInfo searches the stored managers for a remote object type. The SortedList fields start
 * null and are created on first use through CheckList, and no member here takes a lock of its own.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.IO;

namespace quaveTia.Services
{
    /// <summary>
    /// 服务端平台配置控制器
    /// </summary>
    internal class CServerPlatformConfigController : quaveTia.Common.CBaseManager
    {
        #region 属性
        /// <summary>
        /// 是否调试，主要用于单机测试
        /// </summary>
        private bool m_IsDebug = false;
        /// <summary>
        /// When true, a caller whose privilege check fails gets the first stored manager of the
        /// requested level, but only if its client IP is exactly 127.0.0.1.
        /// </summary>
        public bool IsDebug
        {
            get { return m_IsDebug; }
            set { m_IsDebug = value; }
        }

        /// <summary>
        /// 存放系统级配置文件信息
        /// </summary>
        private SortedList<quaveTia.Common.IUserInfo, quaveTia.Common.IAppConfigManager> m_AppConfig = null;

        /// <summary>
        /// 存放基础级配置文件信息
        /// </summary>
        private SortedList<quaveTia.Common.IUserInfo, quaveTia.Common.IAppConfigManager> m_PartPlatformConfig = null;

        /// <summary>
        /// 存储业务级配置文件
        /// </summary>
        private SortedList<quaveTia.Common.IUserInfo, quaveTia.Common.IAppConfigManager> m_BizPlatformConfig = null;

        /// <summary>
        /// GetPartPlatformConfig and FindUserInfo search this list before the part-platform list.
        /// Like the other lists, it is created lazily by CheckList.
        /// </summary>
        private SortedList<quaveTia.Common.IUserInfo, quaveTia.Common.IAppConfigManager> m_AssociatorConfig = null;

        /// <summary>
        /// 权限验证类
        /// </summary>
        private quaveTia.Common.SecurityHelper m_SecurityManager = null;
        #endregion

        #region 字段
        /// <summary>
        /// 前端和应用服务器平台对应的系统配置角色
        /// </summary>
        private Dictionary<string, quaveTia.Common.ISysConfigRole> m_AppConfigRoleList = new Dictionary<string, quaveTia.Common.ISysConfigRole>();

        /// <summary>
        /// 应用和资源服务器平台对应的系统配置角色
        /// </summary>
        private Dictionary<string, quaveTia.Common.ISysConfigRole> m_PartConfigRoleList = new Dictionary<string, quaveTia.Common.ISysConfigRole>();

        /// <summary>
        /// 业务服务器和应用服务器平台对应的系统配置角色
        /// </summary>
        private Dictionary<string, quaveTia.Common.ISysConfigRole> m_BizConfigRoleList = new Dictionary<string, quaveTia.Common.ISysConfigRole>();
        #endregion

        public CServerPlatformConfigController()
        {
            // The security helper comes from the base class's helper container and serves every
            // Get...PlatformConfig privilege check.
            m_SecurityManager = m_HelperContainer.SecurityManager;
        }

        /// <summary>
        /// Returns the user's role at the given level and, when AConfigFilePath names an existing
        /// file, also registers a config manager for the user bound to that role. A role already
        /// attached to the user's stored manager is returned as is. Otherwise roles are shared per
        /// AppRole.AppName within each level. Any other platform type leaves the role null, though
        /// a manager may still be stored for it.
        /// </summary>
        public quaveTia.Common.ISysConfigRole RegisterPlatformConfig(quaveTia.Common.IUserInfo AUserInfo, quaveTia.Common.EPlatformType APlatformType, string AConfigFilePath)
        {
            quaveTia.Common.ISysConfigRole aSysConfigRole = null;

            quaveTia.Common.EAppType aAppType = AUserInfo.AppType;
            quaveTia.Common.IAppConfigManager aAppConfigManager = null;

            // The stored config managers are checked first, so a user who already has a manager at
            // this level gets that manager's role back unchanged.
            aSysConfigRole = QueryConfigRole(AUserInfo, APlatformType);
            if (aSysConfigRole == null)
            {
                if (APlatformType == quaveTia.Common.EPlatformType.Application)
                {
                    // A role is created only when the AppName key is missing, which keeps one role
                    // per application at this level. Dictionary.Add would throw on a duplicate
                    // key.
                    if (!m_AppConfigRoleList.ContainsKey(AUserInfo.AppRole.AppName))
                    {
                        aSysConfigRole = new quaveTia.Common.CSystemConfigRole(AUserInfo.AppRole, APlatformType, m_HelperContainer);
                        m_AppConfigRoleList.Add(AUserInfo.AppRole.AppName, aSysConfigRole);
                    }
                    else
                    {
                        aSysConfigRole = m_AppConfigRoleList[AUserInfo.AppRole.AppName];   
                    }
                }
                else if (APlatformType == quaveTia.Common.EPlatformType.BizPlatform)
                {
                    if (!m_BizConfigRoleList.ContainsKey(AUserInfo.AppRole.AppName))
                    {
                        aSysConfigRole = new quaveTia.Common.CSystemConfigRole(AUserInfo.AppRole, APlatformType, m_HelperContainer);
                        m_BizConfigRoleList.Add(AUserInfo.AppRole.AppName, aSysConfigRole);
                    }
                    else
                    {
                        aSysConfigRole = m_BizConfigRoleList[AUserInfo.AppRole.AppName];
                    }
                }
                else if (APlatformType == quaveTia.Common.EPlatformType.PartPlatform)
                {
                    if (!m_PartConfigRoleList.ContainsKey(AUserInfo.AppRole.AppName))
                    {
                        aSysConfigRole = new quaveTia.Common.CSystemConfigRole(AUserInfo.AppRole, APlatformType, m_HelperContainer);
                        m_PartConfigRoleList.Add(AUserInfo.AppRole.AppName, aSysConfigRole);
                    }
                    else
                    {
                        aSysConfigRole = m_PartConfigRoleList[AUserInfo.AppRole.AppName];
                    }
                }
            }

            // When the path returned by CheckString is empty, only the role is registered and no
            // manager is created. A non-empty path to a missing file is skipped the same way,
            // without an error.
            AConfigFilePath = quaveTia.Common.CCommonOperation.CheckString(AConfigFilePath);
            if (!AConfigFilePath.Equals(string.Empty))
            {
                string aConfigFilePath = AConfigFilePath;
                if (File.Exists(aConfigFilePath))
                {
                    // The manager reads the file using the section name and the remote-object node
                    // path given as literals here, so the config file must follow that layout.
                    aAppConfigManager = new quaveTia.Common.CServerAppConfigManager(AUserInfo.AppRole, aConfigFilePath, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", m_HelperContainer);

                    if (aAppConfigManager != null)
                    {
                        aAppConfigManager.PlatformType = APlatformType;
                        // The role is bound before the manager is stored, so QueryConfigRole later
                        // returns this same role for the user.
                        aAppConfigManager.SysConfigRole = aSysConfigRole;

                        this.AddConfigManager(AUserInfo, aAppConfigManager, APlatformType);
                    }
                }
            }
            return aSysConfigRole;
        }

        /// <summary>
        /// The list is passed by ref so that the new instance is assigned back to the field itself.
        /// Readers call this before touching a list so they do not hit a null field.
        /// </summary>
        private void CheckList(ref SortedList<quaveTia.Common.IUserInfo, quaveTia.Common.IAppConfigManager> AList)
        {
            if (AList == null)
            {
                AList = new SortedList<quaveTia.Common.IUserInfo, quaveTia.Common.IAppConfigManager>();
            }
        }

        /// <summary>
        /// Stores through the indexer rather than Add, so registering the same user again at a
        /// level replaces the earlier manager instead of throwing. Every level other than
        /// Application and BizPlatform goes into the part-platform list.
        /// </summary>
        private void AddConfigManager(quaveTia.Common.IUserInfo AUserInfo, quaveTia.Common.IAppConfigManager AppConfigManager, quaveTia.Common.EPlatformType APlatformType)
        {
            if (APlatformType == quaveTia.Common.EPlatformType.Application)
            {
                this.CheckList(ref m_AppConfig);
                // SortedList finds keys through its comparer, so whether a user matches an
                // existing entry depends on how IUserInfo instances compare, not on reference
                // identity.
                m_AppConfig[AUserInfo] = AppConfigManager;
            }
            else if (APlatformType == quaveTia.Common.EPlatformType.BizPlatform)
            {
                this.CheckList(ref m_BizPlatformConfig);
                m_BizPlatformConfig[AUserInfo] = AppConfigManager;
            }
            else 
            {
                this.CheckList(ref m_PartPlatformConfig);
                m_PartPlatformConfig[AUserInfo] = AppConfigManager;
            }
        }

        /// <summary>
        /// 查询角色，主要根据用户请求的平台级别来查找对应的角色
        /// </summary>
        /// <param name="AUserInfo">请求者的用户信息</param>
        /// <param name="APlatformType">平台级别</param>
        /// <returns>返回角色类型ISysConfigRole</returns>
        private quaveTia.Common.ISysConfigRole QueryConfigRole(quaveTia.Common.IUserInfo AUserInfo, quaveTia.Common.EPlatformType APlatformType)
        {
            // Dispatches on the platform level. Any level other than Application and BizPlatform
            // is looked up in the part-platform list, matching where AddConfigManager stores it.
            quaveTia.Common.ISysConfigRole aConfigRole = null;
            if (APlatformType == quaveTia.Common.EPlatformType.Application)
            {
                aConfigRole = QueryAppPlatformConfigRole(AUserInfo);
            }
            else if (APlatformType == quaveTia.Common.EPlatformType.BizPlatform)
            {
                aConfigRole = QueryBizPlatformConfigRole(AUserInfo);
            }
            else 
            {
                aConfigRole = QueryPartPlatformConfigRole(AUserInfo);
            }
            return aConfigRole;
        }

        /// <summary>
        /// Returns the role attached to the user's stored application-level manager, or null when
        /// the user has none. The part and business variants below do the same over their own
        /// lists.
        /// </summary>
        private quaveTia.Common.ISysConfigRole QueryAppPlatformConfigRole(quaveTia.Common.IUserInfo AUserInfo)
        {
            quaveTia.Common.ISysConfigRole aSysConfigRole = null;
            this.CheckList(ref m_AppConfig);

            if (m_AppConfig.ContainsKey(AUserInfo))
            {
                aSysConfigRole = m_AppConfig[AUserInfo].SysConfigRole;
            }

            return aSysConfigRole;
        }

        private quaveTia.Common.ISysConfigRole QueryPartPlatformConfigRole(quaveTia.Common.IUserInfo AUserInfo)
        {
            quaveTia.Common.ISysConfigRole aSysConfigRole = null;
            this.CheckList(ref m_PartPlatformConfig);

            if (m_PartPlatformConfig.ContainsKey(AUserInfo))
            {
                aSysConfigRole = m_PartPlatformConfig[AUserInfo].SysConfigRole;
            }

            return aSysConfigRole;
        }

        private quaveTia.Common.ISysConfigRole QueryBizPlatformConfigRole(quaveTia.Common.IUserInfo AUserInfo)
        {
            quaveTia.Common.ISysConfigRole aSysConfigRole = null;
            this.CheckList(ref m_BizPlatformConfig);

            if (m_BizPlatformConfig.ContainsKey(AUserInfo))
            {
                aSysConfigRole = m_BizPlatformConfig[AUserInfo].SysConfigRole;
            }

            return aSysConfigRole;
        }

        private quaveTia.Common.ISysConfigRole QueryServerPartPlatformConfigRole(quaveTia.Common.IUserInfo AUserInfo)
        {
            quaveTia.Common.ISysConfigRole aSysConfigRole = null;
            this.CheckList(ref m_PartPlatformConfig);

            if (m_PartPlatformConfig.ContainsKey(AUserInfo))
            {
                aSysConfigRole = m_PartPlatformConfig[AUserInfo].SysConfigRole;
            }

            return aSysConfigRole;
        }

        private quaveTia.Common.ISysConfigRole QueryServerBizPlatformConfigRole(quaveTia.Common.IUserInfo AUserInfo)
        {
            quaveTia.Common.ISysConfigRole aSysConfigRole = null;
            this.CheckList(ref m_BizPlatformConfig);

            if (m_BizPlatformConfig.ContainsKey(AUserInfo))
            {
                aSysConfigRole = m_BizPlatformConfig[AUserInfo].SysConfigRole;
            }

            return aSysConfigRole;
        }

        /// <summary>
        /// 获取系统配置文件
        /// </summary>
        /// <param name="AConfigRole">配置角色</param>
        /// <param name="AUserInfo">用户信息</param>
        /// <returns>返回系统配置文件IAppConfigManager</returns>
        [quaveTia.Common.CustomSecurityAttribute(new string[] { "Application" })]
        public quaveTia.Common.IAppConfigManager GetAppPlatformConfig(quaveTia.Common.ISysConfigRole AConfigRole, quaveTia.Common.IUserInfo AUserInfo)
        {
            // Returns null when AUserInfo is null, when the privilege check fails outside the
            // debug case, or when the user has no application-level manager.
            quaveTia.Common.IAppConfigManager aAppConfig = null;
            quaveTia.Common.CErrorMsg aErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            quaveTia.Common.CClientInfo aClientInfo = null;

            this.CheckList(ref m_AppConfig);
            if (AUserInfo != null)
            {
                // The check receives the role's principal together with this method's declaring
                // type and name, found by reflection at run time, so it is asked about this exact
                // method.
                if (m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, System.Reflection.MethodBase.GetCurrentMethod().Name, ref aErrorMsg))
                {
                    if (m_AppConfig.ContainsKey(AUserInfo))
                    {
                        aAppConfig = m_AppConfig[AUserInfo];
                    }
                }
                else
                {
                    aClientInfo = (quaveTia.Common.CClientInfo)AUserInfo.ClientInfo;
                    if (m_IsDebug && aClientInfo.IP.Equals("127.0.0.1"))
                    {
                        // Keys[0] is the first user in sorted key order, not the most recently
                        // registered one. The list must hold at least one entry for this index to
                        // succeed.
                        quaveTia.Common.IUserInfo aUserInfo = m_AppConfig.Keys[0];
                        aAppConfig = m_AppConfig[aUserInfo];
                    }
                }
            }
            return aAppConfig;
        }

        /// <summary>
        /// 获取系统配置文件
        /// </summary>
        /// <param name="AConfigRole">配置角色</param>
        /// <param name="AUserInfo">用户信息</param>
        /// <returns>返回系统配置文件IAppConfigManager</returns>
        [quaveTia.Common.CustomSecurityAttribute(new string[] { "BizPlatform" })]
        public quaveTia.Common.IAppConfigManager GetBizPlatformConfig(quaveTia.Common.ISysConfigRole AConfigRole, quaveTia.Common.IUserInfo AUserInfo)
        {
            // Works like GetAppPlatformConfig over the business-platform list. A null user gives
            // null, a passing check returns the user's own stored manager, and the debug localhost
            // fallback returns the first entry.
            quaveTia.Common.IAppConfigManager aAppConfig = null;
            quaveTia.Common.CErrorMsg aErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            quaveTia.Common.CClientInfo aClientInfo = null;

            this.CheckList(ref m_BizPlatformConfig);
            if (AUserInfo != null)
            {
                if (m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, System.Reflection.MethodBase.GetCurrentMethod().Name, ref aErrorMsg))
                {
                    if (m_BizPlatformConfig.ContainsKey(AUserInfo))
                    {
                        aAppConfig = m_BizPlatformConfig[AUserInfo];
                    }
                }
                else
                {
                    aClientInfo = (quaveTia.Common.CClientInfo)AUserInfo.ClientInfo;
                    if (m_IsDebug && aClientInfo.IP.Equals("127.0.0.1"))
                    {
                        quaveTia.Common.IUserInfo aUserInfo = m_BizPlatformConfig.Keys[0];
                        aAppConfig = m_BizPlatformConfig[aUserInfo];
                    }
                }
            }
            return aAppConfig;
        }

        /// <summary>
        /// 获取系统配置文件
        /// </summary>
        /// <param name="AConfigRole">配置角色</param>
        /// <param name="AUserInfo">用户信息</param>
        /// <returns>返回系统配置文件IAppConfigManager</returns>
        [quaveTia.Common.CustomSecurityAttribute(new string[] { "PartPlatform" })]
        public quaveTia.Common.IAppConfigManager GetPartPlatformConfig(quaveTia.Common.ISysConfigRole AConfigRole, quaveTia.Common.IUserInfo AUserInfo)
        {
            // Unlike the other two getters, a passing check looks in m_AssociatorConfig first and
            // only then in the part-platform list. An entry for the same user in the associator
            // list therefore takes precedence.
            quaveTia.Common.IAppConfigManager aAppConfig = null;
            quaveTia.Common.CErrorMsg aErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            quaveTia.Common.CClientInfo aClientInfo = null;

            if (AUserInfo != null)
            {
                if (m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, System.Reflection.MethodBase.GetCurrentMethod().Name, ref aErrorMsg))
                {
                    this.CheckList(ref m_AssociatorConfig);

                    if (m_AssociatorConfig.ContainsKey(AUserInfo))
                    {
                        aAppConfig = m_AssociatorConfig[AUserInfo];
                    }
                    else
                    {
                        this.CheckList(ref m_PartPlatformConfig);

                        if (m_PartPlatformConfig.ContainsKey(AUserInfo))
                        {
                            aAppConfig = m_PartPlatformConfig[AUserInfo];
                        }
                    }
                }
                else
                {
                    aClientInfo = (quaveTia.Common.CClientInfo)AUserInfo.ClientInfo;
                    if (m_IsDebug && aClientInfo.IP.Equals("127.0.0.1"))
                    {
                        // This branch reads m_PartPlatformConfig without calling CheckList, so it
                        // depends on an earlier registration or lookup having created the list.
                        quaveTia.Common.IUserInfo aUserInfo = m_PartPlatformConfig.Keys[0];
                        aAppConfig = m_PartPlatformConfig[aUserInfo];
                    }
                }
            }
            return aAppConfig;
        }

        /// <summary>
        /// Finds the user infos whose stored config declares a remote object for AType. The type is
        /// matched by AType.Name, the short name without namespace, and the AppName must equal the
        /// role's AppName, ignoring case. All associator matches are returned. Only when there are
        /// none does it try the application, part and business lists in that order, returning at
        /// most the first hit. An empty list means no match anywhere.
        /// </summary>
        public List<quaveTia.Common.IUserInfo> FindUserInfo(quaveTia.Common.ISysConfigRole ASysConfigRole, Type AType)
        {
            List<quaveTia.Common.IUserInfo> aUserInfoList = this.FindAssociatorInfo(ASysConfigRole, AType);
            if (aUserInfoList.Count == 0)
            {
                quaveTia.Common.IUserInfo aUserInfo = this.FindAppPlatformUserInfo(ASysConfigRole, AType);
                if (aUserInfo == null)
                {
                    // Example: with no associator match, no application match and one
                    // part-platform match, the result holds that single entry and the business
                    // list is never searched.
                    aUserInfo = this.FindPartPlatformUserInfo(ASysConfigRole, AType);
                    if (aUserInfo == null)
                    {
                        aUserInfo = this.FindBizPlatformUserInfo(ASysConfigRole, AType);
                        if (aUserInfo != null)
                        {
                            aUserInfoList.Add(aUserInfo);
                        }
                    }
                    else
                    {
                        aUserInfoList.Add(aUserInfo);
                    }
                }
                else
                {
                    aUserInfoList.Add(aUserInfo);
                }
            }
            return aUserInfoList;
        }

        /// <summary>
        /// Collects every match instead of stopping at the first. It adds the user info carried by
        /// the remote object config, not the key under which the manager is stored.
        /// </summary>
        private List<quaveTia.Common.IUserInfo> FindAssociatorInfo(quaveTia.Common.ISysConfigRole ASysConfigRole, Type AType)
        {
            List<quaveTia.Common.IUserInfo> aUserInfoList = new List<quaveTia.Common.IUserInfo>();
            this.CheckList(ref m_AssociatorConfig);

            foreach (quaveTia.Common.IAppConfigManager aConfigManager in m_AssociatorConfig.Values)
            {
                // A null config for this type name means the manager does not qualify and is
                // skipped.
                quaveTia.Common.CRemoteObjectConfig aRemoteObjConfig = aConfigManager.RemoteObjectManager.GetRemoteObjectConfig(AType.Name);
                if (aRemoteObjConfig != null)
                {
                    quaveTia.Common.IUserInfo aUserInfo = aRemoteObjConfig.UserInfo;
                    // The AppName comparison ignores case, so "Demo" and "DEMO" are treated as the
                    // same application.
                    if (aUserInfo.AppName.Equals(ASysConfigRole.AppName, StringComparison.OrdinalIgnoreCase))
                    {
                        aUserInfoList.Add(aRemoteObjConfig.UserInfo);
                    }
                }
            }
            return aUserInfoList;
        }

        /// <summary>
        /// Walks the managers in sorted key order and returns the first match's user info, or null
        /// when none matches.
        /// </summary>
        private quaveTia.Common.IUserInfo FindAppPlatformUserInfo(quaveTia.Common.ISysConfigRole ASysConfigRole, Type AType)
        {
            quaveTia.Common.IUserInfo aUserInfo = null;
            this.CheckList(ref m_AppConfig);

            foreach (quaveTia.Common.IAppConfigManager aConfigManager in m_AppConfig.Values)
            {
                quaveTia.Common.CRemoteObjectConfig aRemoteObjConfig = aConfigManager.RemoteObjectManager.GetRemoteObjectConfig(AType.Name);
                if (aRemoteObjConfig != null)
                {
                    quaveTia.Common.IUserInfo aTmpUserInfo = aRemoteObjConfig.UserInfo;
                    if (aTmpUserInfo.AppName.Equals(ASysConfigRole.AppName, StringComparison.OrdinalIgnoreCase))
                    {
                        aUserInfo = aTmpUserInfo;
                        break;
                    }
                }
            }
            return aUserInfo;
        }

        /// <summary>
        /// Same search as FindAppPlatformUserInfo, over the part-platform managers.
        /// </summary>
        private quaveTia.Common.IUserInfo FindPartPlatformUserInfo(quaveTia.Common.ISysConfigRole ASysConfigRole, Type AType)
        {
            quaveTia.Common.IUserInfo aUserInfo = null;
            this.CheckList(ref m_PartPlatformConfig);

            foreach (quaveTia.Common.IAppConfigManager aConfigManager in m_PartPlatformConfig.Values)
            {
                quaveTia.Common.CRemoteObjectConfig aRemoteObjConfig = aConfigManager.RemoteObjectManager.GetRemoteObjectConfig(AType.Name);
                if (aRemoteObjConfig != null)
                {
                    quaveTia.Common.IUserInfo aTmpUserInfo = aRemoteObjConfig.UserInfo;
                    if (aTmpUserInfo.AppName.Equals(ASysConfigRole.AppName, StringComparison.OrdinalIgnoreCase))
                    {
                        aUserInfo = aTmpUserInfo;
                        break;
                    }
                }
            }
            return aUserInfo;
        }

        /// <summary>
        /// Same search over the business-platform managers; FindUserInfo reaches it only after the
        /// associator, application and part lists yield nothing.
        /// </summary>
        private quaveTia.Common.IUserInfo FindBizPlatformUserInfo(quaveTia.Common.ISysConfigRole ASysConfigRole, Type AType)
        {
            quaveTia.Common.IUserInfo aUserInfo = null;
            this.CheckList(ref m_BizPlatformConfig);

            foreach (quaveTia.Common.IAppConfigManager aConfigManager in m_BizPlatformConfig.Values)
            {
                quaveTia.Common.CRemoteObjectConfig aRemoteObjConfig = aConfigManager.RemoteObjectManager.GetRemoteObjectConfig(AType.Name);
                if (aRemoteObjConfig != null)
                {
                    quaveTia.Common.IUserInfo aTmpUserInfo = aRemoteObjConfig.UserInfo;
                    if (aTmpUserInfo.AppName.Equals(ASysConfigRole.AppName, StringComparison.OrdinalIgnoreCase))
                    {
                        aUserInfo = aTmpUserInfo;
                        break;
                    }
                }
            }
            return aUserInfo;
        }
    }
}
