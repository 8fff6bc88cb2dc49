/*
 * Starts a client application: it reads the CApplicationAttribute on a given type to build an app
 * role, registers a user and loads the platform config, then records the accounts servers on that
 * role. Init chooses between a Win32 and a web-client path, based on the attribute's AppType. Both
 * paths fill the inherited m_UserInfo and m_SysConfigRole and attach a CWebList to the role. The
 * server-info properties, WebList, Logout and the permission check rely on that state, so they
 * should only be used after Init has succeeded. Stored login credentials are kept in a
 * per-application data file under the path resolved for the app.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using System.Windows.Forms;
using quaveTia.Common.Data;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Data;
using System.Runtime.Remoting;

namespace quaveTia.Client.Common
{
    public class CBaseApplication : CBaseClientManager
    {

        public virtual string AccountsServerInfo
        {
            get
            {
                // m_SysConfigRole is only set by Init, so this getter and the two below are only
                // meaningful after a successful Init. The raw value is passed through
                // GetLocalString before it is returned.
                return GetLocalString(((IServerInfo)m_SysConfigRole).AccountsServerInfo);
            }
        }

        public virtual string PartServerInfo
        {
            get
            {
                return GetLocalString(((IServerInfo)m_SysConfigRole).PartServerInfo);
            }
        }

        public virtual string BizServerInfo
        {
            get
            {
                return GetLocalString(((IServerInfo)m_SysConfigRole).BizServerInfo);
            }
        }

        /// <summary>
        /// Server端的WebList
        /// </summary>
        public IWebList WebList
        {
            // Lazily creates the list if neither Init path has attached one yet. AppRole must be a
            // CClientAppRole, or the cast throws InvalidCastException.
            get
            {
                CClientAppRole mClientAppRole = (CClientAppRole)AppRole;
                if (mClientAppRole.WebList == null)
                {
                    mClientAppRole.WebList = new CWebList(m_SysConfigRole);
                }
                return mClientAppRole.WebList;

            }
        }

        public CBaseApplication()
        {
            m_IsOutputLog = true;
        }

        protected virtual Boolean Init(Type AType)
        {
            // Returns false when the type has no CApplicationAttribute, because GetAppRole then
            // gives null and neither path runs. Any exception is reported through ErrorTransact
            // and also yields false.
            Boolean mIsOK = false;
            try
            {
                // A user that is already registered short-circuits to true, so calling Init again
                // does not register again or reload the config.
                if (m_UserInfo == null)
                {
                    IAppRole mAppRole = GetAppRole(AType);
                    if (mAppRole != null)
                    {
                        if (mAppRole.AppType == EAppType.WebClient)
                        {
                            mIsOK = InitWebClient(mAppRole, AType);
                        }
                        else
                        {
                            mIsOK = InitWin32Client(mAppRole, AType);
                        }
                    }
                }
                else
                {
                    mIsOK = true;
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E.Message);
            }
            return mIsOK;
        }

        private Boolean InitWin32Client(IAppRole AppRole, Type AType)
        {
            Boolean mIsOK = false;
            AppRole.RunMode = ERunMode.SingleMode;
            IConfigFilePathManager mConfigPathManger = CConfigPathFactory.GetService(AppRole);
            // Uses the credential file from GetVerifyFilePath, whose rows carry m_loginname,
            // m_password and m_usertype.
            ExDataTable AuthLog = ReadVerifyCode(AppRole);
            String Name = string.Empty;
            String Pass = string.Empty;

            if (AuthLog.Rows.Count > 0)
            {
                // The filter becomes "m_usertype = N", where N is the integer value of
                // ESysUserType.Executive. Only the first matching row is used; with no match or an
                // empty table, the name and password stay empty strings.
                DataRow[] drs = AuthLog.Select(string.Format("{0} = {1}", "m_usertype", (int)ESysUserType.Executive));
                if (drs.Length > 0)
                {
                    DataRow dr = drs[0];
                    Name = dr["m_loginname"].ToString();
                    Pass = dr["m_password"].ToString();
                }
            }
            m_HelperContainer.SecurityManager.GetPlatformType(AType);

            m_UserInfo = ((IClientUserManager)AppRole.UserManager).RegisterUser(Name, Pass, AppRole, ESysUserType.Executive, EPlatformType.Application, string.Empty);
            if (m_UserInfo != null)
            {
                //注册Net服务
                String RemotingPath = AppRole.AppConfigPath;
                String CommonClientConfig = mConfigPathManger.GetCommonConfigFilePath();

                // A missing config file skips all config and remoting setup, yet the method still
                // returns true after only showing an error (no error is shown for the app name
                // "ProductShow"), so later users of m_SysConfigRole must cope with it being unset.
                if (File.Exists(RemotingPath))
                {
                    //配置文件应该覆盖非特定模块的定义。
                    if (CCommonOperation.SameText(RemotingPath, CommonClientConfig))
                    {
                        m_SysConfigRole = 
                            CPublicConfingManager.RegisterPlatformConfig(AppRole, EPlatformType.Application, RemotingPath);
                    }
                    else
                    {
                        m_SysConfigRole =
                            CPublicConfingManager.MergePlatformConfig(
                            m_UserInfo, EPlatformType.Application, RemotingPath, CommonClientConfig);
                    }
                    if (m_SysConfigRole != null)
                    {
                        // .NET Remoting is configured only when no application name is set yet, or
                        // when it differs from this app's name, so an already-configured process
                        // with the same name is left as it is.
                        if (
                            String.IsNullOrEmpty(RemotingConfiguration.ApplicationName) ||
                            !CCommonOperation.SameText(RemotingConfiguration.ApplicationName, AppRole.AppName)
                            )
                        {
                            RemotingConfiguration.Configure(RemotingPath, false);
                        }

                        ((CClientAppRole)AppRole).WebList = new CWebList(m_SysConfigRole);

                        IAppConfigManager mPlatformConfig = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo);
                        CRemoteServerInfo mRemoteServer = null;
                        if (mPlatformConfig != null)
                        {
                            mRemoteServer = mPlatformConfig.GetLocalAccountsServer();
                        }

                        if (mRemoteServer != null)
                        {
                            mRemoteServer.PlatformType = EPlatformType.Application;
                            mRemoteServer.ServerBizType = EServerBizType.Web;
                            ((IServerList)AppRole).AddRemoteServer(mRemoteServer);
                            AppRole.LocalServer = String.Format("{0}://{1}:{2}", mRemoteServer.Protocol, mRemoteServer.IP, mRemoteServer.Port);
                        }

                        mRemoteServer = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo).GetRemoteAccountsServer(); 
                        if (mRemoteServer != null)
                        {
                            mRemoteServer.PlatformType = EPlatformType.Application;
                            mRemoteServer.ServerBizType = EServerBizType.Web;
                            ((IServerList)AppRole).AddRemoteServer(mRemoteServer);
                            AppRole.RemoteServer = String.Format("{0}://{1}:{2}", mRemoteServer.Protocol, mRemoteServer.IP, mRemoteServer.Port);
                        }
                    }
                }
                else if (!CCommonOperation.StringEquals(AppRole.AppName, "ProductShow"))
                {
                    ShowErrorMessage(GetLocalString(String.Format("配置文件{0}不存在！", RemotingPath)));
                }

                // The run mode is reset to SingleMode and switched to Debug only when
                // CheckDebugState reports a debug state.
                AppRole.RunMode = ERunMode.SingleMode;
                if (CheckDebugState())
                {
                    AppRole.RunMode = ERunMode.Debug;
                }
                mIsOK = true;
            }
            else
            {
                ErrorTransact(CCommonOperation.mthCustomConvert("创建用户失败!", m_SysConfigRole.LanguageType));
            }
            return mIsOK;
        }

        /// <summary>
        /// Unlike the Win32 path, no credential file is read, so the user is always registered with
        /// an empty name and password. Only one config file is registered, with no merge. The
        /// servers keep their own PlatformType and ServerBizType. A missing config file is ignored
        /// silently, and the run mode stays SingleMode.
        /// </summary>
        private Boolean InitWebClient(IAppRole AppRole, Type AType)
        {
            Boolean mIsOK = false;
            AppRole.RunMode = ERunMode.SingleMode;
            String Name = string.Empty;
            String Pass = string.Empty;

            IConfigFilePathManager mConfigPathManger = CConfigPathFactory.GetService(AppRole);

            m_HelperContainer.SecurityManager.GetPlatformType(AType);
            m_UserInfo = ((IClientUserManager)AppRole.UserManager).RegisterUser(Name, Pass, AppRole, ESysUserType.Executive, EPlatformType.Application, string.Empty);
            if (m_UserInfo != null)
            {
                String RemotingPath = string.Empty;
                // An explicit AppConfigPath wins; otherwise the path comes from the config path
                // manager that was chosen for this role.
                if (!String.IsNullOrEmpty(AppRole.AppConfigPath))
                {
                    RemotingPath = AppRole.AppConfigPath;
                }
                else
                {
                    RemotingPath = mConfigPathManger.GetAppConfigFilePath();
                }

                if (File.Exists(RemotingPath))
                {
                    m_SysConfigRole = CPublicConfingManager.RegisterPlatformConfig(AppRole, EPlatformType.Application, RemotingPath);
                    if (m_SysConfigRole != null)
                    {
                        if (String.IsNullOrEmpty(RemotingConfiguration.ApplicationName) ||
                            !CCommonOperation.SameText(RemotingConfiguration.ApplicationName, AppRole.AppName))
                        {
                            RemotingConfiguration.Configure(RemotingPath, false);
                        }

                        ((CClientAppRole)AppRole).WebList = new CWebList(m_SysConfigRole);

                        CRemoteServerInfo mRemoteServer = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo).GetLocalAccountsServer();
                        if (mRemoteServer != null)
                        {
                            ((IServerList)AppRole).AddRemoteServer(mRemoteServer);
                            AppRole.LocalServer = String.Format("{0}://{1}:{2}", mRemoteServer.Protocol, mRemoteServer.IP, mRemoteServer.Port);
                        }

                        mRemoteServer = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo).GetRemoteAccountsServer();
                        if (mRemoteServer != null)
                        {
                            ((IServerList)AppRole).AddRemoteServer(mRemoteServer);
                            AppRole.RemoteServer = String.Format("{0}://{1}:{2}", mRemoteServer.Protocol, mRemoteServer.IP, mRemoteServer.Port);
                        }
                    }
                }
                AppRole.RunMode = ERunMode.SingleMode;
                mIsOK = true;
            }
            return mIsOK;
        }

        public IAppRole GetAppRole()
        {
            IAppRole mAppRole = null;
            StackTrace mStackTrace = new StackTrace();
            // Frame 1 is the method that called GetAppRole, so the attribute is read from that
            // caller's declaring class, not from this class. Only the first CApplicationAttribute
            // found is used, and the result is null if the class has none.
            Type B = mStackTrace.GetFrame(1).GetMethod().DeclaringType;
            object[] objs = B.GetCustomAttributes(false);

            foreach (object C in objs)
            {
                if (C is CApplicationAttribute)
                {
                    String AppName = ((CApplicationAttribute)C).AppName;
                    EAppType AppType = (((CApplicationAttribute)C).AppType);
                    mAppRole = new CClientAppRole(AppName, AppType, m_HelperContainer);
                    break;
                }
            }
            return mAppRole;
        }

        public IAppRole GetAppRole(Type AType)
        {
            IAppRole mAppInfo = null;
            // Copies the attribute's name, type, register key and config key path into a CAppInfo.
            // That means GetVerifyFilePath and the path lookups later get the register key and key
            // path, which the parameterless overload does not copy. Returns null when the type has
            // no CApplicationAttribute.
            object[] mAttributes = AType.GetCustomAttributes(false);
            foreach (object mAttribute in mAttributes)
            {
                if (mAttribute is CApplicationAttribute)
                {
                    CAppInfo mApplication = new CAppInfo();
                    mApplication.AppName = ((CApplicationAttribute)mAttribute).AppName;
                    mApplication.AppType = (((CApplicationAttribute)mAttribute).AppType);
                    mApplication.RegisterKey = ((CApplicationAttribute)mAttribute).RegisterKey;
                    mApplication.AppConfigKeyPath = ((CApplicationAttribute)mAttribute).AppConfigKeyPath;
                    mAppInfo = new CClientAppRole(mApplication, m_HelperContainer);
                    break;
                }
            }
            return mAppInfo;
        }

        public virtual Boolean Login(String sKey)
        {
            Boolean mIsOK = false;
            Boolean mIsNeedLogin = false;
            IUserInfo mUserInfo = null;
            Byte[] mImageBytes = null;
            Boolean mHasImage = false;
            if (mIsNeedLogin)
            {
                mIsOK = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.Executive,
                    ref mUserInfo, true, ref mImageBytes, ref mHasImage, sKey);
            }
            else
            {
                mIsOK = true;
            }
            return mIsOK;
        }

        public virtual Boolean Logout()
        {
            // Logs out the user registered by Init, through the user accounts manager of the
            // loaded config.
            return ((IClientUserManager)m_SysConfigRole.UserAccountsManager).Logout(m_UserInfo);
        }

        //LoginName,Password,UserType
        public ExDataTable ReadVerifyCode(IAppRole AppRole)
        {
            // Returns the table that InitWin32Client searches for the Executive row. The file
            // location depends only on the role's name, register key and config key path.
            return CUserLicensesManager.ReadVerifyCode(GetVerifyFilePath(AppRole));
        }

        public void WriteVerifyCode(IUserInfo AUserInfo)
        {

                   // The path comes from the user's own app role, so a later ReadVerifyCode for
                   // the same application reads back this same file.
                   CUserLicensesManager.WriteVerifyCode(
                       AUserInfo,GetVerifyFilePath(AUserInfo.AppRole));
               
        }

        private String GetVerifyFilePath(IAppRole AppRole)
        {
            // 为了避免出现 文件的路径不存在的问题，建议使用以下方式来获取文件档路径。。。。
            String RootPath = m_HelperContainer.SoftPathManger.GetAppPath(AppRole.AppName, AppRole.RegisterKey, AppRole.AppConfigKeyPath);
            // The file name is built from the app name inside a Data folder under the app root;
            // for example, root C:\Apps\Demo and AppName "Demo" give
            // C:\Apps\Demo\Data\Demo_UserData.dat.
            String VerifyFilePath = Path.Combine(RootPath, string.Format("Data\\{0}_UserData.dat", AppRole.AppName));
            return VerifyFilePath;
        }

        public Boolean CheckPermission(String ARightObjectKey, string ARightKey)
        {
            // Permission checks are delegated entirely to the current app role.
            return AppRole.CheckPermission(ARightObjectKey, ARightKey);
        }

    }
}
