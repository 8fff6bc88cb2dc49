/*
 * Serves as the shared base for service and business objects. Each constructor goes through Init,
 * which first picks the UI language flag and then takes the error, log, security and serialization
 * helpers from one CHelperContainer for every later call to use. Most protected members are thin
 * wrappers that pass work on to those helpers or to the static ConfigurationManagerHelper and
 * CCommonOperation classes. Errors flow through GetErrorObj, CheckError and the overridable
 * ErrorTransact overloads. Logging only happens once IsOutputLog has been set to true. The role
 * and user fields are never assigned in this class and are filled in by InitService in
 * CBaseDomainController.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Xml;
using quaveTia.Common;

namespace quaveTia.Common
{
    /// <summary>
    /// The class is both Serializable and a MarshalByRefObject, so remoting passes instances by
    /// reference. When an instance is serialized instead, every [NonSerialized] field below comes
    /// back with its type's default value, not with its initializer or the value Init gave it.
    /// </summary>
    [Serializable] 
    public class BaseObject : MarshalByRefObject, IDisposable
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseObject()
        {
            // Builds a new container rather than sharing one with other instances.
            Init(new CHelperContainer());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseObject(CHelperContainer AHelperContainer)
        {
            // Null is accepted here, because Init then creates a new container.
            Init(AHelperContainer);
        }
        #endregion

        #region Init

        private void Init(CHelperContainer AHelperContainer)
        {
            // Runs before the container is read. It only sets m_LanagueType and does not depend on
            // any helper.
            InitCultureInfo();
            if (AHelperContainer == null)
            {
                AHelperContainer = new CHelperContainer();
            }

            // The helper fields set below replace the objects built by the field initializers of
            // m_SerialObj and m_ErrorManager, so all wrappers use the container's helpers.
            m_HelperContainer = AHelperContainer;
            m_ErrorManager = m_HelperContainer.ErrorManager;
            m_LogManager = m_HelperContainer.LogManager;
            m_SecuritySvc = m_HelperContainer.SecurityManager;
            m_SerialObj = m_HelperContainer.SerializeManager;
        }

        /// <summary>
        /// A fallback UI culture named zh-CN, compared case-insensitively, selects
        /// SimplifiedChinese. Every other culture, such as zh-TW or en-US, gets BIG5, which is also
        /// the field's initial value.
        /// </summary>
        protected void InitCultureInfo()
        {
            System.Globalization.CultureInfo objCi = CCommonOperation.GetConsoleFallbackUICulture();
            if (objCi.ToString().Equals("zh-CN", StringComparison.OrdinalIgnoreCase))
            {
                m_LanagueType = enumConvertFlag.SimplifiedChinese;
            }
            else
            {
                m_LanagueType = enumConvertFlag.BIG5;
            }
        }

        #endregion

        #region 系统变量

        /// <summary>
        /// 数据链接对象
        /// </summary>
        [NonSerialized]
        protected IDataAccess m_DataSvc;
        private CDataWrapHelper m_DataWrapSvc;
        /// <summary>
        /// Reads from the container on every access, so the result follows the container's current
        /// DataWrapSvc rather than a value taken in Init.
        /// </summary>
        protected CDataWrapHelper DataWrapSvc
        {
            get
            {
                return m_HelperContainer.DataWrapSvc;
            }
        }
        /// <summary>
        /// Helper的容器
        /// </summary>
        [NonSerialized]
        protected CHelperContainer m_HelperContainer;

        /// <summary>
        /// 日志管理器
        /// </summary>
        [NonSerialized]
        protected LogManagerHelper m_LogManager;

        /// <summary>
        /// 安全处理组件对象
        /// </summary>
        [NonSerialized]
        protected SecurityHelper m_SecuritySvc;

        /// <summary>
        /// 设置是否记日志,false禁止记录日志,true需要记录日志(系统删除日志的方法里,该值被初使化为false;系统删除日志前,应该把该值设为false,目的是为了双击数据格的修正）
        /// </summary>
        [NonSerialized]   
        protected bool m_IsOutputLog ;
        /// <summary>
        /// Nothing in this class sets the backing field, so it starts false. WriteLog and
        /// WriteErrorLog do nothing until a subclass or caller sets this to true.
        /// </summary>
        protected bool IsOutputLog
        {
            get
            {
                return m_IsOutputLog;
            }
            set
            {
                m_IsOutputLog = value;
            }
        }

        /// <summary>
        /// 角色插件
        /// </summary>
        protected ISysConfigRole m_SysConfigRole;

        /// <summary>
        /// 系统应用角色
        /// </summary>
        public IAppRole AppRole
        {
            // Returns null until m_SysConfigRole has been assigned, which happens in
            // CBaseDomainController.InitService.
            get
            {
                IAppRole appRole = null;
                if (m_SysConfigRole != null)
                {
                    appRole = m_SysConfigRole.AppRole;
                }   
                return appRole;
            }
        }

        /// <summary>
        /// 系统用户
        /// </summary>
        protected IUserInfo m_UserInfo;

        /// <summary>
        /// 编辑SQL语句的处理类
        /// </summary> 
        protected CCommonOperation m_CommonOp = new CCommonOperation();

        /// <summary>
        /// 列表变量
        /// </summary>
        protected ArrayList m_List = new ArrayList();

        /// <summary>
        /// 语言类别
        /// </summary>
        [NonSerialized]
        protected enumConvertFlag m_LanagueType = enumConvertFlag.BIG5;

        /// <summary>
        /// 序列化工具
        /// </summary>
        [NonSerialized]
        protected CSerializeHelper m_SerialObj = new CSerializeHelper();

        /// <summary>
        /// 错误管理器
        /// </summary>
        [NonSerialized]
        protected ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);
        [NonSerialized]
        private static readonly object m_obj = new object();
        #endregion

        #region 安全处理

#region 检查方法传入参数的合法性 CheckMethodParameters(params object[] p_Params)
        /// <summary>
        /// 检查方法传入参数的合法性
        /// </summary>
        /// <param name="p_Params">参数列表</param>
        /// <returns>true传入参数有效, false传入参数无效</returns>

        protected bool CheckMethodParameters(params object[] p_Params)
        {
            bool blnResult = true;
            
            // The answer comes entirely from the security helper taken from the container in Init.
            blnResult = m_SecuritySvc.CheckMethodParameters(p_Params);

            return blnResult;
        }
#endregion

#region GenericCustiomBuiltInRoleEnum
        /// <summary>
        /// 根据用户名，获取用户为预定义角色的类型（采用系统预定义的角色采用系统默认的方式处理）为IPrincipal
        /// </summary>
        /// <param name="AUserID">用户ID</param>
        /// <param name="ARole">角色ID,用户角色，所有的ID将被编译为Guid类型的。例如89a9f94a-cc9c-c394-dd5e-7878b915fdd6</param>
        /// <returns>IPrincipal</returns>
        public IPrincipal GenericCustiomBuiltInRoleEnum(string AUserID, string ARole)
        {
            return m_SecuritySvc.GenericCustiomBuiltInRoleEnum(AUserID, ARole);
        }
        /// <summary>
        /// 根据用户名，获取用户为预定义角色的类型（采用系统预定义的角色采用系统默认的方式处理）为IPrincipal
        /// </summary>
        /// <param name="AUserID">用户ID</param>
        /// <param name="ARoleNameList">roleName角色列表</param>
        /// <returns>IPrincipal</returns>
        protected IPrincipal GenericCustiomBuiltInRoleEnum(string AUserID, string[] ARoleNameList)
        {
            return m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(AUserID, ARoleNameList);
        }
#endregion

#region CheckPrivilegeEx
        /// <summary>
        /// 检查用户的调用权限
        /// </summary>
        /// <param name="ALocalUserInfo">要检查的用户ID</param>
        /// <param name="AType">方法所属实体</param>
        /// <param name="AMethodName">方法名</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns></returns>
        public bool CheckCallPrivilege(IUserInfo ALocalUserInfo, Type AType, string AMethodName, ref IErrorMsg AErrorObj)
        {
            // GetErrorObj guarantees a non-null, emptied error object, so the check starts with no
            // earlier errors. lError_ and AErrorObj refer to the same instance, so errors the
            // helper adds to it are visible to the caller. ALocalUserInfo and its Role must be
            // non-null, because Role.Principal is dereferenced.
            CErrorMsg lError_ = GetErrorObj(ref AErrorObj);
            return m_SecuritySvc.CheckCallPrivilege(ALocalUserInfo.Role.Principal, AType, AMethodName, ref lError_);
        }
#endregion

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="p_Content">要加密的字符串</param>
        /// <returns>加密后的字符串</returns>

        protected string EncryptString(string p_Content)
        {
            return m_SecuritySvc.EncryptString(p_Content);
        }
        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="p_Content">要解密的字符串</param>
        /// <returns>解密后的字符串</returns>

        protected string DecryptString(string p_Content)
        {
            return m_SecuritySvc.DecryptString(p_Content);
        }


        /// <summary>
        /// p_EncodeMode is passed through unchanged, and the security helper decides how the result
        /// is encoded.
        /// </summary>
        protected string EncryStringByMD5(string p_Source,EncodeMode p_EncodeMode)
        {
            string strResult =m_SecuritySvc.EncryStringByMD5(p_Source, p_EncodeMode);

            return strResult;
        }

        #endregion

        #region ConfigHelper


        /// <summary>
        /// The configuration wrappers in this region call static helpers and touch no instance
        /// state, so they work without the helper container.
        /// </summary>
        protected string[] GetAppSettingsKeys(string pFileName)
        {
            string[] strResult =null;
            strResult = ConfigurationManagerHelper.GetAppSettingsKeys(pFileName);
            return strResult;
        }

        /// <summary>
        /// 按照Key值获取config文件中的value
        /// </summary>
        /// <param name="pFileName">要读取的文件的绝对路径</param>
        /// <param name="pKey">要读取的文件中的Key</param>
        /// <returns></returns>
        public string GetAppSettingsValue(string pFileName, string pKey)
        {
            string result = string.Empty;
            result = ConfigurationManagerHelper.GetAppSettingsValue(pFileName, pKey);
            return result;
        }

        protected bool AddConfigNode(string NodeName, string strKey, string strValue, string strFileName)
        {

            bool bln_Success = false;
            bln_Success = ConfigurationManagerHelper.AddConfigNode(NodeName, strKey, strValue, strFileName);

            return bln_Success;
        }

        protected void SaveConfig(string strKey, string strValue, string ConfigFileName)
        {
            //把参数设置写入配置文件
            ConfigurationManagerHelper.SaveConfig(strKey, strValue, ConfigFileName);
        }

        protected bool AddAppSetNode(string strKey, string strValue, string strFileName)
        {
            bool bln_Success = false;
            bln_Success = ConfigurationManagerHelper.AddAppSetNode(strKey, strValue, strFileName);

            return bln_Success;
        }

        /// <summary>
        /// 保存节点信息
        /// </summary>
        /// <param name="AConfigFileName">配置文件路径</param>
        /// <param name="AConfigPath">配置节点路径</param>
        protected void SaveConfigNode(string AConfigFileName, string AConfigPath)
        {
            // Loading, changing and saving must run in this order. The node is found in the newly
            // loaded document, SaveNode writes into it, and the whole document is then written
            // back to the same path, replacing the file. With the base SaveNode, which does
            // nothing, the file is rewritten with the content it was loaded with.
            XmlDocument lXmlDoc = m_HelperContainer.ConfigurationManager.Load(AConfigFileName);

            XmlNode lAppNode = GetAppNode(lXmlDoc, AConfigPath);
            SaveNode(lXmlDoc, lAppNode);
            lXmlDoc.Save(AConfigFileName);
        }

        /// <summary>
        /// Override point used by SaveConfigNode. ADoc is the loaded document and AParentNode is
        /// the node that GetAppNode found by path.
        /// </summary>
        protected virtual void SaveNode(XmlDocument ADoc, XmlNode AParentNode)
        {
        }

        /// <summary>
        /// 获取节点信息
        /// </summary>
        /// <param name="AParentNode">父节点</param>
        /// <param name="ANodeName">节点名</param>
        /// <returns></returns>
        protected XmlNode GetNode(XmlNode AParentNode, string ANodeName)
        {
            // Depth-first, pre-order search: the node itself is tested first, then each child
            // subtree in document order, and the first match ends the loop. For
            // <a><b/><c><b/></c></a> and the name b, the first b directly under a is returned.
            // When no node matches, null comes back.
            XmlNode lNode = null;
            if (CCommonOperation.StringEquals(AParentNode.Name, ANodeName))
            {
                return AParentNode;
            }
            else if (AParentNode.HasChildNodes)
            {
                foreach (XmlNode lChildNode in AParentNode.ChildNodes)
                {
                    lNode = GetNode(lChildNode, ANodeName);
                    if (lNode != null)
                    {
                        break;
                    }
                }
            }
            return lNode;
        }


        /// <summary>
        /// 根据节点信息路径获取节点信息
        /// </summary>
        /// <param name="AConfigFileName">配置文件路径</param>
        /// <param name="ANodePath">配置节点路径</param>
        /// <returns></returns>
        protected XmlNode GetAppNode(string AConfigFileName, string ANodePath)
        {
            XmlDocument lXmlDoc = m_HelperContainer.ConfigurationManager.Load(AConfigFileName);

            // An XmlDocument is itself an XmlNode, so the path search starts at the document root.
            return GetAppNode(lXmlDoc, ANodePath);
        }

        /// <summary>
        /// 根据节点信息路径获取节点信息
        /// </summary>
        /// <param name="AParentNode">父节点</param>
        /// <param name="ANodePath">配置节点路径</param>
        /// <returns></returns>
        protected XmlNode GetAppNode(XmlNode AParentNode, string ANodePath)
        {
            return m_HelperContainer.ConfigurationManager.GetAppNode(AParentNode, ANodePath);
        }

        #endregion

        #region SecurityHelper

        /// <summary>
        /// 国际化方法
        /// </summary>
        /// <param name="ASource"></param>
        /// <returns></returns>
        protected string GetLocalString(string ASource)
        {
            // The conversion uses CCommonOperation.LanguageConvert alone. This instance's
            // m_LanagueType is not passed in.
            return CCommonOperation.LanguageConvert(ASource);
        }
        #endregion

        #region ErrorHelper

        /// <summary>
        /// Does nothing for a null or OK error object. Otherwise the collected messages are turned
        /// into text and raised through the error manager. The clear step after that only runs if
        /// RaiseException returns instead of throwing.
        /// </summary>
        public void CheckError(IErrorMsg AErrorObj) { if (AErrorObj != null && !AErrorObj.IsOK) { m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(AErrorObj)); m_ErrorManager.ClearAllError(ref AErrorObj); } }

        /// <summary>
        /// 获取错误对象
        /// </summary>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected CErrorMsg GetErrorObj(ref IErrorMsg AErrorObj)
        {
            CErrorMsg lError = null;
            // A null argument is replaced by a new CErrorMsg. An existing one is emptied in place,
            // so entries from earlier calls are lost. The cast requires the caller's object to be
            // a CErrorMsg; any other IErrorMsg implementation causes an InvalidCastException.
            if (AErrorObj == null)
            {
                AErrorObj = new CErrorMsg();
            }
            else
            {
                m_ErrorManager.ClearAllError(ref AErrorObj);
            }
            lError = (CErrorMsg)AErrorObj;
            return lError;
        }


        /// <summary>
        /// 让服务器将错误信息记录到日志中,子类可以覆盖此方法，以定制SERVER的错误处理。
        /// </summary>
        /// <param name="AErrorMmsg"></param>
        public virtual void ErrorTransact(string AErrorMmsg)
        {
            // Writes whatever the value of IsOutputLog, because it goes to the error manager and
            // not the log manager.
            m_ErrorManager.WriteErrorLog(AErrorMmsg);
        }

        public virtual void ErrorTransact(IErrorMsg AErrorObj)
        {
            // Null or empty error objects are ignored, so callers can pass one without checking it
            // first.
            if (AErrorObj != null && AErrorObj.Count > 0){m_ErrorManager.WriteErrorLog(ref AErrorObj);}
        }

        /// <summary>
        /// 将异常处理
        /// </summary>
        /// <param name="objEx">异常对象</param>
        public virtual void ErrorTransact(Exception objEx)
        {

        }
        /// <summary>
        /// 将异常处理
        /// </summary>
        /// <param name="objEx">异常对象</param>
        /// <param name="AErrorObj">返回的错误信息，以ErrorMsg的形式</param>
        public virtual void ErrorTransact(Exception objEx, ref IErrorMsg AErrorObj)
        {
            // Only proceeds when CCommonOperation.CheckMethodParameters accepts both arguments.
            // The exception's message and object are stored under the Error_SysException key. The
            // filled object is then logged through ErrorTransact(IErrorMsg), or through a subclass
            // override of it.
            if (CCommonOperation.CheckMethodParameters(objEx, AErrorObj))
            {
                if (AErrorObj == null)
                {
                    AErrorObj = new CErrorMsg();
                }
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
                ErrorTransact(AErrorObj);
            }
        }

        /// <summary>
        /// 将异常处理
        /// </summary>
        /// <param name="objEx">异常对象</param>
        /// <param name="AErrorData">返回的错误信息</param>
        public virtual void ErrorTransact(Exception objEx, ref Byte[] AErrorData)
 {
        }
        #endregion

        #region LogHelper
        /// <summary>
        /// 写Log文件
        /// </summary>
        protected void WriteLog(string LogText)
        {
            // IsOutputLog is tested here and then passed on, so the log manager only receives true
            // from this call.
            if (IsOutputLog)
            {
                m_LogManager.WriteLog(LogText, IsOutputLog);
            }
        }

        /// <summary>
        /// 写ErrorLog文件
        /// </summary>
        protected void WriteErrorLog(string LogText)
        {
            if (IsOutputLog)
            {
                m_LogManager.WriteErrorLog(LogText, IsOutputLog);
            }
        }

        /// <summary>
        /// Empty display hooks for subclasses; nothing in this class calls them.
        /// </summary>
        protected virtual void ShowErrorMessage(string AErrorMessage)
        {
        }

        protected virtual void ShowErrorMessage(IErrorMsg AErrorObj)
        {
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Dispose(bool) does the work, so subclasses release their own resources by overriding it.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Finalization is suppressed only on the disposing path. Overrides should call this base
        /// method to keep that behavior.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                System.GC.SuppressFinalize(this);
            }

        }

        #endregion
    }
}
