/*
 * Loads client application settings and exposes them, mostly as read-through properties over the
 * first loaded CClientAppConfig (index 0). The constructor passes the file name and path to the
 * base class and stores the app role and remote object path. It then calls InitManger, which loads
 * the configuration, fills each loaded config from appSettings keys in the config file, caches the
 * DB list and builds the CRemoteObjectManager. ReadAttribute parses the XML into a config: first
 * the server entries, then the DB entry chosen by the role's app type. Lookup methods search the
 * first config's servers or the cached DB list by ID. The Add methods append servers, DB entries
 * or remote objects at run time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

namespace quaveTia.Common
{
    /// <summary>
    /// 配置信息维护类 
    /// </summary>
    public class CClientAppConfigManager : CBaseConfigManager<CClientAppConfig>, IAppConfigManager
    {
        #region 获取属性
        #region 实现 IAppConfigManager

        public EPlatformType PlatformType
        {
            get { return m_PlatformType; }
            set{ m_PlatformType = value; }
        }

        public ISysConfigRole SysConfigRole
        {
            get { return m_SysConfigRole; }
            set { m_SysConfigRole = value; }
        }
        #endregion
        /// <summary>
        /// Every pass-through property here and further down reads AppConfigItem, that is this[0],
        /// so other loaded configs are not exposed through them.
        /// </summary>
        internal List<CDBInfo> DBInfoList { get { return AppConfigItem.DBInfoList; } }
        public int DBCount { get { return AppConfigItem.DBCount; } }
        public int ServerCount { get { return AppConfigItem.ServerCount; } }
        public CDBInfo DBInfo { get { return AppConfigItem.DBInfo; } }
        public int DBInfoID { get { return AppConfigItem.DBInfoID; } }
        /// <summary>
        /// GetSpecifityDBInfo searches this cache. It stays the empty list created here until
        /// InitManger calls SetDBInfoList.
        /// </summary>
        private List<CDBInfo> m_DBInfoList = new List<CDBInfo>();
        public CRemoteObjectManager RemoteObjectManager { get { return m_RemoteObjectManager; } set { m_RemoteObjectManager = value; } }

        protected IAppRole AppRole { get { return m_AppRole;} }



        private EPlatformType m_PlatformType = EPlatformType.Unkonw;
        private string m_RemoteObjectConfigPath = String.Empty;
        private ISysConfigRole m_SysConfigRole;
        private CRemoteObjectManager m_RemoteObjectManager;
        private IAppRole m_AppRole;

        #region 公共方法
        /// <summary>
        /// Private, so instances can only be made through the public constructor, which runs
        /// InitManger.
        /// </summary>
        private CClientAppConfigManager()
        {
           
        }
        public CClientAppConfigManager(IAppRole AppRole,string AConfigFileName, string AAppConfigPath, string ARemoteObjectConfigPath, CHelperContainer AHelperContainer):base(AConfigFileName,AAppConfigPath, AHelperContainer)
        {
            // Both fields are stored before InitManger runs, because InitManger passes AppRole and
            // m_RemoteObjectConfigPath to the new CRemoteObjectManager.
            m_AppRole = AppRole;
            m_RemoteObjectConfigPath = ARemoteObjectConfigPath;
            InitManger();
        }

        /// <summary>
        /// 根据下标读取服务器信息
        /// </summary>
        public CRemoteServerInfo GetServerInfo(int AIndex)
        {
            // Valid indexes run from 0 to ServerCount - 1. With ServerCount 2, index 2 or -1
            // returns null instead of throwing.
            if (AIndex >= 0 && AIndex < ServerCount)
            {
                return this.AppConfigItem[AIndex];
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// 根据ID读取服务器信息
        /// </summary>
        public CRemoteServerInfo GetServerInfoByID(int AServerID)
        {
            CRemoteServerInfo result = null;

            // Linear scan by ID over the first config's servers. The first match wins, and null
            // comes back when none matches or there are no servers.
            if (ServerCount > 0)
            {
                for (int i = 0; i < ServerCount; i++)
                {
                    if (AppConfigItem[i].ID == AServerID)
                    {
                        result = AppConfigItem[i];
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Searches the cached m_DBInfoList rather than AppConfigItem and returns the first entry
        /// with the ID, or null.
        /// </summary>
        public CDBInfo GetSpecifityDBInfo(int ADBInfoID)
        {
            CDBInfo result = null;

            foreach (CDBInfo s in m_DBInfoList)
            {
                if (s.ID == ADBInfoID)
                {
                    result = s;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same search as GetServerInfoByID, but done by enumerating AppConfigItem. InitManger uses
        /// it to turn configured server IDs into CRemoteServerInfo objects.
        /// </summary>
        public CRemoteServerInfo GetSpecifityServerInfo(int AServerInfoID)
        {
            CRemoteServerInfo result = null;

            foreach (CRemoteServerInfo s in AppConfigItem)
            {
                if (s.ID == AServerInfoID)
                {
                    result = s;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Each row becomes a CRemoteObjectConfig added to m_RemoteObjectManager, so this must be
        /// called after InitManger has created that manager. The table needs the columns m_Type,
        /// m_Name, m_ServerID, m_IP, m_Protocol, m_Port, m_Uri and m_Description.
        /// </summary>
        public void AddRemoteObject( DataTable ARemoteObjectTable)
        {
            CRemoteObjectConfig remoteObject = null;

            foreach (DataRow dr in ARemoteObjectTable.Rows)
            {
                remoteObject = new CRemoteObjectConfig(AppRole,this);

                string m_Type = dr["m_Type"].ToString();
                // m_Type holds the name of a ServiceComponentType member, which is resolved by
                // reflection. The argument passed to GetValue is ignored because enum members are
                // static fields.
                FieldInfo f1 = typeof(ServiceComponentType).GetField(m_Type);
                remoteObject.ObjectType = (ServiceComponentType)f1.GetValue(remoteObject.ObjectType);

                remoteObject.Name = dr["m_Name"].ToString();
                remoteObject.ServiceID = ExConvert.ToInt32(dr["m_ServerID"]);
                remoteObject.IP = dr["m_IP"].ToString();
                remoteObject.Protocol = dr["m_Protocol"].ToString();
                remoteObject.Port = dr["m_Port"].ToString();
                remoteObject.Uri = dr["m_Uri"].ToString();
                remoteObject.Description = dr["m_Description"].ToString();

                m_RemoteObjectManager.Add(remoteObject);
            }
        }

        /// <summary>
        /// Column names here are lower case (m_server_id, m_type and so on). Each row is added to
        /// the first config through this[0].
        /// </summary>
        public void AddRemoteServer(DataTable AServerInfoTable)
        {
            CRemoteServerInfo serverInfo = null;

            foreach(DataRow dr in AServerInfoTable.Rows)
            {
                serverInfo = new CRemoteServerInfo();
                serverInfo.ID = ExConvert.ToInt32(dr["m_server_id"]);
                // m_type is an integer cast straight to ServerType, whereas the Priority setting
                // is stored as a member name.
                serverInfo.HostType =(ServerType)ExConvert.ToInt32(dr["m_type"]);
                serverInfo.IP = dr["m_ip"].ToString();
                serverInfo.Port = dr["m_port"].ToString();
                serverInfo.Protocol = dr["m_protocol"].ToString();
                serverInfo.URL = dr["m_url"].ToString();
                serverInfo.Description = dr["m_description"].ToString();
                this[0].AddServer(serverInfo);
            }
        }
        public void AddRemoteServer(CRemoteServerInfo AServerInfo)
        {
            this[0].AddServer(AServerInfo);
        }

        /// <summary>
        /// Points the cache at the list that AppConfigItem.DBInfoList returns at this moment.
        /// </summary>
        private void SetDBInfoList()
        {
            m_DBInfoList = AppConfigItem.DBInfoList;
        }

        public void AddDBInfo(CDBInfo ADBInfo)
        {
            AppConfigItem.AddDBInfo(ADBInfo);
        }
        
        /// <summary>
        /// Loads the configs from the file, then copies appSettings values read from
        /// m_ConfigFileName into each loaded config, then caches the DB list and creates the remote
        /// object manager. An absent key leaves its field unchanged, except Priority,
        /// LocalAccountsServer and RemoteAccountsServer, which are reset to UnKnow or null.
        /// </summary>
        protected override void InitManger()
        {
             
            //0 从本地文件中读取配置信息
            this.LoadConfigure(m_ConfigFileName, m_Path);
            
            //判断返回的配置信息数量是否大于0个
            //从本地文件中读取配置信息
            if (this.m_ConfigureList.Count > 0)
            {
                string[] keys ;
                foreach (CClientAppConfig aCfg in m_ConfigureList)
                {
                    // Keys and values all come from the same m_ConfigFileName, so every loaded
                    // config receives the same settings.
                    keys = ConfigurationManagerHelper.GetAppSettingsKeys(m_ConfigFileName);
                    if (CheckKey(keys, "Version"))
                    {
                        aCfg.Version = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "Version");
                    }

                    if (CheckKey(keys, "Priority"))
                    {
                        
                        // The value must be the name of a ServerType member. GetField looks it up
                        // by name, and the static field's value becomes Priority.
                        string m_Priority = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "Priority");
                        FieldInfo f1 = typeof(ServerType).GetField(m_Priority);
                        aCfg.Priority = (ServerType)f1.GetValue(aCfg.Priority);
                    }
                    else
                    {
                        aCfg.Priority = ServerType.UnKnow;
                    }

                    if (CheckKey(keys, "WebResourceAddress"))
                    {
                        aCfg.WebResourceAddress = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebResourceAddress");
                    }

                    if (CheckKey(keys, "HttpServiceURL"))
                    {
                        aCfg.HttpServiceURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "HttpServiceURL");
                    }

                    if (CheckKey(keys, "WebRegisterURL"))
                    {
                        aCfg.WebRegisterURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebRegisterURL");
                    }

                    if (CheckKey(keys, "WebAssociatorServiceURL"))
                    {
                        aCfg.WebAssociatorServiceURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebAssociatorServiceURL");
                    }

                    if (CheckKey(keys, "WebloginURL"))
                    {
                        aCfg.WebloginURL = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "WebloginURL");
                    }

                    //读取是否记录操作日志配置
                    if (CheckKey(keys, "IsWriteRemoteSystemLog"))
                    {
                        // These three flags go through CCommonOperation.ToBool. IsHasLog and
                        // IsLoginLocalService below use Convert.ToBoolean, which accepts only true
                        // or false text, ignoring case and surrounding white space.
                        aCfg.IsWriteRemoteSystemLog = CCommonOperation.ToBool(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsWriteRemoteSystemLog"));
                    }
                  
                    //读取是否记录操作日志配置
                    if (CheckKey(keys, "IsWriteLocalSystemLog"))
                    {
                        aCfg.IsWriteLocalSystemLog = CCommonOperation.ToBool(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsWriteLocalSystemLog"));
                    }
                    if (CheckKey(keys, "IsCheckOnlineUser"))
                    {
                        aCfg.IsCheckOnlineUser = CCommonOperation.ToBool(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsCheckOnlineUser"));
                    }
                    //读取是否记录操作日志配置
                    if (CheckKey(keys, "IsHasLog"))
                    {
                        aCfg.IsHasLog = Convert.ToBoolean(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsHasLog"));
                    }
                    //读取账户服务器ID设置
                    if (CheckKey(keys, "LocalAccountsServer"))
                    {
                        // The value is a server ID. GetSpecifityServerInfo maps it to the first
                        // config's server with that ID, so an ID with no matching server leaves
                        // LocalAccountsServer null. Non-numeric text makes Convert.ToInt32 throw
                        // FormatException.
                        int m_LocalAccountsServerID = Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "LocalAccountsServer"));
                        aCfg.LocalAccountsServer = GetSpecifityServerInfo(m_LocalAccountsServerID);
                    }
                    else
                    {
                        aCfg.LocalAccountsServer = null;
                    }

                    //读取账户服务器ID设置
                    if (CheckKey(keys, "RemoteAccountsServer"))
                    {
                        int m_RemoteAccountsServerID = Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "RemoteAccountsServer"));
                        aCfg.RemoteAccountsServer = GetSpecifityServerInfo(m_RemoteAccountsServerID);
                    }
                    else
                    {
                        aCfg.RemoteAccountsServer = null;
                    }

                  
                    if (CheckKey(keys, "BrandType"))
                    {
                        string m_BrandType = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "BrandType");
                        // A name that is not an EServiceType member gives a null FieldInfo, and
                        // BrandType then keeps its current value. The two blocks below behave the
                        // same way.
                        FieldInfo f1 = typeof(EServiceType).GetField(m_BrandType);
                        if (f1 != null)
                        {
                            aCfg.BrandType = (EServiceType)f1.GetValue(aCfg.BrandType);
                           
                        }
                    }

                    if (CheckKey(keys, "UserBrandType"))
                    {
                        string m_UserBrandType = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "UserBrandType");
                        FieldInfo f1 = typeof(EServiceType).GetField(m_UserBrandType);
                        if (f1 != null)
                        {
                            // The user brand is stored in the property spelled UserBrnadType,
                            // which the UserBrandType getter reads back.
                            aCfg.UserBrnadType = (EServiceType)f1.GetValue(aCfg.UserBrnadType);

                        }
                    }

                 

                    if (CheckKey(keys, "BizType"))
                    {
                        string m_BizType = ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "BizType");
                        FieldInfo f1 = typeof(EServiceType).GetField(m_BizType);
                        if (f1 != null)
                        {
                            aCfg.BizType = (EServiceType)f1.GetValue(aCfg.BizType);
                        }
                    }

                  

                    if (CheckKey(keys, "UserBrandDBID"))
                    {
                        aCfg.UserBrandDBID = Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "UserBrandDBID"));

                    }

                

                    //读取默认本地服务器设置
                    if (CheckKey(keys, "LocalDefaultServerID"))
                    {
                        // Default servers are resolved to objects now, so only servers already in
                        // AppConfigItem at this point can be found. For example,
                        // LocalDefaultServerID 5 with no server 5 leaves LocalDefaultServerInfo
                        // null.
                        int intDefaultServerID = Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "LocalDefaultServerID"));
                        aCfg.LocalDefaultServerInfo = GetSpecifityServerInfo(intDefaultServerID);
                    }

                    if (CheckKey(keys, "AssociatorDefaultServerID"))
                    {
                        int intDefaultServerID = Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "AssociatorDefaultServerID"));
                        aCfg.AssociatorDefaultServerInfo = GetSpecifityServerInfo(intDefaultServerID);
                    }

                  
                    if (CheckKey(keys, "BrandServerID"))
                    {
                        // BrandServerID and UserBrandServerID stay plain integers and are not
                        // looked up as servers.
                        aCfg.BrandServiceID = Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "BrandServerID"));
                    }

                    if (CheckKey(keys, "UserBrandServerID"))
                    {
                        aCfg.UserBrandServiceID = Convert.ToInt32(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "UserBrandServerID"));
                    }

                    if (CheckKey(keys, "IsLoginLocalService"))
                    {
                        aCfg.IsLoginLocalService = Convert.ToBoolean(ConfigurationManagerHelper.GetAppSettingsValue(m_ConfigFileName, "IsLoginLocalService"));
                    }
                

                    //设置拥有者
                    aCfg.Owner = this;
                }
            }


            // The cache is set after the loop, so it reflects the configs as loaded. The remote
            // object manager is created last and receives the same config file name.
            SetDBInfoList();
            m_RemoteObjectManager = new CRemoteObjectManager(AppRole,this, m_ConfigFileName, m_RemoteObjectConfigPath, m_HelperContainer);
        }
        /// <summary>
        /// Reads forward through the XML. ServerSettings elements go to GetServerList, and the
        /// first DBSettings element selects the DB entry. Parsing stops once DBSettings is handled,
        /// so a ServerSettings element is only read if it comes before DBSettings.
        /// </summary>
        protected override CClientAppConfig ReadAttribute(XmlReader AXmlReader,string AElementName)
        {

            CClientAppConfig aConfig = new CClientAppConfig();

            while (AXmlReader.Read())
            {
                

                if (AXmlReader.Name.Equals("DBSettings", StringComparison.OrdinalIgnoreCase))
                {
                    Dictionary<string, int> brandList = new Dictionary<string, int>();

                    while (AXmlReader.Read())
                    {

                        // Inside DBSettings, only the first Optional element is examined. AppType
                        // elements under it are scanned until an end element is reached.
                        if (AXmlReader.Name.Equals("Optional", StringComparison.OrdinalIgnoreCase))
                        {
                            while (AXmlReader.Read())
                            {
                              if (AXmlReader.Name.Equals("AppType", StringComparison.OrdinalIgnoreCase))
                              {
                                  string ValueStr = "Value";
                                  string NodeValue = AXmlReader.GetAttribute(ValueStr);

                                  // Only an AppType whose Value matches AppRole.AppType counts.
                                  // Its DBInfoID becomes StandBrandDBID and is recorded under the
                                  // role's type name. A second matching AppType with a DBInfoID
                                  // makes Dictionary.Add throw, because the key already exists.
                                  if (CCommonOperation.SameAppType(NodeValue, AppRole.AppType))
                                  {
                                      ValueStr = "DBInfoID";
                                      string NodeDBInfoID = AXmlReader.GetAttribute(ValueStr);
                                      if (!string.IsNullOrEmpty(NodeDBInfoID))
                                      {
                                          aConfig.StandBrandDBID = Convert.ToInt32(NodeDBInfoID);
                                          brandList.Add(AppRole.AppType.ToString(), int.Parse(NodeDBInfoID));
                                      }
                                  }
                                   
                              }
                              else if (AXmlReader.NodeType == XmlNodeType.EndElement)
                              {
                                  break;
                              }
                            }

                            // If no AppType matched, DBInfoID keeps its default. For example, a
                            // matching node with DBInfoID 3 sets DBInfoID to 3, and after
                            // GetDBInfo has read the DB entries, DBInfo becomes the entry with ID
                            // 3.
                            if (brandList.ContainsKey(AppRole.AppType.ToString()))
                            {
                                aConfig.DBInfoID = brandList[AppRole.AppType.ToString()];
                            }

                            // GetDBInfo continues from the reader's position just after the
                            // AppType list.
                            GetDBInfo(AXmlReader, ref aConfig);

                            if (aConfig.DBCount > 0)
                            {
                                aConfig.DBInfo = aConfig.GetSpecifityDBInfo(aConfig.DBInfoID);
                            }
                            break;
                        }
                    }

                    break;
                }
                else if (AXmlReader.Name.Equals("ServerSettings", StringComparison.OrdinalIgnoreCase))
                {
                    GetServerList(AXmlReader, ref aConfig);
                }
            }

            return aConfig;
        }
        public CRemoteObjectConfig GetRemoteObjectConfig(string AName)
        {
            return m_RemoteObjectManager.GetRemoteObjectConfig(AName);
        }


        /// <summary>
        /// Any user type other than LocalUser, not only associators, gets the associator default
        /// server. Both values are read from m_ConfigureList[0].
        /// </summary>
        public CRemoteServerInfo GetDefaultServerInfo(ESysUserType AUserType)
        {
            CRemoteServerInfo result = null;

            if (AUserType == ESysUserType.LocalUser)
            {
                result = this.m_ConfigureList[0].LocalDefaultServerInfo;
            }
            else
            {
                result = this.m_ConfigureList[0].AssociatorDefaultServerInfo;
            }

            return result;
        }


        public CDBInfo GetDefaultDBInfo()
        {
           
            return DBInfo;
        }

        /// <summary>
        /// Both account getters return servers that InitManger resolved once, so later changes to
        /// the server list do not update them.
        /// </summary>
        public CRemoteServerInfo GetLocalAccountsServer()
        {
         
            return m_ConfigureList[0].LocalAccountsServer;
        }

        public CRemoteServerInfo GetRemoteAccountsServer()
        {
            return m_ConfigureList[0].RemoteAccountsServer;
        }

        public ServerType Priority { get { return AppConfigItem.Priority; } }
        public string WebResourceAddress { get { return AppConfigItem.WebResourceAddress; } }
        public string HttpServiceURL { get { return AppConfigItem.HttpServiceURL; } }
        public string WebloginURL { get { return AppConfigItem.WebloginURL; } }
        public string WebRegisterURL { get { return AppConfigItem.WebRegisterURL; } }
        public string WebAssociatorServiceURL { get { return AppConfigItem.WebAssociatorServiceURL; } }
        public bool IsHasLog { get { return AppConfigItem.IsHasLog; } }
        /// <summary>
        /// The only settable pass-through property; the value is written into the first config.
        /// </summary>
        public bool IsLoginLocalService { get { return AppConfigItem.IsLoginLocalService; } set { AppConfigItem.IsLoginLocalService = value; } }
        public CRemoteServerInfo LocalDefaultServerInfo { get { return AppConfigItem.LocalDefaultServerInfo; } }
        public CRemoteServerInfo AssociatorDefaultServerInfo { get { return AppConfigItem.AssociatorDefaultServerInfo; } }
        public CRemoteServerInfo LocalAccountsServer { get { return AppConfigItem.LocalAccountsServer; } }
        public CRemoteServerInfo RemoteAccountsServer { get { return AppConfigItem.RemoteAccountsServer; } }
        public bool IsEnableCache { get { return AppConfigItem.IsEnableCache; } }

        public string WebServerURL { get { return AppConfigItem.WebServerURL;  } }
        public string ServerURL { get { return AppConfigItem.ServerURL; } }
        public string LocalDirectory { get { return AppConfigItem.LocalDirectory; } }
        public string Version { get { return AppConfigItem.Version; } }
        public EServiceType BrandType { get { return AppConfigItem.BrandType; } }
        public EServiceType UserBrandType { get { return AppConfigItem.UserBrnadType; } }
        public int UserBrandDBID { get { return AppConfigItem.UserBrandDBID; } }
        /// <summary>
        /// Index 0 of the loaded configs. Every read-through property depends on at least one
        /// config having been loaded.
        /// </summary>
        public CClientAppConfig AppConfigItem { get { return this[0]; } }

        /// <summary>
        /// Enumerating the manager yields the first config's servers, each as a CRemoteServerInfo.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (CRemoteServerInfo serverinfo in AppConfigItem)
            {
                yield return serverinfo;
            }
        }

        /// <summary>
        /// 是否写远程系统日志
        /// </summary>
        public bool IsWriteRemoteSystemLog
        {
            get
            {
                return AppConfigItem.IsWriteRemoteSystemLog;
            }
        }
        /// <summary>
        /// 是否写本地系统日志
        /// </summary>
        public bool IsWriteLocalSystemLog
        {
            get
            {
                return AppConfigItem.IsWriteLocalSystemLog;
            }
        }
        /// <summary>
        /// 是否检测重复用户
        /// </summary>
        public bool IsCheckOnlineUser
        {
            get
            {
                return AppConfigItem.IsCheckOnlineUser;
            }
        }
        #endregion
        #endregion
    }
}
