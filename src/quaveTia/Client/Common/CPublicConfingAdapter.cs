/*
 * Resolves which remote object configuration and user account a service call should use, looking
 * first in the per-user private configuration and then in the shared platform configuration. A
 * found entry that is a TCP channel or a Biz service needs a logged-in user. When it is both, that
 * is the first RemoteManager account of the platform; when it is only one, it is the app's local
 * account. When that user is not logged in, GetRemoteObjectConfig runs a login through
 * CLoginViewManager and retries itself. QueryConfigRole registers the .spf platform files from
 * disk once per instance before it queries the shared manager.
 */
using System;
using System.Collections.Generic;
using System.IO;

using quaveTia.Framework.Client;
using quaveTia.Common;
using quaveTia.Common.Attribute;

namespace quaveTia.Client.Common
{
    public class CPublicConfingAdapter : IClientConfigManager, IPlatformConfigManager
    {
        /// <summary>
        /// Culture flag taken once in the constructor from CCommonOperation.InitCultureInfo and
        /// exposed read-only through LanguageType.
        /// </summary>
        private enumConvertFlag m_LanguageType;
        private IErrorMsg m_ErrorObj = new CErrorMsg();
        private IAppRole m_AppRole;
        private CSoftPathConfigHelper m_SoftManager = new CSoftPathConfigHelper();
        /// <summary>
        /// Source of per-user configuration; it receives this adapter as a constructor argument.
        /// </summary>
        private CPrivateConfigManager m_PrivateConfigManager;
        /// <summary>
        /// Written only through LoginServer's cancel output. Every call site skips LoginServer
        /// while this is true, so a cancelled login stays cancelled for the life of this instance
        /// and no further login is offered.
        /// </summary>
        private bool m_IsCancelLogin;
        /// <summary>
        /// Guards the one-time scan of platform .spf files in RegisterPlatformConfig(IAppRole);
        /// never cleared once set.
        /// </summary>
        private bool m_IsRegister;
        public CPublicConfingAdapter(IAppRole AppRole)
        {
            m_LanguageType = CCommonOperation.InitCultureInfo();
            m_PrivateConfigManager = new CPrivateConfigManager(AppRole, this);
            m_AppRole = AppRole;
        }

        public enumConvertFlag LanguageType
        {
            get { return m_LanguageType; }
        }

