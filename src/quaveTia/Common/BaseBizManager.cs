/*
 * Makes each business manager a data table that holds the role and data-access component passed at
 * construction, and a container of error, log, security and serialization helpers created per
 * instance. Every constructor calls Init before CreateSchema, so a subclass override of
 * CreateSchema can already use the helpers and the service object. Most protected methods are thin
 * forwards to those helpers, to the service object, or to static configuration helpers. Error
 * handling runs through ErrorTransact: an exception becomes an Error_SysException entry, is
 * written to the log and is then cleared, while CheckError raises an exception for any error
 * object that reports failure.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Security.Principal;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices; 
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    /// <summary>
    ///业务基类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(quaveTia.Common.Utility.Interface.IBaseBizManager))]
    public class BaseBizManager : ExDataTable, quaveTia.Common.Utility.Interface.IBaseBizManager
    {
        #region 构造函数

        /// <summary>
        /// Name of the extra object-typed column in which the derived template keeps each row's
        /// controller instance; the template drops it from copies before exporting table data.
        /// </summary>
        protected const string m_CtrlItemName = "m_Object";
        /// <summary>
        /// User配置
        /// </summary>
        protected ISysConfigRole m_SysConfigRole;

        /// <summary>
        /// 集中管理重复对象
        /// </summary>
        CBaseManagerEx m_Svc;

        /// <summary>
        /// Helpers容器
        /// </summary>
        protected CHelperContainer m_HelperContainer;

        /// <summary>
        /// 默认服务器信息
        /// </summary>
        protected CServerInfo m_ServerInfo = null;

        /// <summary>
        /// 是否输出日志标志
        /// </summary>
        [NonSerialized]
        protected bool m_IsOutputLog;

        /// <summary>
        /// 是否Load标志
        /// </summary>
        [NonSerialized]
        protected bool m_IsLoaded = false;

        /// <summary>
        /// 数据访问组件
        /// </summary>
        [NonSerialized]
        protected IDataAccess m_DataSvc = null;

        /// <summary>
        /// client用户管理组件
        /// </summary>
        public IClientUserManager UserManager
        {
            // Casts the role's account manager to the client interface, so a role supplying
            // another implementation makes this throw InvalidCastException; with the parameterless
            // constructor m_SysConfigRole is null and the getter throws NullReferenceException.
            get { return (IClientUserManager)m_SysConfigRole.UserAccountsManager; }
        }

        /// <summary>
        /// client配置管理组件
        /// </summary>
        public IClientConfigManager ConfigManager
        {
            // Same pattern as UserManager: it depends on a role having been passed to the
            // constructor and on its manager implementing the client interface.
            get { return (IClientConfigManager)m_SysConfigRole.PlatformConfigManager; }
        }


        /// <summary>
        /// 错误管理组件Helper
        /// </summary>
        protected ErrorManagerHelper ErrorManager
        {
            get
            {
                // Returns the same helper object that Init stores in the inherited m_ErrorManager,
                // so this property and the error methods below act on one instance.
                return m_HelperContainer.ErrorManager;
            }
        }

        /// <summary>
        /// 日志管理组件Helper
        /// </summary>
        protected LogManagerHelper LogManager
        {
            get { return m_HelperContainer.LogManager; }
        }

        /// <summary>
        /// 安全Helper
        /// </summary>
        protected SecurityHelper SecuritySvc
        {
            // Every security forward in this class reads the container's SecurityManager, so
            // assigning a new helper here changes parameter checks, encryption, hashing and
            // privilege checks for this manager.
            get { return m_HelperContainer.SecurityManager; }
            set { m_HelperContainer.SecurityManager = value; }
        }

        /// <summary>
        /// 序列器Helper
        /// </summary>
        protected CSerializeHelper SerialObj
        {
            get { return m_HelperContainer.SerializeManager; }
            set { m_HelperContainer.SerializeManager = value; }
        }


        /// <summary>
        /// 底层服务类
        /// </summary>
        private CBaseManagerEx DomainSvc
        {
            get { return m_Svc; }
        }

        /// <summary>
        /// 判断是否输出日志
        /// </summary>
        protected bool IsOutputLog
        {
            // Defaults to false, so WriteLog and WriteErrorLog write nothing until a caller or
            // subclass turns it on.
            get { return m_IsOutputLog; }
            set { this.m_IsOutputLog = value; }
        }

        public int Count
        {
            // Counts every row in Rows, including rows marked Deleted whose changes are not yet
            // accepted, so it can exceed the number of items a derived enumerator that skips
            // Deleted rows yields.
            get { return this.Rows.Count; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseBizManager()
            : base()
        {
            // No role or data-access component is supplied here, so m_SysConfigRole and m_DataSvc
            // stay null and Init passes a null role to the service object.
            Init();
            CreateSchema();
        }

        /// <summary>
        /// 构造函数
        ///  初始化业务资源
        /// </summary>
        /// <param name="ARole"></param>
        /// <param name="ADataSvc"></param>
        public BaseBizManager(ISysConfigRole ARole, IDataAccess ADataSvc)
            : base()
        {
            // The role must be stored before Init runs, because Init passes m_SysConfigRole to the
            // CBaseManagerEx constructor; swapping these lines would give the service object a
            // null role.
            m_SysConfigRole = ARole;

            m_DataSvc = ADataSvc;

            Init();
            CreateSchema();

        }
        /// <summary>
        /// Same sequence as the two-argument constructor, except that the underlying table is
        /// created with the given name.
        /// </summary>
        public BaseBizManager(string ATableName, ISysConfigRole ARole, IDataAccess ADataSvc)
            : base(ATableName)
        {
            m_SysConfigRole = ARole;

            m_DataSvc = ADataSvc;

            Init();
            CreateSchema();
        }

        /// <summary>
        /// 实例化资源
        /// </summary>
        private void Init()
        {
            // A new container is built for each manager, so helpers assigned through SecuritySvc
            // or SerialObj affect only this instance.
            m_HelperContainer = new CHelperContainer();

            // m_ErrorManager is inherited from the base table; pointing it at the container's
            // helper lets the inherited error handling and the ErrorManager property share one
            // object.
            this.m_ErrorManager = m_HelperContainer.ErrorManager;

            m_Svc = new CBaseManagerEx(m_SysConfigRole);

            m_ServerInfo = new CServerInfo();
        }

        #endregion

        #region 资源释放

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 检查错误对象
        /// </summary>
        /// <param name="AErrorObj"></param>
        public void CheckError(IErrorMsg AErrorObj)
        {
            // A null error object counts as success, so the result of any call can be passed in
            // directly; only an object whose IsOK is false is formatted by GetErrorInfo and raised
            // as an exception.
            if (AErrorObj != null)
            {
                if (!AErrorObj.IsOK)
                {
                    this.m_ErrorManager.RaiseException(this.m_ErrorManager.GetErrorInfo(AErrorObj));
                }
            }
        }

        /// <summary>
        /// 获得标准错误Ojbect
        /// </summary>
        /// ///<param name="AErrorObj"></param>
        /// <returns></returns>
        protected CErrorMsg GetErrorObj(ref IErrorMsg AErrorObj)
        {
            CErrorMsg vErrorObj = null;
            // A null reference is replaced through ref, so afterwards the caller's variable and
            // the returned value are the same CErrorMsg; a non-null object of another IErrorMsg
            // implementation makes the cast below throw InvalidCastException.
            if (AErrorObj == null)
            {
                AErrorObj = new CErrorMsg();
            }
            vErrorObj = (CErrorMsg)AErrorObj;

            return vErrorObj;
        }

        protected bool CheckMethodParameters(params object[] p_Params)
        {
            bool vResult = true;
            vResult = this.m_HelperContainer.SecurityManager.CheckMethodParameters(p_Params);
            return vResult;
        }



        protected IPrincipal GenericCustiomBuiltInRoleEnum(string AUserID, string ARoleName)
        {
            return this.m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(AUserID, ARoleName);
        }

        protected IPrincipal GenericCustiomBuiltInRoleEnum(string AUserID, string[] ARoleNameList)
        {
            return this.m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(AUserID, ARoleNameList);
        }

        protected bool CheckCallPrivilege(IUserInfo AUserInfo, System.Type AType, string AMethodName, ref IErrorMsg AErrorObj)
        {
            // GetErrorObj makes sure AErrorObj is non-null and the same instance as vErrorObj, so
            // anything the security helper records reaches the caller. AUserInfo and its Role must
            // be non-null, or reading the principal throws.
            CErrorMsg vErrorObj = GetErrorObj(ref AErrorObj);
            return this.m_HelperContainer.SecurityManager.CheckCallPrivilege(AUserInfo.Role.Principal, AType, AMethodName, ref vErrorObj);
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="p_Content"></param>
        /// <returns></returns>

        protected string EncryptString(string p_Content)
        {
            return this.m_HelperContainer.SecurityManager.EncryptString(p_Content);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="p_Content"></param>
        /// <returns></returns>
        protected string DecryptString(string p_Content)
        {
            return this.m_HelperContainer.SecurityManager.DecryptString(p_Content);
        }


        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="p_Source">密码</param>
        /// <param name="p_EncodeMode">编码方式</param>
        ///  <returns>加密后的字符串</returns>
        protected string EncryStringByMD5(string p_Source, EncodeMode p_EncodeMode)
        {
            return this.m_HelperContainer.SecurityManager.EncryStringByMD5(p_Source, p_EncodeMode);
        }

        #endregion
        #region 配置文件操作
        /// <summary>
        /// 得到路径文件app.config中的Key值
        /// </summary>
        /// <param name="pFileName"></param>
        /// <returns></returns>
        protected string[] GetAppSettingsKeys(string pFileName)
        {
            // All configuration-file methods forward to static ConfigurationManagerHelper methods
            // and use no state of this instance.
            string[] vKeys = null;
            vKeys = ConfigurationManagerHelper.GetAppSettingsKeys(pFileName);
            return vKeys;
        }

        /// <summary>
        /// 得到路径文件app.config中指定Key的值
        /// </summary>
        /// <param name="pFileName"></param>
        /// <param name="pKey"></param>
        /// <returns></returns>
        public string GetAppSettingsValue(string pFileName, string pKey)
        {
            string vValue = string.Empty;
            vValue = ConfigurationManagerHelper.GetAppSettingsValue(pFileName, pKey);
            return vValue;
        }

        /// <summary>
        /// 添加配置节
        /// </summary>
        /// <param name="NodeName">目标节点</param>
        /// <param name="strKey">添加节Key的值</param>
        /// <param name="strValue">添加节Value的值</param>
        /// <param name="strFileName">文件名称</param>
        protected bool AddConfigNode(string NodeName, string strKey, string strValue, string strFileName)
        {
            bool vResult = false;
            vResult = ConfigurationManagerHelper.AddConfigNode(NodeName, strKey, strValue, strFileName);
            return vResult;
        }

        protected void SaveConfig(string strKey, string strValue, string ConfigFileName)
        {
            ConfigurationManagerHelper.SaveConfig(strKey, strValue, ConfigFileName);
        }

        /// <summary>
        ///  OR 节点下添加配置节
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="strValue"></param>
        protected bool AddAppSetNode(string strKey, string strValue, string strFileName)
        {
            bool vResult = false;
            vResult = ConfigurationManagerHelper.AddAppSetNode(strKey, strValue, strFileName);
            return vResult;
        }
        #endregion

        #region 业务资源方法

        /// <summary>
        /// 构建对象架构
        /// </summary>
        protected virtual void CreateSchema()
        {
        }

        /// <summary>
        /// Remarks: GetRootList API 获取最顶层信息列表。
        /// </summary>
        /// <returns>顶级列表集合</returns>
        public virtual List<object> GetRootList()
        {
            // The base returns null rather than an empty list, so callers must test for null
            // unless the subclass in use overrides this.
            return null;
        }

        /// <summary>
        /// Remarks: GetChildren API 获取指定信息的子级到列表。
        /// </summary>
        /// <returns>子级列表集合</returns>
        public virtual List<object> GetChildren(object AObject)
        {
            return null;
        }

        /// <summary>
        /// 创建具体的后台服务对象
        /// </summary>
        /// <param name="AType">待创建的后台服务对象的类型</param>
        /// <param name="ALoginEvent">当出现登录异常时的事件处理过程</param>
        /// <param name="AUserInfo">输出当前服务对象登录的用户信息</param>
        /// <returns></returns>
        protected IService GetServiceObject(Type AType, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            // Passes the role given at construction; the public overload below lets the caller
            // supply a different role to the same service object.
            return DomainSvc.GetServiceObject(AType, m_SysConfigRole, ALoginEvent, out AUserInfo);
        }

        public IService GetServiceObject(System.Type AType, ISysConfigRole ARole, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            return DomainSvc.GetServiceObject(AType, ARole, ALoginEvent, out AUserInfo);
        }

        /// <summary>
        /// Remarks: GetLocalString API 处理多语言转换相关。
        /// </summary>
        /// <param name="ASource">需要转换的字符串</param>
        protected string GetLocalString(string ASource)
        {
            return CCommonOperation.LanguageConvert(ASource);
        }

        /// <summary>
        /// Remarks: ErrorTransact API 错误信息处理(只有文件日志处理时使用)。
        /// </summary>
        /// <param name="AErrorMmsg">错误信息</param>
        public void ErrorTransact(string AErrorMmsg)
        {
            m_ErrorManager.WriteErrorLog(AErrorMmsg);
        }

        /// <summary>
        /// Remarks: ErrorTransact API 错误信息处理(用于输出日志，支持目前所有日志类型。
        /// </summary>
        /// <param name="AErrorObj">错误信息</param>
        public void ErrorTransact(IErrorMsg AErrorObj)
        {
            if (AErrorObj != null)
            {
                // The log is written only when the object holds at least one error, but any
                // non-null object is cleared, so the same instance can be reused without old
                // entries being logged again.
                if (AErrorObj.Count > 0)
                {
                    m_ErrorManager.WriteErrorLog(ref AErrorObj);
                }

                m_ErrorManager.ClearAllError(ref AErrorObj);
            }
        }

        /// <summary>
        /// Remarks: ErrorTransact API 系统异常信息处理(只写日志，不足成字符串)。
        /// </summary>
        /// <param name="objEx">错误信息</param>
        protected virtual void ErrorTransact(Exception objEx)
        {
            if (objEx != null)
            {
                // The inherited m_ErrorObj is created first if it is null. The exception is
                // recorded under the Error_SysException key and then logged and cleared by the
                // IErrorMsg overload. A null exception is ignored.
                IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                       objEx.Message, objEx, ref vErrorObj);

                ErrorTransact(vErrorObj);
            }
        }

        /// <summary>
        /// Remarks: ErrorTransact API 系统异常信息处理(只写日志，不足成字符串)。
        /// </summary>
        /// <param name="objEx">错误信息</param>
        protected virtual void ErrorTransact(Exception objEx, ref IErrorMsg AErrorObj)
        {
            // If the shared parameter check on the exception and error object fails, nothing is
            // recorded or logged.
            if (CCommonOperation.CheckMethodParameters(objEx, AErrorObj))
            {
                if (AErrorObj == null)
                {
                    // Replacing a null AErrorObj through ref hands the new object back to the
                    // caller, though the final ErrorTransact call clears its entries once they are
                    // logged.
                    AErrorObj = new CErrorMsg();
                }
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                        objEx.Message, objEx, ref AErrorObj);

                ErrorTransact(AErrorObj);
            }
        }

        /// <summary>
        /// Remarks: ErrorTransact API 系统异常信息处理(只写日志，不足成字符串)。
        /// </summary>
        /// <param name="objEx">错误信息</param>
        protected virtual void ErrorTransact(Exception objEx, ref byte[] AErrorData)
        {
            IErrorMsg vErrorObj;
            // The error state travels as bytes. An existing buffer is deserialized, and without
            // one the inherited m_ErrorObj is used. The exception is then added and the object is
            // serialized back into AErrorData.
            if (CCommonOperation.CheckMethodParameters(objEx, AErrorData))
            {
                if (AErrorData != null)
                {
                    vErrorObj = CCommonOperation.DeserializeErrorObj(AErrorData);
                }
                else
                {
                    vErrorObj = GetErrorObj(ref m_ErrorObj);
                }

                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                        objEx.Message, objEx, ref vErrorObj);
                // Serializing happens before the final ErrorTransact clears the object, so the
                // bytes handed back are taken while the new entry is still present.
                AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)vErrorObj);

                ErrorTransact(vErrorObj);
            }
        }

        /// <summary>
        /// Remarks: WriteLog API 处理文件打印相关。
        /// </summary>
        /// <param name="LogText">日志</param>
        protected void WriteLog(string LogText)
        {
            // Nothing is written while IsOutputLog is false; the flag is also passed on to the log
            // helper.
            if (IsOutputLog)
                LogManager.WriteLog(LogText, IsOutputLog);
        }


        /// <summary>
        /// Remarks: WriteErrorLog API 处理文件打印相关。
        /// </summary>
        /// <param name="LogText">错误日志</param>
        protected void WriteErrorLog(string LogText)
        {
            if (IsOutputLog)
                LogManager.WriteErrorLog(LogText, IsOutputLog);
        }
        #endregion
    }
}
