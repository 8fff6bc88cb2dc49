/*
 * Keeps an in-memory table of user records, one CClientUserController row per platform type and
 * user kind, and runs client login against local or remote login services. The public Login
 * overloads first store shared state (m_SysConfigRole, m_UserType, m_LoginUserInfo, m_CallBack).
 * They then either call a login service directly or hand this object to a progress dialog or the
 * platform init manager, so that DoExecute starts a CWorkThread whose result arrives in
 * OnLoginCompleted. Server replies go through TransactServerData, which unpacks licenses,
 * registers platform users via RegsiterPlatformUser, and stores user config, verify code and
 * passport before reporting expiry prompts. GetLoginInfo builds the one-row login-info payload
 * sent to every service; it is cached between calls and guarded by a static lock shared with
 * OnLoginCompleted. Logout and the passport methods pick the local or associator login service
 * from the user's type or local kind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Net.Security;
using System.Text;
using System.Threading;
using quaveTia.Common;
using quaveTia.Common.Net;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Attribute;
using Microsoft.VisualBasic.Devices;

namespace quaveTia.Client.Common{
    /// <summary>
    /// User manager over CClientUserController rows. It implements IInitProc and IAsyncExecute so
    /// that the platform init manager (via InitProcRegister) or a progress dialog (via ShowDialog)
    /// can receive this object and run DoExecute, and OnLoginCompleted can report back into the
    /// same instance fields.
    /// </summary>
    public class CPrivateUserManager:CBaseManagerTemplateEx<CClientUserController>,IClientUserManager,IUserAccountsManager,IInitProc,IAsyncExecute{
        private IAppRole m_AppRole;
        private Clock m_Clock;
        /// <summary>
        /// Tick count taken when DoExecute starts the worker thread; Wait measures elapsed time
        /// against a begin time given in the same TickCount units.
        /// </summary>
        private int m_BeginTime = 0;
        private ExDataTable m_LicensesTable= null;
        private LoginCallBack m_CallBack = null;
        /// <summary>
        /// Reset to false at the start of each manager login and set to the outcome by
        /// OnLoginCompleted. The manager-login methods read it only after the dialog or BeginInit
        /// returns, so their result depends on OnLoginCompleted having run before that point.
        /// </summary>
        bool m_IsLogined = false;
        CWorkThread m_WorkThread = null;
        string m_AppName = string.Empty;
        IUserInfo m_LoginUserInfo = null;
        /// <summary>
        /// AES key bytes returned through the Login overloads and AESEByte. Filled as an out value
        /// by the local single-user service login, or chosen in the manager-login methods from the
        /// init manager or the static CWorkThread key.
        /// </summary>
        public byte[] EncrptAES = null;
        /// <summary>
        /// Decides the UI path in OnLoginCompleted, whether TransactSystemMessage raises an expiry
        /// prompt, and which server list FindLoginServer reads.
        /// </summary>
        ESysUserType m_UserType = ESysUserType.UnKnown;
        /// <summary>
        /// Filled on the first GetLoginInfo call that finds it empty and reused after that, so the
        /// machine id is computed once per manager.
        /// </summary>
        string m_MachineID = string.Empty;
        /// <summary>
        /// Static lock object, so GetLoginInfo and OnLoginCompleted are serialized across every
        /// instance in the process, not only within this one.
        /// </summary>
        private static readonly object m_Obj = new object();
        /// <summary>
        /// Keeps the role for the passport calls, which cast m_AppRole, and registers the
        /// network-error message key through Initialize.
        /// </summary>
        public CPrivateUserManager(IAppRole AppRole) {
            m_AppRole = AppRole;
            m_Clock = new Clock();
            m_BeginTime = 0;
            Initialize();
        }
        /// <summary>
        /// Table returned by a successful local single-user service login; DoExecute later passes
        /// it to CWorkThread.RemoteManagerLogin.
        /// </summary>
        DataTable m_DateTable = null;
        /// <summary>
        /// Progress dialog created lazily by GetLoginDlg and reused by the local-login paths and
        /// OnLoginCompleted.
        /// </summary>
        IViewNotify m_ViewNotify = null;
        byte[] m_LoginInfoData = null;
        /// <summary>
        /// Login-info table built on the first GetLoginInfo call with exactly one row. That row is
        /// rewritten on each call and also patched by TransactServerData, so fields not rewritten
        /// keep their last values.
        /// </summary>
        ExDataTable m_LoginInfoTable = null;
        public string AppName { get { return m_AppName; } set { m_AppName = value; } }
        /// <summary>
        /// Registers the localized network-failure text under MessageKey.NetError.
        /// </summary>
        private void Initialize() {
            RegisterMessage(MessageKey.NetError, "网络故障，请检查网络！");
        }
        /// <summary>
        /// Defines the columns of the manager's row table. The controllers' properties map onto
        /// these rows, and Find filters such as "m_platform_type = n" depend on these exact column
        /// names. The licenses table is built here as well.
        /// </summary>
        protected override void CreateSchema() {
            m_DataTable = new ExDataTable();
            m_DataTable.Columns.Add("m_rid", typeof(System.Int64));
            m_DataTable.Columns.Add("m_organ_code", typeof(string));
            m_DataTable.Columns.Add("m_parent_organ_code", typeof(string));
            m_DataTable.Columns.Add("m_organ_name", typeof(string));
            m_DataTable.Columns.Add("m_app_id", typeof(string));
            m_DataTable.Columns.Add("m_app_name", typeof(string));
            m_DataTable.Columns.Add("m_user_id", typeof(string));
            m_DataTable.Columns.Add("m_login_name", typeof(string));
            m_DataTable.Columns.Add("m_platform_type", typeof(Int32));
            m_DataTable.Columns.Add("m_local_user_kind", typeof(Int32));
            m_DataTable.Columns.Add("m_object", typeof(Object));
            CreateLicensesTable();
        }
        /// <summary>
        /// The new controller's row is added immediately, so the caller receives an item already
        /// attached to the table.
        /// </summary>
        protected override CClientUserController CreateCtrlItem() {
            CClientUserController ACtrlItem = new CClientUserController();
            AddRow(ACtrlItem);
            return ACtrlItem;
        }
        private void CreateLicensesTable() {
            m_LicensesTable = new ExDataTable();
            m_LicensesTable.Columns.Add("m_loginname", typeof(string));
            m_LicensesTable.Columns.Add("m_usertype", typeof(Int32));
            m_LicensesTable.Columns.Add("m_password", typeof(string));
            m_LicensesTable.Columns.Add("m_verify_code", typeof(string));
        }
        /// <summary>
        /// 检查模块是否已经购买，先检查模块的服务是否已经购买
        /// 后检查模块是否已经在授权文件中
        /// </summary>
        /// <param name="UserInfo"></param>
        /// <param name="ModuleName"></param>
        /// <returns></returns>
        public bool CheckModule(ISysConfigRole ASysConfigRole, string AModuleName,out IUserInfo AUserInfo) {
            bool fResult = false;
            AUserInfo = null;
            if (ASysConfigRole != null) {
                CModuleInfo oModuleInfo = CUserLicensesManager.GetModuleInfo(ASysConfigRole.AppName, AModuleName);
                if (oModuleInfo != null) {
                    if (CCommonOperation.StringEquals(oModuleInfo.ServiceName, string.Empty)) {
                        fResult = true;
                    } else {
                        fResult = CheckService(ASysConfigRole, oModuleInfo.ServiceName, out AUserInfo);
                    }
                }
                if (!fResult) {
                    MessageBox.Show(GetLocalString("对不起,系统不支持请求的服务,请升级用户或与供应商联系!"), GetLocalString("系统提示"), MessageBoxButtons.OK, MessageBoxIcon.Error); 
                }
            }
            return fResult;
        }
        /// <summary>
        /// Delegates to the role's PlatformConfigManager, which must implement IClientConfigManager
        /// or the cast throws. A null role returns false and AUserInfo stays null.
        /// </summary>
        public bool CheckService(ISysConfigRole ASysConfigRole, string AServiceName, out IUserInfo AUserInfo) {
            bool fResult = false;
            AUserInfo = null;
            if (ASysConfigRole != null) {
                IClientConfigManager oManager = (IClientConfigManager)ASysConfigRole.PlatformConfigManager;
                fResult = oManager.CheckServcie(ASysConfigRole, AServiceName, out AUserInfo);
            }
            return fResult;
        }

        /// <summary>
        /// Builds a DataTable filter from the enum's integer value; a platform type whose value is
        /// 2 gives "m_platform_type = 2". Returns the UserInfo of each matching controller in Find
        /// order, or an empty list when none match.
        /// </summary>
        public List<IUserInfo> FindUserInfo(EPlatformType APlatformType) {
            List<IUserInfo> oList = new List<IUserInfo>();
            List<CClientUserController> oFindList = Find(string.Format("{0} = {1}", "m_platform_type", (int)APlatformType));
            foreach (CClientUserController ACtrl in oFindList) {
                oList.Add(ACtrl.UserInfo);
            }
            return oList;
        }
        /// <summary>
        /// The AppName argument is ignored; the search is the same as the parameterless overload.
        /// </summary>
        public IUserInfo FindLocalUserInfo(string AppName) {
            return FindLocalUserInfo();
        }

        /// <summary>
        /// Returns the first Application-platform record whose user is Local, or null when there is
        /// none. LoginRemoteServer and the passport methods depend on this record existing.
        /// </summary>
        public IUserInfo FindLocalUserInfo() {
            IUserInfo oUserInfo = null;
            List<CClientUserController> oFindList = Find(string.Format("{0} = {1}", "m_platform_type", (int)EPlatformType.Application));
            foreach (CClientUserController ACtrl in oFindList) {
                if (ACtrl.UserInfo.UserType == ESysUserType.Local) {
                    oUserInfo = ACtrl.UserInfo;
                    break;
                }
            }
            return oUserInfo;
        }
        /// <summary>
        ///登记用户对象
        ///用户登记的平台类型，必须加上EPlatformType的声明，声明类型有两种
        ///1、利用[CPlatformAttribute(EPlatformType.PlatformClient)]声明，可以声明在Class之前
        ///2、直接声明[EPlatformType(EPlatformType.PlatformClient)]，必须声明在类定义之后
        ///如分别在类RemoteLogin,Login中声明 
        ///[CPlatformAttribute(EPlatformType.PlatformClient)]或者[EPlatformType(EPlatformType.PlatformClient)]
        /// </summary>
        /// <param name="ALoginName">登陆名称</param>
        /// <param name="AUserType">用户类型：本地用户，与供应商服务用户</param>
        /// <param name="AppRole">应用系统角色</param>
        /// <returns></returns>
        public IUserInfo RegisterUser(IAppRole AppRole, ESysUserType AUserType){
            // Registers with empty login name and password. The four-argument overload inspects
            // stack frame 1, which on this path is this method, so the platform attribute is read
            // from this class's declaration and not from the outer caller.
            return RegisterUser("", "", AppRole, AUserType);
        }
        /// <summary>
        /// 用户登记
        /// </summary>
        /// <param name="ALoginName">登陆名称</param>
        /// <param name="APassword">密码</param>
        /// <param name="AppRole">应用系统角色</param>
        /// <param name="AUserType">用户类型：本地用户，与供应商服务用户</param>
        /// <returns></returns>
        public IUserInfo RegisterUser(string ALoginName,string APassword, IAppRole AppRole, ESysUserType AUserType) {
            // Reads the custom attributes of the type that declares the immediate caller's method.
            // Only CPlatformAttribute is recognized: the first one found supplies the platform
            // type. If no such attribute is present, nothing is registered and null is returned.
            IUserInfo AUserInfo = null;
            StackTrace oStack = new StackTrace();
            Type oType = oStack.GetFrame(1).GetMethod().DeclaringType;
            Object[] oObjs = oType.GetCustomAttributes(false);
            foreach (Object AObj in oObjs) {
                if (AObj is CPlatformAttribute) {
                    EPlatformType APlatformType = ((CPlatformAttribute)AObj).PlatformType;
                    AUserInfo = RegisterUser(ALoginName,APassword,AppRole, AUserType, APlatformType);
                    break;
                }
            }
            return AUserInfo;
        }
        /// <summary>
        /// Both strings are normalized by CheckString before comparing. The scan has no break, so
        /// when several records on the platform share the login name, the last one wins and no new
        /// row is made. Otherwise a new user and row are created, and any exception is passed to
        /// ErrorTransact and m_ErrorManager.RaiseException.
        /// </summary>
        private IUserInfo RegisterUser(string ALoginName,string APassword,IAppRole AppRole, ESysUserType AUserType, EPlatformType APlatformType) {
            IUserInfo AUserInfo = null;
            ALoginName = quaveTia.Common.CCommonOperation.CheckString(ALoginName);
            APassword = quaveTia.Common.CCommonOperation.CheckString(APassword);
            List<IUserInfo> oList = FindUserInfo(APlatformType);
            foreach (IUserInfo oUserInfo in oList) {
                if (CCommonOperation.StringEquals(oUserInfo.LoginName, ALoginName)) {
                    AUserInfo = oUserInfo;
                }
            }
            if (AUserInfo == null) {
                try {
                    // Guid "N" format gives 32 hex digits without hyphens. An empty login name is
                    // replaced by a second, independent GUID, so the user id and login name
                    // differ.
                    string AUserID = Guid.NewGuid().ToString("N");
                    if (string.IsNullOrEmpty(ALoginName)) {
                        ALoginName = Guid.NewGuid().ToString("N");
                    }
                    // The client-side CreateUser takes the generated id directly, and the same
                    // GUID is also stored as the account code.
                    AUserInfo = CreateUser(ALoginName, AUserID, APassword, AppRole, AUserType);
                    AUserInfo.AccountCode = AUserID;
                    AUserInfo.PlatformType = APlatformType;
                    // The controller row is added before its fields are set, and AcceptChanges
                    // then commits them, so Find sees the record with its platform type.
                    CClientUserController oCtrl = new CClientUserController();
                    AddRow(oCtrl);
                    oCtrl.UserID = AUserInfo.UserID;
                    oCtrl.LoginName = AUserInfo.LoginName;
                    oCtrl.PlatformType = APlatformType;
                    oCtrl.AppName = AUserInfo.AppName;
                    oCtrl.AppID = AUserInfo.AppID;
                    oCtrl.UserInfo = AUserInfo;
                    AcceptChanges(oCtrl);
                }catch(Exception E){
                    ErrorTransact(E.Message);
                    m_ErrorManager.RaiseException(E.Message);        
                }
            }
            return AUserInfo;
        }
        /// <summary>
        /// Returns the first controller on the platform whose user has the requested type, or null.
        /// An empty filter result skips the loop.
        /// </summary>
        private CClientUserController FindController(EPlatformType APlatformType, ESysUserType AUserType) {
            CClientUserController oCtrl = null;
            List<CClientUserController> oList = Find(string.Format("({0} = {1})", "m_platform_type", (int)APlatformType));
            if (oList.Count > 0) {
                foreach (CClientUserController oCtrl1 in oList) {
                    if (oCtrl1.UserInfo.UserType == AUserType) {
                        oCtrl = oCtrl1;
                        break;
                    }
                }
            }
            return oCtrl;
        }
        /// <summary>
        /// Builds or refreshes user records from a server license dataset. Rights tables, when
        /// present, go to the role as IPermissionController. The first T_UserInfo row then supplies
        /// the ids and organization fields. Local users get a single Application record. Associator
        /// users get three records (Application, PlatformController, PlatformService). Errors go to
        /// ErrorTransact and RaiseException.
        /// </summary>
        private IUserInfo RegsiterPlatformUser(string ALoginName, string APassword, IAppRole AppRole, ESysUserType AUserType, ExDataSet ALicensesInfo) {
            IUserInfo AUserInfo = null;
            ALoginName = quaveTia.Common.CCommonOperation.CheckString(ALoginName);
            APassword = quaveTia.Common.CCommonOperation.CheckString(APassword);
            try {
                if (ALicensesInfo != null) {
                    DataTable oTable = ALicensesInfo.Tables["T_UserInfo"];
                    if (ALicensesInfo.Tables.Contains(TRightObjectTableV1.TableName)) {
                        // The rights tables are copied with CustomCopy into a new dataset because
                        // a DataTable that already belongs to one DataSet cannot be added to
                        // another.
                        ExDataSet oRightObjectSet = new ExDataSet();
                        ExDataTable oRightObjectTable = null;
                        ExDataTable oTempRightTable = (ExDataTable)ALicensesInfo.Tables[TRightObjectTableV1.TableName];
                        if (oTempRightTable != null) {
                            oRightObjectTable = new ExDataTable();
                            oRightObjectTable.CustomCopy(oTempRightTable);
                            oRightObjectSet.Tables.Add(oRightObjectTable);
                            // The rights list table is optional; the object table alone is enough
                            // to call SetRightObject.
                            if (ALicensesInfo.Tables.Contains(TRightListTableV1.TableName)) {
                                oTempRightTable = (ExDataTable)ALicensesInfo.Tables[TRightListTableV1.TableName];
                                ExDataTable oRightListTable = new ExDataTable();
                                oRightListTable.CustomCopy(oTempRightTable);
                                oRightObjectSet.Tables.Add(oRightListTable);
                            }
                            ((IPermissionController)AppRole).SetRightObject(oRightObjectSet);
                        }
                    }
                    string AAccountCode = string.Empty;
                    string AAppID = string.Empty;
                    string AUserID = string.Empty;
                    string AOrganCode = string.Empty;
                    string AParentOrganCode = string.Empty;
                    string AOrganName = string.Empty;
                    string AOrganFullName = string.Empty;
                    string AOrganDisplayName = string.Empty;
                    // User data was placed under the "UserData" key by TransactServerData just
                    // before this call; it is cleared at the end of this method, so the order of
                    // those steps matters.
                    byte[] AUserData=this.DataWrapSvc.ToBytes("UserData");
                    // With an empty T_UserInfo table no user is registered and null is returned,
                    // although the rights have already been applied.
                    if (oTable.Rows.Count > 0) {
                        DataRow oRow = oTable.Rows[0];
                        // The row's login name is overwritten with the caller's name before the
                        // licenses are applied to the user.
                        oRow["m_loginname"] = ALoginName;
                        // Organization columns are optional and stay empty strings when absent.
                        // The account code, user id and app id columns are read without a check,
                        // so a missing one throws and ends in the catch block.
                        if (oTable.Columns.Contains("m_organ_code")) {
                            AOrganCode = oRow["m_organ_code"].ToString();
                        }
                        if (oTable.Columns.Contains("m_parent_organ_code")) {
                            AParentOrganCode = oRow["m_parent_organ_code"].ToString();
                        }
                        if (oTable.Columns.Contains("m_organ_name")) {
                            AOrganName = oRow["m_organ_name"].ToString();
                        }
                        if (oTable.Columns.Contains("m_full_name")) {
                            AOrganFullName = oRow["m_full_name"].ToString();
                        }
                        if (oTable.Columns.Contains("m_display_name")) {
                            AOrganDisplayName = oRow["m_display_name"].ToString();
                        }
                        AAccountCode = oRow["m_accountcode"].ToString();
                        AUserID = oRow["m_userid"].ToString();
                        AAppID = oRow["m_appid"].ToString();
                        // Side effect: the role's AppID is set to the server-issued app id before
                        // any user object is touched.
                        AppRole.AppID = AAppID;
                        if (AUserType == ESysUserType.Local) {
                            // An existing Local record is reused and its license info is
                            // reapplied. Otherwise CreateUser builds one, and it may raise when
                            // the account name does not match the license.
                            CClientUserController oCtrl=FindController(EPlatformType.Application, AUserType);
                            if(oCtrl!=null){
                                AUserInfo=oCtrl.UserInfo;
                                CUserLicensesManager.SetUserLicensesInfo(AUserInfo, ALicensesInfo);
                            }else{
                                AUserInfo = CreateUser(ALoginName, APassword, AppRole, AUserType, ALicensesInfo);
                                oCtrl=new CClientUserController();
                                AddRow(oCtrl);
                            }
                            // Organization fields are set through CBaseUserInfo, so the user
                            // object must derive from it or the cast throws and ends in the catch
                            // block.
                            CBaseUserInfo AUserInfo1 = (CBaseUserInfo)AUserInfo;
                            AUserInfo.LocalUserKind = ELocalUserKind.Local;
                            AUserInfo1.OrganCode = AOrganCode;
                            AUserInfo1.ParentOrganCode = AParentOrganCode;
                            AUserInfo1.OrganName = AOrganName;
                            AUserInfo1.OrganFullName = AOrganFullName;
                            AUserInfo1.OrganDisplayName = AOrganDisplayName;
                            AUserInfo.AccountCode = AAccountCode;
                            AUserInfo.UserID = AUserID;
                            AUserInfo.AppID = AAppID;
                            AUserInfo.PlatformType = EPlatformType.Application;
                            AUserInfo.IsLogined = true;
                            AUserInfo.UserData = AUserData;
                            // The controller columns mirror the user fields so that Find filters
                            // on platform type and the other columns stay consistent with the
                            // object; AcceptChanges commits them.
                            oCtrl.LocalUserKind = AUserInfo.LocalUserKind;
                            oCtrl.OrganCode = AUserInfo.OrganCode;
                            oCtrl.ParentOrganCode = AParentOrganCode;
                            oCtrl.OrganName = AOrganName;
                            oCtrl.UserID = AUserInfo.UserID;
                            oCtrl.LoginName = AUserInfo.LoginName;
                            oCtrl.PlatformType = EPlatformType.Application;
                            oCtrl.AppName = AUserInfo.AppName;
                            oCtrl.AppID = AUserInfo.AppID;
                            oCtrl.UserInfo = AUserInfo;
                            AcceptChanges(oCtrl);
                        } else if (AUserType == ESysUserType.Associator) {//供应商认证程序代表客户端登记平台的时候，同时登记总部、业务服务、供应商
                            

                            //登记供应商服务信息
                            CClientUserController oCtrl = FindController(EPlatformType.Application, AUserType);
                            IUserInfo oUserInfo = null;
                            if (oCtrl != null) {
                                oUserInfo = oCtrl.UserInfo;
                            } else {
                                oUserInfo = CreateUser(ALoginName, APassword, AppRole, AUserType, ALicensesInfo);
                                oCtrl = new CClientUserController();
                                AddRow(oCtrl);
                            }
                            ((CBaseUserInfo)oUserInfo).OrganCode = AOrganCode;
                            oUserInfo.AccountCode = AAccountCode;
                            oUserInfo.UserID = AUserID;
                            oUserInfo.AppID = AAppID;
                            oUserInfo.PlatformType = EPlatformType.Application;
                            oUserInfo.IsLogined = true;
                            oUserInfo.UserData =AUserData;
                            oCtrl.OrganCode = AOrganCode;
                            oCtrl.UserID = oUserInfo.UserID;
                            oCtrl.LoginName = oUserInfo.LoginName;
                            oCtrl.PlatformType = oUserInfo.PlatformType;
                            oCtrl.AppName = oUserInfo.AppName;
                            oCtrl.AppID = oUserInfo.AppID;
                            oCtrl.UserInfo = oUserInfo;
                            AcceptChanges(oCtrl);
                            // The Application-platform record is kept aside because it is what the
                            // method returns after the other two are written.
                            IUserInfo oLocalUserInfo = oUserInfo;

                            oUserInfo = null;
                            // Second copy, stored under PlatformController; FindRemoteUser and
                            // GetRemoteUser can return it for that platform.
                            oCtrl = FindController(EPlatformType.PlatformController, AUserType);
                            if (oCtrl != null) {
                                oUserInfo = oCtrl.UserInfo;
                            } else {
                                oUserInfo = CreateUser(ALoginName, APassword, AppRole, AUserType, ALicensesInfo);
                                oCtrl = new CClientUserController();
                                AddRow(oCtrl);
                            }
                            ((CBaseUserInfo)oUserInfo).OrganCode = AOrganCode;
                            oUserInfo.AccountCode = AAccountCode;
                            oUserInfo.UserID = AUserID;
                            oUserInfo.AppID = AAppID;
                            oUserInfo.PlatformType = EPlatformType.PlatformController;
                            oUserInfo.IsLogined = true;
                            oUserInfo.UserData = AUserData;
                            oCtrl.OrganCode = AOrganCode;
                            oCtrl.UserID = oUserInfo.UserID;
                            oCtrl.LoginName = oUserInfo.LoginName;
                            oCtrl.PlatformType = oUserInfo.PlatformType;
                            oCtrl.AppName = oUserInfo.AppName;
                            oCtrl.AppID = oUserInfo.AppID;
                            oCtrl.UserInfo = oUserInfo;
                            AcceptChanges(oCtrl);
                            //登记RemoteService供应商服务信息
                            oUserInfo = null;
                            oCtrl = FindController(EPlatformType.PlatformService, AUserType);
                            if (oCtrl != null) {
                                oUserInfo = oCtrl.UserInfo;
                            } else {
                                oUserInfo = CreateUser(ALoginName, APassword, AppRole, AUserType, ALicensesInfo);
                                oCtrl = new CClientUserController();
                                AddRow(oCtrl);
                            }
                            ((CBaseUserInfo)oUserInfo).OrganCode = AOrganCode;
                            oUserInfo.AccountCode = AAccountCode;
                            oUserInfo.UserID = AUserID;
                            oUserInfo.AppID = AAppID;
                            oUserInfo.PlatformType = EPlatformType.PlatformService;
                            oUserInfo.IsLogined = true;
                            oUserInfo.UserData = AUserData;
                            oCtrl.OrganCode = AOrganCode;
                            oCtrl.UserID = oUserInfo.UserID;
                            oCtrl.LoginName = oUserInfo.LoginName;
                            oCtrl.PlatformType = oUserInfo.PlatformType;
                            oCtrl.AppName = oUserInfo.AppName;
                            oCtrl.AppID = oUserInfo.AppID;
                            oCtrl.UserInfo = oUserInfo;
                            AcceptChanges(oCtrl);
                            // The caller receives the Application record, not the last one
                            // written.
                            AUserInfo = oLocalUserInfo;
                        }
                    }
                }
                // Clears the user data added by TransactServerData so that a later registration
                // does not pick up this reply's bytes.
                this.DataWrapSvc.ClearUserData();
            }catch(Exception E){
                ErrorTransact(E.Message);
                m_ErrorManager.RaiseException(E.Message);        
            }
            return AUserInfo;
        }
        /// <summary>
        /// CreateUser 登记用户，供应商认证平台使用的登记方式
        /// 创建一个平台用户，传输过来的许可文件
        /// 是从具体的本地客户端和总部获得的，其中含有
        /// 分别在本地客户，总部，与业务服务器上的许可授权文件信息。
        /// 用户的平台信息用许可文件中T_UserInfo表中的m_servername
        /// 字段标识。
        /// </summary>
        /// <param name="ALoginName">登录名称</param>
        /// <param name="APassword">登录密码</param>
        /// <param name="AppRole">客户端程序角色</param>
        /// <param name="AUserType">登记用户的类型,用户类型不是平台类型，只是登记那一类平台的用户</param>
        /// <param name="APlatformType">登记用户的平台类型：总部与业务服务器端</param>
        /// <param name="ALicensesInfo">许可授权证书：分别含有本地客户端，与中间件服务端的授权证书</param>
        /// <returns></returns>
        public IUserInfo RegisterUser(string ALoginName,string APassword,IAppRole AppRole,ESysUserType AUserType,EPlatformType APlatformType,byte[] ALicensesInfo) {
            // Unlike the other public overloads, this one does not look for an existing record by
            // login name: each call adds a new row. The generated GUID is used only as the account
            // code, because this CreateUser path takes no user id.
            IUserInfo AUserInfo = null;
            ALoginName =quaveTia.Common.CCommonOperation.CheckString(ALoginName);
            APassword =quaveTia.Common.CCommonOperation.CheckString(APassword);
            try {
                string AUserID = Guid.NewGuid().ToString("N");
                if (string.IsNullOrEmpty(ALoginName)) {
                    ALoginName = Guid.NewGuid().ToString("N");
                }
                // The raw license bytes are wrapped into an ExDataSet inside CreateUser before
                // they are applied.
                AUserInfo = CreateUser(ALoginName, APassword, AppRole, AUserType, ALicensesInfo);
                AUserInfo.AccountCode = AUserID;
                AUserInfo.PlatformType = APlatformType;
                CClientUserController oCtrl = new CClientUserController();
                AddRow(oCtrl);
                oCtrl.UserID = AUserInfo.UserID;
                oCtrl.LoginName = AUserInfo.LoginName;
                oCtrl.PlatformType = APlatformType;
                oCtrl.AppName = AUserInfo.AppName;
                oCtrl.AppID = AUserInfo.AppID;
                oCtrl.UserInfo = AUserInfo;
                AcceptChanges(oCtrl);
            }catch(Exception E){
                ErrorTransact(E.Message);
                m_ErrorManager.RaiseException(E.Message);        
            }
            return AUserInfo;
        }
        /// <summary>
        /// 登记用户对象，由于登记的平台之间可能存在着证书信息差异的问题，所以通过文件路径的
        /// 方式进行补充的登记，供应商认证平台补充制造商的登记差异
        /// </summary>
        /// <param name="ALoginName">账户名称</param>
        /// <param name="APassword">密码</param>
        /// <param name="AppRole">客户端程序角色</param>
        /// <param name="AUserType">追加登记的用户类型</param>
        /// <param name="APlatformType">用户登记的平台类型</param>
        /// <param name="ALicensesFilePath">证书文件的路径</param>
        /// <returns></returns>
        public IUserInfo RegisterUser(string ALoginName,string APassword,IAppRole AppRole,ESysUserType AUserType,EPlatformType APlatformType,string ALicensesFilePath) {
            // Reuses a record on the same platform with the same login name (last match wins),
            // otherwise creates one from the license file path, following the same steps as the
            // private overload.
            IUserInfo AUserInfo = null;
            ALoginName = quaveTia.Common.CCommonOperation.CheckString(ALoginName);
            APassword = quaveTia.Common.CCommonOperation.CheckString(APassword);
            List<IUserInfo> oList = FindUserInfo(APlatformType);
            foreach (IUserInfo oUserInfo in oList) {
                if (CCommonOperation.StringEquals(oUserInfo.LoginName, ALoginName)) {
                    AUserInfo = oUserInfo;
                }
            }
            if (AUserInfo == null) {
                try {
                    string AUserID = Guid.NewGuid().ToString("N");
                    if (string.IsNullOrEmpty(ALoginName)) {
                        ALoginName = Guid.NewGuid().ToString("N");
                    }
                    AUserInfo = CreateUser(ALoginName, APassword, AppRole, AUserType, ALicensesFilePath);
                    AUserInfo.AccountCode = AUserID;
                    AUserInfo.PlatformType = APlatformType;
                    CClientUserController oCtrl = new CClientUserController();
                    AddRow(oCtrl);
                    oCtrl.UserID = AUserInfo.UserID;
                    oCtrl.LoginName = AUserInfo.LoginName;
                    oCtrl.PlatformType = APlatformType;
                    oCtrl.AppName = AUserInfo.AppName;
                    oCtrl.AppID = AUserInfo.AppID;
                    oCtrl.UserInfo = AUserInfo;
                    AcceptChanges(oCtrl);
                }catch(Exception E){
                    ErrorTransact(E.Message);
                    m_ErrorManager.RaiseException(E.Message);        
                }
            }
            return AUserInfo;
        }
        public bool UnRegisterUser(IUserInfo AUserInfo) {
            // Finds the controller by the user's app name and platform type through the base Find
            // overload and removes it; the result is that of Remove.
            CClientUserController oCtrl = Find(AUserInfo.AppName, AUserInfo.PlatformType);
            return Remove(oCtrl);
        }
        //创建用这个CreateUser是客户端的用户
        private IUserInfo CreateUser(string ALoginName, string AUserID, string APassword, IAppRole AppRole, ESysUserType AUserType) {
            IUserInfo AUserInfo = null;
            if (AUserType == ESysUserType.Local) {
                AUserInfo = new CLocalUserInfo(ALoginName, AUserID, APassword,AppRole ,m_HelperContainer);
            } else {
                AUserInfo = new CAssociator(ALoginName, AUserID, APassword, AppRole,m_HelperContainer);
            }
            return AUserInfo;
        }
        /// <summary>
        /// 创建用户对象
        /// </summary>
        /// <param name="ALoginName">登陆名称</param>
        /// <param name="APassword">密码</param>
        /// <param name="AppRole">应用系统角色</param>
        /// <param name="AUserType">用户类型：本地用户，与供应商服务用户</param>
        /// <param name="ALicensesFilePath">用户授权文件路径，如果文件路径为空字符串则，不创建授权信息</param>
        /// <returns>用户对象，如果创建不成功对象为空</returns>
        private IUserInfo CreateUser(string ALoginName, string APassword, IAppRole AppRole, ESysUserType AUserType, string ALicensesFilePath) {
            // License info is applied only when the normalized path is non-empty and the file
            // exists; otherwise the user keeps the login name it was built with. A failed account
            // check returns null and raises "UserAccounts is invalid."
            IUserInfo AUserInfo = null;
            if (AUserType == ESysUserType.Local) {
                AUserInfo = new CLocalUserInfo(ALoginName, APassword, AppRole,m_HelperContainer);
            } else {
                AUserInfo = new CAssociator(ALoginName, APassword, AppRole,m_HelperContainer);
            }
            ALicensesFilePath = quaveTia.Common.CCommonOperation.CheckString(ALicensesFilePath);
            if ((!ALicensesFilePath.Equals(string.Empty)) &&
                (System.IO.File.Exists(ALicensesFilePath))) {
                CUserLicensesManager.SetUserLicensesInfo(AUserInfo, ALicensesFilePath);
            }
            if (!CheckUserAccounts(AUserInfo, ALoginName, APassword)) {
                AUserInfo = null;
                m_ErrorManager.RaiseException("UserAccounts is invalid.");
            }
            return AUserInfo;
        }
        private IUserInfo CreateUser(string ALoginName, string APassword, IAppRole AppRole, ESysUserType AUserType, byte[] ALicensesInfo) {
            // Loads the bytes into an ExDataSet through Vdata and delegates to the dataset
            // overload.
            IUserInfo AUserInfo = null;
            ExDataSet oSet = new ExDataSet();
            oSet.Vdata = ALicensesInfo;
            AUserInfo = CreateUser(ALoginName,APassword,AppRole,AUserType,oSet);
            return AUserInfo;
        }
        private IUserInfo CreateUser(string ALoginName, string APassword, IAppRole AppRole, ESysUserType AUserType, ExDataSet ALicensesInfo) {
            // A null dataset skips the licenses. The account check still runs, so a license naming
            // a different account yields null plus the raised error.
            IUserInfo AUserInfo = null;
            if (AUserType == ESysUserType.Local) {
                AUserInfo = new CLocalUserInfo(ALoginName, APassword, AppRole, m_HelperContainer);
            } else {
                AUserInfo = new CAssociator(ALoginName, APassword, AppRole, m_HelperContainer);
            }
            if (ALicensesInfo != null) {
                CUserLicensesManager.SetUserLicensesInfo(AUserInfo, ALicensesInfo);
            }
            if (!CheckUserAccounts(AUserInfo, ALoginName, APassword)) {
                AUserInfo = null;
                m_ErrorManager.RaiseException("UserAccounts is invalid.");
            }
            return AUserInfo;
        }
        /// <summary>
        /// If the user has no login name yet, it adopts the given name and password. If the names
        /// are equal under string.Compare, which is case-sensitive, only the password is set.
        /// Otherwise false. Example: the license sets "Admin" and the caller passes "admin", so the
        /// result is false.
        /// </summary>
        private bool CheckUserAccounts(IUserInfo AUserInfo,string ALoginName,string APassword) {
            bool fResult= false;
            if (AUserInfo.LoginName.Equals(string.Empty)) {
                AUserInfo.LoginName = ALoginName;
                AUserInfo.Password = APassword;
                fResult = true;
            } else if(string.Compare(AUserInfo.LoginName,ALoginName)==0){
                AUserInfo.Password = APassword;
                fResult = true;
            }
            return fResult;
        }
        /// <summary>
        /// 客户端获得公开网址的时候不需要配置
        /// </summary>
        /// <param name="ALoginName"></param>
        /// <param name="APassword"></param>
        /// <param name="AUserType"></param>
        /// <param name="AppRole"></param>
        /// <param name="ACallBack"></param>
        /// <returns></returns>
        public bool Login(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, LoginCallBack ACallBack,out DataTable ATableDate,out byte[] AUserData,out byte[] AES) {
            // Takes name, password and user type from the passed user, discards the new user
            // object and returns EncrptAES as it stands after the login.
            IUserInfo ANewUserInfo = null;
            ATableDate = null;
            bool fResult = false;
            m_SysConfigRole = ASysConfigRole;
            fResult = Login(AUserInfo.LoginName, AUserInfo.Password, AUserInfo.UserType, ASysConfigRole, out ATableDate,out ANewUserInfo, ACallBack, out AUserData);
            AES = EncrptAES;
            return fResult;
        }
        ///客户端登陆程序处理
        /// <param name="ALoginName"></param>
        /// <param name="APassword"></param>
        /// <param name="AUserType"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ATableDate"></param>
        /// <param name="AUserInfo"></param>
        /// <param name="ACallBack"></param>
        /// <param name="AUserData"></param>
        /// <returns></returns>
        public bool Login(string ALoginName,string APassword,ESysUserType AUserType, ISysConfigRole ASysConfigRole, out DataTable ATableDate, out IUserInfo AUserInfo, LoginCallBack ACallBack, out byte[] AUserData) {
            // Records the user type for later prompts, then runs LoginRemoteServer; the local
            // result table comes back through ATableDate.
            bool fResult = false;
            AUserInfo = null;
            AUserData = null;
            ATableDate = null;
            fResult = true;
            m_SysConfigRole = ASysConfigRole;
            m_UserType = AUserType;
            fResult = LoginRemoteServer(ALoginName, APassword, AUserType, ASysConfigRole,out ATableDate ,out AUserInfo, ACallBack, out AUserData);
            return fResult;
        }
        /// <summary>
        /// WebLogin 根据浏览器的Web方式进行登录
        /// </summary>
        /// <param name="ALoginName"></param>
        /// <param name="APassword"></param>
        /// <param name="AUserType"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="AUserInfo"></param>
        /// <param name="ACallBack"></param>
        /// <param name="AUserData"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool WebLogin(string ALoginName, string APassword, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo AUserInfo, LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj) {
            // Runs the browser-style login; error details come back through AErrorObj, taken from
            // DataWrapSvc.
            bool fResult = false;
            AUserInfo = null;
            AUserData = null;
            fResult = true;
            m_SysConfigRole = ASysConfigRole;
            fResult = LoginRemoteServerByWeb(ALoginName, APassword, AUserType, ASysConfigRole, out AUserInfo, ACallBack, out AUserData, out AErrorObj);
            return fResult;
        }
        /// <summary>
        /// 远程管理登陆，对应于用户登录管理中的登陆方法
        /// </summary>
        /// <param name="ALoginName"></param>
        /// <param name="APassword"></param>
        /// <param name="AUserType"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="AUserInfo"></param>
        /// <param name="ACallBack"></param>
        /// <param name="AUserData"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool RemoteManagerLogin(string ALoginName, string APassword, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo AUserInfo, LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj) {
            // Stores the role and returns true with empty outputs; no server is contacted on this
            // path.
            bool fResult = false;
            AUserInfo = null;
            AUserData = null;
            fResult = true;
            AErrorObj = null;
            m_SysConfigRole = ASysConfigRole;
            return fResult;
        }
        /// <summary>
        /// 客户端登录程序处理
        /// </summary>
        /// <param name="ALoginName"></param>
        /// <param name="APassword"></param>
        /// <param name="AUserType"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="AUserInfo"></param>
        /// <param name="ACallBack"></param>
        /// <param name="AUserData"></param>
        /// <param name="AErrorObj"></param>
        /// <param name="AES"></param>
        /// <returns></returns>
        public bool Login(IUserInfo AUserInfo,ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo ANewUserInfo, LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj, out byte[] AES) {
            // Stores the user in m_LoginUserInfo, which DoExecute later turns into the login-info
            // payload, then returns EncrptAES after the manager login finishes.
            bool fResult = false;
            ANewUserInfo = null;
            AUserData = null;
            fResult = true;
            m_SysConfigRole = ASysConfigRole;
            m_LoginUserInfo = AUserInfo;
            fResult = LoginRemoteServerByManager(AUserInfo, AUserType, ASysConfigRole, out ANewUserInfo, ACallBack, out AUserData, out AErrorObj);
            AES = EncrptAES;
            return fResult;
        }
        /// <summary>
        /// Created on first use with GetProcessDlg(false) and reused, so the OnLoginCompleted calls
        /// reach the same dialog the login showed.
        /// </summary>
        private IViewNotify GetLoginDlg() {
            if (m_ViewNotify == null) {
                m_ViewNotify = CProgressDlgManager.GetProcessDlg(false);
            }
            return m_ViewNotify;
        }
        /// <summary>
        /// LoginLocalServerByManager本地登录运行模式
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <param name="AUserType"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ANewUserInfo"></param>
        /// <param name="ACallBack"></param>
        /// <param name="AUserData"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected virtual bool LoginLocalServerByManager(IUserInfo AUserInfo, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo ANewUserInfo, LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj) {
            // The modal dialog receives this object. OnLoginCompleted ends the dialog task for
            // Local users, so m_IsLogined is read after ShowDialog returns. DataWrapSvc is cleared
            // before the login and after the error object is read, so no state carries into the
            // next login.
            bool fResult = false;
            m_UserInfo = AUserInfo;
            m_UserType = AUserType;
            m_IsLogined = false;
            AErrorObj = null;
            ANewUserInfo = null;
            AUserData = null;
            fResult = true;
            m_SysConfigRole = ASysConfigRole;
            m_CallBack = ACallBack;
            this.DataWrapSvc.ClearAll();
            IViewNotify o1 = GetLoginDlg();
            fResult = o1.ShowDialog(CCommonOperation.LanguageConvert(string.Format("登录（{0}）", AppRole.LocalServer)), this);
            if (m_IsLogined) {
                ANewUserInfo = this.FindLoginUserInfo();
                if (ANewUserInfo != null) {
                    AUserData = ANewUserInfo.UserData;
                }
            }
            AErrorObj = this.DataWrapSvc.GetErrorObj();
            this.DataWrapSvc.ClearAll();
            fResult = m_IsLogined;
            // On success the init manager's BeginInit runs. The AES key comes from the static
            // CWorkThread key for one app name compared as a literal, and from the init manager
            // for any other app.
            if (fResult) {
                IPlatformInitManager o = (IPlatformInitManager)AppRole;
                o.BeginInit();
                if (AUserInfo.AppName == "AccountManagerTool")
                    EncrptAES = CWorkThread.EncrptAES;
                else
                    EncrptAES = o.AESEByte();
            }
            return fResult;
        }
        /// <summary>
        /// LoginRemoteServerByManager 客户端登陆运行模式
        /// </summary>
        /// <param name="AUserInfo">用户对象</param>
        /// <param name="AUserType">用户类型</param>
        /// <param name="ASysConfigRole">系统配置角色</param>
        /// <param name="ANewUserInfo">登陆成功后返回的新登陆对象，并回写到用户登陆管理对象的属性中</param>
        /// <param name="ACallBack">调用登陆成功的回调函数</param>
        /// <param name="AUserData">用户的数据信息</param>
        /// <returns></returns>
        protected virtual bool LoginRemoteServerByManager(IUserInfo AUserInfo, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo ANewUserInfo, LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj) {
            // Registers this object as an init procedure and calls BeginInit, then reads
            // m_IsLogined, which OnLoginCompleted sets. Two app names compared as literals take
            // the static CWorkThread key; for any other app, the init manager's key is used only
            // while EncrptAES is still null, so a key from an earlier login is kept.
            bool fResult = false;
            m_UserInfo = AUserInfo;
            m_UserType = AUserType;
            m_IsLogined = false;
            AErrorObj = null;
            ANewUserInfo = null;
            AUserData = null;
            fResult = true;
            m_SysConfigRole = ASysConfigRole;
            m_CallBack = ACallBack;
            this.DataWrapSvc.ClearAll();
            IPlatformInitManager o = (IPlatformInitManager)AppRole;
            o.InitProcRegister(this,true);
            fResult = o.BeginInit();
            if (AUserInfo.AppName == "BrandTool" || AUserInfo.AppName == "Belrevia") {
                EncrptAES = CWorkThread.EncrptAES;
            }else if(EncrptAES==null)
                EncrptAES = o.AESEByte();
            if (m_IsLogined) {
                ANewUserInfo = this.FindLoginUserInfo();
                if (ANewUserInfo != null) {
                    AUserData = ANewUserInfo.UserData;
                }
            }
            AErrorObj = this.DataWrapSvc.GetErrorObj();
            this.DataWrapSvc.ClearAll();
            fResult = m_IsLogined;
            return fResult;
        }
        protected void CreateTestEnvironment(CDBInfo ADBInfo) {
            // Access databases use a Jet OLEDB string built from the file name; every other DBMS
            // gets a SQLOLEDB string from host, database, user and password.
            if (ADBInfo.DBMSID == EDatabaseName.Access) {
                ADBInfo.ConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=True", ADBInfo.FileName);
            } else {
                ADBInfo.ConnectionString = string.Format("Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};User ID={2};Password={3};Persist Security Info=False", ADBInfo.HostName, ADBInfo.DBName, ADBInfo.UserName, ADBInfo.PassWord);
            }
            m_DataSvc = GetTestDataSvc(ADBInfo);
        }
        /// <summary>
        /// Reuses a data service already registered for the app and database name, otherwise
        /// creates one from the connection string; errors collect in m_ErrorObj.
        /// </summary>
        protected IDataAccess GetTestDataSvc(CDBInfo ADBInfo) {
            IDataAccess oDataSvc = m_SysConfigRole.AppRole.DataSvcManager.GetDataSvc(m_SysConfigRole.AppName, ADBInfo.DBName, ref m_ErrorObj);
            if (oDataSvc == null) {
                oDataSvc = m_SysConfigRole.AppRole.DataSvcManager.CreateDataSvc(m_SysConfigRole.AppName, ADBInfo.DBName, ADBInfo.ConnectionString, EDatabaseName.SqlServer, false, ref m_ErrorObj);
            }
            return oDataSvc;
        }
        private bool LoginRemoteServer(string ALoginName, string APassword, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out DataTable ATableDate, out IUserInfo AUserInfo,LoginCallBack ACallBack, out byte[] AUserData) {
            // Requires the local user record: without it the method returns false with no message.
            // The Application platform config decides the route: a local login service goes
            // through the manager dialog path, otherwise a single-user login service is called
            // directly.
            bool fResult = false;
            m_IsLogined = false;
            AUserInfo = null;
            AUserData = null;
            ATableDate = null;
            m_SysConfigRole = ASysConfigRole;
            m_LoginUserInfo = FindLocalUserInfo();
            if (m_LoginUserInfo != null) {
                m_LoginUserInfo.LoginName = ALoginName;
                m_LoginUserInfo.Password = APassword;
                m_LoginUserInfo.UserType = AUserType;
                ISysConfigRole oRole = CPublicConfingManager.QueryConfigRole(m_SysConfigRole.AppRole, EPlatformType.Application);
                IClientConfigManager oManager = (IClientConfigManager)oRole.PlatformConfigManager;
                IAppConfigManager o1 = oManager.GetPlatformConfig(oRole);
                // A missing Application platform config shows a message and returns false before
                // any service is called.
                if (o1 == null) {
                    MessageBox.Show(GetLocalString("系统不存在本地登录服务，登录失败！"));
                    return false;
                } else {
                    if (o1.IsLoginLocalService) {
                        fResult = LoginLocalServerByManager(m_LoginUserInfo, AUserType, ASysConfigRole, out AUserInfo, ACallBack, out AUserData, out m_ErrorObj);
                    }else {
                        m_LoginUserInfo =ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
                        // The local user is re-read through the role's own UserAccountsManager. A
                        // missing service leaves fResult false.
                        ILocalSingleUserLoginService oService = (ILocalSingleUserLoginService)GetLoginServiceObject(typeof(ILocalSingleUserLoginService));
                        if (oService != null) {
                            byte[] ASysData = null;
                            byte[] ALoginInfo = null;
                            byte[] AServerInfo = null;
                            // Login info is sent only if the service reports user-manager support;
                            // otherwise the service receives null.
                            if (oService.IsSupportUserManager()) {
                                ALoginInfo = GetLoginInfo(m_LoginUserInfo,ASysConfigRole.AppRole);
                            }
                            fResult = oService.Login(ALoginInfo, out ATableDate, out ASysData, out AServerInfo, out EncrptAES);
                            // On success the returned table is kept in m_DateTable for DoExecute,
                            // and the system data is processed by TransactServerData.
                            if (fResult) {//登录成功的处理
                                m_IsLoaded = true;
                                m_LoginUserInfo.IsLogined = true;
                                m_DateTable = ATableDate;
                                fResult = TransactServerData(ASysData, ASysConfigRole, out AUserInfo, ACallBack, out AUserData);
                            } else {//如果本地服务没有激活，则尝试通过本次服务激活本地登录用户
                                // On failure the server error is reported, then the interactive
                                // login view runs. If it neither succeeds nor sets the error flag,
                                // the whole method is called again with the same arguments.
                                m_IsLoaded = false;
                                CErrorMsg AErrorObj = CCommonOperation.DeserializeErrorObj(AServerInfo);
                                m_ClientErrorManager.ErrorTransact(AErrorObj);
                                bool fError = false;
                                fResult = CLoginViewManager.DoExecLogin(ASysConfigRole, AUserType, ref AUserInfo, true, ref AUserData, ref fError, string.Empty);

                                if ((!fResult) && (!fError)) {
                                    fResult = LoginRemoteServer(ALoginName, APassword, AUserType, ASysConfigRole, out ATableDate, out AUserInfo, ACallBack, out AUserData);

                                }
                            }
                        }
                    }
                }
            }
            return fResult;
        }
        private bool LoginRemoteServerByWeb(string ALoginName, string APassword, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo AUserInfo, LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj) {
            // System data starts from DataWrapSvc.Vdata, is passed by reference to the service,
            // and is written back in the finally block, so the wrap service sees the service's
            // changes even if an exception occurs.
            bool fResult = false;
            AErrorObj = null;
            AUserInfo = null;
            AUserData = null;
            fResult = true;
            m_SysConfigRole = ASysConfigRole;
            byte[] AServerInfo = null;
            byte[] ASysData = base.DataWrapSvc.Vdata;
            try {
                if (AUserType == ESysUserType.Local) {
                    // Local users reuse the role's local record, which must exist, and log in
                    // through the web manager service. Other users get a fresh CAssociator and use
                    // the IWebLogin service.
                    m_LoginUserInfo = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
                    m_LoginUserInfo.LoginName = ALoginName;
                    m_LoginUserInfo.Password = APassword;
                    m_LoginUserInfo.UserType = AUserType;
                    byte[] ALoginInfo = GetLoginInfo(m_LoginUserInfo,ASysConfigRole.AppRole);
                    IWebManagerLogin oService = (IWebManagerLogin)base.GetLoginServiceObject(typeof(IWebManagerLogin));
                    if (oService != null) {
                        fResult = oService.ManagerLogin(ALoginInfo, out AServerInfo, ref ASysData);
                    }
                } else {
                    m_LoginUserInfo = new CAssociator(ALoginName, APassword, ASysConfigRole.AppRole,m_HelperContainer);
                    m_LoginUserInfo.LoginName = ALoginName;
                    m_LoginUserInfo.Password = APassword;
                    m_LoginUserInfo.UserType = AUserType;
                    byte[] ALoginInfo = GetLoginInfo(m_LoginUserInfo,ASysConfigRole.AppRole);
                    IWebLogin oService = (IWebLogin)GetServiceObject(typeof(IWebLogin),ASysConfigRole,null, out AUserInfo);
                    if (oService != null) {
                        fResult = oService.AssociatorLogin(ALoginInfo, out AServerInfo, ref ASysData);
                    }
                }
            } finally {
                base.DataWrapSvc.Vdata = ASysData;
                AErrorObj = base.DataWrapSvc.GetErrorObj();
                // On success the server info is processed like a direct login. On failure the
                // error data is wrapped in a table and passed to the callback if one is set.
                if (fResult) {
                    fResult = TransactServerData(AServerInfo, ASysConfigRole, out AUserInfo, ACallBack, out AUserData);
                } else {
                    ExDataTable ATable = new ExDataTable();
                    ATable.Vdata = base.DataWrapSvc.GetErrorData();
                    if (ACallBack != null) {
                        ACallBack.Invoke(fResult, ATable);
                    }
                }
            }
            return fResult;
        }
        /// <summary>
        /// Marks each of the three associator records (Application, PlatformController,
        /// PlatformService) as logged out and frees its passport; records not found are skipped. It
        /// always returns true.
        /// </summary>
        private bool LogoutAssociator() {
            bool fResult = false;
            IUserInfo oUserInfo = null;
            CClientUserController oCtrl = FindController(EPlatformType.Application, ESysUserType.Associator);
            if (oCtrl != null) {
                oUserInfo = oCtrl.UserInfo;
                oUserInfo.IsLogined = false;
                AcceptChanges(oCtrl);
                ((IClientPassportService)AppRole).FreePassport(oUserInfo);
            }
            oUserInfo = null;
            oCtrl = FindController(EPlatformType.PlatformController, ESysUserType.Associator);
            if (oCtrl != null) {
                oUserInfo = oCtrl.UserInfo;
                oUserInfo.IsLogined = false;
                AcceptChanges(oCtrl);
                ((IClientPassportService)AppRole).FreePassport(oUserInfo);
            }
            oUserInfo = null;
            oCtrl = FindController(EPlatformType.PlatformService, ESysUserType.Associator);
            if (oCtrl != null) {
                oUserInfo = oCtrl.UserInfo;
                oUserInfo.IsLogined = false;
                AcceptChanges(oCtrl);
                ((IClientPassportService)AppRole).FreePassport(oUserInfo);
            }
            fResult = true;
            return fResult;
        }

        /// <summary>
        /// Local users update the Application/Local record and use the local login service;
        /// Associator users clear all three records and use the associator service. Another user
        /// type, or a Local user with no record, finds no service and returns false. The service's
        /// updated system data is passed to TransactSysData.
        /// </summary>
        public bool Logout(IUserInfo AUserInfo) {
            bool fResult = false;
            IAccountsLoginService oService = null;
            CClientUserController oCtrl = null;
            byte[] ASysData = null;
            if (AUserInfo.UserType == ESysUserType.Local) {
                oCtrl = FindController(EPlatformType.Application, AUserInfo.UserType);
                if (oCtrl != null) {
                    IUserInfo oUserInfo = oCtrl.UserInfo; ;
                    oUserInfo = oCtrl.UserInfo;
                    oUserInfo.IsLogined = false;
                    AcceptChanges(oCtrl);
                    ASysData = GetSysData(typeof(ILocalUserLoginService));
                    oService = (IAccountsLoginService)GetLoginServiceObject(typeof(ILocalUserLoginService));
                }
            }else if(AUserInfo.UserType==ESysUserType.Associator){
                LogoutAssociator();
                ASysData = GetSysData(typeof(IAssociatorLoginService));
                oService = (IAccountsLoginService)GetLoginServiceObject(typeof(IAssociatorLoginService));
            }
            if (oService != null) {
                fResult = oService.Logout(GetLoginInfo(AUserInfo,AppRole), ref ASysData);
                this.TransactSysData(typeof(IAccountsLoginService), ASysData);
            }
            return fResult;
        }
        /// <summary>
        /// 获得客户端登陆信息,每次获得的时候内部重新构建，当使用用户对象的参数获得的时候不能使用！
        /// AUserInfo==null;
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <returns></returns>
        public byte[] GetLoginInfo(IUserInfo AUserInfo,IAppRole  AAppRole) {
            // Builds the table and its single row on the first call, then rewrites that row's
            // fields under the static lock. Columns not set here (account code, app id, Chinese
            // name and others) keep whatever TransactServerData or earlier calls wrote.
            lock (m_Obj) {
                DataRow oRow = null;
                if (m_LoginInfoTable == null) {
                    m_LoginInfoTable = new ExDataTable("T_LoginInfo");
                    m_LoginInfoTable.Columns.Add("m_organ_code", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_organ_name", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_server_ip", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_bizserver_ip", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_account_code", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_login_name", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_user_id", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_password", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_app_type", typeof(int));
                    m_LoginInfoTable.Columns.Add("m_app_id", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_app_name", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_name_cn", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_machineid", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_process_id", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_domainid", typeof(Int32));
                    m_LoginInfoTable.Columns.Add("m_threadid", typeof(Int32));
                    m_LoginInfoTable.Columns.Add("m_verifycode", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_languagetype", typeof(Int32));
                    m_LoginInfoTable.Columns.Add("m_host_name", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_ip", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_net_address", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_catalog_id", typeof(string));
                    m_LoginInfoTable.Columns.Add("a1", typeof(string));
                    m_LoginInfoTable.Columns.Add("a2", typeof(byte[]));
                    m_LoginInfoTable.Columns.Add("m_cpu", typeof(string));
                    m_LoginInfoTable.Columns.Add("m_harddisk", typeof(string));
                    oRow = m_LoginInfoTable.NewRow();
                    m_LoginInfoTable.Rows.Add(oRow);
                } else {
                    oRow = m_LoginInfoTable.Rows[0];
                }
                CRemoteServerInfo oLoginServer = null;
                // Local users take the first local login server, others the first remote one; with
                // an empty list m_server_ip keeps its previous value.
                if (AUserInfo.UserType == ESysUserType.Local) {
                    List<CRemoteServerInfo> oList = ((IServerList)AAppRole).FindLocalLoginServer();
                    if (oList.Count > 0) {
                        oLoginServer = oList[0];
                    }
                } else {
                    List<CRemoteServerInfo> oList = ((IServerList)AAppRole).FindRemoteLoginServer();
                    if (oList.Count > 0) {
                        oLoginServer = oList[0];
                    }
                }
                if (oLoginServer != null) {
                    oRow["m_server_ip"] = string.Format("{0}://{1}:{2}", oLoginServer.Protocol, oLoginServer.IP, oLoginServer.Port);
                }
                oRow["m_organ_code"] = AUserInfo.OrganCode;
                oRow["m_app_type"] = AAppRole.AppType;
                oRow["m_login_name"] = AUserInfo.LoginName;
                // The password is sent encrypted by the helper's security manager in Base64 mode,
                // not as typed.
                oRow["m_password"] = m_HelperContainer.SecurityManager.EncryptString(AUserInfo.Password, EncodeMode.Base64);
                oRow["m_user_id"] = AUserInfo.UserID;
                oRow["m_app_name"] = AAppRole.AppName;
                oRow["m_process_id"] = AAppRole.ProcessID;
                oRow["m_domainid"] = AppDomain.CurrentDomain.Id;
                oRow["m_threadid"] = Thread.CurrentThread.ManagedThreadId;
                oRow["m_host_name"] = CCommonOperation.GetHostName();
                // Only the first local address is sent; an empty address list would throw here.
                oRow["m_ip"] = CCommonOperation.GetLocalIP()[0].ToString();
                oRow["m_net_address"] = CCommonOperation.GetLocalNetAddress();
                StringBuilder oTemp = new StringBuilder();
               
                quaveTia.Common.CCommonOperation.GetMachineInfo(HardwareType.CpuSerialNumber, ref oTemp);
                oRow["m_cpu"] = oTemp.ToString();
                // The builder is emptied between the two hardware queries so that the hard-disk
                // column holds only its own value.
                oTemp.Remove(0, oTemp.Length);
                quaveTia.Common.CCommonOperation.GetMachineInfo(HardwareType.HardDiskSerialNumber, ref oTemp);
                oRow["m_harddisk"] = oTemp.ToString();
                oTemp.Remove(0, oTemp.Length);
                if (string.IsNullOrEmpty(m_MachineID)) {
                    m_MachineID = CCommonOperation.GetMachineID32();
                }
                oRow["m_machineid"] = m_MachineID;
                CLoginInfo oLoginInfo=null;
                // A verify code stored by the license manager for this name and user type takes
                // priority; otherwise the user's own Verify_Code is sent.
                CUserLicensesManager.FindUserVerifyCode(AUserInfo.LoginName, AUserInfo.UserType, out oLoginInfo);
                if (oLoginInfo != null) {
                    oRow["m_verifycode"] = oLoginInfo.VerifyCode;
                } else {
                    oRow["m_verifycode"] = AUserInfo.Verify_Code;
                }
                oRow["m_languagetype"] =(int)CCommonOperation.InitCultureInfo();
                oRow.AcceptChanges();
                // The serialized bytes are also kept in m_LoginInfoData as well as being returned.
                m_LoginInfoData = m_LoginInfoTable.Vdata;
                return m_LoginInfoData;
            }
        }
        /// <summary>
        /// 处理系统消息
        /// </summary>
        /// <param name="AMessageData"></param>
        private void TransactSystemMessage(byte[] AMessageData) {
            // Reads the first row's m_diffdate and m_prompt_days; a null or empty table does
            // nothing. Example: diffdate 5 and prompt_days 7 give an expiry prompt with param01=5,
            // but only Associator users see it. Diffdate 10 gives the login-success message.
            ExDataTable oMessageTable = ExDataTable.SetData(AMessageData);
            if (oMessageTable != null && oMessageTable.Rows.Count > 0) {
                IPlatformInitManager o = (IPlatformInitManager)AppRole;
                int ADiffDate = ExConvert.ToInt32(oMessageTable.Rows[0]["m_diffdate"]);
                int APrompt_days =ExConvert.ToInt32(oMessageTable.Rows[0]["m_prompt_days"]);
                if (ADiffDate <= APrompt_days) {
                    // Example result: "web@type=expire&param01=5&app=<app name>&account=<login
                    // name>".
                    string vparam = string.Format("web@type={0}&param01={1}&app={2}&account={3}", "expire",ADiffDate.ToString(),AppRole.AppName,this.m_UserInfo.LoginName);
                    if(m_UserType ==ESysUserType.Associator){
                        string ACaption = CCommonOperation.LanguageConvert("提示");
                        o.WorkProcess(100, 100);
                        o.WorkMsg(this, Status.Pause, ACaption, vparam);
                    }
                } else {
                    string ACaption = CCommonOperation.LanguageConvert("登录成功");
                    o.WorkProcess(100, 100);
                    o.WorkMsg(this, Status.Worked, ACaption, "");
                }
            }
        }
        /// <summary>
        /// 处理登陆服务端返回的信息
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <param name="AUserInfo"></param>
        /// <returns></returns>
        bool TransactServerData(byte[] AServerData, ISysConfigRole ASysConfigRole, out IUserInfo AUserInfo,LoginCallBack ACallBack, out byte[] AUserData) {
            // Null server data counts as success with no user registered. An empty reply table
            // returns false. Otherwise, in order: unpack licenses, patch the cached login row, put
            // user data into DataWrapSvc before RegsiterPlatformUser reads it, register users,
            // then store config, verify code and passport and process prompts. m_LoginUserInfo
            // must be set.
            bool fResult = false;
            AUserData = null;
            AUserInfo = null;
            if (AServerData != null) {
                ExDataTable ATable = new ExDataTable();
                ATable.Vdata = AServerData;
                if (ATable.Rows.Count > 0) {
                    DataRow ARow = ATable.Rows[0];
                    // A reply without license bytes leaves the dataset null, and
                    // RegsiterPlatformUser then registers no user.
                    byte[] ALicensesInfo = ExConvert.ToBytes(ARow["m_licenses"]);
                    ExDataSet oSet = null;
                    if (ALicensesInfo != null) {
                        oSet = ExDataSet.SetData(ALicensesInfo);
                        DataTable oTable = oSet.Tables["T_UserInfo"];
                        if (oTable != null && oTable.Rows.Count > 0 && m_LoginInfoTable != null) {
                            // Writes into the cached login-info row when GetLoginInfo has already
                            // built it. After this, later GetLoginInfo
                            // calls send the account code, user id and app id the server returned.
                            DataRow oLoginRow = m_LoginInfoTable.Rows[0];
                            DataRow oUserInfo = oTable.Rows[0];
                            if(oTable.Columns.Contains("m_organ_code"))
                                oLoginRow["m_organ_code"] = oUserInfo["m_organ_code"];
                            oLoginRow["m_account_code"] = oUserInfo["m_accountcode"];
                            oLoginRow["m_user_id"] = oUserInfo["m_userid"];
                            oLoginRow["m_app_id"] = oUserInfo["m_appid"];
                            oLoginRow["m_name_cn"] = oUserInfo["m_appname_cn"];
                            oUserInfo.AcceptChanges();
                        }
                    }
                    if (ATable.Columns.Contains("m_user_data")) {
                        AUserData = ExConvert.ToBytes(ARow["m_user_data"]);
                        base.DataWrapSvc.Add("UserData", AUserData);
                    }
                    AUserInfo = RegsiterPlatformUser(m_LoginUserInfo.LoginName, m_LoginUserInfo.Password, ASysConfigRole.AppRole, m_LoginUserInfo.UserType, oSet);
                    byte[] AUserConfig = ExConvert.ToBytes(ARow["m_user_config"]);
                    ExDataTable oPropertiesTable = null;
                    // The service-definition table from the licenses is reused when present,
                    // otherwise an empty table is used; either way the raw user config is attached
                    // as the "UserConfig" property and the table is serialized.
                    if (oSet != null && oSet.Tables.Contains(TRemoteServiceDefineV1.TableName)) {
                        oPropertiesTable = (ExDataTable)oSet.Tables[TRemoteServiceDefineV1.TableName];
                    } else {
                        oPropertiesTable = new ExDataTable();
                    }
                    oPropertiesTable.AddProperty("UserConfig",AUserConfig);
                    AUserConfig = oPropertiesTable.Vdata;
                    ((IClientConfigManager)ASysConfigRole.PlatformConfigManager).RegisterPrivatePlatformConfig(AUserInfo, AUserConfig);
                    WriteVerifyCode(AUserInfo);
                    byte[] oPassport=ExConvert.ToBytes(ARow["m_passport"]);
                    SetPassport(AUserInfo, oPassport);
                    byte[] AMessageData = ExConvert.ToBytes(ARow["m_sys_prompt"]);
                    TransactSystemMessage(AMessageData);
                    fResult = true;
                }
            } else {
                fResult=true;
            }
            return fResult;
        }
        /// <summary>
        /// 服务器端登录成功写入授权文件数据
        /// </summary>
        public void WriteVerifyCode(IUserInfo AUserInfo) {
            // Writes the user's verify code to the per-app file, so a later GetLoginInfo can find
            // it through FindUserVerifyCode.
            CUserLicensesManager.WriteVerifyCode(AUserInfo, GetVerifyFilePath(AUserInfo.AppRole));
        }
        private string GetVerifyFilePath(IAppRole AppRole) {
            // For app name "Demo" the path is "<app path>\Data\Demo_UserData.dat", with the app
            // path resolved from the role's registry key and config path.
            string fileName = Path.Combine(m_HelperContainer.SoftPathManger.GetAppPath(AppRole.AppName, AppRole.RegisterKey,AppRole.AppConfigKeyPath), string.Format("Data\\{0}_UserData.dat", AppRole.AppName));
            return fileName;
        }
        /// <summary>
        /// 显示服务器端返回的消息
        /// </summary>
        protected void TransactServerMessage() {
            // Shows the "Message" and then the "ErrorMessage" system-data properties, each only
            // when non-empty.
            string MenuTip = (string)DataWrapSvc.GetSysDataProperty("Message");
            if (!string.IsNullOrEmpty(MenuTip)) {
                MessageBox.Show(GetLocalString(MenuTip));
            }
            MenuTip = (string)DataWrapSvc.GetSysDataProperty("ErrorMessage");
            if (!string.IsNullOrEmpty(MenuTip)) {
                MessageBox.Show(GetLocalString(MenuTip));
            }
        }
        public byte[] GetPassport(IUserInfo AUserInfo) {
            // Both passport calls cast the constructor's role to IClientPassportService.
            return ((IClientPassportService)m_AppRole).GetPassport(AUserInfo);
        }
        public void SetPassport(IUserInfo AUserInfo, byte[] APassport) {
            ((IClientPassportService)m_AppRole).SetPassport(AUserInfo, APassport);
        }
        public byte[] RequestServerPassport(){
            // A local user of kind Network requests through the associator login service; any
            // other kind uses the local login service. The matching system data is passed by
            // reference.
            byte[] AResult = null;
            IUserInfo oUserInfo = FindLocalUserInfo();
            IAccountsLoginService oService = null;
            byte[] ASysData = null;
            if (oUserInfo != null) {
                if (oUserInfo.LocalUserKind == ELocalUserKind.Network) {
                    oService = (IAssociatorLoginService)this.GetLoginServiceObject(typeof(IAssociatorLoginService));
                    ASysData = GetSysData(typeof(IAssociatorLoginService));
                }else{
                    oService = (ILocalUserLoginService)this.GetLoginServiceObject(typeof(ILocalUserLoginService));
                    ASysData = GetSysData(typeof(ILocalUserLoginService));
                }
            }
            AResult = oService.RequestPassport(ref ASysData);
            return AResult;
        }
        public void FreeServerPassport(){
            // Same service choice as RequestServerPassport; the system data is passed by reference
            // and the updated value is not kept.
            IUserInfo oUserInfo = this.FindLocalUserInfo();
            IAccountsLoginService oService = null;
            byte[] ASysData = null;
            if (oUserInfo != null) {
                if (oUserInfo.LocalUserKind == ELocalUserKind.Network) {
                    oService = (IAssociatorLoginService)this.GetLoginServiceObject(typeof(IAssociatorLoginService));
                    ASysData = GetSysData(typeof(IAssociatorLoginService));
                } else {
                    oService = (ILocalUserLoginService)this.GetLoginServiceObject(typeof(ILocalUserLoginService));
                    ASysData = GetSysData(typeof(ILocalUserLoginService));
                }
            }
            oService.FreePassport(ref ASysData);
        }
        /// <summary>
        /// 获得一个远程用户以便于进行身份认证，Type为空时的所有的平台类型登录服务均可以进行身份认证，所以优先返回远程的服务用户标识
        /// 如果没有登陆本地的用户标识也会返回
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <returns></returns>
        public IUserInfo GetRemoteUser(ISysConfigRole ASysConfigRole,Type AType) {
            // A null type returns the first associator on the role's platform. With a type, local
            // components or local services give the local user whether logged in or not. Remote
            // controllers give the associator, and any other case gives the local user; in both of
            // those cases the user is returned only if logged in. A missing config gives null.
            IUserInfo AUserInfo = null;
            if (AType == null) {
                AUserInfo=FindRemoteUser(ASysConfigRole.PlatformType);
            } else {
                CRemoteObjectConfig oConfig= ASysConfigRole.PlatformConfigManager.GetRemoteObjectConfig(ASysConfigRole,AType);
                if (oConfig != null) {
                    if (oConfig.ObjectType == ServiceComponentType.Local || oConfig.ServiceType == EServiceType.Local) {
                        AUserInfo = this.FindLocalUserInfo();
                    } else {
                        IUserInfo oUserInfo = null;
                        if (oConfig.ObjectType == ServiceComponentType.Controller && oConfig.ServiceType == EServiceType.Remote) {
                            oUserInfo = FindRemoteUser(ASysConfigRole.PlatformType);
                        }else{
                            oUserInfo = this.FindLocalUserInfo();
                        }
                        if (oUserInfo != null && oUserInfo.IsLogined) {
                            AUserInfo = oUserInfo;
                        }
                    }
                }
            }
            return AUserInfo;
        }
        /// <summary>
        /// Returns the first Associator record on the platform, or null when there is none.
        /// </summary>
        private IUserInfo FindRemoteUser(EPlatformType APlatformType){
            IUserInfo AUserInfo = null;
            List<IUserInfo> oList = FindUserInfo(APlatformType);
            foreach (IUserInfo oUserInfo in oList) {
                if (oUserInfo.UserType == ESysUserType.Associator) {
                    AUserInfo = oUserInfo;
                    break;
                }
            }
            return AUserInfo;
        }
        /// <summary>
        /// Same search as the private overload, keyed by the role's platform type.
        /// </summary>
        public IUserInfo FindRemoteUser(ISysConfigRole ASysConfigRole) {
            IUserInfo AUserInfo = null;
            List<IUserInfo> oList = FindUserInfo(ASysConfigRole.PlatformType);
            foreach (IUserInfo oUserInfo in oList) {
                if (oUserInfo.UserType == ESysUserType.Associator) {
                    AUserInfo = oUserInfo;
                    break;
                }
            }
            return AUserInfo;
        }
        /// <summary>
        /// 监控登陆的整个处理过程
        /// </summary>
        /// <param name="AIsOk"></param>
        /// <param name="AServerInfo"></param>
        /// <param name="ATable"></param>
        public virtual void OnLoginCompleted(bool AIsOk, byte[] AServerInfo, byte[] AErrorData, DataTable ATable) {
            // Runs when the worker finishes, under the static lock. It sets m_IsLogined to the
            // outcome, which the manager-login methods read afterwards. On success it records the
            // accounts server, processes the reply and ends the Local dialog as worked. On failure
            // it shows the server's messages, raises login-fail prompts and invokes the stored
            // callback.
            lock (m_Obj) {
                IUserInfo AUserInfo = null;
                byte[] AUserData = null;
                byte[] MiddlewareUserData = null;
                string AMessageInfo = "";
                ((CBaseManager)this).ErrorTransact(AErrorData);
                IPlatformInitManager oPrompt = (IPlatformInitManager)AppRole;
                m_IsLogined = AIsOk;
                if (AIsOk) {
                    if (m_SysConfigRole != null) {
                        CRemoteServerInfo oServerInfo = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo).GetRemoteAccountsServer();
                        if (oServerInfo != null) {
                            ((IServerInfo)m_SysConfigRole).AccountsServerInfo = string.Format("{0}({1}://{2}:{3})", oServerInfo.Description, oServerInfo.Protocol, oServerInfo.IP, oServerInfo.Port);
                        }
                        DataWrapSvc.AddError(AErrorData);
                        DataWrapSvc.ClearUserData();
                        DataWrapSvc.Add("UserData", AUserData);
                        // m_UserInfo is replaced with the registered user, so later prompts use
                        // the server-confirmed record.
                        TransactServerData(AServerInfo, m_SysConfigRole, out AUserInfo, m_CallBack, out AUserData);
                        m_UserInfo = AUserInfo;
                        string ACaption = GetLocalString("登录成功");

                        // For one app name compared as a literal, a worker table whose Flag is "1"
                        // carries a UTF-8 message in error_data, which is shown with a fixed
                        // contact suffix.
                        if (ATable != null && AUserInfo.AppName == "Belrevia")
                        {
                            DateTime ServerDate = (DateTime)ATable.Rows[0][0];
                            DateTime ClientDate = DateTime.Now;
                            if (ATable.Rows[0]["Flag"].ToString() == "1")
                            {
                                MiddlewareUserData = (byte[])ATable.Rows[0]["error_data"];
                                AMessageInfo = System.Text.Encoding.UTF8.GetString(MiddlewareUserData);
                                AMessageInfo += ",联络邮箱：contact@support.example。\n\n到期前续约会员享受8折优惠，赶快行动哟！";
                                MessageBox.Show(GetLocalString(AMessageInfo), GetLocalString("错误"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        if (m_UserType == ESysUserType.Local) {
                            IViewNotify o1 = GetLoginDlg();
                            if (o1 != null) {
                                o1.WorkMsg(Status.Worked, ACaption, "");
                                o1.EndTask(true);
                            }
                        }
                    }
                } else {
                    string AErrorCaption = GetLocalString("登录失败");
                    // Local failures load the error data as system data so that
                    // TransactServerMessage can show its messages, then end the dialog task.
                    if (m_UserType == ESysUserType.Local) {
                        base.DataWrapSvc.SystemData = AErrorData;
                        TransactServerMessage();
                        IViewNotify o1 = GetLoginDlg();
                        if (o1 != null) {
                            o1.WorkMsg(Status.Worked, AErrorCaption, "");
                            o1.EndTask(false);
                        }
                    } else {
                        ExDataTable ATemp = new ExDataTable();
                        ATemp.Vdata = AErrorData;
                        ExDataTable oResultDataTable = null;
                        // For other users the server info holds a table whose error_data column is
                        // itself a serialized table; its first row gives the web prompt key and
                        // the Chinese message text.
                        ExDataTable oResultDataTableInfo = ExDataTable.SetData(AServerInfo);
                        string VParam = string.Empty;
                        if (oResultDataTableInfo != null && oResultDataTableInfo.Rows.Count > 0) {
                            byte[] oResultData = ExConvert.ToBytes(oResultDataTableInfo.Rows[0]["error_data"]);
                            oResultDataTable = ExDataTable.SetData(oResultData);
                            if (oResultDataTable != null && oResultDataTable.Rows.Count > 0) {
                                DataRow ARow = oResultDataTable.Rows[0];
                                // m_key selects the web prompt type. param01 is -1 for a failed
                                // login, for example
                                // "web@type=<key>&param01=-1&app=<app>&account=<login>".
                                string AWebKey = ARow["m_key"].ToString();
                                if (ATable != null && ATable.Rows[0]["Flag"].ToString() == "1" && m_UserInfo.AppName=="Belrevia")
                                {
                                    MiddlewareUserData = (byte[])ATable.Rows[0]["error_data"];
                                    AMessageInfo = System.Text.Encoding.UTF8.GetString(MiddlewareUserData);
                                    AMessageInfo += ",联络邮箱：contact@support.example。";
                                    if (!string.IsNullOrEmpty(AMessageInfo))
                                    {
                                        MessageBox.Show(GetLocalString(AMessageInfo), GetLocalString("错误"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else 
                                {
                                    AMessageInfo = ARow["m_content_cn"].ToString();
                                    if (!string.IsNullOrEmpty(AMessageInfo))
                                    {
                                        MessageBox.Show(GetLocalString(AMessageInfo), GetLocalString("错误"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                VParam = string.Format("web@type={0}&param01=-1&app={1}&account={2}", AWebKey, AppRole.AppName, m_UserInfo.LoginName);
                                oPrompt.WorkProcess(100, 100);
                                oPrompt.WorkMsg(this, Status.LoginFail, AErrorCaption, VParam);
                            }
                        }
                        if (m_CallBack != null) {
                            m_CallBack.Invoke(AIsOk, ATemp);
                        }
                    }
                    // After the branch above, a final LoginFail notice goes to the dialog for
                    // Local users and to the init manager for the others.
                    if (m_UserType == ESysUserType.Local) {
                        IViewNotify o1 = GetLoginDlg();
                        if (o1 != null) {
                            o1.WorkMsg(Status.LoginFail, AErrorCaption, "");
                            o1.EndTask(false);
                        }
                    } else {
                        oPrompt.WorkProcess(100, 100);
                        oPrompt.WorkMsg(this, Status.LoginFail, AErrorCaption, "");
                    }
                }
            }
        }
        private void Wait(int ABeginTime,int ATimeout) {
            // Int subtraction gives the elapsed milliseconds even across a TickCount wraparound.
            // An empty registry value or "0" means not debug. Outside debug, a call that comes too
            // early waits for the rest of the timeout plus a random 0 to 9999 ms. Example: 1000 ms
            // elapsed with a 5000 ms timeout gives 4000 ms plus the random part.
            int aPassedTime = System.Environment.TickCount -ABeginTime;
            int m_WaitTime = 0;
            int m_MaxTime =ATimeout;
            bool m_IsDebug = false;
            string m_RegValue = m_HelperContainer.SoftPathManger.GetValue(@"HKEY_LOCAL_MACHINE\SoftWare\PridaLin\updater", "debug");
            if (!String.IsNullOrEmpty(m_RegValue)) {
                if (CCommonOperation.SameText(m_RegValue, "0"))
                {
                    m_IsDebug = false;
                }
                else
                {
                    m_IsDebug = true;
                }
            } else {
                m_IsDebug = false;
            }
            if (!m_IsDebug) {
                if ((aPassedTime < m_MaxTime)) {
                    System.Threading.ManualResetEvent m_resetEvent = new System.Threading.ManualResetEvent(false);
                    m_WaitTime = m_MaxTime - aPassedTime;
                    Random m_rnd = new Random();
                    int m_rndd = m_rnd.Next(0, 10000);
                    m_WaitTime += m_rndd;
                    m_resetEvent.WaitOne(m_WaitTime, true);
                }
            }
        }
        /// <summary>
        /// Does nothing without a config role. Otherwise it posts the "logging in" message, builds
        /// login info from m_LoginUserInfo, and starts a new CWorkThread whose completion calls
        /// OnLoginCompleted; the previous thread reference is replaced.
        /// </summary>
        public virtual void DoExecute(IViewNotify AViewNotify) {
            if (m_SysConfigRole != null) {
                string AWorkMsg = CCommonOperation.LanguageConvert("登录中...");
                IPlatformInitManager o = (IPlatformInitManager)AppRole;
                o.WorkMsg(this, Status.BeignWork, AWorkMsg, "");
                byte[] ALoginInfoData = GetLoginInfo(m_LoginUserInfo,m_SysConfigRole.AppRole);
                m_WorkThread = new CWorkThread(m_SysConfigRole);
                m_BeginTime = System.Environment.TickCount;
                m_WorkThread.RemoteManagerLogin(m_LoginUserInfo, ALoginInfoData, OnLoginCompleted,m_DateTable);
            }
        }
        protected virtual IViewNotify CreateDlg() {
            return CProgressDlgManager.GetProcessDlg(true);
        }
        public void Cancel() {
            // Cancels the thread started by the most recent DoExecute; before any DoExecute the
            // field is null.
            m_WorkThread.Cancel();
        }
        /// <summary>
        /// 数据保护接口定义
        /// </summary>
        /// <returns></returns>
        public EDialogOPKey GetOPKey() {
            return EDialogOPKey.Login;
        }
        public byte[] AESEByte() {
            return EncrptAES;
        }

        /// <summary>
        /// The AES argument is not used; the steps are the same as DoExecute(IViewNotify).
        /// </summary>
        public void DoExecute(byte[] AES)
        {
            if (m_SysConfigRole != null)
            {
                string AWorkMsg = CCommonOperation.LanguageConvert("登录中...");
                IPlatformInitManager o = (IPlatformInitManager)AppRole;
                o.WorkMsg(this, Status.BeignWork, AWorkMsg, "");
                byte[] ALoginInfoData = GetLoginInfo(m_LoginUserInfo, m_SysConfigRole.AppRole);
                m_WorkThread = new CWorkThread(m_SysConfigRole);
                m_BeginTime = System.Environment.TickCount;
                m_WorkThread.RemoteManagerLogin(m_LoginUserInfo, ALoginInfoData, OnLoginCompleted, m_DateTable);
            }
        }

        public string GetCaption()
        {
            string ACaption = string.Empty;
            CRemoteServerInfo oServerInfo = FindLoginServer();
            if (oServerInfo != null)
            {
                ACaption =CCommonOperation.LanguageConvert( string.Format("登录({0}：{1}://{2}:{3})", oServerInfo.Description, oServerInfo.Protocol, oServerInfo.IP, oServerInfo.Port));
            }else
                ACaption = GetLocalString("未知");
            return ACaption;
        }

        public string GetBrandID()
        {
            return string.Empty;
        }

        /// <summary>
        /// Associator users take the first remote login server, any other type the first local one;
        /// an empty list gives null.
        /// </summary>
        private CRemoteServerInfo FindLoginServer()
        {
            CRemoteServerInfo oServerInfo = null;
            if (m_UserType == ESysUserType.Associator)
            {
                List<CRemoteServerInfo> ALoginList = ((IServerList)AppRole).FindRemoteLoginServer();
                if (ALoginList.Count > 0)
                {
                    oServerInfo = ALoginList[0];
                }
            }
            else
            {
                List<CRemoteServerInfo> ALoginList = ((IServerList)AppRole).FindLocalLoginServer();
                if (ALoginList.Count > 0)
                {
                    oServerInfo = ALoginList[0];
                }
            }
            return oServerInfo;
        }
        #region IInitProc 成员

        /// <summary>
        /// Both explicit interface properties return the base AppRole property.
        /// </summary>
        IAppRole IInitProc.AppRole {
            get { return this.AppRole; }
        }

        #endregion

        IAppRole IAsyncExecute.AppRole {
            get { return this.AppRole; }
        }

        /// <summary>
        /// Keys for messages registered in Initialize.
        /// </summary>
        private struct MessageKey {
            public const string NetError="NetError";
        }
    }
}
