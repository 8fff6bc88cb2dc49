/*
 * Pooled COM+ base component for middle-tier services. It sets up shared helpers, resolves the
 * current user and system configuration role, and provides data access, passport checking, remote
 * or local service creation, error recording and logging to derived services. The constructor
 * takes the error manager, log manager and remote-object controller from one helper container.
 * Init then loads the user info and config role, reads the logging flag, gets a data service and
 * chooses a passport service from the platform configuration, raises if an error was recorded, and
 * finally calls InitComponent. For each request, BeginTransactSystemData loads the caller's system
 * data, checks that the user is online and verifies the passport, then writes the passport and any
 * errors back into that data; EndTransactSystemData folds an error object into the returned data.
 * Most members rely on m_SysConfigRole and m_UserInfo being set first, by Init or by InitService.
 */
using System;
using quaveTia.Common;
using System.Runtime.InteropServices;
using System.EnterpriseServices;
using quaveTia.Common.Interfaces;
using System.Data;

namespace quaveTia.Services
{
    /// <summary>
    /// 中间层域操作基类对象
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [JustInTimeActivation]
    [ObjectPooling(Enabled = true, MinPoolSize = 5, MaxPoolSize = 10)]
    public class CBaseMiddleWareSvc : ServicedComponent
    {
        /// <summary>
        /// Init fills this only while it is null, so a pooled instance that is reused keeps the
        /// user info from its first Init unless InitService replaces it.
        /// </summary>
        protected IUserInfo m_UserInfo;
        /// <summary>
        /// 数据对象
        /// </summary>
        protected IDataAccess m_DataSvc;
        /// <summary>
        /// These three fields come from m_HelperContainer in the constructor, so they share the
        /// same helpers as DataWrapSvc.
        /// </summary>
        protected ErrorManagerHelper m_ErrorManager;
        protected CHelperContainer m_HelperContainer;
        protected LogManagerHelper m_LogManager;
        /// <summary>
        /// Creates local or remote service objects for GetServiceObject, and is built around the
        /// same helper container.
        /// </summary>
        protected CBaseDomainController m_RemoteObject;
        /// <summary>
        /// 是否输出日志
        /// </summary>
        protected bool m_IsOutputLog;

        /// <summary>
        /// Reads through to the container's helper on every access, so everything that uses it
        /// shares one system-data wrapper.
        /// </summary>
        protected CDataWrapHelper DataWrapSvc { get { return m_HelperContainer.DataWrapSvc; } }
        /// <summary>
        /// 获取数据访问组件
        /// </summary>
        protected IDataAccess DataSvc { get { return this.m_DataSvc; } }
        /// <summary>
        /// 获取是否输出日志
        /// </summary>
        public bool IsOutputLog { get { return m_IsOutputLog; } }
        /// <summary>
        /// Exposes the same log manager that WriteLog and WriteErrorLog use.
        /// </summary>
        public LogManagerHelper LogManager { get { return m_LogManager; } }

        /// <summary>
        /// 错误对象
        /// </summary>
        protected IErrorMsg m_ErrorObj = new CErrorMsg();

        /// <summary>
        /// 系统配置角色
        /// </summary>
        protected ISysConfigRole m_SysConfigRole;

        private IAppRole m_AppRole;
        private CDataWrapHelper m_DataWrapSvc;
        /// <summary>
        /// 用户票据服务
        /// </summary>
        private IUserPassportService m_UserPassportService;

        /// <summary>
        /// 获取或设置用户票据服务
        /// </summary>
        public IUserPassportService UserPassportService
        {
            get { return m_UserPassportService; }
            // A value set here before Init is kept, because Init only fills the passport service
            // while it is null.
            set { m_UserPassportService = value; }
        }

