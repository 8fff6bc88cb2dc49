/*
 * Base for manager objects. It holds the role, brand ID, current user and data service that
 * derived managers work with, and reaches its error, log, security, serialization and path helpers
 * through one CHelperContainer; the role constructors create that container before they call the
 * virtual Init. Errors come in through the ErrorTransact overloads, which turn strings, exceptions
 * or serialized error data into logged and displayed messages, most of them headed with the
 * calling class and method. A small keyed message table lets subclasses register texts once and
 * later raise them as errors by name. The remaining members build empty schema tables, create
 * login-time service objects from client configuration, wrap system data for distributed calls and
 * set up test data services.
 */
#region Using Directives

using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using quaveTia.Common.Data;

#endregion Using Directives

namespace quaveTia.Common
{
    /// <summary>
    /// 管理基类
    /// </summary>
    [Serializable]
    public class CBaseManager: CBaseDomainController
    {
        #region 属性说明

        /// <summary>
        /// 提示信息Table，该对象用于存储提示信息的Table
        /// </summary>
        private DataTable m_MessageTable = null;

        /// <summary>
        /// 品牌ID
        /// </summary>
        public string BrandID
        {
            get { return m_BrandID; }
            set { m_BrandID = value; }
        }

        /// <summary>
        /// 数据服务接口
        /// </summary>
        public virtual IDataAccess DataSvc
        {
            // The data service is read-only here. It is supplied by the constructors, the
            // InitService overloads or the test-environment helpers.
            get { return m_DataSvc; }
        }

        /// <summary>
        /// 系统配置角色
        /// </summary>
        public ISysConfigRole SysConfigRole
        {
            get { return m_SysConfigRole; }
            set { m_SysConfigRole = value; }
        }

        /// <summary>
        /// 当前用户
        /// </summary>
        public IUserInfo UserInfo
        {
            get { return m_UserInfo; }
            set { m_UserInfo = value; }
        }

        /// <summary>
        /// Helper的容器
        /// </summary>
        protected CHelperContainer HelperManager
        {
            get { return m_HelperContainer; }
            set { m_HelperContainer = value; }
        }

        /// <summary>
        /// 软件路径服务
        /// </summary>
        protected ConfigurationManagerHelper ConfigurationManager
        {
            // Like every helper-backed property below, this reads through HelperManager, so it
            // throws a NullReferenceException if no container has been assigned.
            get { return HelperManager.ConfigurationManager; }
        }

        /// <summary>
        /// 软件路径服务
        /// </summary>
        protected CSoftPathConfigHelper SoftPathManger
        {
            get { return HelperManager.SoftPathManger; }
        }

        /// <summary>
        /// 错误信息对象
        /// </summary>
        [NonSerialized()]
        protected IErrorMsg m_ErrorObj = new CErrorMsg();

        /// <summary>
        /// 语言类型
        /// </summary>
        protected enumConvertFlag LanagueType
        {
            get { return m_LanagueType; }
            set { m_LanagueType = value; }
        }


        /// <summary>
        /// 错误管理对象
        /// </summary>
        protected ErrorManagerHelper ErrorManager
        {
            get { return HelperManager.ErrorManager; }
        }

        /// <summary>
        /// 日志管理对象
        /// </summary>
        protected LogManagerHelper LogManager
        {
            get { return HelperManager.LogManager; }
        }

        /// <summary>
        /// 安全验证对象
        /// </summary>
        protected SecurityHelper SecuritySvc
        {
            get { return HelperManager.SecurityManager; }
            // The setter replaces the security helper inside the container itself, so every reader
            // of that container sees the new instance.
            set { HelperManager.SecurityManager = value; }
        }

        /// <summary>
        /// 数据对象
        /// </summary>
        protected CSerializeHelper SerialObj
        {
            get { return HelperManager.SerializeManager; }
            set { HelperManager.SerializeManager = value; }
        }

		/// <summary>
        /// 错误信息对象
        /// </summary>
		[NonSerialized()]
        protected IErrorMsg m_objErrorReturn = new CErrorMsg();

        /// <summary>
        /// 品牌ID
        /// </summary>
        protected string m_BrandID = string.Empty;

        /// <summary>
        /// 公共操作对象
        /// </summary>
        protected CCommonOperation m_CommOp = new CCommonOperation();

