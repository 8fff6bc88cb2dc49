using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using quaveTia.Common;
namespace quaveTia.Client.Common
{
    /// <summary>
    /// 公用配置服务控制器
    /// 
    /// 一对配置文件
    /// 一个是默认的（开发时用的文件），一个是用户修改后的文件
    /// </summary>
    class CPublicConfingController:CBaseManagerEx
    {
        #region private variables
        /// <summary>
        /// 加载的应用平台角色
        /// </summary>
        Dictionary<IAppRole, ISysConfigRole> m_AppConfigRoleList = new Dictionary<IAppRole, ISysConfigRole>();
        /// <summary>
        /// 加载的局部平台角色
        /// </summary>
        private Dictionary<IAppRole, ISysConfigRole> m_PartConfigRoleList = new Dictionary<IAppRole, ISysConfigRole>();
        /// <summary>
        /// 加载的业务平台角色
        /// </summary>
        private Dictionary<IAppRole, ISysConfigRole> m_BizConfigRoleList = new Dictionary<IAppRole, ISysConfigRole>();
        /// <summary>
        /// 加载的客户端配置Manager
        /// </summary>
        Dictionary<string, IAppConfigManager> m_AppConfig = new Dictionary<string, IAppConfigManager>();
        private const string m_BizPlatformConfigFileName = "BizPlatform.Config";
        private const string m_PartPlatformConfigFileName = "PartPlatform.config";
        DataTable m_PlatformConfig;

        SecurityHelper m_SecurityManager;
        #endregion

        #region 构造函数
        /// <summary>
        /// 公用配置服务控制器构造函数
        /// </summary>
        public CPublicConfingController():base()
        {
            // m_HelperContainer must already be set by the base constructor.
            m_SecurityManager = m_HelperContainer.SecurityManager;
            CreatePlatformTable();

        }

        /// <summary>
        /// Holds one row per app name and platform type for biz and partial platforms;
        /// application-platform managers live in m_AppConfig instead. The composite primary key is
        /// what Rows.Find and Rows.Contains search, and it forbids a second row for the same pair.
        /// </summary>
        private void CreatePlatformTable()
        {
            m_PlatformConfig = new DataTable();
            m_PlatformConfig.Columns.Add(CPlatformConfigTable.AppName, typeof(String));
            m_PlatformConfig.Columns.Add(CPlatformConfigTable.PlatformType, typeof(Int32));
            m_PlatformConfig.Columns.Add(CPlatformConfigTable.ConfigObject, typeof(Object));
            DataColumn[] sColumn = new DataColumn[] { 
                m_PlatformConfig.Columns[CPlatformConfigTable.AppName]
                , m_PlatformConfig.Columns[CPlatformConfigTable.PlatformType] };
            m_PlatformConfig.PrimaryKey = sColumn;
        }



        /// <summary>
        /// Returns null when nothing is held. Application managers come from m_AppConfig by app
        /// name; all others come from the table by app name and platform.
        /// </summary>
        private IAppConfigManager FindAppConfing(string AppName, EPlatformType APlatformType)
        {
            IAppConfigManager sAppConfigManager = null;
            if (APlatformType == EPlatformType.Application)
            {
                if (m_AppConfig.ContainsKey(AppName))
                {
                    sAppConfigManager = m_AppConfig[AppName];
                }
            }
            else
            {
                // The key array must match the column types, so the platform type is passed as
                // Int32.
                DataRow sDataRow = m_PlatformConfig.Rows.Find(new object[] { AppName, (Int32)APlatformType });
                if (sDataRow != null)
                {
                    sAppConfigManager = (IAppConfigManager)sDataRow[CPlatformConfigTable.ConfigObject];

                }
            }
            return sAppConfigManager;
        }


