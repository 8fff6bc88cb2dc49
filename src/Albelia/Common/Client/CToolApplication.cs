/*
 * Account manager tool application. Login runs the login view flow; on success it keeps the user
 * info, marks the local user as logged in and creates the CAccountManagerPlatform that ServerList
 * relies on. Server information comes from the platform config for the current user: GetServerList
 * collects its entries, and SetLoginServer copies a chosen server's address into the accounts
 * server entry. CurrentServer formats the local login server for display, and Logout skips the
 * base logout when no user is logged in.
 */
namespace Albelia.Common.Client
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    using quaveTia.Common;
    using quaveTia.Common.Attribute;
    using quaveTia.Client.Common;
    using quaveTia.Common.Data;
    using quaveTia.Common.Interfaces;
    using Albelia.Common.Client.View;

    /// <summary>
    /// Registers the class as the client application named AccountManagerTool, passing a registry
    /// key and a value name to the attribute.
    /// </summary>
    [CApplicationAttribute(EAppType.Client, "AccountManagerTool", @"HKEY_LOCAL_MACHINE\SoftWare\PridaLin", "path")]
    [CPlatformAttribute(EPlatformType.eInformationManager)]

    public class CToolApplication : CBaseApplication , IAccountsManagerApp
    {
        /// <summary>
        /// Created only by a successful Login, so it is null before that.
        /// </summary>
        private CAccountManagerPlatform m_ManagerPlatform;
        private CRemoteServerInfo m_CurrentServer;

        /// <summary>
        /// 获取账户管理运行平台
        /// </summary>
        public CAccountManagerPlatform ManagerPlatform
        {
            get
            {
                return m_ManagerPlatform;
            }

        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        public IUserInfo UserInfo
        {
            get
            {
                return m_UserInfo;
            }
        }

        /// <summary>
        /// 获取当前服务器名
        /// </summary>
        public string CurrentServer
        {
            get
            {
                string result = string.Empty;
                CRemoteServerInfo loginServer = FindLocalLoginServer();
                if (loginServer != null)
                {
                    // The literal yields two backslashes after the colon; for example, Protocol
                    // tcp, IP host and Port 9000 give tcp:\\host:9000. The result is empty when no
                    // local login server is found.
                    result = String.Format("{0}:\\\\{1}:{2}", loginServer.Protocol,loginServer.IP,loginServer.Port);
                }
                return result;
            }
        }

        public CToolApplication()
        {
            Init(GetType());
        }

        public override bool Logout()
        {
            // With no user logged in there is nothing to log out, so this reports success without
            // calling the base.
            if (m_UserInfo == null )
            {
                return true;
            }
            return base.Logout();
        }

        /// <summary>
        /// 账户管理器登录
        /// </summary>
        public override bool Login(string sKey)
        {
            // Login by key alone always signs in as a normal user.
            bool result = Login(ESysUserType.NormalUser, sKey);

            return result;
        }


        public bool Login(ESysUserType AUserType, string AKey)
        {
            bool bRetVal = false;
            IErrorMsg aErrorMsg = null;
            IUserInfo lUserInfo = null;

            byte[] bSysData = null;
            bool bIsWriteWork = false;
            try
            {
                // On success DoExecLogin supplies the user info and sys data through its ref
                // parameters.
                bRetVal = CLoginViewManager.DoExecLogin(m_SysConfigRole, AUserType, ref lUserInfo, true, ref bSysData, ref bIsWriteWork,AKey);

                if (bRetVal)
                {
                    m_UserInfo = lUserInfo;

                    //标识应用程序具有已登录用户
                    IUserInfo appInfo = FindLocalUserInfo();
                    // The local user info record is flagged separately from m_UserInfo, which
                    // holds the info returned by the login.
                    if (appInfo != null) appInfo.IsLogined = true;

                    //创建账户管理运行平台
                    m_ManagerPlatform = new CAccountManagerPlatform(m_SysConfigRole);

                }

                if (!bRetVal)
                {
                    ErrorTransact(aErrorMsg);
                }
            }
            catch (Exception E)
            {
                // Exceptions from the login flow are handed to ErrorTransact rather than
                // propagated to the caller.
                ErrorTransact(E);
            }

            return bRetVal;


        }

        /// <summary>
        /// 登录回调
        /// </summary>
        public void LoginCallBack(bool AIsOk, System.Data.DataTable AServerMessage)
        {

            CCommonOperation.mthCustomConvert("登录", m_SysConfigRole.LanguageType);
        }


        /// <summary>
        /// 获取服务器列表
        /// </summary>
        public List<CRemoteServerInfo> ServerList
        {
            get {
                // Reads through m_ManagerPlatform, which exists only after a successful Login.
                return this.m_ManagerPlatform.GetServerList();
            }
        }

        /// <summary>
        /// 打开服务器
        /// </summary>
        public bool OpenServer(quaveTia.Common.CRemoteServerInfo AServerInfo)
        {
            return false;
        }

        public List<CRemoteServerInfo> GetServerList()
        {
            List<CRemoteServerInfo> result = new List<CRemoteServerInfo>();
            // 当前登录服务对象参数 
            IAppConfigManager platformConfig = this.m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo);
            // A missing config or a count of zero servers gives an empty list, never null.
            if (platformConfig != null && platformConfig.ServerCount > 0)
            {

                CRemoteServerInfo tmpValue = null;
                for (int i = 0; i < platformConfig.ServerCount; i++)
                {
                    tmpValue = platformConfig.GetServerInfo(i);
                    // Null entries from GetServerInfo are skipped, so the list can be shorter than
                    // ServerCount.
                    if (tmpValue != null)
                    {
                        result.Add(tmpValue);
                    }
                }
            }
            return result;
        }

        public void SetLoginServer(CRemoteServerInfo AServerInfo)
        {
            // 当前登录服务对象参数 
            IAppConfigManager platformConfig = this.m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo);
            if (platformConfig != null )
            {
                // Overwrites IP, Port and Protocol on the object GetRemoteAccountsServer returns
                // instead of storing AServerInfo itself; nothing changes when no platform config
                // is found.
                CRemoteServerInfo tmpValue = platformConfig.GetRemoteAccountsServer();
                tmpValue.IP = AServerInfo.IP;
                tmpValue.Port = AServerInfo.Port;
                tmpValue.Protocol = AServerInfo.Protocol;
            }
        }


    }
}