        /// <summary>
        /// Everything that uses the helpers depends on this container; the error, log and
        /// remote-object fields are all taken from it.
        /// </summary>
        public CBaseMiddleWareSvc()
        {
            m_HelperContainer = new CHelperContainer();
            m_ErrorManager = m_HelperContainer.ErrorManager;

            m_LogManager = m_HelperContainer.LogManager;

            m_RemoteObject = new CBaseDomainController(m_HelperContainer);
        }

        #region ServicedComponent 成员
        public void Dispose()
        {
            base.Dispose();
        }

        #endregion

        /// <summary>
        /// Steps run in a fixed order: user info and config role first, then platform config, data
        /// service and passport service, then the error check, and InitComponent last.
        /// </summary>
        protected void Init(IAppRole AppRole, Type AType, string AConfigFilePath)
        {
            m_AppRole = AppRole;

            // The user info is fetched only once per instance; GetServerUserInfo also fills
            // m_SysConfigRole through the ref parameter.
            if (m_UserInfo == null)
            {
                m_UserInfo = GetServerUserInfo(AppRole, AType, AConfigFilePath, ref m_SysConfigRole);
            }

            // Without both the user info and the config role, nothing else is set up, and
            // InitComponent is not called.
            if (m_UserInfo != null && m_SysConfigRole != null)
            {
                IAppConfigManager ServerAppConfigManager = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole,
                                                                                                           m_UserInfo);
                if (ServerAppConfigManager != null)
                {
                    // The logging flag is read from the platform config for this role and user,
                    // and WriteLog and WriteErrorLog depend on it.
                    m_IsOutputLog = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo).IsHasLog;
                    if (m_DataSvc == null)
                    {
                        // GetDataSvc returns null in this class, so m_DataSvc stays null unless a
                        // derived class overrides it or InitService supplies it.
                        m_DataSvc = GetDataSvc(m_SysConfigRole, m_UserInfo, ref m_ErrorObj);
                    }

                    if (m_UserPassportService == null)
                    {
                        //如果启用票据服务
                        if (((CServerAppConfigManager)ServerAppConfigManager)[0].EnableTicket)
                        {
                            // When tickets are enabled, the passport service is resolved through
                            // the remote-object configuration like any other service.
                            m_UserPassportService = (IUserPassportService)GetServiceObject(typeof(IUserPassportService));
                        }
                        else
                        {
                            // When tickets are disabled, a service that accepts every passport is
                            // used instead.
                            m_UserPassportService = new CUnVerifyPassprotService();
                        }
                    }
                }

                // Raises if m_ErrorObj holds an error, for example one recorded while getting the
                // data service, so InitComponent runs only when no error has been recorded.
                CheckError(m_ErrorObj);

