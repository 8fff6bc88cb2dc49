/*
 * Resolves and creates the service objects a business controller works with, on top of
 * BaseObject's helpers. InitService stores the user, role configuration and data access that later
 * lookups read. GetServiceObject then uses a CRemoteObjectConfig to choose between loading a local
 * assembly with CreatorLocalObject and building a remoting proxy with CreatorRemoteObject. The
 * configuration Uri is read in the form path@typename. The two creators that take a config catch
 * their failures and record them in an error object instead of throwing.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Security;

namespace quaveTia.Common
{
    /// <summary>
    /// CBaseComponent业务控制基类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)] 
    [Serializable] 
    public class CBaseDomainController : BaseObject, IDisposable
    {
        #region 构造函数
        public CBaseDomainController()
            : base()
        {
        }

        public CBaseDomainController(CHelperContainer AHelperContainer)
            : base(AHelperContainer)
        {              
        }
        #endregion

        #region FindRemoteObject获取远程访问的实体
        /// <summary>
        /// ARole must be non-null, and the lookup is left entirely to its PlatformConfigManager.
        /// </summary>
        protected CRemoteObjectConfig FindRemoteObject(Type AType, ISysConfigRole ARole)
        {
            return ARole.PlatformConfigManager.GetRemoteObjectConfig(ARole, AType);
        }
        #endregion

        public virtual IService GetServiceObject(CRemoteObjectConfig ARemoteObjConfig, Type AType)
        {
            IService lService = null;
            IErrorMsg lErrorObj = new CErrorMsg();

            CRemoteObjectConfig lRemoteObject = ARemoteObjConfig;
            if (lRemoteObject != null)
            {                  
                //根据远程对象的获取方式来创建实体
                if (lRemoteObject.ObjectType == ServiceComponentType.Local
                    &&lRemoteObject.ServiceType == EServiceType.Local)
                {
                    lService = (IService) CreatorLocalObject(lRemoteObject, ref lErrorObj);
                }
                else
                {
                    lService = (IService)CreatorRemoteObject(AType, lRemoteObject, ref lErrorObj);
                }
                // Creation errors are logged through ErrorTransact and not thrown, so callers can
                // get null back and must check for it.
                if (lErrorObj.IsOK == false)
                {
                    ErrorTransact(lErrorObj);
                }
            }
            else
            {
                string LErrorMsg;
                // A missing config is the one case that throws. The message is localized with
                // m_SysConfigRole.LanguageType, so InitService must have set the role beforehand.
                LErrorMsg = CCommonOperation.mthCustomConvert(string.Format("服务：\"{0}\"不存在。", AType.Name),m_SysConfigRole.LanguageType);
                m_ErrorManager.RaiseException(LErrorMsg);
            }
            return lService;
        }

        public virtual object GetServiceObject(System.Type AType, string AServerURL)
        {
            return CreatorRemoteObject(AType, AServerURL);
        }

        #region CreatorRemoteObject 远程对象创建函数
        /// <summary>
        /// 创建远程对象
        /// </summary>
        /// <param name="AType">类型</param>
        /// <param name="ARemoteObject">远程对象配置</param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public object CreatorRemoteObject(System.Type AType, CRemoteObjectConfig ARemoteObject, ref IErrorMsg AErrorObj)
        {
            object lObj = null;
            try
            {
                //获取远程分支机构信息
                if (ARemoteObject != null)
                {
                    CRemoteServerInfo lRemoteServerInfo = ARemoteObject.RemoteServerInfo;
                    // Only MiddleWare or Both hosts produce a proxy. Any other host type, or
                    // missing server info, leaves the result null and records no error.
                    if(lRemoteServerInfo != null && (lRemoteServerInfo.HostType == ServerType.MiddleWare || lRemoteServerInfo.HostType == ServerType.Both))
                    {
                        string[] strArr1 = CCommonOperation.CustomSplit(ARemoteObject.Uri, "@");
                        string[] strArr2 = CCommonOperation.CustomSplit(strArr1[0], "\\");
                        string AUri = strArr2[strArr2.Length - 1] + "/" + strArr1[1];
                        string lUrl;
                        lUrl = lRemoteServerInfo.Protocol + "://" + lRemoteServerInfo.IP + ":"
                            + lRemoteServerInfo.Port + "/" + AUri;
                        // Activator.GetObject only builds a transparent proxy, so an unreachable
                        // server is not detected here but on the first call made through the
                        // proxy.
                        lObj = Activator.GetObject(AType, lUrl);
                    }
                }
            }
            catch (Exception ex)
            {
                lObj = null;
                ErrorTransact(ex, ref AErrorObj);
            }
            return lObj;
        }

        /// <summary>
        /// 获取服务的完整路径
        /// </summary>
        /// <param name="AType">类型</param>
        /// <param name="AServerURL">服务器地址</param>
        /// <returns></returns>
        public string GetServiceFullPath(System.Type AType, string AServerURL)
        {
            string lPath = string.Empty;
            // Needs m_SysConfigRole and m_UserInfo from InitService. The config is looked up by
            // the type's short Name, and an unknown name gives an empty path. Exceptions in this
            // method are not caught.
            IAppConfigManager lLocalConfig = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole,m_UserInfo);
            CRemoteObjectConfig lObj = lLocalConfig.GetRemoteObjectConfig(AType.Name);
            if (lObj != null)
            {

                string[] strArr1 = CCommonOperation.CustomSplit(lObj.Uri, "@");
                string[] strArr2 = CCommonOperation.CustomSplit(strArr1[0], "\\");
                string AUri = strArr2[strArr2.Length - 1] + "/" + strArr1[1];
                lPath = string.Format("{0}/{1}",AServerURL , AUri);
            }
            return lPath;
        }


        /// <summary>
        /// 创建远程对象
        /// </summary>
        /// <param name="AType">类型</param>
        /// <param name="AUri">服务器地址</param>
        /// <returns></returns>
        public object CreatorRemoteObject(System.Type AType, string AUri)
        {
            object lObj = null;
            string lPath = GetServiceFullPath(AType, AUri);

            // An empty path, meaning no matching config, returns null instead of a proxy.
            if (!string.IsNullOrEmpty(lPath))
            {
                lObj = Activator.GetObject(AType, lPath);
            }

            return lObj;
        }

        /// <summary>
        /// 创建本地对象
        /// </summary>
        /// <param name="ARemoteObject">对象配置</param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>

        public object CreatorLocalObject(CRemoteObjectConfig ARemoteObject, ref IErrorMsg AErrorObj)
        {
            object lObj=null;
            try
            {
                //以下是采用共享Assembly的方式加载程序集
                string[] strArr1 = CCommonOperation.CustomSplit(ARemoteObject.Uri, "@");
                System.Reflection.Assembly lAssembly = System.Reflection.Assembly.LoadFrom(strArr1[0]+".dll");
                lObj = lAssembly.CreateInstance(strArr1[1]);
            }
            catch (Exception ex)
            {
                lObj = null;
                ErrorTransact(ex, ref AErrorObj);
            }
            return lObj;
        }
        #endregion

        #region InitService 初始化业务服务
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataAccess"></param>
        public virtual void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            // Leaves m_UserInfo unchanged, so GetServiceFullPath still needs a user set by another
            // overload.
            m_SysConfigRole = ASysConfigRole;
            m_DataSvc = ADataAccess;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="AUserInfo">用户信息类</param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataAccess"></param>
        public virtual void InitService(IUserInfo AUserInfo,ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            m_UserInfo = AUserInfo;
            m_SysConfigRole = ASysConfigRole;
            m_DataSvc = ADataAccess;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="AUserInfo">用户信息类</param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataAccess"></param>
        public virtual void InitService(IUserInfo AUserInfo, IServerSysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            // Only the user and data access are stored; m_SysConfigRole keeps its previous value.
            m_UserInfo = AUserInfo;
            m_DataSvc = ADataAccess;
        }
        #endregion
    }
}