        /// <summary>
        /// 打印级别
        /// </summary>
        protected bool IsOutputLog
        {
            get { return m_IsOutputLog; }
            set { m_IsOutputLog = value; }
        }


        #endregion

         #region 构造函数


        /// <summary>
        /// 公共构造函数
        /// </summary>
        public CBaseManager()
        {
        }

        /// <summary>
        /// 角色构造函数
        /// </summary>
        /// <param name="ARole">角色信息</param>
        public CBaseManager(ISysConfigRole ARole, IDataAccess ADataSvc)
		{
            // The container is created before Init runs, so an overriding Init can already use
            // ErrorManager, LogManager and the other helper-backed properties.
            this.SysConfigRole = ARole;
            HelperManager = new CHelperContainer();

            // This overload resets the brand ID to empty. The three-argument overload takes it
            // from the caller instead.
            m_BrandID = string.Empty;

            this.m_DataSvc = ADataSvc;

			
			Init();

		}

        /// <summary>
        /// 角色构造函数
        /// </summary>
        /// <param name="ARole">角色信息</param>
        public CBaseManager(ISysConfigRole ARole)
        {
            // This overload leaves the brand ID and data service untouched, so they have to come
            // later through InitService.
            this.SysConfigRole = ARole;
            HelperManager = new CHelperContainer();

            Init();

        }

        /// <summary>
        /// 角色构造函数
        /// </summary>
        /// <param name="ARole">角色信息</param>
        public CBaseManager(ISysConfigRole ARole,string ABrandID, IDataAccess ADataSvc)
        {
            this.SysConfigRole = ARole;
            HelperManager = new CHelperContainer();

            m_BrandID = ABrandID;

            this.m_DataSvc = ADataSvc;


            // Init runs last, after the role, helpers, brand ID and data service are all in place.
            Init();
        }




        /// <summary>
        /// 初始化类
        /// </summary>
        protected virtual void Init()
        {
        }



        #endregion

		#region 错误/提示 处理


        /// <summary>
        /// 判断MessageTable是否实例化
        /// </summary>
        private void CheckMessageTable()
        {
            // The table is built lazily on first use with two string columns. The name column is
            // the primary key, which is what lets Rows.Contains and Rows.Find look rows up by
            // name.
            if (m_MessageTable == null)
            {
                m_MessageTable = new DataTable();
                m_MessageTable.Columns.Add(TMessageTable.MessageName, typeof(string));
                m_MessageTable.Columns.Add(TMessageTable.Message, typeof(string));

                //设置主键
                DataColumn[] Keys = new DataColumn[1];
                Keys[0] = m_MessageTable.Columns[TMessageTable.MessageName];
                m_MessageTable.PrimaryKey = Keys;
            }
        }

        /// <summary>
        /// 注册提示信息
        /// </summary>
        /// <param name="AMessageName">提示信息名称</param>
        /// <param name="AMessage">提示信息</param>
        public virtual void RegisterMessage(string AMessageName, string AMessage)
        {
            this.CheckMessageTable();

            // Registration is first-wins: a name that is already present keeps its original text,
            // and the new text is dropped without notice.
            if (!m_MessageTable.Rows.Contains(AMessageName))
            {
                this.m_MessageTable.Rows.Add(AMessageName, AMessage);
                // AcceptChanges marks the new row as Unchanged, so the table never carries pending
                // additions.
                m_MessageTable.AcceptChanges();
            }
        }

        /// <summary>
        /// 获取提示信息
        /// </summary>
        /// <param name="AMessageName">提示信息名称</param>
        public virtual string GetMessage(string AMessageName)
        {
            this.CheckMessageTable();

            string lstrMessage = string.Empty;
            // A null or empty name, or a name that was never registered, yields an empty string.
            if (!string.IsNullOrEmpty(AMessageName))
            {
                DataRow row = null;
                row = m_MessageTable.Rows.Find(AMessageName);
                if (row != null)
                {
                    // The stored text is passed through GetLocalString before it is returned, so
                    // callers get its converted form rather than the raw registered text.
                    lstrMessage = GetLocalString(row[TMessageTable.Message].ToString());
                }
            }
            return lstrMessage;
        }

