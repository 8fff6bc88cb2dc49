/*
 * A WinForms TreeNode base class that gives business tree nodes error handling, logging, security,
 * configuration and localization. Most of these are thin wrappers that pass the call straight to a
 * service. The security, error and log services come from the CHelperContainer passed to the
 * three-argument constructor. The parameterless constructor leaves them unset, so wrappers that
 * use them need a node built the other way. The configuration and localization wrappers call
 * static helpers and work on any node. The class also holds state used by the generic subclass:
 * the manager container, the list of child node managers and the m_ErrorObj error object that the
 * exception overloads of ErrorTransact fill.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Windows.Forms;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// TreeView 的节点基类, 所有业务树的节点应该都使用这个类
    /// </summary>
    public class BaseTreeNode:
        TreeNode
    {
        #region 公有属性

        /// <summary>
        /// The generic subclass passes this container on to every child node it creates, so a whole
        /// subtree shares one container.
        /// </summary>
        protected BaseContainerClass m_ManagerContainer;
        /// <summary>
        /// Manager 容器
        /// </summary>
        public virtual BaseContainerClass ManagerContainer
        {
            get { return this.m_ManagerContainer; }
            set { this.m_ManagerContainer = value; }
        }

        /// <summary>
        /// NodeManager
        /// </summary>
        public BaseBizManager NodeManager
        {
            get { return this.m_NodeManager; }
        }

        /// <summary>
        /// ErrorManager，提供错误管理，包括错误的转换、扩充等功能
        /// </summary>
        protected ErrorManagerHelper ErrorManager
        {
            get { return this.m_ErrorManager; }
        }

        /// <summary>
        /// LogManager, 提供日志管理，包括错误日志、正常操作日志等的管理，日志系统是整个系统的重要组成部分
        /// </summary>
        protected LogManagerHelper LogManager
        {
            get { return this.m_LogManager; }
        }

        /// <summary>
        /// IsOutputLog gates WriteLog and WriteErrorLog. It starts as false, so nothing is logged
        /// until a subclass sets it.
        /// </summary>
        [NonSerialized]
        protected bool m_IsOutputLog;

        /// <summary>
        /// 是否输出日志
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

        [NonSerialized]
        protected bool m_IsLoaded = false;

        /// <summary>
        /// 节点个数
        /// </summary>
        public int Count
        {
            // Counts direct children only; ChildCount uses GetNodeCount(false), which also
            // excludes grandchildren, but it is virtual and can be overridden.
            get { return Nodes.Count; }
        }

        public virtual int ChildCount
        {
            get
            {
                return GetNodeCount(false);
            }
        }

        public int ChildManagerCount
        {
            get
            {
                // This is the number of managers that BuildChildNode iterates. The list starts
                // empty, and a node without managers gets no children from LoadChildren or
                // BuildChildNode.
                return this.m_childNodeManagerList.Count;
            }
        }
        #endregion

        #region 私有变量

        // 错误管理器对象
        protected IErrorMsg m_ErrorObj=new CErrorMsg();

        // 提供Node所属属于Manager
        protected List<BaseBizManager> m_childNodeManagerList = new List<BaseBizManager>();

        #endregion

        #region Protected 成员
        /// <summary>
        /// Assigned only by the three-argument constructor, together with the four service fields
        /// below.
        /// </summary>
        protected CHelperContainer m_HelperContainer;

        // 管理器集合.用于访问配置管理器, 登录管理器, 语言转换, 加密等各个服务
        protected ErrorManagerHelper m_ErrorManager;
        /// <summary>
        /// The log manager is private, so subclasses reach it through the LogManager property. The
        /// security service is reachable only through the wrapper methods in this class.
        /// </summary>
        private LogManagerHelper m_LogManager;
        private SecurityHelper m_SecuritySvc;
        protected CSerializeHelper m_SerialObj;
        protected BaseBizManager m_NodeManager;
        #endregion

        #region 构造/析构/枚举方法
        /// <summary>
        /// Used by new TNode() in the generic subclass. Nodes made this way have null services, so
        /// ErrorTransact and the security wrappers throw NullReferenceException on them.
        /// </summary>
        public BaseTreeNode()
        {
        }
        /// <summary>
        /// AHelperContainer must not be null, because its members are read at once. Its service
        /// references are stored, so a node uses whatever those objects hold at call time.
        /// </summary>
        public BaseTreeNode(string ANodeName, TreeNode[] AChildrenNode, CHelperContainer AHelperContainer)
            : base(ANodeName, AChildrenNode)
        {
            m_HelperContainer = AHelperContainer;
            m_ErrorManager = AHelperContainer.ErrorManager;
            m_LogManager = AHelperContainer.LogManager;
            m_SecuritySvc = AHelperContainer.SecurityManager;
            m_SerialObj = AHelperContainer.SerializeManager;
        }

        /// <summary>
        /// Dispose(true) only calls GC.SuppressFinalize, so this releases nothing by itself.
        /// Subclasses that hold resources override Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region 本地化方法
        /// <summary>
        /// 字符串中文本地化
        /// </summary>
        /// <param name="ASource">ASource</param>
        /// <returns>字符串本地化后的结果</returns>
        protected string GetLocalString(string ASource)
        {
            // Goes to a static helper, so it works even on nodes built without a helper container.
            return CCommonOperation.LanguageConvert(ASource);
        }
        #endregion

        #region 校验参数/权限方法

        /// <summary>
        /// 校验输入参数
        /// </summary>
        /// <param name="p_Params">参数列表</param>
        /// <returns>是否成功</returns>
        protected bool CheckMethodParameters(params object[] p_Params)
        {
            bool returnValue = true;
            // The initial true is overwritten; the result is whatever the security service
            // returns.
            returnValue = m_SecuritySvc.CheckMethodParameters(p_Params);
            return returnValue;
        }

        /// <summary>
        /// 根据所给出的用户名与角色信息, 返回CommonPrincipal实例
        /// </summary>
        /// <param name="AUserName">用户名</param>
        /// <param name="ARole">角色</param>
        /// <returns>实现了IPrincipal接口的CommonPrincipal实例</returns>
        protected IPrincipal GenericCustiomBuiltInRoleEnum(string AUserName, string ARole)
        {
            IPrincipal returnValue = null;
            // Returns the principal built by the security service for this user name and role.
            returnValue = m_SecuritySvc.GenericCustiomBuiltInRoleEnum(AUserName, ARole);
            return returnValue;
        }

        /// <summary>
        /// 校验方法是否有调用权限
        /// </summary>
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="AType">类</param>
        /// <param name="AMethodName">方法</param>
        /// <param name="AErrorObj">错误消息</param>
        /// <returns>是否成功</returns>
        protected bool CheckCallPrivilege(IUserInfo AUserInfo, Type AType, string AMethodName, ref IErrorMsg AErrorObj)
        {
            bool returnValue = false;
            // AErrorObj must really be a CErrorMsg, or the cast throws. Errors added to that same
            // instance are visible to the caller. If the service replaces objError with another
            // object, the caller's AErrorObj still points to the old one.
            CErrorMsg objError = (CErrorMsg)AErrorObj;
            // The principal is taken from AUserInfo.Role, so both AUserInfo and its Role must be
            // set.
            returnValue = m_SecuritySvc.CheckCallPrivilege(AUserInfo.Role.Principal, AType, AMethodName, ref objError);
            return returnValue;
        }
        #endregion

        #region 加密解密方法

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="AContent">加密内容</param>
        /// <returns>加密字符串</returns>
        protected string EncryptString(string AContent)
        {
            // Encryption and decryption both go to the same security service and are meant to be
            // used as a pair.
            return m_SecuritySvc.EncryptString(AContent);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="AContent">加密内容</param>
        /// <returns>解密字符串</returns>
        protected string DecryptString(string AContent)
        {
            return m_SecuritySvc.DecryptString(AContent);
        }

        /// <summary>
        /// EncryStringByMD5
        /// </summary>
        /// <param name="ASource">ASource</param>
        /// <param name="AEncodeMode">AEncodeMode</param>
        /// <returns>EncryStringByMD5</returns>
        protected string EncryStringByMD5(string ASource, EncodeMode AEncodeMode)
        {
            // AEncodeMode is passed unchanged to the security service, which decides the output
            // encoding of the MD5 hash.
            return m_SecuritySvc.EncryStringByMD5(ASource, AEncodeMode);
        }
        #endregion

        #region 操作配置文件方法

        /// <summary>
        ///GetAppSettingsKeys
        /// </summary>
        /// <param name="AFileName">配置文件名称</param>
        /// <returns>key Values</returns>
        protected string[] GetAppSettingsKeys(string AFileName)
        {
            string[] returnValue = null;
            // Keys come from the file named by AFileName through a static helper, not from the
            // application's default configuration.
            returnValue = ConfigurationManagerHelper.GetAppSettingsKeys(AFileName);
            return returnValue;
        }

        /// <summary>
        /// GetAppSettingsValue
        /// </summary>
        /// <param name="AFileName">配置文件名称</param>
        /// <param name="AKey">节点</param>
        /// <returns></returns>
        public string GetAppSettingsValue(string AFileName, string AKey)
        {
            // The empty-string start value is always replaced by the helper's result, so a missing
            // key returns whatever the helper returns.
            string returnValue = string.Empty;
            returnValue = ConfigurationManagerHelper.GetAppSettingsValue(AFileName, AKey);
            return returnValue;
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="ANodeName">节点名称</param>
        /// <param name="AKey">AKey</param>
        /// <param name="AValue">AValue</param>
        /// <param name="AFileName">配置文件名称</param>
        protected bool AddConfigNode(string ANodeName, string AKey, string AValue, string AFileName)
        {
            bool returnValue = false;
            // Returns the helper's success flag, which callers should check because no error is
            // recorded here.
            returnValue = ConfigurationManagerHelper.AddConfigNode(ANodeName, AKey, AValue, AFileName);
            return returnValue;
        }

        /// <summary>
        /// 保存配置节点值
        /// </summary>
        /// <param name="AKey">节点名称</param>
        /// <param name="AValue">值</param>
        protected void SaveConfig(string AKey, string AValue, string AConfigFileName)
        {
            // Returns nothing, so callers cannot tell from this call whether the save succeeded.
            ConfigurationManagerHelper.SaveConfig(AKey, AValue, AConfigFileName);
        }

        /// <summary>
        /// AddAppSetNode
        /// </summary>
        /// <param name="AKey">AKey</param>
        /// <param name="AValue">AValue</param>
        /// <param name="AFileName">AFileName</param>
        /// <returns></returns>
        protected bool AddAppSetNode(string AKey, string AValue, string AFileName)
        {
            bool returnValue = false;
            // Passes the helper's result through unchanged.
            returnValue = ConfigurationManagerHelper.AddAppSetNode(AKey, AValue, AFileName);
            return returnValue;
        }

        #endregion

        #region 处理错误方法
        /// <summary>
        /// 错误处理:写错误日志和显示错误信息
        /// </summary>
        /// <param name="AErrorMsg">错误信息</param>
        protected virtual void ErrorTransact(string AErrorMsg)
        {
            // Writes the message to the error log before showing it to the user.
            m_ErrorManager.WriteErrorLog(AErrorMsg);
            m_ErrorManager.ShowErrorMessage(AErrorMsg);
        }

        /// <summary>
        /// 错误处理:写错误日志和显示错误信息
        /// </summary>
        /// <param name="AErrorObj">错误信息</param>
        protected virtual void ErrorTransact(IErrorMsg AErrorObj)
        {
            // Logs and shows only when the object holds errors. It is passed to ClearAllError in
            // every case, so the same object can be reused for the next error.
            if (AErrorObj.Count > 0)
            {
                m_ErrorManager.WriteErrorLog(ref AErrorObj);
                m_ErrorManager.ShowErrorMessage(m_ErrorManager.GetErrorInfo(AErrorObj));
            }
            m_ErrorManager.ClearAllError(ref AErrorObj);
        }

        /// <summary>
        /// 错误处理:写错误日志和显示错误信息
        /// </summary>
        /// <param name="objEx">异常</param>
        protected virtual void ErrorTransact(Exception objEx)
        {
            // Works on the node's own m_ErrorObj. Because a local copy is passed by ref, a
            // replacement object made by SetDynamicErrorMsgEntity would not be stored back in the
            // field.
            IErrorMsg AErrorObj = m_ErrorObj;
            m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
            ErrorTransact(AErrorObj);
        }

        /// <summary>
        /// 错误处理:写错误日志和显示错误信息
        /// </summary>
        /// <param name="objEx">异常</param>
        /// <param name="AErrorObj">错误信息</param>
        protected virtual void ErrorTransact(Exception objEx, ref IErrorMsg AErrorObj)
        {
            // A null AErrorObj is replaced with a new CErrorMsg, and the ref parameter hands that
            // new object back to the caller.
            if (AErrorObj == null)
            {
                AErrorObj = new CErrorMsg();
            }
            m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
            ErrorTransact(AErrorObj);
        }

        /// <summary>
        /// 对多次错误对象进行处理:写错误日志和显示错误信息
        /// </summary>
        /// <param name="objEx">异常</param>
        protected virtual void ErrorTransact(Exception objEx, ref byte[] AErrorData)
        {
            // Here the error object travels as serialized bytes. Incoming bytes are deserialized;
            // without them, the node's m_ErrorObj is used.
            IErrorMsg AErrorObj;
            if (AErrorData != null)
            {
                AErrorObj = CCommonOperation.DeserializeErrorObj(AErrorData);
            }
            else
            {
                AErrorObj = m_ErrorObj;
            }
            m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
            // The bytes are rebuilt with the new exception entry before ErrorTransact logs and
            // clears the object, so the caller gets the full error record back. The cast needs the
            // object to be a CErrorMsg.
            AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)AErrorObj);
            ErrorTransact(AErrorObj);
        }
        #endregion

        #region 输出日志方法

        /// <summary>
        /// 输出正常日志
        /// </summary>
        /// <param name="ALogText">日志文本</param>
        protected void WriteLog(string ALogText)
        {
            if (IsOutputLog)
            {
                // The flag passed on is always true here, because the call happens only inside
                // this check.
                LogManager.WriteLog(ALogText, IsOutputLog);
            }
        }
        /// <summary>
        /// 输出错误日志
        /// </summary>
        /// <param name="ALogText">日志文本</param>
        protected void WriteErrorLog(string ALogText)
        {
            if (IsOutputLog)
            {
                // Same gate as WriteLog, so error text is also dropped while IsOutputLog is false.
                LogManager.WriteErrorLog(ALogText, IsOutputLog);
            }
        }
        #endregion

        public virtual bool Save()
        { 
            // The base node has nothing to save and reports failure; subclasses that persist data
            // override this.
            return false;
        }

        /// <summary>
        /// 取指定索引的子节点管理器
        /// </summary>
        /// <param name="AIndex">索引</param>
        /// <returns>子节点管理器, 索引越界时返回 null</returns>
        public BaseBizManager ChildNodeManager(int AIndex)
        {
            // Out-of-range indexes, negative ones included, return null instead of throwing;
            // BuildChildNode stays within ChildManagerCount.
            if (AIndex >= 0 && AIndex < this.m_childNodeManagerList.Count)
            {
                return this.m_childNodeManagerList[AIndex];
            }
            return null;
        }
    }
}