        #endregion
        #region 内部方法
        /// <summary>
        /// 加载平台配置文件
        /// 2007-5-2，该方法支持一个应用多个平台配置文件模式
        /// 因为一个传递的应用角色可能下边有多个平台配置文件，需要多次加载，最后将配置“合并”
        /// </summary>
        internal ISysConfigRole RegisterPlatformConfig(IAppRole AppRole, EPlatformType APlatformType)
        {
            return RegisterPlatformConfig(AppRole, APlatformType, "");

        }
        /// <summary>
        /// 加载平台配置文件
        /// 2007-5-2，该方法支持一个应用多个平台配置文件模式
        /// 因为一个传递的应用角色可能下边有多个平台配置文件，需要多次加载，最后将配置“合并”
        /// </summary>
        internal ISysConfigRole RegisterPlatformConfig(IAppRole AppRole, EPlatformType APlatformType, string AConfigFilePath)
        {
            // May be called several times for one role and platform. The role is created once and
            // reused, and each file found is loaded and merged into the manager already held.
            CSystemConfigRole sSysConfigRole = null;
            IAppConfigManager sAppConfigManager = null;
            sSysConfigRole = (CSystemConfigRole)QueryConfigRole(AppRole, APlatformType);
            if (sSysConfigRole == null)
            {
                sSysConfigRole = new CSystemConfigRole(AppRole, APlatformType,m_HelperContainer);
                // A role is kept only for the three known platform types. For any other type, a
                // fresh, unstored role is returned on every call.
                if (APlatformType == EPlatformType.Application)
                {
                    m_AppConfigRoleList.Add(AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.BizPlatform)
                {
                    m_BizConfigRoleList.Add(AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.PartPlatform)
                {
                    m_PartConfigRoleList.Add(AppRole, sSysConfigRole);
                }
            }

            string sConfigFile;
            // A null or empty path falls back to the role's default file for this platform.
            if (!string.IsNullOrEmpty(AConfigFilePath))
                sConfigFile = AConfigFilePath;
            else
                sConfigFile = GetConfigFilePath(AppRole, APlatformType);

            if (File.Exists(sConfigFile))
            {
                sAppConfigManager = new CClientAppConfigManager(AppRole, sConfigFile, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", m_HelperContainer);
                if (sAppConfigManager != null)
                {
                    sAppConfigManager.PlatformType = APlatformType;
                    sAppConfigManager.SysConfigRole = sSysConfigRole;
                    AddConfigManager(AppRole, sAppConfigManager, APlatformType);
                    // Runs after AddConfigManager and is given the manager just loaded, not the
                    // stored one it may have been merged into.
                    CPublicConfingManager.MergeConfig(AppRole, sAppConfigManager);
                }
            }
            else
            {
                // A missing file is reported only for roles that are not web services. The role is
                // returned either way: registered, but without settings for this platform.
                if (AppRole != null && AppRole.AppType != EAppType.WebService)
                {
                    string sErrorMsg = string.Format("配置文件（{0}）不存在！", sConfigFile);
                    ErrorTransact(sErrorMsg);
                }
            }
            return sSysConfigRole;
        }
        

        /// <summary>
        /// 合并基础平台配置文件
        /// 这里的合并参数和过程有差别，
        /// RegisterPlatformConfig 只能在没有加载配置文件的前提下加载配置
        /// 这里可以指定要合并进的用户配置文件
        /// 而且每个角色只有一个配置对象
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <param name="APlatformType"></param>
        /// <param name="ATargetConfigFilePath"></param>
        /// <param name="AConfigFilePath"></param>
        /// <returns></returns>
        public ISysConfigRole MergePlatformConfig(IUserInfo AUserInfo, EPlatformType APlatformType, string ATargetConfigFilePath, string AConfigFilePath)
        {
            // Unlike RegisterPlatformConfig, this reports neither missing file. AUserInfo must not
            // be null, since its AppRole is read at once. The base file is loaded without
            // MergeConfig; merging with the user info happens only for the target file.
            CSystemConfigRole sSysConfigRole = null;
            sSysConfigRole = (CSystemConfigRole)QueryConfigRole(AUserInfo.AppRole, APlatformType);
            if (sSysConfigRole == null)
            {
                sSysConfigRole = new CSystemConfigRole(AUserInfo.AppRole, APlatformType,m_HelperContainer);
                if (APlatformType == EPlatformType.Application)
                {
                    m_AppConfigRoleList.Add(AUserInfo.AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.BizPlatform)
                {
                    m_BizConfigRoleList.Add(AUserInfo.AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.PartPlatform)
                {
                    m_PartConfigRoleList.Add(AUserInfo.AppRole, sSysConfigRole);
                }
            }

            string sConfigFile;
            if (!string.IsNullOrEmpty(AConfigFilePath))
                sConfigFile = AConfigFilePath;
            else
                sConfigFile = GetConfigFilePath(AUserInfo.AppRole, APlatformType);

            if (File.Exists(sConfigFile))
            {
                IAppConfigManager sAppConfigManager = new CClientAppConfigManager(AUserInfo.AppRole, sConfigFile, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", m_HelperContainer);
                sAppConfigManager.PlatformType = APlatformType;
                sAppConfigManager.SysConfigRole = sSysConfigRole;
                AddConfigManager(AUserInfo.AppRole, sAppConfigManager, APlatformType);
            }
            // The target file is loaded after the base file so that it merges into the manager the
            // base file left stored.
            if (File.Exists(ATargetConfigFilePath))
            {
                SetConfigInfo(ATargetConfigFilePath, AUserInfo, sSysConfigRole, APlatformType);
            }
            return sSysConfigRole;
        }
        /// <summary>
        /// Loads the user file, merges it into the held manager, then runs MergeConfig for the user
        /// on the held manager. Any exception goes to ErrorTransact and is not rethrown, so
        /// MergePlatformConfig still returns the role.
        /// </summary>
        private void SetConfigInfo(string AConfigFile, IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, EPlatformType APlatformType)
        {
            IAppConfigManager sNewAppConfigManager = null;
            try
            {
                sNewAppConfigManager = new CClientAppConfigManager(AUserInfo.AppRole, AConfigFile, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", m_HelperContainer);
                sNewAppConfigManager.PlatformType = APlatformType;
                sNewAppConfigManager.SysConfigRole = ASysConfigRole;
                // Must come before the lookup, so that the lookup returns the manager with this
                // file already merged in.
                AddConfigManager(AUserInfo.AppRole, sNewAppConfigManager, APlatformType);
                // The lookup uses the role's AppName, while the add above used
                // AUserInfo.AppRole.AppName. MergeConfig is skipped when nothing is held under the
                // role's AppName.
                IAppConfigManager sAppConfigManager = FindAppConfing(ASysConfigRole.AppName, APlatformType);
                if (sAppConfigManager != null)
                {
                    CPublicConfingManager.MergeConfig(AUserInfo, sAppConfigManager);
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex);
            }
        }
        /// <summary>
        /// 创建并注册平台角色
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        internal ISysConfigRole RegisterPlatformConfigRole(IUserInfo AUserInfo, EPlatformType APlatformType)
        {
            // Creates and registers the role only. No file is read, and an existing role is
            // returned unchanged.
            ISysConfigRole sSysConfigRole = QueryConfigRole(AUserInfo.AppRole, APlatformType);
            if (sSysConfigRole == null)
            {
                sSysConfigRole = new CSystemConfigRole(AUserInfo.AppRole, APlatformType,m_HelperContainer);
                if (APlatformType == EPlatformType.Application)
                {
                    m_AppConfigRoleList.Add(AUserInfo.AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.BizPlatform)
                {
                    m_BizConfigRoleList.Add(AUserInfo.AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.PartPlatform)
                {
                    m_PartConfigRoleList.Add(AUserInfo.AppRole, sSysConfigRole);
                }
            }
            return sSysConfigRole;
        }
        /// <summary>
        /// 只创建平台角色
        /// </summary>
        /// <param name="AppRole"></param>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        internal ISysConfigRole RegisterPlatformConfigRole(IAppRole AppRole, EPlatformType APlatformType)
        {
            // Same as the IUserInfo overload but keyed by the app role directly. No file is read.
            ISysConfigRole sSysConfigRole = QueryConfigRole(AppRole, APlatformType);
            if (sSysConfigRole == null)
            {
                sSysConfigRole = new CSystemConfigRole(AppRole, APlatformType,m_HelperContainer);
                if (APlatformType == EPlatformType.Application)
                {
                    m_AppConfigRoleList.Add(AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.BizPlatform)
                {
                    m_BizConfigRoleList.Add(AppRole, sSysConfigRole);
                }
                else if (APlatformType == EPlatformType.PartPlatform)
                {
                    m_PartConfigRoleList.Add(AppRole, sSysConfigRole);
                }
            }
            return sSysConfigRole;
        }
        /// <summary>
        /// 根据平台类型查询相应角色对象
        /// </summary>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        internal ISysConfigRole QueryConfigRole(IAppRole AppRole, EPlatformType APlatformType)
        {
            // Any type other than application or biz is looked up among the partial roles. The
            // organisation manager runs on its application's platform.
            // The stand-alone business platform (026 CBizPlatform) runs on the biz platform.
            ISysConfigRole sSysConfigRole = null;
            if (APlatformType == EPlatformType.Application || APlatformType == EPlatformType.OrganManager)
            {
                sSysConfigRole = QueryAppPlatformConfigRole(AppRole);
            }
            else if (APlatformType == EPlatformType.BizPlatform || APlatformType == EPlatformType.StandAlone)
            {
                sSysConfigRole = QueryBizPlatformConfigRole(AppRole);
            }
            else
            {
                sSysConfigRole = QueryPartPlatformConfigRole(AppRole);
            }
            return sSysConfigRole;
        }
        /// <summary>
        /// 查询应用平台角色
        /// </summary>
        /// <param name="AppRole"></param>
        /// <returns></returns>
        [CustomSecurity(new string[] { "Application" })]
        internal ISysConfigRole QueryAppPlatformConfigRole(IAppRole AppRole)
        {
            ISysConfigRole sSysConfigRole = null;
            // Returns null when the role is not registered. Keys are matched by the role's own
            // Equals and GetHashCode.
            if (m_AppConfigRoleList.ContainsKey(AppRole))
            {
                sSysConfigRole = m_AppConfigRoleList[AppRole];
            }
            return sSysConfigRole;
        }
        /// <summary>
        /// 查询局部平台角色配置信息
        /// </summary>
        /// <param name="AppRole"></param>
        /// <returns></returns>
        [CustomSecurity(new string[] { "PartPlatform" })]
        internal ISysConfigRole QueryPartPlatformConfigRole(IAppRole AppRole)
        {
            ISysConfigRole sSysConfigRole = null;
            if (m_PartConfigRoleList.ContainsKey(AppRole))
            {
                sSysConfigRole = m_PartConfigRoleList[AppRole];
            }
            return sSysConfigRole;
        }
        /// <summary>
        /// 查询业务平台角色配置信息
        /// </summary>
        /// <param name="AppRole"></param>
        /// <returns></returns>
        [CustomSecurity(new string[] { "BizPlatform" })]
        internal ISysConfigRole QueryBizPlatformConfigRole(IAppRole AppRole)
        {
            ISysConfigRole sSysConfigRole = null;
            if (m_BizConfigRoleList.ContainsKey(AppRole))
            {
                sSysConfigRole = m_BizConfigRoleList[AppRole];
            }
            return sSysConfigRole;
        }

        /// <summary>
        /// The first manager for an app name and platform is stored, and later ones are merged into
        /// it instead of being stored. For the application platform, the stored manager takes the
        /// new file's remote and local accounts servers and its remote objects. For the other
        /// platforms, only the remote objects are merged.
        /// </summary>
        private void AddConfigManager(IAppRole AppRole, IAppConfigManager AppConfigManager, EPlatformType APlatformType)
        {
            if(APlatformType == EPlatformType.Application)
            {
                if (!m_AppConfig.ContainsKey(AppRole.AppName))
                {
                    m_AppConfig.Add(AppRole.AppName, AppConfigManager);
                }
                else
                {
                    IAppConfigManager sAppConfigManager = m_AppConfig[AppRole.AppName];
                    //应用配置文件 不进行替换

                    CRemoteServerInfo sTempServerInfo = sAppConfigManager.GetRemoteAccountsServer();
                    CRemoteServerInfo sTempServerInfo1 = AppConfigManager.GetRemoteAccountsServer();
                    
                    // The source is the newly loaded manager and the target is the stored one. The
                    // stored server takes every value of the new one, its ID included. Nothing is
                    // copied when CCommonOperation.CheckMethodParameters rejects the pair.
                    CopyServerInfo(sTempServerInfo1, sTempServerInfo);

                    sTempServerInfo = sAppConfigManager.GetLocalAccountsServer();
                    sTempServerInfo1 = AppConfigManager.GetLocalAccountsServer();
                    CopyServerInfo(sTempServerInfo1, sTempServerInfo);

                    SetRemoteObject(AppRole, AppConfigManager, sAppConfigManager);
                }
            }
            else
            {
                IAppConfigManager sTargetConfigManger;
                // The key is the app name plus the platform type as Int32, matching the key
                // columns. A second Add under the same key would throw ConstraintException, so the
                // existing row is merged into instead.
                if (!m_PlatformConfig.Rows.Contains(new object[]{AppRole.AppName,(Int32)APlatformType}))
                {
                    m_PlatformConfig.Rows.Add(new Object[]{AppRole.AppName,APlatformType,AppConfigManager});
                }
                else
                {
                    sTargetConfigManger = FindAppConfing(AppRole.AppName, APlatformType);
                    SetRemoteObject(AppRole, AppConfigManager, sTargetConfigManger);
                }
                // Commits at once so the table never holds pending Added or Modified rows.
                m_PlatformConfig.AcceptChanges();
            }
        }
        private void SetRemoteObject(IAppRole AppRole, IAppConfigManager ASourceManager, IAppConfigManager ATargetManger)
        {
            CRemoteObjectManager sTargetRemoteObjectManager = ATargetManger.RemoteObjectManager;
            // The indexer throws KeyNotFoundException when no application-platform manager is held
            // for this app name. So a repeated biz or part file of an app can be merged only after
            // its application file has been registered.
            IAppConfigManager sConfigManager = m_AppConfig[AppRole.AppName];
            CRemoteServerInfo sTargetServer,sSourceServer;
            CDBInfo sDBInfoTemp;
            CDBInfo sDBInfoTemp2;
            // Every remote object of the source is rebound to the target's server and database
            // entries and then added to the target. Security components and account services
            // resolve a server; all other objects resolve a database entry. Example: with
            // ServiceID 0 and a source default server with ID 3, if the target already holds
            // server 3, the target's entry takes the source's values and the object gets ServiceID
            // 3, pointing at the target's entry.
            foreach (CRemoteObjectConfig sRemoteObjectConfig in ASourceManager.RemoteObjectManager)
            {
                if (sRemoteObjectConfig.ObjectType == ServiceComponentType.Security
                    || (sRemoteObjectConfig.ServiceType == EServiceType.Account)
                    )
                {
                    // AccountsUser applies only when the object is both a Security component and
                    // an Account service. Either one alone selects the NormalUser default server.
                    ESysUserType sSysUserType = ESysUserType.NormalUser;
                    if (sRemoteObjectConfig.ObjectType == ServiceComponentType.Security
                        && (sRemoteObjectConfig.ServiceType == EServiceType.Account))
                    {
                        sSysUserType = ESysUserType.AccountsUser;
                    }
                    // ServiceID 0 means no explicit server. The source's default server for the
                    // user type is used and matched in the target by its ID.
                    if (sRemoteObjectConfig.ServiceID == 0)
                    {
                        sSourceServer = ASourceManager.GetDefaultServerInfo(sSysUserType);
                        if (sSourceServer != null)
                        {
                            sTargetServer = ATargetManger.GetServerInfoByID(sSourceServer.ID);
                            if (sTargetServer == null)
                            {
                                ATargetManger.AddRemoteServer(sSourceServer);
                            }
                            else
                            {
                                CopyServerInfo(sSourceServer, sTargetServer);
                                // Binds the object to the target's entry, which now holds the
                                // source's values, so the target keeps a single entry for that ID.
                                sSourceServer = sTargetServer;
                            }
                        }
                    }
                    else
                    {
                        sSourceServer = ASourceManager.GetServerInfoByID(sRemoteObjectConfig.ServiceID);
                        if (sSourceServer != null)
                        {
                            sTargetServer = ATargetManger.GetServerInfoByID(sRemoteObjectConfig.ServiceID);
                            if (sTargetServer != null)
                            {
                                CopyServerInfo(sSourceServer, sTargetServer);
                                sSourceServer = sTargetServer;
                            }
                            else
                            {
                                ATargetManger.AddRemoteServer(sSourceServer);
                            }
                        }
                        else
                        {
                            // The ID is missing from the source, so the target's own server with
                            // that ID is used. If the target lacks it too, sSourceServer stays
                            // null and the object keeps its ServiceID and server.
                            sSourceServer = ATargetManger.GetServerInfoByID(sRemoteObjectConfig.ServiceID);
                        }
                    }
                    // After this step, an object that came in with ServiceID 0 carries the
                    // resolved server's real ID.
                    if (sSourceServer != null)
                    {
                        sRemoteObjectConfig.ServiceID = sSourceServer.ID;
                        sRemoteObjectConfig.RemoteServerInfo = sSourceServer;
                    }
                }
                else
                {
                    // Reset on each pass so that an object whose database entry resolves nowhere
                    // is not bound to the previous object's entry.
                    sDBInfoTemp2 = null;
                    // DBInfoID 0 selects the source's default database, matched in the target by
                    // DBInfoID. Example: if ID 7 is absent from the source but present in the
                    // target, the object binds to the target's entry 7. If 7 is absent from both,
                    // the object keeps DBInfoID 7 and is still added.
                    if (sRemoteObjectConfig.DBInfoID == 0)
                    {
                        sDBInfoTemp = ASourceManager.GetDefaultDBInfo();
                        if (sDBInfoTemp != null)
                        {
                            sDBInfoTemp2 = ATargetManger.GetSpecifityDBInfo(sDBInfoTemp.DBInfoID);
                            if (sDBInfoTemp2 != null)
                            {
                                CopyDBInfo(sDBInfoTemp, sDBInfoTemp2);
                            }
                            else
                            {
                                ATargetManger.AddDBInfo(sDBInfoTemp);
                                sDBInfoTemp2 = sDBInfoTemp;
                            }
                        }
                    }
                    else
                    {
                        sDBInfoTemp = ASourceManager.GetSpecifityDBInfo(sRemoteObjectConfig.DBInfoID);
                        if (sDBInfoTemp != null)
                        {
                            sDBInfoTemp2 = ATargetManger.GetSpecifityDBInfo(sRemoteObjectConfig.DBInfoID);
                            if (sDBInfoTemp2 != null)
                            {
                                CopyDBInfo(sDBInfoTemp, sDBInfoTemp2);
                            }
                            else
                            {
                                ATargetManger.AddDBInfo(sDBInfoTemp);
                                sDBInfoTemp2 = sDBInfoTemp;
                            }
                        }
                        else
                        {
                            sDBInfoTemp2 = ATargetManger.GetSpecifityDBInfo(sRemoteObjectConfig.DBInfoID);
                        }
                    }
                    if (sDBInfoTemp2 != null)
                    {
                        sRemoteObjectConfig.DBInfoID = sDBInfoTemp2.DBInfoID;
                        sRemoteObjectConfig.DBInfo = sDBInfoTemp2;
                    }
                }
                // Objects are added whether or not a server or database entry was resolved.
                sTargetRemoteObjectManager.Add(sRemoteObjectConfig);
                
            }
        }
        /// <summary>
        /// DBInfoID is not copied, so the target keeps its identity while taking the connection
        /// string, password and the other fields. Nothing is copied when
        /// CCommonOperation.CheckMethodParameters rejects the pair.
        /// </summary>
        public void CopyDBInfo(CDBInfo ASourceDB, CDBInfo ATargetDB)
        {
            if (CCommonOperation.CheckMethodParameters(ASourceDB, ATargetDB))
            {
                ATargetDB.HostName = ASourceDB.HostName;
                ATargetDB.OleProvider = ASourceDB.OleProvider;
                ATargetDB.DBName = ASourceDB.DBName;
                ATargetDB.FileName = ASourceDB.FileName;
                ATargetDB.ConnectionString = ASourceDB.ConnectionString;
                ATargetDB.DBMSID = ASourceDB.DBMSID;
                ATargetDB.DBMSName = ASourceDB.DBMSName;
                ATargetDB.UserName = ASourceDB.UserName;
                ATargetDB.PassWord = ASourceDB.PassWord;
                ATargetDB.MaxPoolSize = ASourceDB.MaxPoolSize;
                ATargetDB.MinPoolSize = ASourceDB.MinPoolSize;
            }
        }
        /// <summary>
        /// Unlike CopyDBInfo, the ID is copied too, so the target takes the source's identity.
        /// </summary>
        public void CopyServerInfo(CRemoteServerInfo ASourceServer, CRemoteServerInfo ATargetServer)
        {
            if (CCommonOperation.CheckMethodParameters(ASourceServer, ATargetServer))
            {
                ATargetServer.ID = ASourceServer.ID;
                ATargetServer.IP = ASourceServer.IP;
                ATargetServer.Protocol = ASourceServer.Protocol;
                ATargetServer.Port = ASourceServer.Port;
                ATargetServer.URL = ASourceServer.URL;
                ATargetServer.ServerBizType = ASourceServer.ServerBizType;
                ATargetServer.BizType = ASourceServer.BizType;
                ATargetServer.Description = ASourceServer.Description;
            }
        }
        #endregion

        #region 外部调用方法
        /// <summary>
        /// 执行安全审核及获取角色使用的应用平台配置信息
        /// </summary>
        /// <param name="AConfigRole"></param>
        /// <returns></returns>
        [CustomSecurity(new string[] { "Application" })]
        public IAppConfigManager GetAppPlatformConfig(ISysConfigRole AConfigRole)
        {
            IAppConfigManager sAppConfigManager = null;
            CErrorMsg sErrorMsg = GetErrorObj(ref m_ErrorObj);
            // Returns null when the role is null, when the privilege check fails, or when no
            // application manager exists for the app name. The privilege is checked before the
            // lookup.
            if (AConfigRole != null
                && m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, GetType(), CPrivilege.GetAppPlatformConfig, ref sErrorMsg)
                && m_AppConfig.ContainsKey(AConfigRole.AppRole.AppName)
                )
            {
                sAppConfigManager = m_AppConfig[AConfigRole.AppRole.AppName];
            }
            return sAppConfigManager;
        }

        /// <summary>
        /// 执行安全审核及获取角色使用的业务平台配置信息
        /// </summary>
        /// <param name="AConfigRole"></param>
        /// <returns></returns>
        [CustomSecurity(new string[] { "BizPlatform" })]
        public IAppConfigManager GetBizPlatformConfig(ISysConfigRole AConfigRole)
        {
            IAppConfigManager sAppConfigManager = null;
            CErrorMsg sErrorMsg = GetErrorObj(ref m_ErrorObj);
            if (AConfigRole != null
                && m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, GetType(), CPrivilege.GetBizPlatformConfig, ref sErrorMsg)
                )
            {
                // The lookup follows the role's own PlatformType, not the biz platform named by
                // this method.
                sAppConfigManager = FindAppConfing(AConfigRole.AppName, AConfigRole.PlatformType);
            }
            return sAppConfigManager;
        }
        /// <summary>
        /// 执行安全审核及获取角色使用的局部平台配置信息
        /// </summary>
        /// <param name="AConfigRole"></param>
        /// <returns></returns>
        [CustomSecurity(new string[] { "PartPlatform" })]
        public IAppConfigManager GetPartPlatformConfig(ISysConfigRole AConfigRole)
        {
            IAppConfigManager sAppConfigManager = null;
            CErrorMsg sErrorMsg = GetErrorObj(ref m_ErrorObj);
            if (AConfigRole != null
                && m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, GetType(), CPrivilege.GetPartPlatformConfig, ref sErrorMsg)
                )
            {
                // As in GetBizPlatformConfig, the lookup follows the role's own PlatformType.
                sAppConfigManager = FindAppConfing(AConfigRole.AppName, AConfigRole.PlatformType);
            }
            return sAppConfigManager;
        }

        /// <summary>
        /// 根据应用角色，获取应用平台配置文件路径
        /// </summary>
        /// <param name="AppRole"></param>
        /// <returns></returns>
        public string GetConfigFilePath(IAppRole AppRole,EPlatformType APlatformType)
        {
            // Stays empty for any other platform type. An empty path then fails File.Exists in the
            // callers shown.
            string sConfigFilePath = string.Empty;
            IConfigFilePathManager sConfigFilePathManager;

            sConfigFilePathManager = CConfigPathFactory.GetService(AppRole);         
            if (APlatformType == EPlatformType.Application)
            {
                sConfigFilePath = sConfigFilePathManager.GetAppConfigFilePath();
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                sConfigFilePath = sConfigFilePathManager.GetBizPlatformConfigFilePath();
            }
            else if (APlatformType == EPlatformType.PartPlatform)
            {
                sConfigFilePath = sConfigFilePathManager.GetPartPlatformConfigFilePath();
            }
            return sConfigFilePath;
        }


        /// <summary>
        /// Same mapping as GetConfigFilePath, but to the user-modified file. Returns an empty
        /// string for other platform types.
        /// </summary>
        public string GetUserConfigFilePath(IAppRole AppRole, EPlatformType APlatformType)
        {
            string sConfigFilePath = string.Empty;
            IConfigFilePathManager sConfigFilePathManager = CConfigPathFactory.GetService(AppRole);

            if (APlatformType == EPlatformType.Application)
            {
                sConfigFilePath = sConfigFilePathManager.GetUserAppConfigFilePath();

            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                sConfigFilePath = sConfigFilePathManager.GetUserBizPlatformConfigFilePath();
            }
            else if (APlatformType == EPlatformType.PartPlatform)
            {
                sConfigFilePath = sConfigFilePathManager.GetUserPartPlatformConfigFilePath();
            }
            return sConfigFilePath;
        }

        #endregion



        internal class CPlatformConfigTable
        {
            /// <summary>
            /// Column names of the platform table, used both to build it and to read its rows.
            /// </summary>
            internal static string AppName = "m_AppName";
            internal static string PlatformType = "m_PlatformType";
            internal static string ConfigObject = "m_ConfigObject";
        }
    }
}
