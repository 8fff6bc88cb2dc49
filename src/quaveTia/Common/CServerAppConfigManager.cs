/*
 * Holds a server application's configuration and exposes it mostly through read-only pass-through
 * properties on AppConfigItem, the entry at index 0. ReadAttribute builds a CServerAppConfig from
 * an XmlReader, collecting the server list and the database list and choosing the database whose
 * ID is listed for the current application type. The constructors that take an IAppRole store it
 * and then call InitManger. InitManger loads the configuration, layers appSettings values from the
 * named configuration file onto the entries, points m_DBInfoList at the entry's database list, and
 * finally builds a CRemoteObjectManager that is handed this manager. Lookups by index or ID return
 * null rather than throwing when nothing matches.
 */
using System.Collections.Generic;
using System.Data;
using System.Xml;
using quaveTia.Common;
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 说明：服务器应用程序配置信息管理器
    /// </summary>
    public class CServerAppConfigManager : CBaseConfigManager<CServerAppConfig>, IAppConfigManager
    {
        #region 字段
        private ISysConfigRole m_SysConfigRole;
        /// <summary>
        /// Assigned by InitManger or by the RemoteObjectManager setter; GetRemoteObjectConfig
        /// dereferences it, so one of these must run first.
        /// </summary>
        private CRemoteObjectManager m_RemoteObjectManager;
        /// <summary>
        /// Set only by the constructors, before InitManger; ReadAttribute reads AppRole.AppType
        /// from it, so it must be set before any configuration is parsed.
        /// </summary>
        private IAppRole m_AppRole;
        #endregion

        #region 属性：AppRole 应用程序角色
        protected IAppRole AppRole
        {
            get
            {
                return m_AppRole;
            }
        } 
        #endregion

        #region 属性：RemoteObjectManager 远程服务（构件）管理器
        /// <summary>
        /// 远程服务（构件）管理器
        /// </summary>
        public CRemoteObjectManager RemoteObjectManager
        {
            get
            {
                return m_RemoteObjectManager;
            }
            set
            {
                m_RemoteObjectManager = value;
            }
        } 
        #endregion

        #region 属性：PlatformType 获取平台类型
        /// <summary>
        /// 获取平台类型
        /// </summary>
        public EPlatformType PlatformType
        {
            get
            {
                return m_PlatformType;
            }
            set
            {
                m_PlatformType = value;
            }
        } 
        #endregion

        #region 属性：SysConfigRole 系统配置角色
        /// <summary>
        /// 系统配置角色
        /// </summary>
        public ISysConfigRole SysConfigRole
        {
            get
            {
                return m_SysConfigRole;
            }
            set
            {
                m_SysConfigRole = value;
            }
        } 
        #endregion

        #region 属性：AppConfigItem 应用程序配置的项
        /// <summary>
        /// 应用程序配置的项
        /// </summary>
        public CServerAppConfig AppConfigItem
        {
            // Every pass-through property below reads this entry, so they all need at least one
            // configuration to have been loaded.
            get
            {
                return this[0];
            }
        } 
        #endregion

        #region 属性：DBInfoList 数据库信息列表
        /// <summary>
        /// 数据库信息列表
        /// </summary>
        internal List<CDBInfo> DBInfoList
        {
            get
            {
                // Reads the entry's list directly, unlike GetSpecifityDBInfo, which searches
                // m_DBInfoList.
                return AppConfigItem.DBInfoList;
            }
        } 
        #endregion

        #region 属性：DBCount 数据库信息个数
        /// <summary>
        /// 数据库信息个数
        /// </summary>
        public int DBCount
        {
            get
            {
                return AppConfigItem.DBCount;
            }
        }
        #endregion

        #region 属性：ServerCount 服务个数
        /// <summary>
        /// 服务个数
        /// </summary>
        public int ServerCount
        {
            get
            {
                return AppConfigItem.ServerCount;
            }
        }
        #endregion

        #region 属性：DBInfo 数据库详细信息
        /// <summary>
        /// 数据库信息
        /// </summary>
        public CDBInfo DBInfo
        {
            get
            {
                return AppConfigItem.DBInfo;
            }
        }
        #endregion

        #region 属性：DBInfoID 数据库建立信息编号
        /// <summary>
        /// 数据库建立信息编号
        /// </summary>
        public int DBInfoID
        {
            get
            {
                return AppConfigItem.DBInfoID;
            }
        } 
        #endregion

        #region 字段
        /// <summary>
        /// Empty until SetDBInfoList replaces it near the end of InitManger; GetSpecifityDBInfo
        /// searches only this field.
        /// </summary>
        private List<CDBInfo> m_DBInfoList = new List<CDBInfo>();
        /// <summary>
        /// Starts as EPlatformType.Unkonw; only the PlatformType setter changes it.
        /// </summary>
        private EPlatformType m_PlatformType = EPlatformType.Unkonw;
        /// <summary>
        /// Empty unless the five-argument constructor supplies it; InitManger passes it to
        /// CRemoteObjectManager.
        /// </summary>
        private string m_RemoteObjectConfigPath = string.Empty;
        #endregion

        #region 构造方法及构造方法重载
        /// <summary>
        /// 构造方法
        /// </summary>
        public CServerAppConfigManager()
        {

        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="AppRole">服务器应用程序角色</param>
        public CServerAppConfigManager(IAppRole AppRole)
        {
            // In this form m_RemoteObjectConfigPath stays empty when InitManger creates the remote
            // object manager.
            m_AppRole = AppRole;
            InitManger();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="AppRole">服务器应用程序角色</param>
        /// <param name="AConfigFileName">应用程序配置文件名称，不包括扩展名</param>
        /// <param name="AAppConfigPath">应用程序配置文件路径</param>
        /// <param name="ARemoteObjectConfigPath">远程服务（构件）配置文件路径</param>
        /// <param name="AHelperContainer">应用程序辅助对象容器</param>
        public CServerAppConfigManager(IAppRole AppRole, string AConfigFileName, string AAppConfigPath, string ARemoteObjectConfigPath,
            CHelperContainer AHelperContainer)
            : base(AConfigFileName, AAppConfigPath, AHelperContainer)
        {
            m_AppRole = AppRole;
            m_RemoteObjectConfigPath = ARemoteObjectConfigPath;
            // Both fields are assigned before this call because InitManger passes AppRole and
            // m_RemoteObjectConfigPath to the CRemoteObjectManager it creates.
            InitManger();
        }
        #endregion

        #region 方法：GetRemoteObjectConfig(string AName) 根据远程服务名称获取远程服务（构件）配置信息
        /// <summary>
        ///  根据远程服务名称获取远程服务（构件）配置信息
        /// </summary>
        /// <param name="AName">远程服务名</param>
        /// <returns>远程服务（构件）配置信息</returns>
        public CRemoteObjectConfig GetRemoteObjectConfig(string AName)
        {
            // Delegates by name to the remote object manager, which InitManger or the
            // RemoteObjectManager setter must have provided.
            return m_RemoteObjectManager.GetRemoteObjectConfig(AName);
        }
        #endregion

        #region 方法：GetServerInfo(int AIndex)
        /// <summary>
        /// 根据服务器索引取远程服务器信息
        /// </summary>
        /// <param name="AIndex">远程服务器信息</param>
        /// <returns>远程服务器配置信息</returns>
        public CRemoteServerInfo GetServerInfo(int AIndex)
        {
            // Bounds-checked: with ServerCount 3, indexes 0 to 2 return entries, while -1 or 3
            // return null instead of throwing.
            if (AIndex >= 0 && AIndex < ServerCount)
            {
                return AppConfigItem[AIndex];
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 方法：GetServerInfoByID(int AServicerID)
        /// <summary>
        /// 根据服务器ID取远程服务器信息
        /// </summary>
        /// <param name="AServerID">远程服务器信息</param>
        /// <returns>远程服务器配置信息</returns>
        public CRemoteServerInfo GetServerInfoByID(int AServerID)
        {
            CRemoteServerInfo ACRemoteServerInfo = null;
            if (ServerCount > 0)
            {
                // Linear scan in index order, so with duplicate IDs the first server wins; null
                // means no match, which includes the case ServerCount 0.
                for (int i = 0; i < ServerCount; i++)
                {
                    if (AppConfigItem[i].ID == AServerID)
                    {
                        ACRemoteServerInfo = AppConfigItem[i];
                        break;
                    }
                }
            }
            return ACRemoteServerInfo;
        }
        #endregion

        #region 方法：GetSpecifityDBInfo(int ADBInfoID) 获取指定编号的数据库信息
        /// <summary>
        /// 获取指定编号的数据库信息
        /// </summary>
        /// <param name="ADBInfoID">用以识别选择的数据库编号</param>
        /// <returns>当找到时，返回数据库信息，否则返回null</returns>
        public CDBInfo GetSpecifityDBInfo(int ADBInfoID)
        {
            CDBInfo ACDBInfo = null;

            // The first entry with a matching ID wins; null is returned when none matches or when
            // the list is still the empty one from field initialisation.
            foreach (CDBInfo ACItem in m_DBInfoList)
            {
                if (ACItem.ID == ADBInfoID)
                {
                    ACDBInfo = ACItem;
                    break;
                }
            }

            return ACDBInfo;
        }
        #endregion

        #region 方法：AddRemoteObject(DataTable ARemoteObjectTable)
        /// <summary>
        /// 加载远程对象信息
        /// </summary>
        /// <param name="ARemoteObjectTable">远程对象信息</param>
        public void AddRemoteObject(DataTable ARemoteObjectTable)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region 方法：AddRemoteServer(DataTable AServerInfoTable)
        /// <summary>
        /// 添加远程服务器信息
        /// </summary>
        /// <param name="AServerInfoTable">远程服务器信息表</param>
        public void AddRemoteServer(DataTable AServerInfoTable)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region 方法：AddRemoteServer(CRemoteServerInfo AServerInfo)
        /// <summary>
        /// 添加远程服务器信息
        /// </summary>
        /// <param name="AServerInfo">远程服务器信息</param>
        public void AddRemoteServer(CRemoteServerInfo AServerInfo)
        {
            throw new Exception("The method or operation is not implemented.");
        } 
        #endregion

        #region 方法：SetDBInfoList() 设置数据库信息列表
        /// <summary>
        /// 设置数据库信息列表
        /// </summary>
        private void SetDBInfoList()
        {
            // Points m_DBInfoList at whatever AppConfigItem.DBInfoList returns; this must come
            // after loading so that GetSpecifityDBInfo sees the loaded databases.
            m_DBInfoList = AppConfigItem.DBInfoList;
        } 
        #endregion

        #region 方法：InitManger 初始化配置管理器
        /// <summary>
        /// 初始化配置管理器
        /// </summary>
        protected override void InitManger()
        {
            //加载配置文件信息
            LoadConfigure(m_ConfigFileName, m_Path);

            // Order matters here. The configuration is loaded first and appSettings values are
            // layered onto it. SetDBInfoList runs next, and CRemoteObjectManager is created last,
            // so it receives a manager that is already filled in.
            if (m_ConfigureList.Count > 0)
            {
                string[] AAppSettingKeys;
                // The loop visits every loaded entry. Version, EnableCache, EnableTicket,
                // WebServerURL, ServerURL, LocalDirectory and Owner are written to AppConfigItem
                // (entry 0) on each pass, while the service URLs and log flags go to the entry
                // being visited.
                foreach (CServerAppConfig ACItem in m_ConfigureList)
                {
                    try
                    {
                        // The key list is read again for every entry; each setting below is read
                        // only when CheckKey accepts its name against that list.
                        AAppSettingKeys = ConfigurationManagerHelper.GetAppSettingsKeys(m_ConfigFileName);

                        if (CheckKey(AAppSettingKeys, "Version"))
                        {
                            AppConfigItem.Version = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "Version");
                        }

                        if (CheckKey(AAppSettingKeys, "EnableCache"))
                        {
                            // Boolean.Parse accepts only "true" or "false", in any case and with
                            // surrounding spaces allowed; a value such as "1" throws, which the
                            // catch below handles.
                            AppConfigItem.IsEnableCache = Boolean.Parse(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "EnableCache"));
                        }

                        if (CheckKey(AAppSettingKeys, "EnableTicket"))
                        {
                            AppConfigItem.EnableTicket = Boolean.Parse(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "EnableTicket"));
                        }

                        if (CheckKey(AAppSettingKeys, "HttpServiceURL"))
                        {
                            ACItem.HttpServiceURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "HttpServiceURL");
                        }

                        if (CheckKey(AAppSettingKeys, "WebRegisterURL"))
                        {
                            ACItem.WebRegisterURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebRegisterURL");
                        }

                        if (CheckKey(AAppSettingKeys, "WebAssociatorServiceURL"))
                        {
                            ACItem.WebAssociatorServiceURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebAssociatorServiceURL");
                        }

                        if (CheckKey(AAppSettingKeys, "WebloginURL"))
                        {
                            ACItem.WebloginURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebloginURL");
                        }

                        if (CheckKey(AAppSettingKeys, "IsWriteRemoteSystemLog"))
                        {
                            // These three flags are converted with CCommonOperation.ToBool, not
                            // Boolean.Parse like EnableCache and EnableTicket.
                            ACItem.IsWriteRemoteSystemLog = CCommonOperation.ToBool(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsWriteRemoteSystemLog"));
                        }

                        if (CheckKey(AAppSettingKeys, "IsWriteLocalSystemLog"))
                        {
                            ACItem.IsWriteLocalSystemLog = CCommonOperation.ToBool(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsWriteLocalSystemLog"));
                        }

                        if (CheckKey(AAppSettingKeys, "IsCheckOnlineUser"))
                        {
                            ACItem.IsCheckOnlineUser = CCommonOperation.ToBool(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsCheckOnlineUser"));
                        }

                        if (CheckKey(AAppSettingKeys, "WebServerURL"))
                        {
                            AppConfigItem.WebServerURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebServerURL");
                            // Forces a trailing slash, so "app" becomes "app/". An empty value
                            // stays empty, as when the key is absent.
                            if (AppConfigItem.WebServerURL.Length > 0 && !AppConfigItem.WebServerURL.Substring(AppConfigItem.WebServerURL.Length - 1, 1).Equals("/"))
                            {
                                AppConfigItem.WebServerURL = AppConfigItem.WebServerURL + "/";
                            }
                        }
                        else
                        {
                            // A missing key resets the value to empty rather than keeping any
                            // value it already held.
                            AppConfigItem.WebServerURL = String.Empty;
                        }

                        if (CheckKey(AAppSettingKeys, "ServerURL"))
                        {
                            AppConfigItem.ServerURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "ServerURL");
                        }
                        else
                        {
                            // Same reset as WebServerURL when the key is missing, but no trailing
                            // slash is added to ServerURL.
                            AppConfigItem.ServerURL = String.Empty;
                        }

                        if (CheckKey(AAppSettingKeys, "LocalDirectory"))
                        {
                            AppConfigItem.LocalDirectory = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "LocalDirectory");
                            // Forces a trailing backslash, so "D:\Lib" becomes "D:\Lib\" and a
                            // file name can be appended directly. An empty value stays empty, as
                            // when the key is absent.
                            if (AppConfigItem.LocalDirectory.Length > 0 && !AppConfigItem.LocalDirectory.Substring(AppConfigItem.LocalDirectory.Length - 1, 1).Equals(@"\"))
                            {
                                AppConfigItem.LocalDirectory = AppConfigItem.LocalDirectory + @"\"; 
                            }
                        }
                        else
                        {
                            AppConfigItem.LocalDirectory = String.Empty;
                        }

                        // Owner is set only when every setting above was read without an
                        // exception.
                        AppConfigItem.Owner = this;
                    }
                    catch
                    {
                        // Any failure, such as a malformed boolean, abandons the remaining
                        // settings for this entry and turns caching off. Values assigned before
                        // the failure stay in place, and the loop continues with the next entry.
                        AppConfigItem.IsEnableCache = false;
                    }
                }
            }

            //设置数据库信息列表
            SetDBInfoList();

            //初始化远程服务（构件）管理器
            m_RemoteObjectManager = new CRemoteObjectManager(AppRole, this, m_ConfigFileName, m_RemoteObjectConfigPath, m_HelperContainer);
        }
        #endregion

        #region 方法：ReadAttribute 读取属性
        /// <summary>
        /// 读取属性
        /// </summary>
        /// <param name="AXmlReader"></param>
        /// <param name="AElementName"></param>
        /// <returns></returns>
        protected override CServerAppConfig ReadAttribute(XmlReader AXmlReader, string AElementName)
        {
            // Starts from a fresh object and fills it from the ServerSettings and DBSettings
            // sections; other elements are passed over by the scan.
            CServerAppConfig ACServerAppConfig = new CServerAppConfig();

            while (AXmlReader.Read())
            {
                //加载数据库连接信息（假定数据信息存储在一个文档中，并将数据库信息集中在一起）
                if (AXmlReader.Name.Equals("DBSettings", StringComparison.OrdinalIgnoreCase))
                {
                    //加载数据连接信息（识别标记在配置文件中开始的连接数据库信息组别，这里假定是以一个连接信息管理
                    while (AXmlReader.Read())
                    {
                        // Walks AppType elements until one whose Value matches AppRole.AppType
                        // under CCommonOperation.SameAppType. If none matches, this loop reads on
                        // to the end of the document before GetDBInfo is called.
                        if (AXmlReader.Name.Equals("AppType", StringComparison.OrdinalIgnoreCase))
                        {
                            string AName = "Value";
                            string AAttributeValue = AXmlReader.GetAttribute(AName);
                            if (CCommonOperation.SameAppType(AAttributeValue, AppRole.AppType))
                            {
                                AName = "DBInfoID";
                                AAttributeValue = AXmlReader.GetAttribute(AName);
                                // A matching AppType without a DBInfoID leaves DBInfoID unset, so
                                // the later lookup by ID may find no database.
                                if (string.IsNullOrEmpty(AAttributeValue))
                                {
                                    break;
                                }

                                // Int32.Parse throws on non-numeric text such as "abc", and
                                // nothing in this method catches it.
                                ACServerAppConfig.DBInfoID = Int32.Parse(AAttributeValue);
                                break;
                            }
                        }

                    }

                    //获取数据库配置信息
                    GetDBInfo(AXmlReader, ref ACServerAppConfig);

                    // With no databases read, DBInfo is left unset and the scan ends.
                    if (ACServerAppConfig.DBCount <= 0) break;

                    //获取指定数据库信息
                    ACServerAppConfig.DBInfo = ACServerAppConfig.GetSpecifityDBInfo(ACServerAppConfig.DBInfoID);
                    // Leaving the outer loop here is why ServerSettings must come first: nothing
                    // after the DBSettings section is read.
                    break;
                }
                // The servers that Remote objects name by ServerID (GetServerInfoByID), read as the
                // client's config manager reads them: before DBSettings.
                else if (AXmlReader.Name.Equals("ServerSettings", StringComparison.OrdinalIgnoreCase))
                {
                    GetServerList(AXmlReader, ref ACServerAppConfig);
                }
            }

            return ACServerAppConfig;
        }
        #endregion

        #region 实现IEnumerableObject接口方法
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the servers of entry 0 only, each cast to CRemoteServerInfo by the
            // foreach.
            foreach (CRemoteServerInfo ARemoteServerInfo in AppConfigItem)
            {
                yield return ARemoteServerInfo;
            }
        }
        #endregion

        #region 应用程序配置信息
        /// <summary>
        /// 获取当前服务器优先权
        /// </summary>
        public ServerType Priority
        {
            get
            {
                return AppConfigItem.Priority;
            }
        }
        /// <summary>
        /// 获取Web静态资源文件的存放地址
        /// </summary>
        public string WebResourceAddress
        {
            get
            {
                return AppConfigItem.WebResourceAddress;
            }
        }

        /// <summary>
        /// 获取Http服务协议服务地址
        /// </summary>
        public string HttpServiceURL
        {
            get
            {
                return AppConfigItem.HttpServiceURL;
            }
        }

        /// <summary>
        /// 获取处理登录方式Action页面
        /// </summary>
        public string WebloginURL
        {
            get
            {
                return AppConfigItem.WebloginURL;
            }
        }

        /// <summary>
        /// 获取处理注册方式Action页面
        /// </summary>
        public string WebRegisterURL
        {
            get
            {
                return AppConfigItem.WebRegisterURL;
            }
        }

        /// <summary>
        /// 获取处理关联商自动登记Action页面
        /// </summary>
        public string WebAssociatorServiceURL
        {
            get
            {
                return AppConfigItem.WebAssociatorServiceURL;
            }
        }

        /// <summary>
        /// 是否写入远程系统日志
        /// </summary>
        public bool IsWriteRemoteSystemLog
        {
            get
            {
                return AppConfigItem.IsWriteRemoteSystemLog;
            }
        }

        /// <summary>
        /// 是否将系统日志写入本地
        /// </summary>
        public bool IsWriteLocalSystemLog
        {
            get
            {
                return AppConfigItem.IsWriteLocalSystemLog;
            }
        }

        /// <summary>
        /// 获取或设置是否需要系统日志
        /// </summary>
        public bool IsHasLog
        {
            get
            {
                return AppConfigItem.IsHasLog;
            }
        }

        /// <summary>
        /// 获取或设置是否启用本地缓存功能
        /// </summary>
        public bool IsEnableCache
        {
            get
            {
                return AppConfigItem.IsEnableCache;
            }
           
        }

        /// <summary>
        /// The only pass-through with a setter in this region; it writes straight into entry 0.
        /// </summary>
        public bool IsLoginLocalService
        {
            get
            {
                return AppConfigItem.IsLoginLocalService;
            }
            set
            {
                AppConfigItem.IsLoginLocalService = value;
            }
        }
        /// <summary>
        /// 获取缺省的应用服务配置信息
        /// </summary>
        public CRemoteServerInfo LocalDefaultServerInfo
        {
            get
            {
                return AppConfigItem.LocalDefaultServerInfo;
            }
        }

        /// <summary>
        /// 获取配置的关联商管理模块的远程应用服务
        /// </summary>
        public CRemoteServerInfo AssociatorDefaultServerInfo
        {
            get
            {
                return AppConfigItem.AssociatorDefaultServerInfo;
            }
        }

        /// <summary>
        /// 获取配置的本地账套管理服务
        /// </summary>
        public CRemoteServerInfo LocalAccountsServer
        {
            get
            {
                return AppConfigItem.LocalAccountsServer;
            }
        }

        /// <summary>
        /// 获取配置的远程账套管理服务
        /// </summary>
        public CRemoteServerInfo RemoteAccountsServer
        {
            get
            {
                return AppConfigItem.RemoteAccountsServer;
            }
        }

        /// <summary>
        /// 获取或设置Web应用程序地址
        /// </summary>
        public string WebServerURL
        {
            get
            {
                return AppConfigItem.WebServerURL;
            }
        }

        /// <summary>
        /// 获取Web应用程序地址
        /// </summary>
        public string ServerURL
        {
            get
            {
                return AppConfigItem.ServerURL;
            }
        }

        /// <summary>
        /// 获取程序集在本地文件夹地址
        /// </summary>
        public string LocalDirectory
        {
            get
            {
                return AppConfigItem.LocalDirectory;
            }
        }

        /// <summary>
        /// 获取程序集的版本
        /// </summary>
        public string Version
        {
            get
            {
                return AppConfigItem.Version;
            }
        }

        /// <summary>
        /// 返回如果是商业版时租户是有品牌的还是无品牌（租户）的
        /// </summary>
        public EServiceType BrandType
        {
            get
            {
                return AppConfigItem.BrandType;
            }
        }

        /// <summary>
        /// 返回如果是商业版时租户用户是有品牌的还是无品牌（租户）的
        /// </summary>
        public EServiceType UserBrandType
        {
            get
            {
                return AppConfigItem.UserBrnadType;
            }
        }

        /// <summary>
        /// 返回如果是商业版时租户用户的数据库编号
        /// </summary>
        public int UserBrandDBID
        {
            get
            {
                return AppConfigItem.UserBrandDBID;
            }
        }

        /// <summary>
        /// 返回是否启用检测在线用户功能
        /// </summary>
        public bool IsCheckOnlineUser
        {
            get
            {
                return AppConfigItem.IsCheckOnlineUser;
            }
        }
        #endregion

        #region 方法：AddDBInfo 增加数据库信息
        /// <summary>
        /// 增加数据库信息
        /// </summary>
        /// <param name="ADBInfo">数据库信息</param>
        public void AddDBInfo(CDBInfo ADBInfo)
        {
            // Adds to entry 0 through the entry itself; GetSpecifityDBInfo sees the addition only
            // if m_DBInfoList refers to that same list.
            AppConfigItem.AddDBInfo(ADBInfo); 
        }
        #endregion

        #region 方法：GetDefaultServerInfo 获取自动设置的服务器配置信息
        /// <summary>
        /// 获取自动设置的服务器配置信息
        /// </summary>
        /// <returns></returns>
        public CRemoteServerInfo GetDefaultServerInfo(ESysUserType AUserType)
        {
            // Reads the first element of m_ConfigureList directly rather than going through
            // AppConfigItem.
            return m_ConfigureList[0].LocalDefaultServerInfo;
        }
        #endregion

        #region 方法：GetLocalAccountsServer 获取配置的本地账套管理服务
        /// <summary>
        /// 获取配置的本地账套管理服务
        /// </summary>
        /// <returns></returns>
        public CRemoteServerInfo GetLocalAccountsServer()
        {
            return m_ConfigureList[0].LocalAccountsServer;
        } 
        #endregion

        #region 方法：GetRemoteAccountsServer 获取配置的远程账套管理服务
        /// <summary>
        /// 获取配置的远程账套管理服务
        /// </summary>
        /// <returns></returns>
        public CRemoteServerInfo GetRemoteAccountsServer()
        {
            return m_ConfigureList[0].RemoteAccountsServer;
        } 
        #endregion

        #region 方法：GetDefaultDBInfo 获取缺省的数据库
        /// <summary>
        /// 获取缺省的数据库
        /// </summary>
        /// <returns></returns>
        public CDBInfo GetDefaultDBInfo()
        {
            // Returns the database that ReadAttribute chose by DBInfoID for the current
            // application type.
            return DBInfo;
        }
        #endregion
    }
}
