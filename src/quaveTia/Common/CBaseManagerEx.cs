/*
 * Base for manager components that hand out service objects by Type and handle the login data
 * exchanged with them. GetServiceObject picks a path by application type. Standalone and client
 * apps resolve the service configuration through the client config manager, which may run the
 * DoExecLogin callback. Other app types look up the configuration directly. In-process services
 * then get a data access service from GetDataSvc and GetDBInfo. Around each remote call,
 * GetSysData packs login info and a passport into DataWrapSvc, and TransactSysData unpacks the
 * reply, stores the returned passport and reports errors. Most methods lock the static
 * m_SysDataObj, so all instances in the process share one lock.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common.Utility.Interface;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// Each constructor calls the virtual CreateSchema. Overrides run before the derived
    /// constructor body; derived field initializers have already run, but fields set in derived
    /// constructors have not.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CBaseManagerEx : CBaseManager
    {
        #region 数据成员
        /// <summary>
        /// 异常管理
        /// </summary>
        protected CClientErrorManager m_ClientErrorManager = new CClientErrorManager();
        /// <summary>
        /// 子对象集合
        /// </summary>
        private List<CBaseManagerEx> m_ChildManagerList = new List<CBaseManagerEx>();
        /// <summary>
        /// 子对象的控件名称
        /// </summary>
        protected const string m_CtrlItemName = "m_Object";
        /// <summary>
        /// 是否在序列化时使用子对象组成对象信息
        /// </summary>
        [NonSerialized]
        protected bool m_IsSerChildComponent = false;
        /// <summary>
        /// 登录信息数据
        /// </summary>
        private byte[] m_LoginInfoData;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CBaseManagerEx()
        {
            CreateSchema();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ARole"></param>
        public CBaseManagerEx(ISysConfigRole ARole)
        {
            // The role is stored before CreateSchema runs, so an override can read SysConfigRole
            // here. The parameterless CBaseManager constructor has run first.
            m_SysConfigRole = ARole;
            CreateSchema();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataSvc"></param>
        public CBaseManagerEx(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
            CreateSchema();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataSvc"></param>
        public CBaseManagerEx(ISysConfigRole ASysConfigRole,string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole,ABrandID, ADataSvc)
        {
            CreateSchema();
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        { 

        }
        #endregion

        #region 相关的公共属性
        /// <summary>
        /// 子对象集合属性
        /// </summary>
        public System.Collections.Generic.List<CBaseManagerEx> ChildManagerList
        {
            get
            {
                // Created with the instance, so this list is never null; AppendChildManager adds
                // to it.
                return m_ChildManagerList;
            }
        }
        /// <summary>
        /// 用户帐号管理公共属性
        /// </summary>
        public IClientUserManager UserManager
        {
            get
            {
                // Returns null when there is no role or when the role's user manager does not
                // implement IClientUserManager. GetPassport(Type) and FindRemoteUser check for
                // that null before using it.
                if (SysConfigRole != null)
                {
                    if (SysConfigRole.UserAccountsManager is IClientUserManager)
                    {
                        return SysConfigRole.UserAccountsManager as IClientUserManager;
                    }
                }

                return null;
            }
        }
        /// <summary>
        ///  平台配置管理器
        /// </summary>
        public IClientConfigManager ConfigManager
        {
            get
            {
                // Unlike UserManager and PassportService, this is a direct cast. A platform config
                // manager that does not implement IClientConfigManager throws InvalidCastException
                // instead of giving null.
                if (SysConfigRole != null)
                {
                    return (IClientConfigManager)SysConfigRole.PlatformConfigManager;
                }
                return null;
            }
        }
        /// <summary>
        /// 登录票据服务
        /// </summary>
        public IClientPassportService PassportService
        {
            get
            {
                // The passport service is the role's AppRole object itself when that object
                // implements IClientPassportService; otherwise this is null.
                if (SysConfigRole != null)
                {
                    if (SysConfigRole.AppRole is IClientPassportService)
                    {
                        return SysConfigRole.AppRole as IClientPassportService;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// 数据变化包
        /// </summary>
        public virtual byte[] Delta
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        /// <summary>
        /// 构件名称
        /// </summary>
        public virtual string Name
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion

        #region 虚函数
        /// <summary>
        /// 创建数据对象，加到GContainer中使用
        /// </summary>
        protected virtual void CreateSchema()
        { 

        }
        /// <summary>
        /// 接受更新
        /// </summary>
        public virtual void AcceptChanges()
        { 

        }
        /// <summary>
        /// 更新主键
        /// </summary>
        /// <param name="AData"></param>
        public virtual void UpdateID(byte[] AData)
        {
        }

        /// <summary>
        /// 加入子集合类
        /// </summary>
        /// <param name="AChildManager"></param>
        protected void AppendChildManager(CBaseManagerEx AChildManager)
        {
            ChildManagerList.Add(AChildManager);
        }
        /// <summary>
        /// 获取变化记录
        /// </summary>
        /// <returns></returns>
        public virtual byte[] GetChanges()
        {
            return null;
        }
        /// <summary>
        /// 检查异常
        /// </summary>
        /// <param name="AErrorObj"></param>
        public void CheckError(IErrorMsg AErrorObj)
        {
            // The lock is the static m_SysDataObj, so this serializes with every other manager
            // instance.
            lock (m_SysDataObj)
            {
                if (AErrorObj != null)
                {
                    if (!AErrorObj.IsOK)
                    {
                        // The message text is read before ClearAllError empties the object;
                        // reversing these two steps would lose the text. Because the error object
                        // is passed by ref, the caller's variable reflects the clearing.
                        string vErrorInfo = this.ErrorManager.GetErrorInfo(AErrorObj);
                        m_ErrorManager.ClearAllError(ref AErrorObj);
                        ErrorManager.RaiseException(vErrorInfo);
                    }
                }
            }
        }
        /// <summary>
        /// 获取错误处理对象,若传入的为空则创建,返回的同时也将异常清空
        /// </summary>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected CErrorMsg GetErrorObj(ref IErrorMsg AErrorObj)
        {
            lock (m_SysDataObj)
            {
                CErrorMsg vResult = null;
                // A null input becomes a fresh CErrorMsg written back through the ref, and a
                // non-null one is emptied in place. Either way, the returned object is the
                // caller's own. The cast throws if the caller passes an IErrorMsg that is not a
                // CErrorMsg.
                if (AErrorObj == null)
                {
                    //如果传入的异常信息为空则创建
                    AErrorObj = new CErrorMsg();
                }
                else
                {
                    //如果传入的异常信息不为空则将其清空
                    m_ErrorManager.ClearAllError(ref AErrorObj);
                }
                vResult = (CErrorMsg)AErrorObj;

               
                return vResult;
            }
        }
        #endregion

        /*************************************树型结构获取方法 begin*******************************************************/
        /// <summary>
        /// 加载树结构的根结点
        /// </summary>
        /// <returns></returns>
        public virtual List<object> GetRootList()
        {
            // Default tree source with no roots; tree-capable managers override this and
            // GetChildren.
            return null;
        }
        /// <summary>
        /// 加载树型结构数据
        /// </summary>
        /// <param name="AObject"></param>
        /// <returns></returns>
        public virtual List<object> GetChildren(object AObject)
        {
            return null;
        }

        /*************************************树型结构获取方法 end*******************************************************/
        /// <summary>
        /// 初始化远程对象
        /// </summary>
        /// <param name="AType"></param>
        /// <returns></returns>
        protected virtual void InitRemoteObject(IService ARemoteObject, CRemoteObjectConfig ARemoteObjConfig, Type AType, ref IErrorMsg AErrorObj)
        {
            lock (m_SysDataObj)
            {
                //进程内服务需要初始化数据访问服务
                if (ARemoteObjConfig.ObjectType == ServiceComponentType.Local
                    && ARemoteObjConfig.ServiceType == EServiceType.Local)
                {
                    m_DataSvc = GetDataSvc(SysConfigRole, ARemoteObjConfig, ref AErrorObj);
                    ARemoteObject.InitService(SysConfigRole, m_DataSvc);
                }
            }
        }
        #region 获取远程对象

        /// <summary>
        /// 获取远程对象
        /// </summary>
        /// <param name="AType"></param>
        /// <returns></returns>
        public IService GetServiceObject(Type AType)
        {
            IService vResult = null;
            lock (m_SysDataObj)
            {
                IUserInfo vUserInfo = null;
                try
                {
                    // Standalone and client apps go through the login-capable overload, with
                    // this.DoExecLogin as the callback. Every other app type resolves the
                    // configuration without a login prompt.
                    if (this.SysConfigRole.AppRole.AppType == EAppType.Standalone
                        || this.SysConfigRole.AppRole.AppType == EAppType.Client)
                    {
                        vResult = GetServiceObject(AType, this.SysConfigRole, new DoExecLogin(this.DoExecLogin), out vUserInfo);
                    }
                    else
                    {
                        CRemoteObjectConfig vRemoteObjConfig = FindRemoteObject(AType, this.SysConfigRole);
                        vResult = base.GetServiceObject(vRemoteObjConfig, AType);
                        if (vResult != null)
                        {
                            // This path works on the shared m_ErrorObj field instead of a local
                            // error object.
                            InitRemoteObject(vResult, vRemoteObjConfig, AType, ref m_ErrorObj);
                        }
                        else
                        {
                            // A null service is reported through ErrorTransact, and the error
                            // object is then cleared so the next call starts empty.
                            this.ErrorTransact(m_ErrorObj);
                            m_ErrorManager.ClearAllError(ref m_ErrorObj);
                        }
                    }
                }
                catch (Exception e)
                { 
                    // Any exception is turned into an ErrorTransact call, and the method returns
                    // null instead of throwing.
                    this.ErrorTransact(e.Message);
                }
            }
            return vResult;
        }
        /// <summary>
        /// 获取远程对象(客户端已经填充好了登录信息)
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="ALoginEvent"></param>
        /// <param name="AUserInfo"></param>
        /// <returns></returns>
        public virtual IService GetServiceObject(Type AType, ISysConfigRole ARole, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            IService vResult = null;
            lock (m_SysDataObj)
            {
                IErrorMsg vErrorMsg = null;
                vResult = null;
                AUserInfo = null;

                // GetErrorObj resets m_ErrorObj and returns that same object. Errors gathered
                // during this lookup therefore land in the shared field.
                vErrorMsg = this.GetErrorObj(ref m_ErrorObj);
                // On client app types this may run ALoginEvent, and the static lock stays held
                // while it does. The lock is re-entrant for this thread, so nested calls here do
                // not block themselves.
                CRemoteObjectConfig vRemoteObjConfig = FindRemoteObject(AType, ARole, ALoginEvent, out AUserInfo);
                // Unlike the Type-only overload, there is no try block here, so exceptions from
                // lookup, login or InitRemoteObject reach the caller.
                vResult = base.GetServiceObject(vRemoteObjConfig, AType);
                if (vResult != null)
                {
                    InitRemoteObject(vResult, vRemoteObjConfig, AType, ref vErrorMsg);
                }
                else
                {
                    this.ErrorTransact(vErrorMsg);
                    m_ErrorManager.ClearAllError(ref vErrorMsg);
                }
            }
            return vResult;

        }

        /// <summary>
        /// 获取服务简单(不带登录)
        /// </summary>
        /// <param name="AType"></param>
        /// <returns></returns>
        public virtual IService GetServiceObject(Type AType, out IUserInfo AUserInfo)
        {
            lock (m_SysDataObj)
            {
                IService vResult;
                vResult = null;
                AUserInfo = null;
                try
                 {
                    // Same lookup as the login-capable overload, with this.DoExecLogin as the
                    // callback. Exceptions are routed to ErrorTransact and give null instead.
                    vResult = GetServiceObject(AType, this.SysConfigRole, new DoExecLogin(this.DoExecLogin), out AUserInfo);
                }
                catch (Exception e)
                {
                    ErrorTransact(e.Message);
                }
                return vResult;
            }
        }
        /// <summary>
        /// 获取不带登录界面的服务
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="ALoginEvent"></param>
        /// <param name="AUserInfo"></param>
        /// <returns></returns>
        public IService GetServiceObject(Type AType, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            IService vResult = null;
            lock (m_SysDataObj)
            {
                // Passes a caller-supplied login callback and does not catch exceptions.
                vResult = GetServiceObject(AType, this.SysConfigRole, ALoginEvent, out AUserInfo);
            }
            return vResult;
        }
        #endregion

        #region 获取数据访问服务
        /// <summary>
        /// 获取数据访问服务
        /// </summary>
        /// <param name="ARemoteObjConfig"></param>
        /// <param name="ASysConfigRole"></param>
        /// <returns></returns>
        protected virtual IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, CRemoteObjectConfig ARemoteObjConfig, ref IErrorMsg AErrorObj)
        {
            lock (m_SysDataObj)
            {
                CDBInfo vDBInfo = null;
                // A data service already held by this instance is returned as is. Only non-server
                // app types ever obtain a new one.
                if (m_DataSvc == null)
                {
                    if (ASysConfigRole.AppRole.AppType != EAppType.Server)
                    {
                        //获取数据库连接信息
                        vDBInfo = GetDBInfo(ARemoteObjConfig);
                        if (vDBInfo != null)
                        {
                            // An existing data service registered under the app name and database
                            // name is reused. Only when none exists is one created from the
                            // connection string and DBMS id.
                            m_DataSvc = ASysConfigRole.AppRole.DataSvcManager.GetDataSvc(ASysConfigRole.AppName, vDBInfo.DBName, ref AErrorObj);
                            if (m_DataSvc == null)
                            {
                                m_DataSvc = this.SysConfigRole.AppRole.DataSvcManager.CreateDataSvc(this.SysConfigRole.AppName, vDBInfo.DBName, vDBInfo.ConnectionString, vDBInfo.DBMSID, false, ref AErrorObj);
                            }
                        }
                    }
                }
                // Can be null, for example on a server app type with no data service set, or when
                // no CDBInfo was found.
                return m_DataSvc;
            }
        }
        /// <summary>
        /// 获取数据名称
        /// </summary>
        /// <returns></returns>
        protected virtual CDBInfo GetDBInfo_Old(CRemoteObjectConfig ARemoteObjConfig)
        {
            CDBInfo vResult = null;
            // Only the brand id CustomerBrand uses the user-brand database from the app
            // configuration.
            if (CCommonOperation.StringEquals(this.m_BrandID, "CustomerBrand"))
            {
                int vUserBrandDBID = ARemoteObjConfig.AppConfigManager.UserBrandDBID;
                vResult = ARemoteObjConfig.AppConfigManager.GetSpecifityDBInfo(vUserBrandDBID);
                if (ARemoteObjConfig.UserBrnadType == EServiceType.Local)
                {
                    string vBrandPath = SoftPathManger.GetPartPlatformPath() + "\\brand\\";
                    string vFileName = string.Format("{0}.mdb", vResult.DBName);
                    // A connection string holding the text DBName anywhere after its first
                    // character is replaced by a Jet OLE DB string. The data source becomes the
                    // platform path's brand folder plus the database name with .mdb appended. A
                    // string starting with DBName keeps its value.
                    if (vResult.ConnectionString.IndexOf("DBName") > 0)
                    {
                        vResult.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source= " + vBrandPath + vFileName + ";" + "Persist Security Info=True";
                    }
                }
            }
            else
            {
                //根据运行模式确定数据库连接信息
                if (this.SysConfigRole.AppRole.AppType != EAppType.Standalone && this.SysConfigRole.AppRole.RunMode != ERunMode.cssvcexe)
                {
                    if (ARemoteObjConfig.DBInfo == null)
                    {
                        ARemoteObjConfig.DBInfo = new CDBInfo();
                        ARemoteObjConfig.DBInfo.DBName = this.m_BrandID;
                        ARemoteObjConfig.DBInfo.DBMSID = EDatabaseName.MSACCESS;
                        ARemoteObjConfig.DBInfo.DBMSName = EDatabaseName.MSACCESS.ToString();
                        ARemoteObjConfig.DBInfo.HostName = SoftPathManger.GetPartPlatformPath() + "\\brand";
                        ARemoteObjConfig.DBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                        // With brand id Shop, this gives the brand folder under the platform path
                        // plus Shop.mdb as the data source.
                        string vFileName = System.IO.Path.Combine(ARemoteObjConfig.DBInfo.HostName, string.Format("{0}.mdb", this.m_BrandID));
                        ARemoteObjConfig.DBInfo.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source= " + vFileName + ";" + "Persist Security Info=True";
                    }
                    vResult = ARemoteObjConfig.DBInfo;

                }
                else
                {
                    // Standalone apps and the cssvcexe run mode use the app-wide database info.
                    vResult = ARemoteObjConfig.AppConfigManager.DBInfo;
                }
            }

            return vResult;
        }
        /// <summary>
        /// 获取数据库连接信息
        /// </summary>
        /// <param name="ARemoteObjConfig"></param>
        /// <returns></returns>
        public virtual CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
        {
            lock (m_SysDataObj)
            {
                CDBInfo vResult = null;
                // The per-object DBInfo wins. The app configuration's DBInfo is the fallback.
                if (ARemoteObjConfig.DBInfo == null)
                {
                    vResult = ARemoteObjConfig.AppConfigManager.DBInfo;
                }
                else
                {
                    vResult = ARemoteObjConfig.DBInfo;
                }
                if (vResult != null)
                {
                    // Replaces every occurrence of the text DBName with the database name, on the
                    // stored CDBInfo itself. For example, Data Source=DBName.mdb with DBName Shop
                    // becomes Data Source=Shop.mdb. Later calls then find nothing left to replace.
                    vResult.ConnectionString = vResult.ConnectionString.Replace("DBName", vResult.DBName);
                }

                return vResult;
            }
        }
        #endregion

        #region 获取用户信息和服务信息

        /// <summary>
        /// 查找远程服务信息配置
        /// </summary>
        /// <param name="AType"></param>
        /// <returns></returns>
        protected CRemoteObjectConfig FindRemoteObject(Type AType, ISysConfigRole ARole, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            lock (m_SysDataObj)
            {
                IErrorMsg vErrorMsg = new CErrorMsg();
                CRemoteObjectConfig vResult = null;

                // Server and web service apps take the locally configured user and need no login.
                // Client-side apps ask the client config manager, which may run ALoginEvent to
                // fill AUserInfo.
                if (ARole.AppRole.AppType == EAppType.Server
                    || ARole.AppRole.AppType == EAppType.WebService)
                {

                    AUserInfo = ARole.UserAccountsManager.FindLocalUserInfo(ARole.AppName);
                    vResult = ARole.PlatformConfigManager.GetRemoteObjectConfig(ARole, AType);
                }
                else
                {
                    vResult = ((IClientConfigManager)ARole.PlatformConfigManager).GetRemoteObjectConfig(ARole, AType, ALoginEvent, out AUserInfo);
                }

                return vResult;
            }
        }
        /// <summary>
        /// 获取远程用户
        /// </summary>
        /// <returns></returns>
        protected IUserInfo GetRemoteUser(System.Type AType)
        {
            lock (m_SysDataObj)
            {
                // Only the Server app type uses the local account here. Web service apps take the
                // UserManager branch, unlike in FindRemoteObject.
                if (this.SysConfigRole.AppRole.AppType == EAppType.Server)
                {
                    return SysConfigRole.UserAccountsManager.FindLocalUserInfo(this.SysConfigRole.AppName);
                }
                else
                {
                    return UserManager.GetRemoteUser(this.SysConfigRole, AType);
                }
            }
        }

        /// <summary>
        /// 获取本身用户账户类型
        /// </summary>
        /// <returns></returns>
        protected IUserInfo FindLocalUserInfo()
        {
            lock (m_SysDataObj)
            {
                return UserManager.FindLocalUserInfo();
            }
        }
        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        protected List<IUserInfo> FindUserInfo(EPlatformType APlatformType)
        {
            lock (m_SysDataObj)
            {
                return UserManager.FindUserInfo(APlatformType);
            }
        }
        /// <summary>
        /// 获取应用程序配置管理器
        /// </summary>
        /// <returns></returns>
        protected IAppConfigManager GetAppConfigManager()
        {
            return ConfigManager.GetPlatformConfig(this.SysConfigRole);
        }

        /// <summary>
        /// 获取远程对象配置信息
        /// </summary>
        /// <param name="AType"></param>
        /// <returns></returns>
        protected CRemoteObjectConfig GetRemoteObjectConfig(System.Type AType)
        {
            return ((IPlatformConfigManager)ConfigManager).GetRemoteObjectConfig(this.SysConfigRole, AType);
        }
        /// <summary>
        /// 获取远程对象配置
        /// </summary>
        /// <param name="AType"></param>
        /// <returns></returns>
        protected CRemoteObjectConfig GetRemoteObjectConfig(System.Type AType, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            return ConfigManager.GetRemoteObjectConfig(this.SysConfigRole, AType, ALoginEvent, out AUserInfo);
        }
        /// <summary>
        /// 获取已登录用户信息
        /// </summary>
        /// <returns></returns>
        protected IUserInfo FindLoginUserInfo()
        {
            lock (m_SysDataObj)
            {
                IUserInfo vLoginUser = FindLocalUserInfo();
                // The local user counts only when logged in. Otherwise the remote user from
                // UserManager is tried, and it too is dropped unless logged in. The result is null
                // when neither is logged in.
                if (vLoginUser == null || vLoginUser.IsLogined == false)
                {
                    vLoginUser = UserManager.FindRemoteUser(this.SysConfigRole);
                    if (vLoginUser != null)
                    {
                        if (vLoginUser.IsLogined == false)
                        {
                            vLoginUser = null;
                        }
                    }
                }
                return vLoginUser;
            }
        }
        /// <summary>
        /// 获取连接用户
        /// </summary>
        /// <returns></returns>
        protected IUserInfo FindRemoteUser()
        {
            lock (m_SysDataObj)
            {
                IUserInfo vRemoteUser = null;
                if (UserManager != null)
                {
                    List<IUserInfo> vUserInfoList = UserManager.FindUserInfo(SysConfigRole.PlatformType);
                    // Returns the first user of type RemoteUser in list order, or null when
                    // UserManager is missing, the list is empty or no entry matches.
                    if (vUserInfoList != null && vUserInfoList.Count > 0)
                    {
                        foreach (IUserInfo vUser in vUserInfoList)
                        {
                            if (vUser.UserType == ESysUserType.RemoteUser)
                            {
                                vRemoteUser = vUser;
                                break;
                            }
                        }
                    }
                }
                return vRemoteUser;
            }
        }
        #endregion

        #region 处理服务端托管数据登录票据
        /// <summary>
        /// 获取登录票据
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <returns></returns>
        protected byte[] GetPassport(IUserInfo AUserInfo)
        {
            lock (m_SysDataObj)
            {
                byte[] vPassport = null;
                // A passport is produced only for a non-null user, on app types other than Server
                // and WebService, and when PassportService exists. In every other case the result
                // is null.
                if (AUserInfo != null
                    && this.AppRole.AppType != EAppType.Server 
                    && this.AppRole.AppType != EAppType.WebService 
                    && PassportService != null)
                {
                    vPassport = this.PassportService.GetPassport(AUserInfo);
                }
                return vPassport;

            }
        }
        /// <summary>
        /// 获取登录票据
        /// </summary>
        /// <param name="ARemoteObjectTeype"></param>
        /// <returns></returns>
        protected byte[] GetPassport(System.Type ARemoteObjectTeype)
        {
            lock (m_SysDataObj)
            {
                byte[] vResult = null;
                if (this.AppRole.AppType != EAppType.Server && this.AppRole.AppType != EAppType.WebService)
                {
                    if (UserManager != null)
                    {
                        // The remote user is looked up per service type, so different services can
                        // carry different accounts.
                        IUserInfo vRemoteUserInfo = UserManager.GetRemoteUser(this.SysConfigRole, ARemoteObjectTeype);
                        if (PassportService != null && vRemoteUserInfo != null)
                        {
                            vResult = PassportService.GetPassport(vRemoteUserInfo);
                        }
                    }
                }
                return vResult;
            }
        }
        /// <summary>
        /// 获取登录票据
        /// </summary>
        /// <param name="ARemoteObjectTeype"></param>
        /// <returns></returns>
        protected byte[] GetPassport(System.Type ARemoteObjectTeype, out IUserInfo AUserInfo)
        {
            lock (m_SysDataObj)
            {
                byte[] vResult = null;
                AUserInfo = null;
                if (this.AppRole.AppType != EAppType.Server && this.AppRole.AppType != EAppType.WebService)
                {
                    // AUserInfo is filled here, and GetPassport(Type) then looks up the same
                    // remote user again to build the passport. On server and web service app types
                    // both outputs stay null.
                    AUserInfo = UserManager.GetRemoteUser(this.SysConfigRole, ARemoteObjectTeype);
                    vResult = GetPassport(ARemoteObjectTeype);
                }
                return vResult;
            }
        }
        /// <summary>
        /// 获取系统数据
        /// </summary>
        /// <param name="AUserInfo"></param>
        protected byte[] GetSysData(IUserInfo AUserInfo)
        {
            // Errors left from an earlier exchange are cleared first, so the returned block
            // carries only this call's data.
            DataWrapSvc.ClearErrorData();

            if (AUserInfo != null)
            {

                // Login info and the passport are added only for a logged-in user. For a null or
                // logged-out user, the system data is returned without them.
                if (AUserInfo.IsLogined)
                {
                    DataWrapSvc.AddLoginInfo(UserManager.GetLoginInfo(AUserInfo, this.AppRole));
                    DataWrapSvc.AddPassport(GetPassport(AUserInfo));
                }
            }
            return DataWrapSvc.SystemData;
        }
        /// <summary>
        /// 获取系统数据
        /// </summary>
        /// <param name="AUserInfo"></param>
        protected byte[] GetSysData(System.Type ARemoteObjectTeype)
        {
            byte[] vResult = null;
            DataWrapSvc.ClearErrorData();
            // Without a UserManager the result is null rather than DataWrapSvc.SystemData.
            if (UserManager != null)
            {
                IUserInfo vRemoteUser = UserManager.GetRemoteUser(this.SysConfigRole, ARemoteObjectTeype);
                vResult = GetSysData(vRemoteUser);
            }

            return vResult;
        }

        /// <summary>
        /// 获取票据
        /// </summary>
        /// <param name="ARemoteObjectTeype"></param>
        /// <param name="ASysData"></param>
        protected virtual void TransactSysData(System.Type ARemoteObjectTeype, byte[] ASysData)
        {
            // The reverse of GetSysData: the block returned by the service is loaded first, and
            // the passport and error object are then read out of it.
            DataWrapSvc.SystemData = ASysData;
            if (UserManager != null)
            {
                IUserInfo vRemoteUser = UserManager.GetRemoteUser(this.SysConfigRole, ARemoteObjectTeype);
                if (vRemoteUser != null)
                {
                    // A passport sent back with the reply is stored for the remote user of this
                    // service type.
                    byte[] vPassport = DataWrapSvc.GetPassport();
                    this.SetPassport(vRemoteUser, vPassport);
                }
            }

            // Errors are reported before ClearErrorData, so clearing first would drop the
            // service's error.
            IErrorMsg vErrorObj = DataWrapSvc.GetErrorObj();
            ErrorTransact(vErrorObj);
            DataWrapSvc.ClearErrorData();

        }

        /// <summary>
        /// 获取票据
        /// </summary>
        /// <param name="ARemoteObjectTeype"></param>
        /// <param name="ASysData"></param>
        protected virtual void TransactSysData(IUserInfo AUserInfo, byte[] ASysData)
        {
            DataWrapSvc.SystemData = ASysData;
            // Same as the Type-based overload, except the caller supplies the user and no lookup
            // is made.
            if (UserManager != null && AUserInfo != null)
            {
                byte[] vPassport = DataWrapSvc.GetPassport();
                this.SetPassport(AUserInfo, vPassport);
            }
            IErrorMsg vErrorObj = DataWrapSvc.GetErrorObj();
            ErrorTransact(vErrorObj);
            DataWrapSvc.ClearErrorData();
        }

        /// <summary>
        /// 释放票据
        /// </summary>
        /// <param name="ARemoteObjectTeype"></param>
        protected void FreePassport(System.Type ARemoteObjectTeype)
        {
            // The AppRole is cast directly to IClientPassportService, which throws
            // InvalidCastException if it does not implement that interface.
            IUserInfo vRemoteUser = UserManager.GetRemoteUser(this.SysConfigRole, ARemoteObjectTeype);
            ((IClientPassportService)this.SysConfigRole.AppRole).FreePassport(vRemoteUser);
        }

        /// <summary>
        /// 设置票据
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <param name="APassport"></param>
        protected void SetPassport(IUserInfo AUserInfo, byte[] APassport)
        {
            lock (m_SysDataObj)
            {
                // Passports are only kept on the client side; on server and web service app types
                // this does nothing.
                if (this.AppRole.AppType != EAppType.Server 
                    && this.AppRole.AppType != EAppType.WebService)
                {
                    if (AUserInfo != null)
                    {
                        PassportService.SetPassport(AUserInfo, APassport);
                    }
                }
            }

        }

        #endregion

        #region 处理调试判断
        /// <summary>
        /// 检查调试状态
        /// </summary>
        protected bool CheckDebugState()
        {
            bool vResult = false;
            //检查是否有调试标志
            string vBinPath = SoftPathManger.GetBinPath();

            // For app name Demo, this checks for Config\Debug\Demo_Debug.dat under the bin folder.
            // Debug state is the file's mere existence; its contents are not read.
            string vDebugConfigFileName = System.IO.Path.Combine(vBinPath, string.Format(@"Config\Debug\{0}_Debug.dat", this.SysConfigRole.AppRole.AppName));
            if (System.IO.File.Exists(vDebugConfigFileName))
            {
                vResult = true;
            }
            return vResult;
        }

        #endregion

        #region 登陆相关的方法

        /// <summary>
        /// 执行登陆操作(用户管理处理构件覆盖此方法,用来进行界面登陆)
        /// </summary>
        /// <returns></returns>
        public virtual bool DoExecLogin(ESysUserType AUserType, out IUserInfo AUserInfo, out byte[] AUserData, bool AIsVisible, out bool AIsCancel)
        {
            // The default reports a successful login that returns no user, no user data and no
            // cancel. A login component overrides this to show its own screen.
            bool vResult = true;
            AUserInfo = null;
            AUserData = null;
            AIsCancel = false;
            return vResult;
        }

        /// <summary>
        /// 检查指定的服务是否在本帐号服务上开通，没有开通则进行登录操作
        /// </summary>
        /// <param name="AUserType"></param>
        /// <param name="ARemoteObjectType"></param>
        /// <returns></returns>
        public virtual bool CheckUser(ESysUserType AUserType, System.Type ARemoteObjectType)
        {
            bool vResult = false;
            IUserInfo vRemoteUserInfo = null;
            bool vIsCancel = false;
            byte[] vUserData;
            // The description of the service configuration is kept as the display name for the
            // error message below.
            CRemoteObjectConfig vRemoteObjConfig = ((IPlatformConfigManager)ConfigManager).GetRemoteObjectConfig(this.SysConfigRole, ARemoteObjectType);
            string vErrMsg = string.Empty;
            if (vRemoteObjConfig != null)
            {
                vErrMsg = vRemoteObjConfig.Description;
                // Only remote services need an account. A missing user, or one that is not logged
                // in, triggers a fresh login after its passport is freed. A logged-in user passes
                // at once.
                if (vRemoteObjConfig.ObjectType == ServiceComponentType.Remote)
                {
                    vRemoteUserInfo = UserManager.GetRemoteUser(this.SysConfigRole, ARemoteObjectType);
                    if (vRemoteUserInfo == null)
                    {
                        //没有帐号则进行登陆，登录前先释放票据
                        this.PassportService.FreePassport(vRemoteUserInfo);
                        vResult = DoExecLogin(AUserType, out vRemoteUserInfo, out vUserData, true, out vIsCancel);
                    }
                    else if (!vRemoteUserInfo.IsLogined)
                    {
                        //没有登录则进行登录，登录前先释放票据
                        this.PassportService.FreePassport(vRemoteUserInfo);
                        vResult = DoExecLogin(AUserType, out vRemoteUserInfo, out vUserData, true, out vIsCancel);
                    }
                    else
                    {
                        vResult = true;
                    }
                }
                else
                {
                    //本机服务不需要登陆
                    vResult = true;
                }
            }
            else
            {
                //服务未配置时进行登陆
                vResult = DoExecLogin(AUserType, out vRemoteUserInfo, out vUserData, true, out vIsCancel);
            }
            // Any failed or cancelled login ends in an exception, so the method never returns
            // false. The message names the service when its configuration has a description.
            if (!vResult)
            {

                if (string.IsNullOrEmpty(vErrMsg))
                {
                    throw new Exception(CCommonOperation.LanguageConvert("在没有登录远程帐号服务器前不能使用该服务！"));
                }
                else
                {
                    throw new Exception(CCommonOperation.LanguageConvert(string.Format("在没有登录远程帐号服务器前不能使用\"{0}\"！", vErrMsg)));
                }
            }
            return vResult;
        }
        #endregion

        #region 服务方法

        /// <summary>
        /// 刷新数据（本地服务）
        /// </summary>
        public virtual void Refresh()
        {

        }

        #endregion

        #region 数据成员
        /// <summary>
        /// 同步锁对象
        /// </summary>
        protected static readonly object m_SysDataObj = new object();
        #endregion

        /// <summary>
        /// 列表是否已经加载
        /// </summary>
        protected bool m_IsLoaded;
    }

}
