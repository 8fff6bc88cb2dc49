/*
 * Business-object container built on a DataSet, where each table is one business entity and the
 * set offers creation and modification of them. Init builds a CHelperContainer and takes the
 * error, security and serialization helpers from it, then creates the domain service from the
 * configuration role. Most protected members forward to those helpers, to the static
 * ConfigurationManagerHelper or to CCommonOperation. The ErrorTransact overloads put an exception
 * into an error object, write it to the error log when it holds entries, and then clear it.
 * Logging does nothing unless IsOutputLog has been set.
 */
using System.Collections;
using System.Runtime.InteropServices;
using System;
using System.Security.Principal;
using System.Collections.Generic;

using quaveTia.Common.Data;
using quaveTia.Common.Utility.Interface;

namespace quaveTia.Common
{
    /// <summary>
    /// 容器基类，系统内所有业务对象的超类，每个数据集(DataSet)只能包含一个实体对象(BD)；一个列或多个列
    /// 的结合同时也是该实体对象的主键，该实体对象可以是单一对象也可以是集合(Collection
    /// 支持新建和修改.
    /// </summary>
    [Serializable]
    [ComDefaultInterface(typeof(IBaseBizManager))]
    [ClassInterface(ClassInterfaceType.None)]
    public class BaseContainerClass : ExDataSet, IBaseBizManager, IDisposable
    {
        /// <summary>
        /// Configuration role handed to the domain service in Init; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        protected ISysConfigRole m_SysConfigRole;
        protected CBaseManagerEx m_Svc;

        //帮助类.
        protected CHelperContainer m_HelperContainer;
        protected CServerInfo m_ServerInfo;
        private SecurityHelper m_SecuritySvc;

        /// <summary>
        /// Reads through the helper container, so it is usable only after Init has run.
        /// </summary>
        protected LogManagerHelper LogManager
        {
            get
            {
                return m_HelperContainer.LogManager;
            }
        }
        protected CSerializeHelper m_SerialObj;

        /// <summary>
        /// Trace是否输出.
        /// </summary>
        [NonSerialized]
        protected bool m_IsOutputLog;
        /// <summary>
        /// Defaults to false, so WriteLog and WriteErrorLog do nothing until a caller turns it on.
        /// </summary>
        protected bool IsOutputLog
        {
            set
            {
                this.m_IsOutputLog = value;
            }
            get
            {
                return this.m_IsOutputLog;
            }
        }

        [NonSerialized]
        protected IDataAccess m_DataSvc;

        /// <summary>
        /// Private alias for m_Svc, used by GetServiceObject.
        /// </summary>
        private CBaseManagerEx DomainSvc
        {
            get
            {
                return this.m_Svc;
            }
        }

        /// <summary>
        /// Number of entity tables in the container, not a row count.
        /// </summary>
        public int Count
        {
            get
            {
                return this.Tables.Count;
            }
        }

        public IDataAccess DataSvc
        {
            get
            {
                return this.m_DataSvc;
            }
        }

        #region "构造函数"

        public BaseContainerClass()
        {
            this.Init();
        }

        /// <summary>
        /// Passing a null formatter makes ExDataSet fall back to its default DataSetFormater; the
        /// role is stored before Init because Init hands it to CBaseManagerEx.
        /// </summary>
        public BaseContainerClass(string AName,ISysConfigRole ASysConfigRole)
            : base(AName, null)
        {
            this.m_SysConfigRole = ASysConfigRole;
            this.Init();
        }

		#endregion "构造函数"

        #region "初始化函数"

        /// <summary>
        /// Order matters: the helper container must exist before the next three lines read from it.
        /// Assigning m_ErrorManager replaces the ErrorManagerHelper(false) created by the ExDataSet
        /// field initializer.
        /// </summary>
        private void Init()
        {
            //10070527.首先构造帮助工具集合.
            this.m_HelperContainer = new CHelperContainer();

            this.m_ErrorManager = this.m_HelperContainer.ErrorManager;
            this.m_SecuritySvc = this.m_HelperContainer.SecurityManager;
            this.m_SerialObj = this.m_HelperContainer.SerializeManager;

            // The domain service receives whatever m_SysConfigRole holds at this moment, which is
            // null for the parameterless constructor.
            this.m_Svc = new CBaseManagerEx(this.m_SysConfigRole);
            this.m_ServerInfo = new CServerInfo();
        }

		#endregion "初始化函数"

        #region "析够函数"