        public IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole)
        {
            return CPublicConfingManager.GetPlatformConfig(AConfigRole);
        }
        /// <summary>
        /// The user argument is ignored; the result is the same as the one-argument overload.
        /// </summary>
        public IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole, IUserInfo AUserInfo)
        {
            return GetPlatformConfig(AConfigRole);
        }
        /// <summary>
        /// Returns true only when a config entry exists for the name and any user it needs is
        /// logged in. Example: TcpChannel with ServiceType Biz checks the RemoteManager account,
        /// and TcpChannel with another service type checks the local account. An entry of neither
        /// kind returns true with AUserInfo still null, and no entry in either source returns
        /// false.
        /// </summary>
        public bool CheckServcie(ISysConfigRole ASysConfigRole, string AServiceName, out IUserInfo AUserInfo)
        {
            bool result = false;
            AUserInfo = null;
            CRemoteObjectConfig remoteobj = null;
            remoteobj = FindPrivateRemoteConfig(ASysConfigRole, AServiceName);
            if (remoteobj == null)
            {
                remoteobj = FindPublicRemoteConfig(ASysConfigRole, AServiceName);
            }
            if (remoteobj != null)
            {
                if (remoteobj.ObjectType == ServiceComponentType.TcpChannel || remoteobj.ServiceType == EServiceType.Biz)
                {
                    if (remoteobj.ObjectType == ServiceComponentType.TcpChannel && remoteobj.ServiceType == EServiceType.Biz)
                    {
                        result = CheckAssociatorIsLogin(ASysConfigRole, out AUserInfo);
                    }
                    else
                    {
                        result = CheckLocalUserIsLogin(ASysConfigRole, out AUserInfo);
                    }
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the account that would serve the interface without requiring it to be logged in:
        /// the login check result is discarded and only its user output is kept. When an entry
        /// exists, the three login service interfaces and entries that are neither TCP channel nor
        /// Biz get the app's local user. No entry gives null.
        /// </summary>
        public IUserInfo GetRemoteUser(ISysConfigRole ASysConfigRole, Type AType)
        {
            IUserInfo result = null;
            CRemoteObjectConfig remoteobj = null;
            remoteobj = FindPrivateRemoteConfig(ASysConfigRole, AType);
            if (remoteobj == null)
            {
                remoteobj = FindPublicRemoteConfig(ASysConfigRole, AType);
            }
            if (remoteobj != null)
            {
                if (remoteobj.ObjectType == ServiceComponentType.TcpChannel || remoteobj.ServiceType == EServiceType.Biz)
                {
                    if (!CCommonOperation.StringEquals(AType.Name, "ILocalUserLoginService") &&
                        !CCommonOperation.StringEquals(AType.Name, "IRemoteManagerLoginService") &&
                        !CCommonOperation.StringEquals(AType.Name, "IAssociatorLoginService"))
                    {
                        if (remoteobj.ObjectType == ServiceComponentType.TcpChannel && remoteobj.ServiceType == EServiceType.Biz)
                        {
                            // Leaves result null when the platform has no RemoteManager account.
                            CheckAssociatorIsLogin(ASysConfigRole, out result);
                        }
                        else
                        {
                            CheckLocalUserIsLogin(ASysConfigRole, out result);
                        }
                    }
                    else
                    {
                        result = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
                    }
                }
                else
                {
                    result = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
                }
            }
            return result;
        }
        /// <summary>
        /// Private configuration wins over the shared one; the result is null when neither has an
        /// entry named after AType.Name.
        /// </summary>
        public CRemoteObjectConfig GetRemoteObjectConfig(ISysConfigRole ASysConfigRole, Type AType)
        {
            CRemoteObjectConfig tempRemoteObj = null;
            tempRemoteObj = FindPrivateRemoteConfig(ASysConfigRole, AType);
            if (tempRemoteObj == null)
            {
                tempRemoteObj = FindPublicRemoteConfig(ASysConfigRole, AType);
            }
            return tempRemoteObj;
        }
        /// <summary>
        /// Returns the config with its UserInfo filled in when the needed user is logged in.
        /// Otherwise it returns null unless a login succeeds, after which the method calls itself
        /// again to recheck from scratch. The recursion stops once a check passes, once LoginServer
        /// returns false, or once m_IsCancelLogin is set. An entry that is neither TCP channel nor
        /// Biz comes back as found, with AUserInfo null.
        /// </summary>
        public CRemoteObjectConfig GetRemoteObjectConfig(ISysConfigRole ASysConfigRole, Type AType, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            CRemoteObjectConfig tempRemoteObj = null;
            AUserInfo = null;
            tempRemoteObj = FindPrivateRemoteConfig(ASysConfigRole, AType);
            if (tempRemoteObj == null)
            {
                tempRemoteObj = FindPublicRemoteConfig(ASysConfigRole, AType);
            }
            byte[] AUserData;
             if (tempRemoteObj != null)
            {
                if (tempRemoteObj.ObjectType == ServiceComponentType.TcpChannel || tempRemoteObj.ServiceType == EServiceType.Biz)
                {
                    if (tempRemoteObj.ObjectType == ServiceComponentType.TcpChannel && tempRemoteObj.ServiceType == EServiceType.Biz)
                    {
                        if (!CheckAssociatorIsLogin(ASysConfigRole, out AUserInfo))
                        {
                            // Clearing the result first means a failed or cancelled login yields
                            // null rather than an entry without a user.
                            tempRemoteObj = null;
                            // The login is shown to the user (AIsVisible true) as RemoteManager,
                            // and its cancel flag is written straight into m_IsCancelLogin.
                            if (!m_IsCancelLogin &&
                                LoginServer(ASysConfigRole, ESysUserType.RemoteManager, ALoginEvent, out AUserInfo, out AUserData, true, out m_IsCancelLogin))
                            {
                                tempRemoteObj = GetRemoteObjectConfig(ASysConfigRole, AType, ALoginEvent, out AUserInfo);
                            }
                        }
                        else
                        {
                            tempRemoteObj.UserInfo = AUserInfo;
                        }
                    }
                    else
                    {
                        if (CheckLocalUserIsLogin(ASysConfigRole, out AUserInfo))
                        {
                            tempRemoteObj.UserInfo = AUserInfo;
                        }
                        else
                        {
                            tempRemoteObj = null;
                            if (!m_IsCancelLogin &&
                                LoginServer(ASysConfigRole, ESysUserType.LocalManager, ALoginEvent, out AUserInfo, out AUserData, true, out m_IsCancelLogin))
                            {
                                tempRemoteObj = GetRemoteObjectConfig(ASysConfigRole, AType, ALoginEvent, out AUserInfo);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no entry found, a hidden login is tried only when the local user is logged
                // in and the RemoteManager account is not. The && short-circuits, so AUserInfo
                // ends as the local user when that user is not logged in. Otherwise it ends as the
                // RemoteManager account, or null when there is none.
                if (CheckLocalUserIsLogin(ASysConfigRole, out AUserInfo) && !CheckAssociatorIsLogin(ASysConfigRole, out AUserInfo))
                {
                    tempRemoteObj = null;
                    // AIsVisible is false here, unlike in the two branches above.
                    if (!m_IsCancelLogin &&
                        LoginServer(ASysConfigRole, ESysUserType.LocalManager, ALoginEvent, out AUserInfo, out AUserData,false, out m_IsCancelLogin))
                    {
                        // The retry only happens if the login made an entry appear or logged in
                        // the RemoteManager account; otherwise null is returned.
                        if (GetRemoteObjectConfig(ASysConfigRole, AType) != null || CheckAssociatorIsLogin(ASysConfigRole, out AUserInfo))
                        {
                            tempRemoteObj = GetRemoteObjectConfig(ASysConfigRole, AType, ALoginEvent, out AUserInfo);
                        }
                    }
                }
            };
             return tempRemoteObj;
        }
        /// <summary>
        /// Looks up the app's local account by AppName and reports its IsLogined flag; the lookup
        /// is expected to return an account object.
        /// </summary>
        private bool CheckLocalUserIsLogin(ISysConfigRole ASysConfigRole, out IUserInfo AUserInfo)
        {
            bool result = false;
            AUserInfo = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
            result = AUserInfo.IsLogined;
            return result;
        }
        /// <summary>
        /// Casts the account manager to IClientUserManager and takes the first RemoteManager
        /// account of the platform; with none, it returns false and a null user.
        /// </summary>
        private bool CheckAssociatorIsLogin(ISysConfigRole ASysConfigRole, out IUserInfo AUserInfo)
        {
            bool result = false;
            AUserInfo = null;
            List<IUserInfo> tempUsers = ((IClientUserManager)ASysConfigRole.UserAccountsManager).FindUserInfo(ASysConfigRole.PlatformType);
            foreach (IUserInfo tempUser in tempUsers)
            {
                if (tempUser.UserType == ESysUserType.RemoteManager)
                {
                    result = tempUser.IsLogined;
                    AUserInfo = tempUser;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns null when the private manager has no configuration for this role; the string
        /// overload below works the same with an explicit name.
        /// </summary>
        private CRemoteObjectConfig FindPrivateRemoteConfig(ISysConfigRole ASysConfigRole, Type AType)
        {
            CRemoteObjectConfig result = null;
            IAppConfigManager userconfig = m_PrivateConfigManager.GetPlatformConfig(ASysConfigRole);
            if (userconfig != null)
            {
                result = userconfig.GetRemoteObjectConfig(AType.Name);
            }
            return result;
        }
        private CRemoteObjectConfig FindPrivateRemoteConfig(ISysConfigRole ASysConfigRole, string AObjectName)
        {
            CRemoteObjectConfig result = null;
            IAppConfigManager userconfig = m_PrivateConfigManager.GetPlatformConfig(ASysConfigRole);
            if (userconfig != null)
            {
                result = userconfig.GetRemoteObjectConfig(AObjectName);
            }
            return result;
        }
        /// <summary>
        /// Same lookup against the shared platform configuration from CPublicConfingManager.
        /// </summary>
        private CRemoteObjectConfig FindPublicRemoteConfig(ISysConfigRole ASysConfigRole, Type AType)
        {
            CRemoteObjectConfig result = null;
            IAppConfigManager syspatformconfig = GetPlatformConfig(ASysConfigRole);
            if (syspatformconfig != null)
            {
                result = syspatformconfig.GetRemoteObjectConfig(AType.Name);
            }
            return result;
        }
        private CRemoteObjectConfig FindPublicRemoteConfig(ISysConfigRole ASysConfigRole, string AObjectName)
        {
            CRemoteObjectConfig result = null;
            IAppConfigManager syspatformconfig = GetPlatformConfig(ASysConfigRole);
            if (syspatformconfig != null)
            {
                result = syspatformconfig.GetRemoteObjectConfig(AObjectName);
            }
            return result;
        }
        /// <summary>
        /// ALoginEvent only decides whether to log in: with null, nothing runs and the result is
        /// false, with null outputs and AIsCancel false. Otherwise the login runs through
        /// CLoginViewManager.DoExecLogin, which fills the user, the user data and the cancel flag
        /// by reference.
        /// </summary>
        private bool LoginServer(ISysConfigRole ASysConfigRole, ESysUserType AUserType, DoExecLogin ALoginEvent, out IUserInfo AUserInfo, out byte[] AUserData,bool AIsVisible,out bool AIsCancel)
        {
            bool result = false;
            AIsCancel = false;
            AUserData = null;
            AUserInfo = null;
            if (ALoginEvent != null)
            {
                result = CLoginViewManager.DoExecLogin(ASysConfigRole, AUserType, ref AUserInfo,AIsVisible,ref AUserData, ref AIsCancel, "");
            }
            return result;
        }
        /// <summary>
        /// Only AppDomain objects are initialised; other object types return without touching
        /// ARemoteObject. Example: a null entry DBInfo and an empty ADBCatalog use the platform
        /// DBInfo and its DBName. A non-empty ADBCatalog replaces only the catalog name, keeping
        /// the connection string and DBMSID of the chosen DBInfo.
        /// </summary>
        public void InitRemoteObject(ISysConfigRole ASysConfigRole, IService ARemoteObject, CRemoteObjectConfig ARemoteObjConfig, Type AType, string ADBCatalog, ref IErrorMsg AErrorObj)
        {
            IAppConfigManager tempAppConfig = GetPlatformConfig(ASysConfigRole);
            if (ARemoteObjConfig.ObjectType == ServiceComponentType.AppDomain)
            {
                CDBInfo tempDBInfo;
                if (ARemoteObjConfig.DBInfo == null)
                {
                    tempDBInfo = tempAppConfig.DBInfo;
                }
                else
                {
                    tempDBInfo = ARemoteObjConfig.DBInfo;
                }
                string tempDBName;
                if (string.IsNullOrEmpty(ADBCatalog))
                {
                    tempDBName = tempDBInfo.DBName;
                }
                else
                {
                    tempDBName = ADBCatalog;
                }

                // An existing data service for this app and catalog is reused; a new one is
                // created only when the lookup returns null.
                IDataAccess tempDataSvc = GetDataSvc(ASysConfigRole, tempDBName, ref AErrorObj);
                if (tempDataSvc == null)
                {
                    tempDataSvc = ASysConfigRole.AppRole.DataSvcManager.CreateDataSvc(ASysConfigRole.AppName, tempDBName,
                        tempDBInfo.ConnectionString, tempDBInfo.DBMSID, false, ref AErrorObj);
                }
                ARemoteObject.InitService(ASysConfigRole, tempDataSvc);
            }
        }

        /// <summary>
        /// Frame 1 of the stack trace is the method that called this one. The platform type comes
        /// from the first CPlatformAttribute on that method's declaring type, defaulting to Server
        /// when there is none.
        /// </summary>
        public ISysConfigRole RegisterPlatformConfig(IUserInfo AUserInfo, string AConfigFilePath)
        {
            CPlatformAttribute tempPlatformAttribute;
            EPlatformType tempPlatformType = EPlatformType.Server;
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
            Type Atype = trace.GetFrame(1).GetMethod().DeclaringType;
            object[] AObject = Atype.GetCustomAttributes(false);
            foreach (object tempCustomAttribute in AObject)
            {
                if (tempCustomAttribute is CPlatformAttribute)
                {
                    tempPlatformAttribute = (CPlatformAttribute)tempCustomAttribute;
                    tempPlatformType = tempPlatformAttribute.PlatformType;
                    break;
                }
            }
            return CPublicConfingManager.RegisterPlatformConfig(AUserInfo.AppRole, tempPlatformType, AConfigFilePath);
        }

        /// <summary>
        /// Same caller-based platform detection as above, without a config file path.
        /// </summary>
        public ISysConfigRole RegisterPlatformConfig(IUserInfo AUserInfo)
        {
            CPlatformAttribute tempPlatformAttribute;
            EPlatformType tempPlatformType = EPlatformType.Server;
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
            Type Atype = trace.GetFrame(1).GetMethod().DeclaringType;
            object[] AObject = Atype.GetCustomAttributes(false);
            foreach (object tempCustomAttribute in AObject)
            {
                if (tempCustomAttribute is CPlatformAttribute)
                {
                    tempPlatformAttribute = (CPlatformAttribute)tempCustomAttribute;
                    tempPlatformType = tempPlatformAttribute.PlatformType;
                    break;
                }
            }
            return CPublicConfingManager.RegisterPlatformConfig(AUserInfo.AppRole, tempPlatformType);
        }
        /// <summary>
        /// Hands the byte data for this user to the private manager and returns its result.
        /// </summary>
        public bool RegisterPrivatePlatformConfig(IUserInfo AUserInfo, byte[] AData)
        {
            return m_PrivateConfigManager.SetUserConfig(AUserInfo, AData);
        }

        private IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, string ACatalog, ref IErrorMsg AErrorObj)
        {
            return ASysConfigRole.AppRole.DataSvcManager.GetDataSvc(ASysConfigRole.AppName, ACatalog, ref AErrorObj);
        }

        /// <summary>
        /// Detects the platform type from the caller's CPlatformAttribute as RegisterPlatformConfig
        /// does, makes sure the .spf files are registered, then queries the shared manager. The
        /// private RegisterPlatformConfig returns true in every branch, so the query runs unless
        /// registration throws.
        /// </summary>
        public ISysConfigRole QueryConfigRole(IAppRole AppRole)
        {
            ISysConfigRole result = null;
            CPlatformAttribute tempPlatformAttribute;
            EPlatformType tempPlatformType = EPlatformType.Server;
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
            Type Atype = trace.GetFrame(1).GetMethod().DeclaringType;
            object[] AObject = Atype.GetCustomAttributes(false);
            foreach (object tempCustomAttribute in AObject)
            {
                if (tempCustomAttribute is CPlatformAttribute)
                {
                    tempPlatformAttribute = (CPlatformAttribute)tempCustomAttribute;
                    tempPlatformType = tempPlatformAttribute.PlatformType;
                    break;
                }
            }
            if (RegisterPlatformConfig(AppRole))
            {
                result = CPublicConfingManager.QueryConfigRole(AppRole, tempPlatformType);
            }
            return result;
        }

        /// <summary>
        /// Registers PartPlatform before BizPlatform on the first call only. RegisterSysConfig's
        /// return value is ignored, so a failed scan is not retried on later calls.
        /// </summary>
        private bool RegisterPlatformConfig(IAppRole AppRole)
        {
            bool result = false;
            if (!m_IsRegister)
            {
                RegisterSysConfig(AppRole, EPlatformType.PartPlatform);
                RegisterSysConfig(AppRole, EPlatformType.BizPlatform);
                result = true;
                m_IsRegister = true;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns true when the scan ran, even if the directory was missing or empty.
        /// Non-standalone apps with the Client platform register nothing and return false. Any
        /// other platform besides Biz or Part leaves the path empty, which Directory.Exists
        /// rejects, so nothing is registered but true is returned.
        /// </summary>
        private bool RegisterSysConfig(IAppRole AppRole, EPlatformType APlatformType)
        {
            bool result = false;
            try
            {
                if (AppRole.AppType == EAppType.Standalone)
                {
                    string tempPath = string.Empty;
                    string[] tempDir = null;
                    string tempFilter = "spf";

                    // For example, BizPlatform gives <base directory>\bin\config\BizPlatform\SP.
                    tempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format(@"bin\config\{0}\SP", APlatformType.ToString()));
                    // A missing directory is not an error; it just registers nothing.
                    if (Directory.Exists(tempPath))
                    {
                        tempDir = Directory.GetFiles(tempPath, string.Format("*.{0}", tempFilter));
                        // Each matching .spf file is registered separately under the same platform
                        // type.
                        foreach (string tempItem in tempDir)
                        {
                            CPublicConfingManager.RegisterPlatformConfig(AppRole, APlatformType, tempItem);
                        }
                    }
                    result = true;
                }
                else if (APlatformType != EPlatformType.Client)
                {
                    string tempPath = string.Empty;
                    string[] tempDir = null;
                    string tempFilter = "spf";
                    if (APlatformType == EPlatformType.BizPlatform)
                    {
                        // Non-standalone apps read from the platform folders given by
                        // CSoftPathConfigHelper, in their sp subfolder.
                        tempPath = Path.Combine(m_SoftManager.GetBizPlatFormPath(), "sp");
                    }
                    else if (APlatformType == EPlatformType.PartPlatform)
                    {
                        tempPath = Path.Combine(m_SoftManager.GetPartPlatformPath(), "sp");
                    }

                    if (Directory.Exists(tempPath))
                    {
                        tempDir = Directory.GetFiles(tempPath, string.Format("*.{0}", tempFilter));
                        foreach (string tempItem in tempDir)
                        {
                            CPublicConfingManager.RegisterPlatformConfig(AppRole, APlatformType, tempItem);
                        }
                    }
                    result = true;
                }

            }
            catch (Exception tempE)
            {
                // Non-standalone apps get a prompt box and a false result. Standalone apps, and a
                // null AppRole (whose AppType access throws inside the try), get a new exception
                // carrying only the message.
                string tempMsg = CCommonOperation.LanguageConvert(tempE.Message);
                string tempErrorMsg = CCommonOperation.LanguageConvert("系统错误");
                if (AppRole != null && AppRole.AppType != EAppType.Standalone)
                {
                    CPromptBox.Execute(tempMsg, tempErrorMsg, "", false);
                }
                else
                {
                    throw new Exception(tempE.Message);
                }
            }
            return result;
        }
    }
}