        /// <summary>
        /// 调用信息类
        /// </summary>
        /// <param name="AMessageName">信息类名称</param>
        /// <param name="AErrorObj">错误对象</param>
        protected void SetErrorMessageByName(string AMessageName, ref IErrorMsg AErrorObj)
        {
            // GetMessage returns an empty string for unknown names, and SetErrorMessage ignores
            // empty text, so an unregistered name leaves AErrorObj unchanged.
            string lstrMessage = GetMessage(AMessageName);

            this.SetErrorMessage(lstrMessage, ref AErrorObj);
        }

        /// <summary>
        /// 设置错误信息
        /// </summary>
        /// <param name="AErrorObj">错误对象</param>
        /// <param name="AMessage">信息</param>
        protected void SetErrorMessage(string AMessage, ref IErrorMsg AErrorObj)
        {
            if (!string.IsNullOrEmpty(AMessage))
            {
                // Every message is filed under the fixed key Error_SysException, with no exception
                // object attached.
                ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", AMessage, null, ref AErrorObj);
            }
        }
        #endregion

        #region 服务初始化
        

        #region InitService 成员

        /// <summary>
        /// 初始化数据服务接口
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="ADataAccess">数据服务接口信息</param>
        /// </summary>
        public virtual void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess)
        {
            // Each InitService overload overwrites only the fields it takes. For example,
            // InitService(user) keeps the brand ID and data service that were set earlier.
            this.UserInfo = AUserInfo;
            m_BrandID = ABrandID;
            this.m_DataSvc = ADataAccess;

        }


        /// <summary>
        /// 初始化数据服务接口
        /// <param name="AUserInfo">用户信息</param>
        /// </summary>
        public virtual void InitService(IUserInfo AUserInfo, string ABrandID)
        {
            this.UserInfo = AUserInfo;
            m_BrandID = ABrandID;
        }

        /// <summary>
        /// 初始化数据服务接口
        /// <param name="AUserInfo">用户信息</param>
        /// </summary>
        public virtual void InitService(IUserInfo AUserInfo)
        {
            this.UserInfo = AUserInfo;
        }

		/// <summary>
        /// 初始化数据服务接口
        /// <param name="ADataAccess">数据服务接口信息</param>
        /// </summary>
		public virtual void InitService(IDataAccess ADataAccess)
        {
            this.m_DataSvc = ADataAccess;
        }

        #endregion

        #endregion


        #region Prepare Method

        /// <summary>
        /// 获取父单元数据表结构-为了简化操作,没考虑字表
        /// </summary>
        /// <param name="ATableName">表名</param>
        /// <returns></returns>
        protected quaveTia.Common.Data.ExDataTable GetParentIDSchema(string ATableName)
        {
            // This delegates to the CCommonOperation instance that is created together with this
            // object.
            return m_CommOp.GetParentIDSchema(ATableName);
        }

        /// <summary>
        /// 获取结果集定义表数据结构
        /// </summary>
        /// <returns></returns>
        protected quaveTia.Common.Data.ExDataTable GetResultTableSchema()
        {
            quaveTia.Common.Data.ExDataTable returnTable = new quaveTia.Common.Data.ExDataTable();
            // Both columns of the result definition table hold byte arrays.
            // GetChildResultTableSchema differs only in typing m_1 as a string.
            returnTable.Columns.Add("m_1", typeof(byte[]));
            returnTable.Columns.Add("m_2", typeof(byte[]));
            return returnTable;

        }

        /// <summary>
        /// 获取结果集定义子表数据结构
        /// </summary>
        /// <returns></returns>
        protected quaveTia.Common.Data.ExDataTable GetChildResultTableSchema()
        {
            quaveTia.Common.Data.ExDataTable returnTable = new quaveTia.Common.Data.ExDataTable();
            returnTable.Columns.Add("m_1", typeof(string));
            returnTable.Columns.Add("m_2", typeof(byte[]));
            return returnTable;

        }