                // Extension point for derived classes; it does nothing here.
                InitComponent(m_SysConfigRole, m_UserInfo);
            }
        }

        public bool VerifyPassport(ref byte[] AUserPassport, out byte[] AErrorData)
        {
            // Needs Init (or the setter) to have set the passport service; the three passport
            // methods simply forward to it.
            return m_UserPassportService.VerifyPassport(ref AUserPassport, out AErrorData);
        }

        public byte[] RequestPassport(ref byte[] ASysData)
        {
            return m_UserPassportService.RequestPassport(ref ASysData);
        }

        public void FreePassport(ref byte[] ASysData)
        {
            m_UserPassportService.FreePassport(ref ASysData);
        }

        /// <summary>
        /// 初始化当前中间层无状态组件
        /// </summary>
        protected virtual void InitComponent(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo)
        {
        }

        protected virtual string GetConfigFilePath(string AFileName)
        {
            // For example, "app.xml" becomes BaseDirectory\config\app.xml under the application
            // domain's base directory.
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory , string.Format("config\\{0}", AFileName));
        }

        /// <summary>
        /// 获取资源管理中心的用户信息
        /// </summary>
        /// <returns></returns>
        protected virtual IUserInfo GetServerUserInfo(IAppRole AppRole, Type AType, string AConfigFilePath, ref ISysConfigRole ASysConfigRole)
        {
            if (m_UserInfo == null)
            {
                // The shared lookup runs only while m_UserInfo is null, and it fills the config
                // role through its out parameter.
                m_UserInfo = CServerCommonUnit.GetServerUserInfo(AppRole, AType, AConfigFilePath, out ASysConfigRole);
            }

            // Stored even when the user info was already cached, so m_SysConfigRole always matches
            // the ref argument after this call.
            m_SysConfigRole = ASysConfigRole;

            return m_UserInfo;
        }

        public IService GetServiceObject(Type AType)
        {
            IService Result = null;

            IErrorMsg ErrorObj = new CErrorMsg();

            // Looks up the remote-object configuration for this interface type under the current
            // config role.
            CRemoteObjectConfig RemoteConfig = FindRemoteObject(AType, m_SysConfigRole);

            if (RemoteConfig != null)
            {
                // A service is created in-process only when both its object type and its service
                // type are Local; otherwise a remote proxy is created.
                if (RemoteConfig.ObjectType == ServiceComponentType.Local && RemoteConfig.ServiceType == EServiceType.Local)
                {
                    Result = (IService)m_RemoteObject.CreatorLocalObject(RemoteConfig,ref ErrorObj) ;

                    if (Result != null)
                    {
                        // A local service is initialized with the user info from its own config
                        // entry, this instance's role and data service.
                        Result.InitService(RemoteConfig.UserInfo,m_SysConfigRole, m_DataSvc);
                    }
                    else
                    {
                        // A failed local creation is logged, and null is returned to the caller.
                        ErrorTransact(ErrorObj);
                    }
                }
                else
                {
                    Result = (IService)m_RemoteObject.CreatorRemoteObject(AType, RemoteConfig, ref ErrorObj);
                }
            }
            else
            {
                // A type with no configuration raises an error whose message is converted for the
                // role's language type.
                m_ErrorManager.RaiseException(CCommonOperation.mthCustomConvert(string.Format("服务：\"{0}\"不存在。",AType.Name),m_SysConfigRole.LanguageType));
            }

            return Result;
        }

        /// <summary>
        /// 获取中间服务对象
        /// </summary>
        /// <param name="AType">类型</param>
        /// <param name="AUri">远程点</param>
        /// <returns>远程服务的资源文件</returns>
        public object GetServiceObject(Type AType, string AUri)
        {
            // Creates the proxy straight from the given address and skips the configuration
            // lookup.
            return m_RemoteObject.CreatorRemoteObject(AType, AUri);
        }

        protected CRemoteObjectConfig FindRemoteObject(Type AType, ISysConfigRole ARole)
        {
            return ARole.PlatformConfigManager.GetRemoteObjectConfig(ARole, AType);
        }

        protected virtual IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, ref IErrorMsg AErrorObj)
        {
            // Derived classes supply data access by overriding this method.
            return null;
        }
        public int Nothing()
        {
            return 1;
        }
        #region  ComPlus生命周期活动,状态==============================
        /// <summary>
        /// 在构造超类实例之后，在CreateInstance之前激活之后调用方法
        /// </summary>
        protected override void Activate()
        {
            base.Activate();
        }
        /// <summary>
        /// 停用生命周期活动,状态
        /// </summary>
        protected override void Deactivate()
        {
            base.Deactivate();
        }
        /// <summary>
        /// 确定是否将对象放在COM+实例池中
        /// </summary>
        /// <returns></returns>
        protected override bool CanBePooled()
        {
            base.CanBePooled();
            // The base result is ignored; instances are always returned to the pool.
            return true;
        }
        #endregion

        /// <summary>
        /// 参数封装方法
        /// </summary>
        /// <param name="AParameter"></param>
        protected void SetValue(string ParameterName,DbType ADBType,DataRow drCurr,ref IDataParameter AParameter)
        {
            // The parameter's value comes from the column of the same name. For example, "Code"
            // reads drCurr["Code"], and a missing column makes the DataRow indexer throw.
            AParameter.ParameterName = ParameterName;
            AParameter.DbType = ADBType;
            
            AParameter.Value = drCurr[ParameterName];
        }

        /// <summary>
        /// 检查错误对象
        /// </summary>
        /// <param name="AErrorObj">错误对象</param>
        public void CheckError(IErrorMsg AErrorObj)
        {
            // Raises an exception carrying the text from GetErrorInfo whenever the error object
            // reports a failure.
            if (AErrorObj.IsOK == false)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(AErrorObj));
            }
        }

        protected CErrorMsg GetErrorObj(ref IErrorMsg AErrorObj)
        {
            // A null error object is replaced with a new one, and an existing one is emptied, so
            // the caller gets an error object with no entries either way.
            if (AErrorObj == null)
            {
                AErrorObj = new CErrorMsg();
            }
            else
            {
                m_ErrorManager.ClearAllError(ref AErrorObj);
            }

            // The cast requires the object to be a CErrorMsg.
            return (CErrorMsg)AErrorObj;
        }

        /// <summary>
        /// 错误处理
        /// </summary>
        /// <param name="AErrorMsg">错误信息</param>
        protected virtual void ErrorTransact(string AErrorMsg)
        {
            // An empty message is not logged.
            if (AErrorMsg.Equals(string.Empty) == false)
            {
                m_ErrorManager.WriteErrorLog(AErrorMsg);
            }
        }

        protected virtual void ErrorTransact(IErrorMsg AErrorObj)
        {
            // Only error objects that report a failure are written to the error log.
            if (AErrorObj != null && AErrorObj.IsOK == false)
            {
                m_ErrorManager.WriteErrorLog(ref AErrorObj);
            }
        }

        protected virtual void ErrorTransact(Exception objEx)
        {
            if (objEx != null)
            {
                // m_ErrorObj is cleared before the exception is recorded, so each call replaces
                // whatever errors it held before.
                IErrorMsg Err = GetErrorObj(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref Err);

                ErrorTransact(Err);
            }
        }

        protected virtual void ErrorTransact(Exception objEx, ref IErrorMsg AErrorObj)
        {
            // Both the exception and the error object must pass the parameter check, or nothing is
            // recorded.
            if (quaveTia.Common.CCommonOperation.CheckMethodParameters(objEx, AErrorObj))
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);

                ErrorTransact(AErrorObj);
            }
        }

        protected virtual void ErrorTransact(Exception objEx, ref byte[] AErrorData)
        {
            if (quaveTia.Common.CCommonOperation.CheckMethodParameters(objEx, AErrorData))
            {
                IErrorMsg EO;

                if (AErrorData != null)
                {
                    // Existing error bytes are deserialized so that the exception is added to the
                    // errors they already carry.
                    EO = quaveTia.Common.CCommonOperation.DeserializeErrorObj(AErrorData);
                }
                else
                {
                    EO = GetErrorObj(ref m_ErrorObj);
                }
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref  EO);

                // The updated error object is serialized back, so the caller's byte array now
                // includes this exception.
                AErrorData = CCommonOperation.SerializeErrorObj(EO);

                ErrorTransact(EO);
            }
        }


        /// <summary>
        /// 系统日志控制器
        /// </summary>
        private CSystemLogController m_LogSvc;

        /// <summary>
        /// 查找日志控制器
        /// </summary>
        /// <returns>系统日志控制器</returns>
        private CSystemLogController FindLogController()
        {
            // The controller is created once per instance, but SysData and InitService are
            // refreshed on every call so that each log entry uses the current request's system
            // data and user.
            if (m_LogSvc == null)
            {
                m_LogSvc = new CSystemLogController(m_SysConfigRole);
            }

            m_LogSvc.SysData = DataWrapSvc.SystemData;

            m_LogSvc.InitService(m_UserInfo);

            return m_LogSvc;
        }

        /// <summary>
        /// 写系统日志
        /// </summary>
        /// <param name="AOPKey">操作键</param>
        /// <returns>成功返回True</returns>
        protected bool WriteSystemLog(string AOPKey)
        {
            bool Result = false;

            CSystemLogController LogSvc = FindLogController();
            if (LogSvc != null)
            {
                // False is returned when the controller reports failure.
                Result = LogSvc.WriteSystemLog(AOPKey);
            }

            return Result;
        }

        /// <summary>
        /// 在线用户控制服务
        /// </summary>
        private IOnlineUserService m_OnlineUserSvc;

        /// <summary>
        /// 查找在线用户控制服务
        /// </summary>
        /// <returns>在线用户控制服务</returns>
        protected IOnlineUserService FindOnlineUserSvc()
        {
            IAppConfigManager ServerAppConfigManager = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole,
                                                                                                       m_UserInfo);

            // The online-user service is looked up only when the platform config enables
            // online-user checking. Otherwise the cached field, which may be null, is returned.
            if (ServerAppConfigManager != null && ServerAppConfigManager.IsCheckOnlineUser)
            {
                if (m_OnlineUserSvc == null)
                {
                    // Resolved once and then cached in m_OnlineUserSvc for later calls on this
                    // instance.
                    m_OnlineUserSvc = (IOnlineUserService)GetServiceObject(typeof(IOnlineUserService));
                    if(m_OnlineUserSvc != null)
                    {
                        CRemoteObjectConfig RemoteConfig = FindRemoteObject(typeof(IOnlineUserService), m_SysConfigRole);
                        if(RemoteConfig != null && RemoteConfig.ObjectType == ServiceComponentType.Local)
                        {
                            // A local online-user service gets its own data access, fetched for
                            // the IOnlineUserService type rather than this instance's m_DataSvc.
                            IDataAccess aDataSvc =CServerCommonUnit.GetDataSvc(m_SysConfigRole, m_UserInfo,typeof(IOnlineUserService), ref m_ErrorObj);
                            m_OnlineUserSvc.InitService(RemoteConfig.UserInfo, m_SysConfigRole, aDataSvc);                         
                        }
                    }
                }
            }

            return m_OnlineUserSvc;
        }

        /// <summary>
        /// 增加系统数据属性
        /// </summary>
        /// <param name="AName">属性名</param>
        /// <param name="AData">属性对象</param>
        public void AddSysDataProperty(string AName, object AData)
        {
            // Does nothing when there is no data wrapper.
            if (DataWrapSvc != null)
            {
                DataWrapSvc.AddSysDataProperty(AName, AData);
            }
        }

        /// <summary>
        /// 获取指定名称的系统属性参数
        /// </summary>
        /// <param name="AName">属性名称</param>
        /// <returns>返回属性参数对象</returns>
        public object GetSysDataProperty(string AName)
        {
            object Result = null;

            if (DataWrapSvc != null)
            {
                // Returns null when there is no data wrapper.
                Result = DataWrapSvc.GetSysDataProperty(AName);
            }

            return Result;
        }

        /// <summary>
        /// 开始系统事务处理
        /// </summary>
        /// <param name="ASysData">系统数据</param>
        /// <returns>是否成功,成功返回True</returns>
        public bool BeginTransactSystemData(ref byte[] ASysData)
        {
            bool Result = false;
            byte[] EOData = null;

            // The system data has to be loaded into the wrapper first, because the passport and
            // login info are read from it.
            DataWrapSvc.SystemData = ASysData;
            byte[] _Passport = DataWrapSvc.GetPassport();

            try
            {
                // A user who is offline is marked UserIsOnline false, and an error is raised; the
                // catch below records that error in m_ErrorObj.
                if (CheckOnlineUser()==true)
                {
                    DataWrapSvc.AddSysDataProperty("UserIsOnline",true);
                    // The passport is passed by ref, so the verifier can replace it before the
                    // finally block writes it back.
                    Result = VerifyPassport(ref _Passport, out EOData);
                }
                else
                {
                    DataWrapSvc.AddSysDataProperty("UserIsOnline",false);
                    m_ErrorManager.RaiseException(CCommonOperation.LanguageConvert("用户已离线请重新登录！"));
                }
            }
            catch (Exception EX)
            {
                // Any failure, including an offline user, leaves Result false and is recorded in
                // m_ErrorObj rather than thrown to the caller.
                ErrorTransact(EX, ref m_ErrorObj);
            }
            finally
            {
                // Runs on every path, so the caller always gets back the passport, both error
                // sources and the updated system data through ASysData.
                DataWrapSvc.AddPassport(_Passport);
                DataWrapSvc.AddError(EOData);

                DataWrapSvc.AddError(m_ErrorObj);

                ASysData = DataWrapSvc.SystemData;
            }

            return Result;
        }

        /// <summary>
        /// 检查在线用户
        /// </summary>
        /// <returns>返回True在线</returns>
        private bool CheckOnlineUser()
        {
            bool Result = false;

            IAppConfigManager ServerAppConfigManager = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole,
                                                                                                       m_UserInfo);

            if (ServerAppConfigManager != null && ServerAppConfigManager.IsCheckOnlineUser)
            {
                // With checking enabled, missing login info raises an error instead of returning
                // false.
                byte[] _LoginInfo =DataWrapSvc.GetLoginInfo();
                if(_LoginInfo != null)
                {
                    byte[] _ResponseData = null;
                    IOnlineUserService aOnlineUserSvc = FindOnlineUserSvc();
                    if(aOnlineUserSvc != null)
                    {
                        Result = aOnlineUserSvc.IsUserOnline(_LoginInfo,ref _ResponseData);
                    }
                    else
                    {
                        // If no online-user service could be obtained, the user is treated as
                        // online.
                        Result = true;
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException(CCommonOperation.LanguageConvert("用户登录信息不存在！"));
                }
            }
            else
            {
                // With checking disabled, every user counts as online.
                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// 结束系统事务处理
        /// </summary>
        /// <param name="ASysData">系统数据</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>系统数据</returns>
        public byte[] EndTransactSystemData(byte[] ASysData, IErrorMsg AErrorObj)
        {
            // The given error object is folded into the system data that is returned, and its
            // entries are then cleared.
            byte[] EOData = DataWrapSvc.TransactSystemData(ASysData, AErrorObj);
            m_ErrorManager.ClearAllError(ref AErrorObj);
            return EOData;
        }

        /// <summary>
        /// 输出日志
        /// </summary>
        /// <param name="LogText">日志信息</param>
        protected void WriteLog(string LogText)
        {
            if (IsOutputLog)
            {
                // The flag is tested here and also passed to the log manager.
                m_LogManager.WriteLog(LogText, IsOutputLog);
            }
        }

        /// <summary>
        /// 输出错误日志
        /// </summary>
        /// <param name="LogText">日志信息</param>
        protected void WriteErrorLog(string LogText)
        {
            if (IsOutputLog)
            {
                m_LogManager.WriteErrorLog(LogText, IsOutputLog);
            }
        }

        #region 实现IService接口
        public virtual void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            // Sets the fields directly without Init, so no platform config is read and no passport
            // service is chosen.
            m_UserInfo = AUserInfo;
            m_SysConfigRole = ASysConfigRole;
            m_DataSvc = ADataAccess;
        }

        public virtual void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            m_SysConfigRole = ASysConfigRole;
            m_DataSvc = ADataAccess;
        }

        public virtual void InitService(IUserInfo AUserInfo)
        {
            // This overload and the two after it throw whenever they are called.
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void InitService(IUserInfo AUserInfo, string ABrandID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        /// <summary>
        /// 获取当前配置的服务连接地址
        /// </summary>
        /// <returns>服务连接地址</returns>
        public virtual string GetAssociatorRegistURL()
        {
            // Reads the registration URL from the platform config for the current role and user.
            return m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo).WebRegisterURL;
        }
    }
}