        /// <summary>
        /// 实现内存自动管理
        /// </summary>
        public void Dispose()
        {
            // Public entry of the dispose pattern; all work happens in the protected overload.
            this.Dispose(true);
        }

        /// <summary>
        /// Allows for a formal dispose pattern
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Finalization is suppressed only on an explicit dispose; the DataSet base always gets
            // the call.
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
            base.Dispose(disposing);
        }

		#endregion "析够函数"

        #region IBaseBizManager  接口成员

        /// <summary>
        /// 枚举当前业务对象容器内的所有业务实体容器
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator GetEnumerator()
        {
            // Lazy iterator: each table is cast only when it is reached, so a table of another
            // type throws InvalidCastException from MoveNext, not from this call.
            for (int i = 0; i < Tables.Count; i++)
            {
                BaseBizManagerTemplete<BaseBizController> BaseBizController = (BaseBizManagerTemplete<BaseBizController>)Tables[i];
                yield return BaseBizController;
            }
        }

        /// <summary>
        /// 判断当前业务对象是否运行成功,成功返回true.否则抛异常
        /// </summary>
        /// <param name="AErrorObj"></param>
        public void CheckError(IErrorMsg AErrorObj)
        {
            // Does nothing when the error object reports success; otherwise the formatted error
            // text goes to RaiseException.
            if (!AErrorObj.IsOK)
            {
                this.m_ErrorManager.RaiseException(this.m_ErrorManager.GetErrorInfo(AErrorObj));
            }
        }

        #endregion IBaseBizManager  的接口成员

        #region ErrorManagerHelper帮助类.

        /// <summary>
        /// Creates a CErrorMsg when the caller passes null and writes it back through ref, so the
        /// caller and the result share one object. A non-null IErrorMsg that is not a CErrorMsg
        /// throws InvalidCastException.
        /// </summary>
        protected CErrorMsg GetErrorObj(ref IErrorMsg AErrorObj)
        {
            CErrorMsg Resultobj = null;
            if (AErrorObj == null)
            {
                AErrorObj = new CErrorMsg();
            }
            Resultobj = (CErrorMsg)AErrorObj;
            return Resultobj;
        }

        #endregion

        #region SecurityHelper帮助类.

        /// <summary>
        /// 参数匹配检查
        /// </summary>
        /// <param name="p_Params">请求参数集合</param>
        /// <returns></returns>
        protected bool CheckMethodParameters(params object[] p_Params)
        {
            bool blnResult = true;
            blnResult = this.m_SecuritySvc.CheckMethodParameters(p_Params);
            return blnResult;
        }

        /// <summary>
        /// 泛型用户角色 权限
        /// </summary>
        /// <param name="AUserID">用户ID</param>
        /// <param name="ARole">角色名称</param>
        /// <returns></returns>
       protected IPrincipal GenericCustiomBuiltInRoleEnum(string AUserID, string ARole)
        {
            IPrincipal objResult = null;
            objResult = this.m_SecuritySvc.GenericCustiomBuiltInRoleEnum(AUserID, ARole);
            return objResult;
        }

      /// <summary>
      /// 检查调用者是否对要调用的方法具有执行权限。
      /// </summary>
      /// <param name="ALocalUserInfo"></param>
      /// <param name="AType">调用方法所在类的类型</param>
      /// <param name="AMethodName">调用的方法名</param>
      /// <param name="AErrorObj">返回的错误对象</param>
      /// <returns></returns>
        protected bool CheckCallPrivilege(IUserInfo ALocalUserInfo, Type AType, string AMethodName, ref IErrorMsg AErrorObj)
        {
            bool blnResult = false;
            // objCErrorMsg refers to the same object as AErrorObj, so entries the security helper
            // adds are visible to the caller. If the helper assigns a new object to its ref
            // argument, only this local sees it.
            CErrorMsg objCErrorMsg = GetErrorObj(ref AErrorObj);
            // The check uses the principal of the user's role together with the declaring type and
            // method name; ALocalUserInfo and its Role must not be null.
            blnResult = this.m_SecuritySvc.CheckCallPrivilege(ALocalUserInfo.Role.Principal, AType, AMethodName, ref objCErrorMsg);
            return blnResult;
        }

        /// <summary>
        /// 双向加密
        /// </summary>
        /// <param name="p_Content">要进行加密的数据</param>
        /// <returns></returns>
        protected string EncryptString(string p_Content)
        {
            return this.m_SecuritySvc.EncryptString(p_Content);
        }