        /// <summary>
        /// 获取同步更新请求入口参数表
        /// 
        /// </summary>
        /// <returns></returns>
        protected quaveTia.Common.Data.ExDataTable GetSyncRequestTable()
        {
            quaveTia.Common.Data.ExDataTable returnTable = new quaveTia.Common.Data.ExDataTable();

            // The table gets a fixed name and five columns: a string name followed by four long
            // counters (last row version, provider max row version, amount and total amount). It
            // comes back with no rows.
            returnTable.TableName = TDataRequestTableField.TableName;

            returnTable.Columns.Add(TDataRequestTableField.Name, typeof(string));

            returnTable.Columns.Add(TDataRequestTableField.LastRowVersion, typeof(long));

            returnTable.Columns.Add(TDataRequestTableField.ProviderMaxRowVersion, typeof(long));

            returnTable.Columns.Add(TDataRequestTableField.Amount, typeof(long));

            returnTable.Columns.Add(TDataRequestTableField.TotalAmount, typeof(long));
            return returnTable;

        }





        #endregion

        #region IERRORBASE 成员


        /// <summary>
        /// 错误处理(转换)
        /// </summary>
        /// <param name="AErrorMmsg">错误信息</param>
        public override void ErrorTransact(string AErrorMmsg)
        {
            // Frame 0 is this method, so frame 1 is whoever called ErrorTransact, and the log
            // entry is headed with that caller as Class.Method(). Routing the call through another
            // helper method would put that helper's name there instead.
            StackTrace ST = new StackTrace();
            string lstrMethodsName = ST.GetFrame(1).GetMethod().Name;
            string lstrClassName = ST.GetFrame(1).GetMethod().DeclaringType.Name;
            string lstrFullMethodName = lstrClassName + "." + lstrMethodsName + "()";

            // The text is logged first and then shown. This overload has no error object, so
            // nothing is cleared.
            ErrorManager.WriteErrorLog(string.Format("{0}:\r\n{1}", lstrFullMethodName, AErrorMmsg));
            this.ShowErrorMessage(AErrorMmsg);
        }

        /// <summary>
        /// 错误处理(转换)
        /// param name="AErrorObj">错误信息对象
        /// </summary>
        public override void ErrorTransact(IErrorMsg AErrorObj)
        {
            // A null or empty error object is ignored entirely: nothing is logged, shown or
            // cleared.
            if ((AErrorObj != null) && (AErrorObj.Count > 0))
            {
                StackTrace ST = new StackTrace();
                string lstrMethodsName = ST.GetFrame(1).GetMethod().Name;
                string lstrClassName = ST.GetFrame(1).GetMethod().DeclaringType.Name;
                string lstrFullMethodName = lstrClassName + "." + lstrMethodsName + "()";

                ErrorManager.WriteErrorLog(string.Format("{0}:\r\n{1}", lstrFullMethodName, ErrorManager.GetErrorInfo(AErrorObj)));
                this.ShowErrorMessage(AErrorObj);
                // Clearing comes last, after logging and showing, so the caller gets back an
                // emptied object it can reuse.
                ErrorManager.ClearAllError(ref AErrorObj);
            }
        }

        /// <summary>
        /// 错误处理(转换)
        /// </summary>
        /// <param name="AErrorData">序列化错误信息数据</param>
        public virtual void ErrorTransact(byte[] AErrorData)
        {
            IErrorMsg objError;
            // Data rejected by CheckMethodParameters is ignored. Otherwise the error is
            // deserialized, logged without a caller prefix and shown, and the byte array itself is
            // left as it was.
            if (CCommonOperation.CheckMethodParameters(AErrorData))
            {
                objError = CCommonOperation.DeserializeErrorObj(AErrorData);
                ErrorManager.WriteErrorLog(ErrorManager.GetErrorInfo(objError));
                this.ShowErrorMessage(objError);
            }
        }

