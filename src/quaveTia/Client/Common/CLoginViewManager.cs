/*
 * Runs the client login and keeps its shared state in statics. DoExecLogin collects credentials
 * either from a visible dialog or silently from the licenses table. It passes them to the
 * UserAccountsManager Login call, retries with a visible dialog while login fails and the remote
 * user is not logged in, and finally checks the decrypted token in bFrmShowMain. m_SysConfigRole
 * is set by the first call, m_IsCancel keeps a cancellation for later calls, and EncrptAES is
 * written by Login and read by bFrmShowMain. CClientAppSettingManager resolves config file paths
 * and tests whether a server or database can be reached.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Interfaces;

using WelneTix;
using quaveTia.Common.Data;
namespace quaveTia.Client.Common
{
    /// <summary>
    /// 登录视图管理者，负责管理系统中的各个登录对话框
    /// </summary>
    public static class CLoginViewManager
    {
        /// <summary>
        /// Guards dialog creation and the whole body of DoExecLogin. C# locks are reentrant, so the
        /// recursive DoExecLogin call on the same thread enters again instead of blocking.
        /// </summary>
        private static readonly object m_Object = new object();
        private static frmLogin m_LoginDlg = null;

        /// <summary>
        /// Filled only while null, so the role from the first DoExecLogin call stays for good;
        /// later calls still use their own argument for AppName and AppRole.
        /// </summary>
        private static ISysConfigRole m_SysConfigRole = null;
        private static CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// Once true, every later DoExecLogin returns false at once with AIsCancel true. The only
        /// reset in this file is the recursive call, which receives this field by ref.
        /// </summary>
        private static bool m_IsCancel = false;
        /// <summary>
        /// Each call replaces m_LoginDlg with a new frmLogin under the lock and returns that
        /// instance.
        /// </summary>
        private static frmLogin CreateLoginDlg(ISysConfigRole ASysConfigRole, ESysUserType AUserType)
        {
            lock (m_Object)
            {
                m_LoginDlg = new frmLogin(ASysConfigRole, AUserType);
            }
            return m_LoginDlg;
        }
        private static frmBelreviaLogin m_BelreviaLoginView = null;
        private static frmLogin m_LoginView = null;
        /// <summary>
        /// Null until a Login call hands back bytes through its out parameter; bFrmShowMain answers
        /// false while it is null.
        /// </summary>
        private static byte[] EncrptAES = null;
        private static frmBelreviaLogin CreateBelreviaLoginDlg(ISysConfigRole ASysConfigRole, ESysUserType AUserType)
        {
            lock (m_Object)
            {
                m_BelreviaLoginView = new frmBelreviaLogin(ASysConfigRole, AUserType);
            }
            return m_BelreviaLoginView;
        }

        /// <summary>
        /// Builds a fresh dialog on every call and returns whatever its ShowDialog returns. Any
        /// exception is shown in a message box and turns into false, so callers treat it like a
        /// cancelled dialog.
        /// </summary>
        private static bool ShowLoginDialog(CLoginInfo LoginInfo, ESysUserType AUserType, bool AIsLocalLogin, ExDataTable AUserTable)
        {
            bool RetValue = false;
            try
            {
                m_BelreviaLoginView = CreateBelreviaLoginDlg(m_SysConfigRole, AUserType);
                List<CLoginInfo> AAllLoginInfo = null;
                // For local login, gathers the stored login names; when FindAllLoginName reports
                // false, the current LoginInfo is appended to the list, creating the list first if
                // the helper left it null.
                if (AIsLocalLogin)
                {
                    if (!CLoginUserHelper.FindAllLoginName(AUserType, out AAllLoginInfo))
                    {
                        if (AAllLoginInfo == null)
                        {
                            AAllLoginInfo = new List<CLoginInfo>();
                        }
                        AAllLoginInfo.Add(LoginInfo);
                    }
                }
                 RetValue = m_BelreviaLoginView.ShowDialog(ref LoginInfo, AUserType,AIsLocalLogin);
            }
            catch (Exception CE)
            {

                MessageBox.Show(CE.Message);
            }
            return RetValue;
        }

        /// <summary>
        /// Filters rows whose m_usertype equals the numeric user type; a type value of 2 gives the
        /// filter "m_usertype = 2". With no match the full login dialog is shown. With exactly one
        /// match, the name, password and verify code are copied from that row and true is returned
        /// without any UI. With several matches the user picks one in the account-select dialog.
        /// </summary>
        private static bool ShowUserSelectDialog(CLoginInfo LoginInfo, ESysUserType AUserType, bool AIsLocalLogin, ExDataTable AUserTable)
        {
            bool retValue = false;

            DataRow[] vFindRow = AUserTable.Select(string.Format("{0} = {1}", "m_usertype", (int)AUserType));
            if (vFindRow.Length == 0)
            {
                retValue = ShowLoginDialog(LoginInfo, AUserType, AIsLocalLogin, AUserTable);
            }
            else if (vFindRow.Length == 1)
            {
                DataRow vDataRow = vFindRow[0];
                LoginInfo.LoginName = vDataRow["m_loginname"].ToString();
                LoginInfo.Password = vDataRow["m_password"].ToString();
                LoginInfo.VerifyCode = vDataRow["m_verify_code"].ToString();
                retValue = true;
            }
            else if (vFindRow.Length > 1)
            {
                frmAccountSelect AccountSelectDialog = new frmAccountSelect(m_SysConfigRole, AUserType);
                retValue = AccountSelectDialog.ShowDialog(ref LoginInfo, vFindRow);
            }
            return retValue;
        }


        /// <summary>
        /// Returns true only when bFlag is set, EncrptAES is present, and decrypting it with sKey
        /// gives the fixed token text. Trailing NUL characters are trimmed first, so zero padding
        /// after the text does not break the match.
        /// </summary>
        public static bool bFrmShowMain(bool bFlag, string sKey)
        {
            bool bol = false;

            if (bFlag)
            {
                if (EncrptAES == null)
                { bol = false; }
                else
                {
                    myAES mn = new myAES();

                    string sTmp = mn.bGetDncryptAES(sKey, EncrptAES);

                    if (sTmp.TrimEnd('\0') != "LOGIN_CHECK_TOKEN_PLACEHOLDER")
                    {
                        bol = false;
                    }
                    else
                    {
                        bol = true;
                    }
                }
            }
            return bol;
        }

        /// <summary>
        /// Every out value is reset first, so a caller sees null user info and data on any failure.
        /// </summary>
        public static bool DoExecLogin(ISysConfigRole ASysConfigRole, ESysUserType AUserType,
          ref IUserInfo AUserInfo, bool AIsVisible, ref byte[] AUserData, ref bool AIsCancel, string sKey = "")
        {
            // Runs on every call, which binds the helper to the role passed in this time.
            CLoginUserHelper.Initialize(ASysConfigRole, m_HelperContainer);
            bool RetValue = false;
            AIsCancel = false;
            AUserInfo = null;
            AUserData = null;
            DataTable ALicenseTable = null;
            IErrorMsg AErrorMsg = null;
            if (m_SysConfigRole == null)
            {
                m_SysConfigRole = ASysConfigRole;
            }
            lock (m_Object)
            {
                if (m_IsCancel)
                {
                    AIsCancel = m_IsCancel;
                    return RetValue;
                }
                bool AIsLocalLogin = false;
                CLoginInfo LoginInfo = new CLoginInfo();
                // Whether a local user record exists decides local versus service login: its
                // platform config supplies IsLoginLocalService, and LocalUserKind is set to match.
                IUserInfo LocalUserInfo = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
                if (LocalUserInfo != null)
                {
                    IAppConfigManager ConfigManager = ASysConfigRole.PlatformConfigManager.GetPlatformConfig(ASysConfigRole, LocalUserInfo);
                    AIsLocalLogin = ConfigManager.IsLoginLocalService;
                    if (AIsLocalLogin)
                    {
                        LocalUserInfo.LocalUserKind = ELocalUserKind.Login;
                    }
                    else
                    {
                        LocalUserInfo.LocalUserKind = ELocalUserKind.BizService;
                    }
                }

                ExDataTable AUserTable = CLoginUserHelper.GetLicensesTable();

                // A visible request always shows the dialog. A silent one tries the default login
                // name first, then the rows of the licenses table, and falls back to the dialog
                // when the table is null or empty.
                if (AIsVisible)
                {
                    RetValue = ShowLoginDialog(LoginInfo, AUserType, AIsLocalLogin, AUserTable);
                }
                else
                {
                    if (AUserTable != null && AUserTable.Rows.Count > 0)
                    {
                        RetValue = CLoginUserHelper.FindDefaultLoginName(ref LoginInfo, AUserType, AIsLocalLogin);
                        if (!RetValue)
                        {
                            RetValue = ShowUserSelectDialog(LoginInfo, AUserType, AIsLocalLogin, AUserTable);
                        }
                    }
                    else
                    {
                        RetValue = ShowLoginDialog(LoginInfo, AUserType, AIsLocalLogin, null);
                    }
                }
                // True here only means credentials were collected; the actual login follows.
                if (RetValue)
                {
                    if (AUserType == ESysUserType.LocalUser)
                    {
                        // Reuses the stored local user record and overwrites its credentials;
                        // without such a record the method returns false and the lock is released
                        // on return.
                        AUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
                        if (AUserInfo == null)
                        {
                            return false;
                        }
                        AUserInfo.LoginName = LoginInfo.LoginName;
                        AUserInfo.Password = LoginInfo.Password;
                        AUserInfo.Verify_Code = LoginInfo.VerifyCode;

                        RetValue = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).Login(AUserInfo, m_SysConfigRole, LoginCallBack, out ALicenseTable, out AUserData, out EncrptAES);
                    }
                    else
                    {
                        // Users of other types are wrapped in a CAssociator carrying the entered
                        // credentials, verify code and user type.
                        IUserInfo vAssociator = new CAssociator(LoginInfo.LoginName, LoginInfo.Password,
                            ASysConfigRole.AppRole, m_HelperContainer);

                        vAssociator.Verify_Code = LoginInfo.VerifyCode;
                        
                        vAssociator.UserType = AUserType;
                        
                        RetValue = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).Login(vAssociator, AUserType, m_SysConfigRole,out AUserInfo, LoginCallBack,out AUserData,out AErrorMsg, out EncrptAES);
                    }
                    // On a failed login that was not cancelled, the method calls itself with
                    // AIsVisible true while the remote user is absent or not logged in. This
                    // repeats until a login succeeds, the dialog is dismissed (which sets
                    // m_IsCancel), or the remote user becomes logged in.
                    if (!RetValue && !m_IsCancel)
                    {
                        IUserInfo vRemoteUser = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).FindRemoteUser(ASysConfigRole);
                        if (vRemoteUser == null || !vRemoteUser.IsLogined)
                        {
                            // m_IsCancel is passed as the ref argument, so the nested call's
                            // writes to AIsCancel land on the static field directly. Its first
                            // write resets the field to false.
                            RetValue = DoExecLogin(ASysConfigRole, AUserType,
                                 ref AUserInfo, true, ref AUserData, ref m_IsCancel, sKey);
                            
                        }
                    }
                    AIsCancel = m_IsCancel;
                }
                else
                {
                    // No credentials were obtained, so the cancellation is stored statically and
                    // blocks later calls.
                    m_IsCancel = true;
                    AIsCancel = m_IsCancel;
                }
                if (RetValue)
                {
                    // A successful login still fails unless the token check passes; after a
                    // successful retry the nested call has already run this check with the same
                    // sKey.
                    RetValue = bFrmShowMain(RetValue, sKey);
                }
                
            }
            return RetValue;
        }

        /// <summary>
        /// Handed to Login as its completion callback. On failure the server's message table is
        /// turned back into an error object and shown in simplified form; on success the table is
        /// not used here.
        /// </summary>
        public static void LoginCallBack(bool AIsOk, DataTable AServerMessage)
        {
            if (AIsOk)
            {
                if (AServerMessage != null && AServerMessage.Rows.Count > 0)
                {
                    
                }
            }
            else
            {
                IErrorMsg vErrorMsg = CCommonOperation.DeserializeErrorObjFormTable(AServerMessage);

                m_HelperContainer.ErrorManager.ShowSimplifyErrorMessage(ref vErrorMsg);
            }
        }
    }

    public class CClientAppSettingManager : CAppSettingManager
    {
        public CClientAppSettingManager(IAppRole AAppRole) : base(AAppRole)
        {
            // The role the services are looked up in (TestServer)
            SysConfigRole = CPublicConfingManager.QueryConfigRole(AAppRole, EPlatformType.Application);
        }

        public override string GetCommonFilePath()
        {
            IConfigFilePathManager IAppConfigPath = CConfigPathFactory.GetService(this.AppRole);
            string RetValue = IAppConfigPath.GetCommonConfigFilePath();
            return RetValue;
        }

        /// <summary>
        /// Application and BizPlatform each map to their own path; every other platform type falls
        /// through to the part-platform path.
        /// </summary>
        public override string GetConfigFilePath(EPlatformType APlatformType)
        {
            string RetValue = string.Empty;
            IConfigFilePathManager vIConfig = CConfigPathFactory.GetService(this.AppRole);
            if (APlatformType == EPlatformType.Application)
            {
                RetValue = vIConfig.GetAppConfigFilePath();
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                RetValue = vIConfig.GetBizPlatformConfigFilePath();
            }
            else
            {
                RetValue = vIConfig.GetPartPlatformConfigFilePath();
            }
            return RetValue;
        }

        public bool TestServer(quaveTia.Common.CRemoteServerInfo AServerInfo)
        {
            // The login service at the server handed in; only a return value of 1 counts as
            // reachable, a server that cannot be reached answers false.
            IRemoteManagerLoginService loginService = (IRemoteManagerLoginService)this.GetServiceObject(typeof(IRemoteManagerLoginService),
                string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port));
            try
            {
                return loginService.Nothing() == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Access databases get AccessDataAccess and every other DBMS gets SQLDataAccess. The
        /// result is the Activated flag read right after construction. StopService runs before the
        /// using block disposes the object, and errors collect in m_ErrorObj.
        /// </summary>
        public bool TestDB(CDBInfo ADBInfo)
        {
            bool RetValue = false;
            IDataAccess vdbTest;
            //针对数据库 access  ACCESS需作特殊处理
            if (ADBInfo.DBMSID == EDatabaseName.Access)
            {
                vdbTest = new AccessDataAccess(AppRole.AppName, ADBInfo.DBName,
                    ADBInfo.ConnectionString, ADBInfo.DBMSID, ADBInfo.ReadOnly, ref m_ErrorObj, m_HelperContainer);
            }
            else
            {
                vdbTest = new SQLDataAccess(AppRole.AppName, ADBInfo.DBName,
                    ADBInfo.ConnectionString, ADBInfo.DBMSID, ADBInfo.ReadOnly, ref m_ErrorObj, m_HelperContainer);
            }
            
            using (vdbTest)
            {
                RetValue = vdbTest.Activated;
                vdbTest.StopService(ref m_ErrorObj);
            }

            return RetValue;

        }


    }
}