        /// <summary>
        /// 双向解密
        /// </summary>
        /// <param name="p_Content"></param>
        /// <returns></returns>
        protected string DecryptString(string p_Content)
        {
            return this.m_SecuritySvc.DecryptString(p_Content);
        }

        protected string EncryStringByMD5(string p_Source,EncodeMode p_EncodeMode)
        {
            return this.m_SecuritySvc.EncryStringByMD5(p_Source, p_EncodeMode);
        }

        #endregion

        #region ConfigurationManagerHelper帮助类.
        /// <summary>
        /// 获得制定XML 所有节点的名称，并返回一字符串数组
        /// </summary>
        /// <param name="pFileName"></param>
        /// <returns></returns>
        protected string[] GetAppSettingsKeys(string pFileName)
        {
            // Thin pass-through to the static configuration helper, as are the other members of
            // this region.
            string[] tmpResult = null;
            tmpResult = ConfigurationManagerHelper.GetAppSettingsKeys(pFileName);
            return tmpResult;
        }

        /// <summary>
        /// 根据节点key,返回Key指定的值
        /// </summary>
        /// <param name="pFileName">配置文件名</param>
        /// <param name="pKey">获取节点的键</param>
        /// <returns></returns>
        public string GetAppSettingsValue(string pFileName,string pKey)
        {
            string tmpResult = string.Empty;
            tmpResult = ConfigurationManagerHelper.GetAppSettingsValue(pFileName, pKey);
            return tmpResult;
        }

        /// <summary>
        /// 在指定的节点下添加一个新的Key，若Key,已经存在则更改
        /// </summary>
        /// <param name="NodeName">节点名称</param>
        /// <param name="strKey">新建节点名称</param>
        /// <param name="strValue">节点添加</param>
        /// <returns></returns>
        protected bool AddConfigNode(string NodeName, string strKey, string strValue, string strFileName)
        {
            bool bl = false;
            bl = ConfigurationManagerHelper.AddConfigNode(NodeName, strKey, strValue, strFileName);
            return bl;
        }

        /// <summary>
        /// 保存指定key的node,value成功,没找到此node,则自动创建
        /// </summary>
        /// <param name="strKey">node的名称</param>
        /// <param name="strValue">要保存的值</param>
        protected void SaveConfig(string strKey,string strValue,string ConfigFileName)
        {
            ConfigurationManagerHelper.SaveConfig(strKey, strValue, ConfigFileName);
        }

        /// <summary>
        /// 在<appSet>节点下添加一个新的key，若Key,已经存在则更改
        /// </summary>
        /// <param name="strKey">新建节点名称</param>
        /// <param name="strValue">节点添加</param>
        /// <returns></returns>
        protected bool AddAppSetNode(string strKey, string strValue, string strFileName)
        {

            bool bl = false;
            bl = ConfigurationManagerHelper.AddAppSetNode(strKey, strValue, strFileName);
            return bl;

        }
        #endregion

        #region IBaseBizManager  对SortedList<TKey, TValue>进行封装

        public int IndexOf(BaseBizManagerTemplete<BaseBizController> AObject)
        {
            return base.Tables.IndexOf(AObject);
        }

        /// <summary>
        /// DataTableCollection.IndexOf returns -1 when no table has that name.
        /// </summary>
        public int IndexOf(string AName)
        {
            return base.Tables.IndexOf(AName);
        }

        /// <summary>
        /// A non-DataTable argument becomes null through the as cast and makes Tables.Add throw, as
        /// do a duplicate table name or a table that already belongs to another set. Every such
        /// exception is passed to RaiseException; false comes back only if that call returns
        /// without throwing.
        /// </summary>
        public virtual bool Add(Object p_Object)
        {
            bool tmpResult = false;
            try
            {
                var tmpDataTable = p_Object as System.Data.DataTable;
                base.Tables.Add(tmpDataTable);
                tmpResult = true;
            }
            catch (Exception objEx)//不是正确的表对象
            {
                tmpResult = false;
                this.m_ErrorManager.RaiseException(objEx.Message);
            }
            return tmpResult;
        }

        #endregion IBaseBizManager

        /// <summary>
        /// 对Service描述层的方法进行的封装
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="ALoginEvent"></param>
        /// <param name="AUserInfo"></param>
        /// <returns></returns>
        protected IService GetServiceObject(Type AType, DoExecLogin ALoginEvent, out IUserInfo AUserInfo)
        {
            // Forwards to the domain service, which also supplies the user info through the out
            // parameter.
            return this.DomainSvc.GetServiceObject(AType, ALoginEvent, out AUserInfo);
        }