        /// <summary>
        /// 错误处理(转换)
        /// </summary>
        /// <param name="objEx">错误信息对象</param>
        public override void ErrorTransact(Exception objEx)
        {
            if (objEx != null)
            {
                IErrorMsg objError = null;
                // The exception's message and the exception itself are added to the object that
                // GetErrorObj returns for m_objErrorReturn, and that object is cleared at the end
                // of this overload.
                objError = GetErrorObj(ref m_objErrorReturn);
                ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref objError);
                StackTrace ST = new StackTrace();
                string lstrMethodsName = ST.GetFrame(1).GetMethod().Name;
                string lstrClassName = ST.GetFrame(1).GetMethod().DeclaringType.Name;
                string lstrFullMethodName = lstrClassName + "." + lstrMethodsName + "()";

                ErrorManager.WriteErrorLog(string.Format("{0}:\r\n{1}", lstrFullMethodName, ErrorManager.GetErrorInfo(objError)));
                this.ShowErrorMessage(objError);
                ErrorManager.ClearAllError(ref objError);
            }
        }

        /// <summary>
        /// 错误处理(转换)
        /// </summary>
        /// <param name="objEx">错误信息对象</param>
        /// <param name="AErrorObj"></param>
        public override void ErrorTransact(Exception objEx, ref IErrorMsg AErrorObj)
        {

            // When the check passes and AErrorObj is null, a new CErrorMsg is created and handed
            // back through the ref parameter before the exception is recorded in it.
            if (CCommonOperation.CheckMethodParameters(objEx, AErrorObj))
            {
                if (AErrorObj == null)
                {
                    AErrorObj = new CErrorMsg();
                }
                ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
                StackTrace ST = new StackTrace();
                string lstrMethodsName = ST.GetFrame(1).GetMethod().Name;
                string lstrClassName = ST.GetFrame(1).GetMethod().DeclaringType.Name;
                string lstrFullMethodName = lstrClassName + "." + lstrMethodsName + "()";

                ErrorManager.WriteErrorLog(string.Format("{0}:\r\n{1}", lstrFullMethodName, ErrorManager.GetErrorInfo(AErrorObj)));
                this.ShowErrorMessage(AErrorObj);
                ErrorManager.ClearAllError(ref AErrorObj);

            }
        }

        /// <summary>
        /// 错误处理(转换)
        /// </summary>
        /// <param name="objEx">错误信息对象</param>
        /// <param name="AErrorData">序列化错误信息数据</param>
        public override void ErrorTransact(Exception objEx, ref byte[] AErrorData)
        {
            IErrorMsg objError;

            if (CCommonOperation.CheckMethodParameters(objEx, AErrorData))
            {
                // Existing serialized errors are deserialized so that the exception is appended to
                // them. Without prior data, the object behind m_objErrorReturn is used instead.
                if (AErrorData != null)
                {
                    objError = (IErrorMsg)CCommonOperation.DeserializeErrorObj(AErrorData);
                }
                else
                {
                    objError = GetErrorObj(ref m_objErrorReturn);
                }

                ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref objError);

                // The updated errors are serialized back into AErrorData before logging and
                // clearing, so the bytes the caller receives are not affected by the later
                // ClearAllError. The cast requires the error object to be a CErrorMsg.
                AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)objError);
                StackTrace ST = new StackTrace();
                string lstrMethodsName = ST.GetFrame(1).GetMethod().Name;
                string lstrClassName = ST.GetFrame(1).GetMethod().DeclaringType.Name;
                string lstrFullMethodName = lstrClassName + "." + lstrMethodsName + "()";

                ErrorManager.WriteErrorLog(string.Format("{0}:\r\n{1}", lstrFullMethodName, ErrorManager.GetErrorInfo(objError)));
                this.ShowErrorMessage(objError);
                ErrorManager.ClearAllError(ref objError);
            }
        }

        #endregion

        #region 创建登录前使用的远程对象

        /// <summary>
        /// 获取登录前使用的服务对象
        /// </summary>
        /// <param name="AType">服务对象类型</param>
        /// <returns>服务对象</returns>
        public IService GetLoginServiceObject(Type AType)
        {
            IService returnObj = null;
            IErrorMsg objError = new CErrorMsg();
            // loginAppSetting supplies the default client configuration. The user configuration
            // file path it reports is loaded further down into a second settings manager, whose
            // server entries take precedence.
            CAppSettingManager loginAppSetting = new CAppSettingManager(this.SysConfigRole.AppRole);
            CClientAppConfigManager loginConfigManager = loginAppSetting.GetConfigManager(EPlatformType.Application);
            string loginFilePath = loginAppSetting.GetUserConfigFilePath(EPlatformType.Application);
            // Without a configuration manager the method returns null and reports nothing.
            if (loginConfigManager != null)
            {
                // The lookup uses the type's short Name, not its namespace-qualified name.
                CRemoteObjectConfig objConfig = loginConfigManager.GetRemoteObjectConfig(AType.Name);
               
                if(objConfig != null)
                {
                    // Only a config marked Local on both ObjectType and ServiceType is created
                    // in-process. Every other combination goes through CreatorRemoteObject with
                    // server information attached to the config.
                    if ((objConfig.ObjectType == ServiceComponentType.Local) && (objConfig.ServiceType == EServiceType.Local))
                    {

                        returnObj = (IService)CreatorLocalObject(objConfig, ref objError);

                    }
                    else
                    {
                        CAppSettingManager setting = new CAppSettingManager(this.SysConfigRole.AppRole);
                        // The user configuration file is loaded only if it exists. Otherwise
                        // inputConfigManager comes from a settings manager that has loaded
                        // nothing.
                        if (System.IO.File.Exists(loginFilePath))
                        {
                            setting.LoadAppConfiguration(loginFilePath);
                        }
                        CClientAppConfigManager inputConfigManager = setting.GetConfigManager(EPlatformType.Application);
                        CRemoteServerInfo objServer = null;

                        // Remote on both fields selects the remote accounts server. Any mixed
                        // pairing, such as a Local ObjectType with a Remote ServiceType, selects
                        // the local accounts server. In both cases the user configuration wins,
                        // and the default configuration is used when the user configuration has no
                        // entry.
                        if ((objConfig.ObjectType == ServiceComponentType.Remote) && (objConfig.ServiceType == EServiceType.Remote))
                        {
                            objServer = inputConfigManager.GetRemoteAccountsServer();
                            if (objServer == null)
                            {
                                objServer = loginConfigManager.GetRemoteAccountsServer();
                            }

                            objConfig.RemoteServerInfo = objServer;
                        }
                        else
                        {
                            objServer = inputConfigManager.GetLocalAccountsServer();


                            if (objServer == null)
                            {
                                objServer = loginConfigManager.GetLocalAccountsServer();
                            }
                            objConfig.RemoteServerInfo = objServer;
                        }


						returnObj = (IService)CreatorRemoteObject(AType,objConfig, ref objError);
                    }
                    // Errors collected while creating the object are logged, shown and cleared
                    // here. The created object, or null, is still returned.
                    this.ErrorTransact(objError);
                }
                else
                {
                    // An unknown service name raises an exception through ErrorManager, with the
                    // message converted for the role's language type.
                    ErrorManager.RaiseException(CCommonOperation.mthCustomConvert(string.Format("服务：\"{0}\"不存在。", AType.Name), this.SysConfigRole.LanguageType));
                }
                
            }
            return returnObj;
        }

        #endregion

        #region 分布式数据包装

        /// <summary>
        /// 增加系统数据
        /// </summary>
        /// <param name="ASysData"></param>
        public void BeginTransactSystemData(byte[] ASysData)
        {
            // Unlike the property methods below, this one does not check DataWrapSvc for null.
            this.DataWrapSvc.SystemData = ASysData;
        }

        /// <summary>
        /// 增加自定义属性
        /// </summary>
        /// <param name="AName"></param>
        /// <param name="AData"></param>
        public void AddSysDataProperty(string AName, object AData)
        {
            // AddSysDataProperty, GetSysDataProperty and ClearSysDataProperty do nothing, or
            // return null, when no wrapper is available.
            if (null != this.DataWrapSvc)
            {
                this.DataWrapSvc.AddSysDataProperty(AName, AData);
            }
        }

        /// <summary>
        /// 获取自定义属性
        /// </summary>
        /// <param name="AName"></param>
        /// <returns></returns>
        public object GetSysDataProperty(string AName)
        {
            object returnObj = null;
            if (null != this.DataWrapSvc)
            {
                returnObj = this.DataWrapSvc.GetSysDataProperty(AName);
            }
            return returnObj;
        }

        /// <summary>
        /// 清除系统属性
        /// </summary>
        /// <param name="AName"></param>
        public void ClearSysDataProperty(string AName)
        {

            if (null != this.DataWrapSvc)
            {
                this.DataWrapSvc.ClearSysDataProperty(AName);
            }
        }


        /// <summary>
        /// 获取系统数据
        /// </summary>
        /// <returns></returns>
        public byte[] EndTransactSystemData(quaveTia.Common.IErrorMsg AErrorObj)
        {
            // The errors are handed to the wrapper before ClearAllError runs. The expected
            // sequence is BeginTransactSystemData, then any property calls, then this method,
            // which returns the wrapper's SystemData.
            this.DataWrapSvc.AddError(AErrorObj);
            ErrorManager.ClearAllError(ref AErrorObj);
            return this.DataWrapSvc.SystemData;
        }
        #endregion

        
        #region 空白函数

        /// <summary>
        /// 空白函数
        /// </summary>
        /// <returns>空白函数</returns>
        public int Nothing()
        {
            // This always returns 1 and touches no state.
            return 1;
        }

        #endregion

        #region 获取页面信息

        /// <summary>
        /// 获取页面信息
        /// </summary>
        /// <param name="AUrl">页面信息</param>
        /// <returns>页面信息</returns>
        public string GetWebPageInfo(string AUrl)
        {
            StringBuilder returnString = new StringBuilder();
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(AUrl);
            // A proxy is applied only when a role is present. It comes from the platform
            // configuration for the role and the current user, and it is set both on this request
            // and as the process-wide default through GlobalProxySelection.
            if (this.SysConfigRole != null)
            {
                System.Net.IWebProxy objProxy = (this.SysConfigRole.PlatformConfigManager.GetPlatformConfig(this.SysConfigRole, this.UserInfo)).DefaultProxy.GetDefaultProxy();
                GlobalProxySelection.Select = objProxy;
                objRequest.Proxy = objProxy;
            }
            // GetResponse throws a WebException for failed requests and error status codes, and
            // those reach the caller. A successful body is read whole by a StreamReader using its
            // default encoding detection.
            HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();
            Stream objStreamOld = objResponse.GetResponseStream();
            StreamReader objReaderOld = new StreamReader(objStreamOld);
            returnString.Append(objReaderOld.ReadToEnd());
            objReaderOld.Close();
            return returnString.ToString();
        }
        #endregion

        #region Test

        /// <summary>
        /// 打印错误配置信息
        /// </summary>
        /// <param name="AErrorCode">错误配置编号</param>
        /// <param name="AErrorObj">错误信息接口</param>
        protected virtual void SetErrorMsg(int AErrorCode, ref IErrorMsg AErrorObj)
        {
            // The ? placeholder is bound by position to the single parameter created next, which
            // carries AErrorCode.
            string lstrSql = string.Format(@"select * from {0} where ({1} = ?)  ", "T_ErrorDefine", "m_error_code");
            IDataParameter[] objParams = null;

            DataSvc.CreateDBParameters(1, out objParams);
            objParams[0].Value = AErrorCode;

            DataTable objTable = null;

            DataSvc.GetDataTable(lstrSql, ref objTable, ref AErrorObj, objParams);

            // Only the first matching row's m_content_cn text is used. When no row is found, this
            // method adds nothing to AErrorObj.
            if ((objTable != null) && (objTable.Rows.Count > 0))
            {
                string lstrContext = objTable.Rows[0]["m_content_cn"].ToString();
                ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", lstrContext, null, ref AErrorObj);
            }
        }

        /// <summary>
        /// 设置数据表主键
        /// </summary>
        /// <param name="ATable">数据表</param>
        /// <param name="AKeys">主键数组</param>
        protected void SetPrimaryKey(DataTable ATable, params string[] AKeys)
        {
            // Columns are looked up by name in the given order, so the key's column order follows
            // AKeys. An empty AKeys sets an empty key array, which removes the primary key.
            DataColumn[] PrimaryKeys = new DataColumn[AKeys.Length];
            for (int i = 0; i < AKeys.Length; i++)
            {
                PrimaryKeys[i] = ATable.Columns[AKeys[i]];
            }
            ATable.PrimaryKey = PrimaryKeys;
        }


        #endregion

        #region ADO

        /// <summary>
        /// 获取新生ID数据表结构
        /// </summary>
        /// <param name="ATableName">表名</param>
        /// <returns></returns>
        protected quaveTia.Common.Data.ExDataTable GetNewIDSchema(string ATableName)
        {
            return m_CommOp.GetNewIDSchema(ATableName);
        }

        /// <summary>
        /// 设置新生ID表主键
        /// </summary>
        /// <param name="ATable">新生ID表</param>
        protected void SetNewIDTablePK(quaveTia.Common.Data.ExDataTable ATable)
        {
            // A key is set only when the table has none, and the key column is m_OldRID. A table
            // that already has a key is left unchanged, so repeated calls are harmless.
            if ((ATable.PrimaryKey == null) || (ATable.PrimaryKey.Length == 0))
            {
                //设置主键
                DataColumn[] Keys = new DataColumn[1];

                Keys[0] = ATable.Columns["m_OldRID"];
                ATable.PrimaryKey = Keys;
            }
        }

        #endregion

        #region 设置服服务器地址

        /// <summary>
        /// 获取服务器地址
        /// </summary>
        /// <param name="AServerInfo">服务器地址信息</param>
        /// <returns>服务器地址</returns>
        public string GetServerURL(CRemoteServerInfo AServerInfo)
        {
            return string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
        }

        /// <summary>
        /// 获取服务器IP
        /// </summary>
        /// <param name="AServerInfo">服务器地址信息</param>
        /// <returns>服务器地址</returns>
        public string GetServerIP(CRemoteServerInfo AServerInfo)
        {
            return string.Format("{0}:{1}", AServerInfo.IP, AServerInfo.Port);
        }


        #endregion

		#region 创建测试环境
		/// <summary>
        /// 创建环境
        /// </summary>
        /// <param name="ADBInfo">数据连接库参数</param>
        protected void CreateTestEnvironment(CDBInfo ADBInfo)
        {
            // Access databases use the Jet provider with FileName as the data source. Every other
            // DBMSID gets a SQLOLEDB string built from host, database, user and password. Either
            // way the generated string overwrites any ConnectionString already on ADBInfo.
            if (ADBInfo.DBMSID == EDatabaseName.MSACCESS)
            {
                ADBInfo.ConnectionString = String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=True",
                                                        ADBInfo.FileName);
            
            }
            else
            {
                ADBInfo.ConnectionString = String.Format("Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};User ID={2};Password={3};Persist Security Info=False",
                                                        ADBInfo.HostName, ADBInfo.DBName, ADBInfo.UserName, ADBInfo.PassWord);
            }

            m_DataSvc = GetTestDataSvc(ADBInfo);
        }


        /// <summary>
        /// 创建环境
        /// </summary>
        /// <param name="ADBName">数据库名称</param>
        /// <param name="AConnectionString">数据库链接串</param>
        protected void CreateTestEnvironment(string ADBName, string AConnectionString)
        {
            // GetTestDataSvc reads only DBName and ConnectionString from this object. The other
            // fields set here are fixed descriptive values.
            CDBInfo objDBInfo = new CDBInfo();
            objDBInfo.DBName = ADBName;
            objDBInfo.ConnectionString = AConnectionString;
            objDBInfo.OleProvider = "SQLOLEDB.1";
            objDBInfo.DBMSID = EDatabaseName.OLEDB;
            objDBInfo.DBMSName = "MSSQL2000";
            objDBInfo.HostName = "192.168.1.26";
            objDBInfo.UserName = "sa";
            objDBInfo.PassWord = "YOUR_PASSWORD";


            m_DataSvc = GetTestDataSvc(objDBInfo);
        }


		        /// <summary>
        /// 获取测试数据服务对象
        /// </summary>
        /// <param name="ADBInfo">数据库信息</param>
        /// <returns></returns>
        protected IDataAccess GetTestDataSvc(CDBInfo ADBInfo)
        {
            // An existing data service registered under the application name and database name is
            // reused. Only when none is found is a new one created, always with the OLEDB type
            // whatever DBMSID says. Any errors from either call go into m_objErrorReturn.
            IDataAccess returnObj = this.SysConfigRole.AppRole.DataSvcManager.GetDataSvc(this.SysConfigRole.AppName, ADBInfo.DBName, ref m_objErrorReturn);

            if (returnObj == null)
            {
                returnObj = this.SysConfigRole.AppRole.DataSvcManager.CreateDataSvc(this.SysConfigRole.AppName, ADBInfo.DBName, ADBInfo.ConnectionString, EDatabaseName.OLEDB, false, ref m_objErrorReturn);
            }

            return returnObj;
        }
        #endregion




        #region 私有常数

        /// <summary>
        /// These are the column names of the message table. MessageName is its primary key column.
        /// </summary>
        private class TMessageTable
        {
            internal static string TableName = "TMessageTable";
            internal static string MessageName = "m_name";
            internal static string Message = "m_msg";
        }
        #endregion



    }
}
