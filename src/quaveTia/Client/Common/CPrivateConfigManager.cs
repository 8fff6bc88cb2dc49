/*
 * Holds the client's configuration managers and fills them from configuration files and from a
 * user configuration payload. Application managers are kept per application name in one
 * dictionary, and business and part platform managers are kept per platform type in another; the
 * first manager stored under a key stays there. RegisterPlatformConfig stores managers, and the
 * Get...PlatformConfig methods hand them out, each only after a call privilege check.
 * SetUserConfig drives the update path: it creates the setting manager, makes sure each platform
 * has a manager, records servers, and only then records remote objects, which look their servers
 * up by ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 客户端应用系统管理器，用于管理客户端业务系统
    /// </summary>
    public class CPrivateConfigManager : CBaseClientManager
    {
        /// <summary>
        /// Taken from the helper container in the constructor; the three platform getters ask it
        /// whether the caller's principal may call them.
        /// </summary>
        private SecurityHelper m_SecurityManager;
        private CPublicConfingAdapter m_PublicConfigManager;
        /// <summary>
        /// Role given at construction; LoadConfig registers its manager under this role's
        /// application name rather than under the user's role.
        /// </summary>
        private IAppRole m_AppRole;
        /// <summary>
        /// Created on the first SetUserConfig call that carries data, from that user's application
        /// role, and kept for every later call. CreateAppConfigManager dereferences it directly, so
        /// platform managers can only be built once SetUserConfig has set it.
        /// </summary>
        private CClientAppSettingManager m_AppSettingManager;

        /// <summary>
        /// File names joined to the business and part platform folders in GetConfigFilePath; the
        /// Application platform instead uses the role's own AppConfigPath.
        /// </summary>
        private const string m_BizPlatformConfigFileName = "BizPlatform.Config";
        private const string m_PartPlatformConfigFileName = "PartPlatform.config";

        /// <summary>
        /// Static, so all instances share it; only TransactRemoteServer takes it, and server
        /// updates from different managers therefore run one at a time while the other members take
        /// no lock.
        /// </summary>
        private static readonly object m_Obj = new object();

        /// <summary>
        /// Application managers keyed by AppName, so each application name maps to one manager and
        /// the first one stored wins.
        /// </summary>
        private Dictionary<string, IAppConfigManager> m_AppConfig = new Dictionary<string, IAppConfigManager>();
        /// <summary>
        /// Business and part platform managers keyed by platform type, so every application using
        /// this instance shares the one manager stored per platform.
        /// </summary>
        private Dictionary<EPlatformType, IAppConfigManager> m_PlatformConfig = new Dictionary<EPlatformType, IAppConfigManager>();

        public CPrivateConfigManager(IAppRole AppRole, CPublicConfingAdapter APublicConfingManager)
            : base()
        {
            m_AppRole = AppRole;
            m_SecurityManager = m_HelperContainer.SecurityManager;
            m_PublicConfigManager = APublicConfingManager;

        }

        #region - 平台配置 -
        #region - 注册平台配置 -

        public ISysConfigRole RegisterPlatformConfig(IUserInfo AUserInfo, EPlatformType APlatformType)
        {
            // Passes the default path for the platform, so the inner overload never has to compute
            // it a second time from an empty argument.
            return RegisterPlatformConfig(AUserInfo, APlatformType, GetConfigFilePath(AUserInfo.AppRole, APlatformType));
        }

        /// <summary>
        /// 注册平台配置
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <param name="APlatformType"></param>
        /// <param name="AConfigFilePath"></param>
        /// <returns></returns>
        public ISysConfigRole RegisterPlatformConfig(IUserInfo AUserInfo, EPlatformType APlatformType, string AConfigFilePath)
        {
            CSystemConfigRole iSysConfigRole = null;
            IAppConfigManager iAppConfigManager = null;
            // The role object is built and returned even when no configuration file exists; in
            // that case nothing is registered and the getters return null for this role.
            iSysConfigRole = new CSystemConfigRole(AUserInfo.AppRole, APlatformType, m_HelperContainer);
            string ConfigFilePath;
            if (!string.IsNullOrEmpty(AConfigFilePath))
            {
                ConfigFilePath = AConfigFilePath;
            }
            else
            {
                ConfigFilePath = GetConfigFilePath(AUserInfo.AppRole, APlatformType);
            }
            // A missing file is not an error here: the method still returns the role, just without
            // a registered manager.
            if (File.Exists(ConfigFilePath))
            {
                // The two strings name the settings root and the path of the remote object entries
                // inside the file; every CClientAppConfigManager built in this class receives the
                // same pair.
                iAppConfigManager = new CClientAppConfigManager(AUserInfo.AppRole, ConfigFilePath, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", m_HelperContainer);
                if (iAppConfigManager != null)
                {
                    iAppConfigManager.PlatformType = APlatformType;
                    iAppConfigManager.SysConfigRole = iSysConfigRole;
                    // AddConfigManager ignores a key that is already present, so registering the
                    // same application name or platform again keeps the first manager stored,
                    // while MergeConfig below still receives the new one.
                    AddConfigManager(AUserInfo.AppRole, iAppConfigManager, APlatformType);
                    CPublicConfingManager.MergeConfig(AUserInfo, iAppConfigManager);
                }
            }                       
            return iSysConfigRole;
        }
        #endregion


        #region - 平台配置接口 -

        /// <summary>
        /// Dispatches on the role's platform type: Application goes to the per-application
        /// dictionary, BizPlatform to the business getter, and every other value, PartPlatform
        /// included, falls through to the part getter. A null role throws here, because
        /// PlatformType is read before any getter's own null check runs.
        /// </summary>
        public IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole)
        {
            if (AConfigRole.PlatformType == EPlatformType.Application)
            {
                return GetAppPlatformConfig(AConfigRole);
            }
            else if (AConfigRole.PlatformType == EPlatformType.BizPlatform)
            {
                return GetBizPlatformConfig(AConfigRole);
            }
            return GetPartPlatformConfig(AConfigRole);
        }

        /// <summary>
        /// Returns null for a null role, a refused privilege check or an unknown application name,
        /// so a caller cannot tell these cases apart from the result. The string passed to
        /// CheckCallPrivilege is this method's own name, so renaming the method without changing
        /// the string changes what the check is asked.
        /// </summary>
        [CustomSecurity("Application")]
        public IAppConfigManager GetAppPlatformConfig(ISysConfigRole AConfigRole)
        {
            IAppConfigManager RspData = null;
            CErrorMsg iErr = GetErrorObj(ref m_ErrorObj);

            if (AConfigRole != null)
            {
                if (m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, this.GetType(), "GetAppPlatformConfig", ref iErr))
                {
                    if (m_AppConfig.ContainsKey(AConfigRole.AppRole.AppName))
                    {
                        RspData = m_AppConfig[AConfigRole.AppRole.AppName];
                    }
                }
            }
            return RspData;
        }

        /// <summary>
        /// Looks up by the role's own PlatformType rather than a fixed BizPlatform key, so it
        /// returns whatever manager is stored under that type; it returns null when the role is
        /// null, the check fails or no manager is stored.
        /// </summary>
        [CustomSecurity("BizPlatform")]
        public IAppConfigManager GetBizPlatformConfig(ISysConfigRole AConfigRole)
        {
            IAppConfigManager RspData = null;
            CErrorMsg iErr = GetErrorObj(ref m_ErrorObj);

            if (AConfigRole != null)
            {
                if (m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, this.GetType(), "GetBizPlatformConfig", ref iErr))
                {
                    if (m_PlatformConfig.ContainsKey(AConfigRole.PlatformType))
                    {
                        RspData = m_PlatformConfig[AConfigRole.PlatformType];
                    }
                }
            }
            return RspData;
        }

        /// <summary>
        /// Performs the same lookup as the business getter; the only differences are the security
        /// attribute and the method name given to the privilege check.
        /// </summary>
        [CustomSecurity("PartPlatform")]
        public IAppConfigManager GetPartPlatformConfig(ISysConfigRole AConfigRole)
        {
            IAppConfigManager RspData = null;
            CErrorMsg iErr = GetErrorObj(ref m_ErrorObj);

            if (AConfigRole != null)
            {
                if (m_SecurityManager.CheckCallPrivilege(AConfigRole.Principal, this.GetType(), "GetPartPlatformConfig", ref iErr))
                {
                    if (m_PlatformConfig.ContainsKey(AConfigRole.PlatformType))
                    {
                        RspData = m_PlatformConfig[AConfigRole.PlatformType];
                    }
                }
            }
            return RspData;
        }
        #endregion

        /// <summary>
        /// Example: for BizPlatform the folder from GetBizPlatFormPath is combined with
        /// "BizPlatform.Config". Every type other than Application and BizPlatform gets the part
        /// platform folder and file, and Application uses the role's path unchanged.
        /// </summary>
        private string GetConfigFilePath(IAppRole AppRole, EPlatformType APlatformType)
        {
            string TempPlatformPath;
            string ConfigFilePath=string.Empty;
            if (APlatformType == EPlatformType.Application)
            {
                ConfigFilePath = AppRole.AppConfigPath;
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                TempPlatformPath = m_HelperContainer.SoftPathManger.GetBizPlatFormPath();
                ConfigFilePath = Path.Combine(TempPlatformPath, m_BizPlatformConfigFileName);
            }
            else
            {
                TempPlatformPath = m_HelperContainer.SoftPathManger.GetPartPlatformPath();
                ConfigFilePath = Path.Combine(TempPlatformPath, m_PartPlatformConfigFileName);
            }
            return ConfigFilePath;
        }

        #endregion

        /// <summary>
        /// 设置用户配置
        /// </summary>
        /// <returns></returns>
        public bool SetUserConfig(IUserInfo AUserInfo, byte[] AConfigData)
        {
            // Returns true whenever both the user and the data are non-null; none of the steps
            // below report failure through the result, and their exceptions reach the caller.
            bool RspData = false;
            if (AUserInfo != null)
            {
                ExDataSet iDataSet = new ExDataSet();
                if (AConfigData != null)
                {
                    // The outer table, built from the payload, supplies the remote object rows;
                    // its "UserConfig" property holds a second serialized table with the server
                    // rows.
                    ExDataTable iData = new ExDataTable();
                    iData.Vdata = AConfigData;

                    ExDataTable iServerData = new ExDataTable();
                    iServerData.Vdata = iData.GetDataPropertyValue("UserConfig");
                    // The setting manager keeps the application role of the first user that
                    // reaches this point; later calls with another user's role reuse it unchanged.
                    if (m_AppSettingManager == null)
                    {
                        m_AppSettingManager = new CClientAppSettingManager(AUserInfo.AppRole);
                    }
                    // The order matters. CreatePlatformConfig first puts empty managers into the
                    // dictionaries. TransactRemoteServer then fills them with servers.
                    // TransactRemoteObject runs last because it resolves each object's server
                    // through GetServerInfoByID.
                    CreatePlatformConfig(AUserInfo.AppRole);
                    TransactRemoteServer(AUserInfo, iServerData);
                    TransactRemoteObject(AUserInfo, iData);

                    RspData = true;
                }
            }
            return RspData;
        }

        /// <summary>
        /// Gives the remote object table an integer server ID column when it lacks one, so the
        /// renumbering below can write new IDs into it.
        /// </summary>
        private void LinkServerByRemoteObject(IAppRole AppRole, DataTable ARemoteObjectTable, DataTable AServerTable)
        {
            if (CheckMethodParameters(AServerTable))
            {
                if (!ARemoteObjectTable.Columns.Contains(TServerDefineV1.ServeID))
                {
                    ARemoteObjectTable.Columns.Add(TServerDefineV1.ServeID, typeof(int));
                }
                ResetServerID(AppRole, ARemoteObjectTable, AServerTable);
            }
        }

        /// <summary>
        /// 重置服务器标识为所注册的平台上最大值
        /// </summary>
        /// <param name="AppRole"></param>
        /// <param name="AServerTable"></param>
        private void ResetServerID(IAppRole AppRole, DataTable ARemoteSvcTable, DataTable AServerTable)
        {
            // Runs the three platforms in this fixed order; each call renumbers only the server
            // rows whose platform column matches its type.
            ResetServerIDByPlatform(AppRole, EPlatformType.Application, ARemoteSvcTable, AServerTable);
            ResetServerIDByPlatform(AppRole, EPlatformType.BizPlatform, ARemoteSvcTable, AServerTable);
            ResetServerIDByPlatform(AppRole, EPlatformType.PartPlatform, ARemoteSvcTable, AServerTable);
        }

        /// <summary>
        /// 按平台重置服务器标识
        /// </summary>
        /// <param name="AppRole"></param>
        /// <param name="APlatformType"></param>
        /// <param name="AServerTable"></param>
        private void ResetServerIDByPlatform(IAppRole AppRole
            , EPlatformType APlatformType, DataTable ARemoteSvcTable, DataTable AServerTable)
        {
            // Moves this platform's server IDs above those already configured. Example: if the
            // stored manager's first config reports MaxServerID 5 and two rows match with IDs 1
            // and 2, they become 6 and 7, and remote service rows with ID 1 and 2 become 6 and 7
            // as well. Nothing is renumbered when there is no role, no manager, no server, or a
            // maximum of 0 or less.
            if (AServerTable != null && AServerTable.Rows.Count > 0)
            {
                ISysConfigRole iCfgRole = null;
                CClientAppConfigManager iCfgMngr = null;
                CClientAppConfig iCfgObj = null;
                // The filter compares the platform column with the enum's integer value, because
                // DataTable.Select works on the stored numbers.
                string sFilter = string.Format("{0} = {1}"
                    , TServerDefineV1.PlatformType
                    , (int)APlatformType);
                DataRow[] Rows = AServerTable.Select(sFilter);
                if (Rows.Length > 0)
                {
                    iCfgRole = iCfgRole = CPublicConfingManager.QueryConfigRole(AppRole, APlatformType);
                    if (iCfgRole != null)
                    {
                        iCfgMngr = (CClientAppConfigManager)GetPlatformConfig(iCfgRole);
                        if (iCfgMngr != null)
                        {
                            iCfgObj = iCfgMngr[0];
                            if (iCfgObj != null && iCfgObj.ServerCount > 0)
                            {
                                int MaxServerID = iCfgObj.MaxServerID();
                                if (MaxServerID > 0)
                                {
                                    int iOldID = 0;
                                    foreach (DataRow Row in Rows)
                                    {
                                        MaxServerID++;

                                        iOldID = ExConvert.ToInt32(Row[TServerDefineV1.ServeID]);
                                        UpdateServerIDByRemoteSvc(ARemoteSvcTable, iOldID, MaxServerID);

                                        Row[TServerDefineV1.ServeID] = MaxServerID;
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs whenever the table has rows, even when no ID changed, and commits the
                // renumbered rows so they no longer count as modified.
                AServerTable.AcceptChanges();
            }            
        }

        /// <summary>
        /// 更新远程服务服务器标识
        /// </summary>
        /// <param name="ARemoteSvcTable"></param>
        /// <param name="AOldID"></param>
        /// <param name="ANewID"></param>
        private void UpdateServerIDByRemoteSvc(DataTable ARemoteSvcTable
            , int AOldID, int ANewID)
        {
            // Every remote service row still carrying the old ID takes the new one and is
            // committed on its own.
            if (ARemoteSvcTable != null && ARemoteSvcTable.Rows.Count > 0)
            {
                string sFilter = string.Format("{0} = {1}"
                    , TServerDefineV1.ServeID
                    , AOldID);
                DataRow[] Rows = ARemoteSvcTable.Select(sFilter);
                if (Rows.Length > 0)
                {
                    foreach (DataRow Row in Rows)
                    {
                        Row[TServerDefineV1.ServeID] = ANewID;
                        Row.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first user the platform's account manager finds, or null when it finds none.
        /// The manager is cast to IClientUserManager, so any other implementation throws
        /// InvalidCastException.
        /// </summary>
        private IUserInfo GetPlatformUser(ISysConfigRole ASysConfigRole)
        {
            IUserInfo RspData = null;
            List<IUserInfo> iList = ((IClientUserManager)ASysConfigRole.UserAccountsManager).FindUserInfo(ASysConfigRole.PlatformType);
            if (iList != null && iList.Count > 0)
            {
                RspData = iList[0];
            }
            return RspData;
        }

        /// <summary>
        /// Turns each remote service row into a remote object config on its platform's manager. It
        /// reuses an existing config with the same service name or builds a new one, then points it
        /// at its server and rewrites its Uri under the bin folder.
        /// </summary>
        private void TransactRemoteObject(IUserInfo AUserInfo, ExDataTable ATable)
        {
            if (AUserInfo != null && ATable != null && ATable.Rows.Count > 0)
            {
                string BinPath = string.Empty;
                if (AUserInfo.AppType == EAppType.Client)
                {
                    // WinForm apps take the bin folder under the domain base directory. Other app
                    // types take the bin path from the path manager. Both get a separator added.
                    BinPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin") + "\\";
                }
                else
                {
                    BinPath = m_HelperContainer.SoftPathManger.GetBinPath() + "\\";
                }
                StringBuilder strTemp = new StringBuilder();
                EPlatformType APlatformType;
                ISysConfigRole iSysConfigRole;
                IAppConfigManager AppConfigManager;
                CRemoteObjectConfig iRemoteObjectConfig;
                int ServerID;              
                CRemoteServerInfo RemoteServerInfo;
                foreach (DataRow Row in ATable.Rows)
                {
                    // Clears the builder so each row's service name starts empty.
                    strTemp.Remove(0, strTemp.Length);
                    APlatformType = (EPlatformType)ExConvert.ToInt32(Row[TRemoteServiceDefineV1.PlatformType]);
                    // Registers the platform role per row, so a payload may mix objects from
                    // different platforms.
                    iSysConfigRole = CPublicConfingManager.RegisterPlatformConfigRole(AUserInfo, APlatformType);
                    strTemp.Append(Row[TRemoteServiceDefineV1.ServiceName].ToString());

                    // Rows with an empty service name are skipped.
                    if (strTemp.Length > 0)
                    {
                        IUserInfo iUser = GetPlatformUser(iSysConfigRole);
                        AppConfigManager  = GetPlatformConfig(iSysConfigRole);
                        iRemoteObjectConfig = null;
                        if (AppConfigManager != null)
                        {
                            iRemoteObjectConfig = AppConfigManager.GetRemoteObjectConfig(strTemp.ToString());

                            if (iRemoteObjectConfig == null)
                            {
                                // A new config is built on the platform configuration that the
                                // role's platform config manager returns for this user.
                                iRemoteObjectConfig = new CRemoteObjectConfig(AUserInfo.AppRole, iSysConfigRole.PlatformConfigManager.GetPlatformConfig(iSysConfigRole, AUserInfo));
                            }
                            iRemoteObjectConfig.AppConfigManager = AppConfigManager;
                            iRemoteObjectConfig.UserInfo = AUserInfo;
                            ServerID = ExConvert.ToInt32(Row[TServerDefineV1.ServeID]);
                            // When no server has this ID, the config keeps whatever
                            // RemoteServerInfo it already held.
                            RemoteServerInfo = AppConfigManager.GetServerInfoByID(ServerID);
                            if (RemoteServerInfo != null)
                            {
                                iRemoteObjectConfig.RemoteServerInfo = RemoteServerInfo;
                            }
                            iRemoteObjectConfig.ObjectType = (ServiceComponentType)ExConvert.ToInt32(Row[TRemoteServiceDefineV1.ObjectType]);
                            iRemoteObjectConfig.ServiceType = (EServiceType)ExConvert.ToInt32(Row[TRemoteServiceDefineV1.ServiceType]);
                            iRemoteObjectConfig.Uri = Row[TRemoteServiceDefineV1.URI].ToString();
                            iRemoteObjectConfig.Name = strTemp.ToString();

                            if (!string.IsNullOrEmpty(iRemoteObjectConfig.Uri))
                            {
                                iRemoteObjectConfig.Uri = BinPath + iRemoteObjectConfig.Uri.Replace('\\', '@');
                            }
                            AppConfigManager.RemoteObjectManager.Add(iRemoteObjectConfig);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a role for the Application, BizPlatform and PartPlatform platforms in that
        /// order and makes sure each has a manager; a platform whose role comes back null is left
        /// out.
        /// </summary>
        private void CreatePlatformConfig(IAppRole AppRole)
        {
            if (AppRole != null)
            {
                ISysConfigRole iSysConfigRole = null;
                iSysConfigRole = CPublicConfingManager.RegisterPlatformConfigRole(AppRole, EPlatformType.Application);
                if (iSysConfigRole != null)
                {
                    AddPlatformConfigManager(iSysConfigRole);
                }
                iSysConfigRole = CPublicConfingManager.RegisterPlatformConfigRole(AppRole, EPlatformType.BizPlatform);
                if (iSysConfigRole != null)
                {
                    AddPlatformConfigManager(iSysConfigRole);
                }
                iSysConfigRole = CPublicConfingManager.RegisterPlatformConfigRole(AppRole, EPlatformType.PartPlatform);
                if (iSysConfigRole != null)
                {
                    AddPlatformConfigManager(iSysConfigRole);
                }
            }
        }

        /// <summary>
        /// Takes the path from the setting manager rather than from this class's GetConfigFilePath,
        /// and returns null when that file does not exist.
        /// </summary>
        private CClientAppConfigManager CreateAppConfigManager(ISysConfigRole ASysConfigRole)
        {
            CClientAppConfigManager RspData = null;
            

            string ConfigFilePath = m_AppSettingManager.GetConfigFilePath(ASysConfigRole.PlatformType);
            if (File.Exists(ConfigFilePath))
            {
                RspData = new CClientAppConfigManager(ASysConfigRole.AppRole, ConfigFilePath, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", m_HelperContainer);
            }
            return RspData;
        }

        /// <summary>
        /// Builds a manager only when none is stored under the key yet, so an existing manager is
        /// neither reread from disk nor cleared. A new manager has its servers and remote objects
        /// emptied, so it holds only what the payload later adds through TransactRemoteServer and
        /// TransactRemoteObject.
        /// </summary>
        private void AddPlatformConfigManager(ISysConfigRole ASysConfigRole)
        {
            if (CheckMethodParameters(ASysConfigRole, m_AppSettingManager, m_PlatformConfig))
            {
                CClientAppConfigManager IAppConfManager = null;
                if (ASysConfigRole.PlatformType == EPlatformType.Application)
                {
                    if (!m_AppConfig.ContainsKey(ASysConfigRole.AppRole.AppName))
                    {
                        IAppConfManager = CreateAppConfigManager(ASysConfigRole);
                        if (IAppConfManager != null)
                        {
                            IAppConfManager.PlatformType = ASysConfigRole.PlatformType;
                            IAppConfManager.SysConfigRole = ASysConfigRole;
                            IAppConfManager.ClearAllServer();
                            IAppConfManager.RemoteObjectManager.Clear();
                            AddConfigManager(ASysConfigRole.AppRole, IAppConfManager, ASysConfigRole.PlatformType);
                        }
                    }
                }
                else
                {
                    if (!m_PlatformConfig.ContainsKey(ASysConfigRole.PlatformType))
                    {
                        IAppConfManager = CreateAppConfigManager(ASysConfigRole);
                        if (IAppConfManager != null)
                        {
                            IAppConfManager.PlatformType = ASysConfigRole.PlatformType;
                            IAppConfManager.SysConfigRole = ASysConfigRole;
                            IAppConfManager.ClearAllServer();
                            IAppConfManager.RemoteObjectManager.Clear();
                            AddConfigManager(ASysConfigRole.AppRole, IAppConfManager, ASysConfigRole.PlatformType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First registration wins: an existing application name or platform key keeps its manager.
        /// When CheckMethodParameters rejects the arguments, nothing is stored.
        /// </summary>
        private void AddConfigManager(IAppRole AppRole, IAppConfigManager AppConfigManager, EPlatformType APlatformType)
        {
            if (CheckMethodParameters(AppRole, AppConfigManager))
            {
                if (APlatformType == EPlatformType.Application)
                {
                    if (!m_AppConfig.ContainsKey(AppRole.AppName))
                    {
                        m_AppConfig.Add(AppRole.AppName, AppConfigManager);
                    }
                }
                else
                {
                    if (!m_PlatformConfig.ContainsKey(APlatformType))
                    {
                        m_PlatformConfig.Add(APlatformType, AppConfigManager);
                    }
                }
            }
        }

        /// <summary>
        /// For each server row, under the shared lock, it finds the platform's manager and that
        /// manager's first config, builds a CRemoteServerInfo from the row and adds it to the
        /// manager. It updates the registered configs and the application role's server list, then
        /// writes login and default servers into whichever settings files exist.
        /// </summary>
        private void TransactRemoteServer(IUserInfo AUserInfo, ExDataTable ATable)
        {
            lock (m_Obj)
            {
                if (AUserInfo != null && ATable != null && ATable.Rows.Count > 0)
                {
                    string AppPath = string.Empty;
                    foreach (DataRow Row in ATable.Rows)
                    {
                        bool IsDefault = ExConvert.ToBoolean(Row[TServerDefineV1.IsDefault]);
                        EPlatformType APlatformType = (EPlatformType)ExConvert.ToInt32(Row[TServerDefineV1.PlatformType]);
                        ISysConfigRole iSysConfigRole = CPublicConfingManager.QueryConfigRole(AUserInfo.AppRole, APlatformType);
                        iSysConfigRole = CPublicConfingManager.RegisterPlatformConfigRole(AUserInfo, APlatformType);
                        if (iSysConfigRole != null)
                        {
                            CClientAppConfigManager ConfigManager = (CClientAppConfigManager)GetPlatformConfig(iSysConfigRole);
                            if (ConfigManager != null)
                            {
                                CClientAppConfig iCfgObj = null;
                                // A manager with no config entries gives iCfgObj null, and the row
                                // is skipped.
                                if(ConfigManager.Count > 0)
                                {
                                    iCfgObj = ConfigManager[0] as CClientAppConfig;
                                }
                                if (iCfgObj != null)
                                {
                                    iCfgObj.GetServerList();
                                    
                                    bool IsLoginServer = ExConvert.ToBoolean(Row[TServerDefineV1.IsLoginServer]);

                                    int ServerID = ExConvert.ToInt32(Row[TServerDefineV1.ServeID]);
                                    CRemoteServerInfo iServerInfo = null;
                                    // For login servers, offline users with biz type Server reuse
                                    // or create the config's LocalAccountsServer. Offline users
                                    // with any other biz type get a fresh object that is not
                                    // attached to the config. Other users reuse or create
                                    // RemoteAccountsServer.
                                    if (IsLoginServer)
                                    {
                                        if(AUserInfo.LocalUserKind == ELocalUserKind.OffLine)
                                        {
                                            EServerBizType ServerBizType = (EServerBizType)ExConvert.ToInt32(Row[TServerAndBizTypeRelationDefineV1.BizTypeID]);
                                            if (ServerBizType == EServerBizType.Server)
                                            {
                                                if (iCfgObj.LocalAccountsServer != null)
                                                {
                                                    iServerInfo = iCfgObj.LocalAccountsServer;
                                                }
                                                else
                                                {
                                                    iServerInfo = new CRemoteServerInfo();
                                                    iCfgObj.LocalAccountsServer = iServerInfo;
                                                }
                                            }
                                            else
                                            {
                                                iServerInfo = new CRemoteServerInfo();
                                            }
                                        }
                                        else
                                        {
                                            iServerInfo = iCfgObj.RemoteAccountsServer;
                                            if (iServerInfo == null)
                                            {
                                                iServerInfo = new CRemoteServerInfo();
                                                iCfgObj.RemoteAccountsServer = iServerInfo;
                                            }                                              
                                        }
                                        // The object is added before SetServerInfo fills it; since
                                        // it is never null here, SetServerInfo fills that same
                                        // instance and the manager sees the row's values.
                                        ConfigManager.AddRemoteServer(iServerInfo);
                                        SetServerInfo(AUserInfo, ref iServerInfo, Row, APlatformType);

                                        if (iServerInfo.ServerBizType == EServerBizType.Server)
                                        {
                                            AUserInfo.AppRole.LocalServer = string.Format("{0}://{1}:{2}"
                                                    , iServerInfo.Protocol, iServerInfo.IP, iServerInfo.Port);
                                                
                                        }
                                        else
                                        {
                                            AUserInfo.AppRole.RemoteServer = string.Format("{0}://{1}:{2}"
                                                    , iServerInfo.Protocol, iServerInfo.IP, iServerInfo.Port);
                                        }
                                    }
                                    else
                                    {
                                        iServerInfo = new CRemoteServerInfo();
                                        ConfigManager.AddRemoteServer(iServerInfo);
                                        SetServerInfo(AUserInfo, ref iServerInfo, Row, APlatformType);
                                    }
                                    // Copies the server into the role's registered default and
                                    // account entries before it joins the role's own server list.
                                    _UpdateRegisteredServerConfig(iSysConfigRole, AUserInfo, iServerInfo, IsDefault);
                                    ((IServerList)iSysConfigRole.AppRole).AddRemoteServer(iServerInfo);

                                    // Login servers of biz type Server or AppServ are saved as the
                                    // default account server into up to three files: the user
                                    // config, the shared application config and the common file. A
                                    // file is written only if it exists. Remote users get the
                                    // remote account entry, and every other user type gets the
                                    // local one.
                                    if (IsLoginServer && iServerInfo != null)
                                    {
                                        // 判断是否为本地服务器
                                        if (iServerInfo.ServerBizType == EServerBizType.Server
                                            || iServerInfo.ServerBizType == EServerBizType.AppServ)
                                        {
                                            AppPath = m_AppSettingManager.GetUserConfigFilePath(EPlatformType.Application);
                                            if (File.Exists(AppPath))
                                            {
                                                if (AUserInfo.UserType == ESysUserType.Remote)
                                                {
                                                    m_AppSettingManager.SaveDefaultRemoteAccountServer(iServerInfo, AppPath);
                                                }
                                                else
                                                {
                                                    m_AppSettingManager.SaveDefaultLocalAccountServer(iServerInfo, AppPath);
                                                }
                                                m_AppSettingManager.SaveServerSetting(AppPath, iServerInfo);
                                            }
                                            AppPath = m_AppSettingManager.GetConfigFilePath(EPlatformType.Application);
                                            if (File.Exists(AppPath))
                                            {
                                                if (AUserInfo.UserType == ESysUserType.Remote)
                                                {
                                                    m_AppSettingManager.SaveDefaultRemoteAccountServer(iServerInfo, AppPath);
                                                }
                                                else
                                                {
                                                    m_AppSettingManager.SaveDefaultLocalAccountServer(iServerInfo, AppPath);
                                                }
                                                m_AppSettingManager.SaveServerSetting(AppPath, iServerInfo);
                                            }
                                            AppPath = m_AppSettingManager.GetCommonFilePath();
                                            if (File.Exists(AppPath))
                                            {
                                                if (AUserInfo.UserType == ESysUserType.Remote)
                                                {
                                                    m_AppSettingManager.SaveDefaultRemoteAccountServer(iServerInfo, AppPath);
                                                }
                                                else
                                                {
                                                    m_AppSettingManager.SaveDefaultLocalAccountServer(iServerInfo, AppPath);
                                                }
                                                m_AppSettingManager.SaveServerSetting(AppPath, iServerInfo);
                                            }
                                        }
                                    }
                                    // A default server is written to the user and shared config
                                    // files of the row's own platform. Offline users get the local
                                    // default, and every other user type gets the remote one.
                                    if (IsDefault)
                                    {
                                        AppPath = m_AppSettingManager.GetUserConfigFilePath(APlatformType);
                                        if (File.Exists(AppPath))
                                        {
                                            if (AUserInfo.UserType == ESysUserType.Offline)
                                            {
                                                m_AppSettingManager.SaveDefaultLocalServer(AppPath, iServerInfo);
                                            }
                                            else
                                            {
                                                m_AppSettingManager.SaveDefaultRemoteServer(AppPath, iServerInfo);
                                            }
                                        }
                                        AppPath = m_AppSettingManager.GetConfigFilePath(APlatformType);
                                        if (File.Exists(AppPath))
                                        {
                                            if (AUserInfo.UserType == ESysUserType.Offline)
                                            {
                                                m_AppSettingManager.SaveDefaultLocalServer(AppPath, iServerInfo);
                                            }
                                            else
                                            {
                                                m_AppSettingManager.SaveDefaultRemoteServer(AppPath, iServerInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the server from one row. The server ID comes from the literal "m_server_id"
        /// column, and the biz type and GUID are set only when their columns exist. A missing type,
        /// IP, port, protocol, URL or description column throws, and the description is passed
        /// through GetLocalString.
        /// </summary>
        private void SetServerInfo(IUserInfo AUserInfo, ref CRemoteServerInfo AServerInfo
            , DataRow ARow, EPlatformType APlatformType)
        {
            if (AServerInfo == null)
            {
                AServerInfo = new CRemoteServerInfo();
            }

            AServerInfo.ID = ExConvert.ToInt32(ARow["m_server_id"]);
            if(ARow.Table.Columns.Contains(TBizTypeDefineV1.BizTypeID))
            {
                EServerBizType ServerBizType = (EServerBizType)ExConvert.ToInt32(ARow[TBizTypeDefineV1.BizTypeID]);
                AServerInfo.ServerBizType = ServerBizType;
            }
            AServerInfo.PlatformType = APlatformType;
            if (ARow.Table.Columns.Contains("m_guid"))
            {
                AServerInfo.ObjectGUID = ARow["m_guid"].ToString();
            }
            AServerInfo.HostType = (ServerType)ExConvert.ToInt32(ARow[TServerDefineV1.Type]);
            AServerInfo.IP = ARow[TServerDefineV1.IP].ToString();
            AServerInfo.Port = ARow[TServerDefineV1.Port].ToString();
            AServerInfo.Protocol = ARow[TServerDefineV1.Protocol].ToString();
            AServerInfo.URL = ARow[TServerDefineV1.URL].ToString();
            AServerInfo.Description = GetLocalString(ARow[TServerDefineV1.Description].ToString());
        }

        /// <summary>
        /// The default entry is updated first when the row is the default. Then biz type Server
        /// refreshes the local accounts server and AppServ refreshes the remote accounts server;
        /// other biz types touch no account entry.
        /// </summary>
        private void _UpdateRegisteredServerConfig(ISysConfigRole ASysConfigRole
            , IUserInfo AUserInfo, CRemoteServerInfo AServerInfo, bool AIsDefault)
        {
            if (CheckMethodParameters(ASysConfigRole, AUserInfo, AServerInfo))
            {
                if (AIsDefault)
                {
                    _UpdateRegisteredDefaultServerConfig(ASysConfigRole, AUserInfo, AServerInfo);
                }
                IAppConfigManager iCfgMngr = ASysConfigRole.PlatformConfigManager.GetPlatformConfig(ASysConfigRole, AUserInfo);
                if (iCfgMngr != null)
                {
                    CRemoteServerInfo iSvrObj = null;
                    if (AServerInfo.ServerBizType == EServerBizType.Server)
                    {
                        iSvrObj = iCfgMngr.GetLocalAccountsServer();
                    }
                    else if (AServerInfo.ServerBizType == EServerBizType.AppServ)
                    {
                        iSvrObj = iCfgMngr.GetRemoteAccountsServer();
                    }
                    if (iSvrObj != null)
                    {
                        _CopyServerInfo(AServerInfo, iSvrObj);
                    }
                }
            }
        }

        /// <summary>
        /// The default entry to overwrite is chosen by the user's type; if the platform config has
        /// none for that type, nothing changes.
        /// </summary>
        private void _UpdateRegisteredDefaultServerConfig(ISysConfigRole ASysConfigRole
            , IUserInfo AUserInfo, CRemoteServerInfo AServerInfo)
        {
            if (CheckMethodParameters(ASysConfigRole, AUserInfo, AServerInfo))
            {
                IAppConfigManager iCfgMngr = ASysConfigRole.PlatformConfigManager.GetPlatformConfig(ASysConfigRole, AUserInfo);
                if (iCfgMngr != null)
                {
                    CRemoteServerInfo iSvrObj = null;
                    iSvrObj = iCfgMngr.GetDefaultServerInfo(AUserInfo.UserType);
                    if (iSvrObj != null)
                    {
                        _CopyServerInfo(AServerInfo, iSvrObj);
                    }
                }
            }
        }

        /// <summary>
        /// Copies seven connection fields; ID, PlatformType, HostType and ObjectGUID are not
        /// copied, so the target keeps its own identity.
        /// </summary>
        private void _CopyServerInfo(CRemoteServerInfo ASource, CRemoteServerInfo ATarget)
        {
            if (CheckMethodParameters(ASource, ATarget))
            {
                ATarget.IP = ASource.IP;
                ATarget.Protocol = ASource.Protocol;
                ATarget.Port = ASource.Port;
                ATarget.URL = ASource.URL;
                ATarget.BizType = ASource.BizType;
                ATarget.ServerBizType = ASource.ServerBizType;
                ATarget.Description = ASource.Description;
            }
        }

        /// <summary>
        /// Builds a manager from the given file and registers it under the constructor's role, not
        /// the user's, so an Application manager is keyed by that role's application name.
        /// </summary>
        private void LoadConfig(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, string AFilePath)
        {
            CClientAppConfigManager iCfgMngr = new CClientAppConfigManager(AUserInfo.AppRole, AFilePath, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", m_HelperContainer);
            iCfgMngr.PlatformType = ASysConfigRole.PlatformType;
            iCfgMngr.SysConfigRole = ASysConfigRole;
            AddConfigManager(m_AppRole, iCfgMngr, ASysConfigRole.PlatformType);
        }

        /// <summary>
        /// Returns false and writes nothing when the data is null. Otherwise it creates the folder
        /// if needed and opens the file with FileMode.Create, which replaces any earlier content,
        /// and returns true after writing; IO errors reach the caller.
        /// </summary>
        private bool SaveConfigFile(byte[] Data, string AFilePath)
        {
            bool RspData = false;
            if (Data != null)
            {
                string FilePath = Path.GetDirectoryName(AFilePath);
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
                using (FileStream fs = new FileStream(AFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    fs.Write(Data, 0, Data.Length);
                    fs.Close();
                    RspData = true;
                }
            }
            return RspData;
        }

    }
}