        #region NLS多语言支持.

        /// <summary>
        /// 去掉实体,调用NSLServer 类.进行多语言转换.
        /// 该方法,直接重系统Assambly集合中读取资源.不会再读取应用程序目录下
        /// 的资源文件.20100630.
        /// </summary>
        /// <param name="ASource"></param>
        /// <returns></returns>
        protected string GetLocalString(string ASource)
        {
            // Translation comes from resources built into the assemblies, not from resource files
            // in the application folder.
            return CCommonOperation.LanguageConvert(ASource);
        }

        #endregion

        #region 错误管理方法和属性.

       
        /// <summary>
        /// Writes the text straight to the error log without building an error object.
        /// </summary>
        public void ErrorTransact(string AErrorMmsg)
        {
            this.m_ErrorManager.WriteErrorLog(AErrorMmsg);
        }

        /// <summary>
        /// 写错误日志，并清空错误信息
        /// </summary>
        /// <param name="AErrorObj"></param>
        public void ErrorTransact(IErrorMsg AErrorObj)
        {
            // A null object is ignored. A non-empty one is logged, and any non-null object is
            // cleared afterwards, so it can be reused.
            if (AErrorObj != null)
            {
                //写错误日志
                if (AErrorObj.Count > 0)
                {
                    this.m_ErrorManager.WriteErrorLog(ref AErrorObj);
                }
                //请空错误日志
                this.m_ErrorManager.ClearAllError(ref AErrorObj);
            }
        }

        /// <summary>
        /// 通过异常处理错误信息
        /// </summary>
        /// <param name="objEx"></param>
        protected virtual void ErrorTransact(Exception objEx)
        {
            // Uses the shared m_ErrorObj field inherited from ExDataSet, so repeated calls reuse
            // one error object. The object is emptied again by the ErrorTransact(IErrorMsg) call
            // at the end.
            if (objEx != null)
            {
                //构造错误对象
                IErrorMsg AErrorObj = GetErrorObj(ref this.m_ErrorObj);

                //构建错误信息
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
                ErrorTransact(AErrorObj);
            }
        }

        /// <summary>
        /// 通过异常处理错误信息
        /// </summary>
        /// <param name="objEx"></param>
        protected virtual void ErrorTransact(Exception objEx, ref IErrorMsg AErrorObj)
        {
            // Same as the overload above, but fills the caller's object, creating one when it is
            // null; after the call the caller's object has been logged and cleared.
            if (objEx != null)
            {
                if (AErrorObj == null)
                {
                    AErrorObj = new CErrorMsg();
                }
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
                ErrorTransact(AErrorObj);
            }
        }


        /// <summary>
        /// 方法:用二进制的数据来处理本系统的异常,生成新的异常.其实主要是为了实现分布计算上的异常传递.
        /// 环境:在Windows平台上实现.
        /// </summary>
        /// <param name="objEx"></param>
        /// <param name="AErrorData"></param>
        protected virtual void ErrorTransact(Exception objEx, ref byte[] AErrorData)
        {
            // Carries errors across process boundaries as bytes: existing bytes are deserialized,
            // otherwise the shared m_ErrorObj is used. The exception is added under the
            // Error_SysException key.
            if (CCommonOperation.CheckMethodParameters(objEx, AErrorData))
            {
                IErrorMsg AErrorObj;
                if (AErrorData != null)
                {
                    AErrorObj = CCommonOperation.DeserializeErrorObj(AErrorData);
                }
                else
                {
                    AErrorObj = GetErrorObj(ref this.m_ErrorObj);
                }

                //构建错误信息
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
                // Serialization must come before ErrorTransact, which clears the object; in this
                // order the returned bytes still hold the error while the in-memory object ends up
                // empty.
                AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)AErrorObj);
                ErrorTransact(AErrorObj);
            }
        }

        #endregion


        #region 分析日志管理系统

        /// <summary>
        /// 输出系统日志
        /// </summary>
        /// <param name="LogText"></param>
        protected void WriteLog(string LogText)
        {
            // The flag is checked here and also passed on to the log manager.
            if (this.IsOutputLog)
            {
                LogManager.WriteLog(LogText, this.IsOutputLog);
            }
        }

        /// <summary>
        /// 输出系统日志
        /// </summary>
        /// <param name="LogText"></param>
        protected void WriteErrorLog(string LogText)
        {
            if (this.IsOutputLog)
            {
                LogManager.WriteErrorLog(LogText, this.IsOutputLog);
            }
        }


		#endregion

    }

}
