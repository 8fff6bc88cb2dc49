/*
 * Builds and holds the client-side managers for the account-manager platform, wiring each one to
 * the shared ISysConfigRole and to the managers it depends on. The constructor stores the role
 * and, only when a role is given, looks up the local user for the role's application and creates
 * the managers in dependency order; with a null role every manager property stays null. Callers
 * reach the managers through properties, and AreaManager and ServerManager can also be replaced.
 * GetServerList reads the platform configuration for the stored role and user and turns its server
 * entries into a list.
 */
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Attribute;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 客户端账号管理平台对象
    /// </summary>
    [CPlatformAttribute(EPlatformType.AccountManager)]
    public class CAccountManagerPlatform : CBaseClientManager
    {
        #region 成员

        /// <summary>
        /// 应用程序定义管理对象
        /// </summary>
        private CAppDefineManager m_AppDefineManager;
        /// <summary>
        /// 应用模块管理对象
        /// </summary>
        private CAppModuleManager m_AppModManager;
        /// <summary>
        /// 账号管理对象
        /// </summary>
        private CAccountManager m_AccountManager;
        /// <summary>
        /// 会员等级管理对象
        /// </summary>
        private CAssociatorGradeManager m_AssociatorGradeManager;
        /// <summary>
        /// 厂牌定义管理
        /// </summary>
        private CAccountBrandManager m_AccountBrandManager;
        /// <summary>
        /// 本地厂牌定义管理
        /// </summary>
        private CLocalAccountBrandManager m_LocalBrandManager;
        /// <summary>
        /// 厂牌定义服务类
        /// </summary>
        private CClientAccountBrandService m_ClientBrandSvc;
        /// <summary>
        /// 本地厂牌定义服务类
        /// </summary>
        private CLocalAccountBrandCS m_LoaclBrandCS;
        /// <summary>
        /// 系统选项管理对象
        /// </summary>
        private CSystemOptionalManager m_SystemOptionalManager;
        /// <summary>
        /// 地区管理对象
        /// </summary>
        private CAreaManager m_AreaManager;
        /// <summary>
        /// 城市管理对象
        /// </summary>
        private CCityManager m_CityManager;
        /// <summary>
        /// 服务器管理对象
        /// </summary>
        private CServerManager m_ServerManager;
        /// <summary>
        /// 业务类型管理对象
        /// </summary>
        private CBizTypeManager m_BizTypeManager;
        /// <summary>
        /// 服务器业务类型关系服务对象
        /// </summary>
        private CServerBizTypeRelationManager m_ServerBizTypeSvc;
        /// <summary>
        /// 地区服务器关系服务对象
        /// </summary>
        private CAreaServerRelationManager m_AreaServerSvc;
        /// <summary>
        /// 服务器结构管理
        /// </summary>
        private CServerStructManager m_ServerStructManager;
        /// <summary>
        /// 远程服务管理
        /// </summary>
        private CRemoteServiceManager m_RemoteServiceManager;

        /// <summary>
        /// 应用程序定义管理对象
        /// </summary>
        public CAppDefineManager AppDefineManager
        {
            get { return m_AppDefineManager; }
        }
        /// <summary>
        /// 账号管理对象
        /// </summary>
        public CAccountManager AccountManager
        {
            get { return m_AccountManager; }
        }

        /// <summary>
        /// 会员等级管理对象
        /// </summary>
        public CAssociatorGradeManager AssociatorGradeManager
        {
            get { return m_AssociatorGradeManager; }
        }
        /// <summary>
        /// 厂牌定义管理
        /// </summary>
        public CAccountBrandManager AccountBrandManager
        {
            get { return m_AccountBrandManager; }
        }
        /// <summary>
        /// 本地厂牌定义管理
        /// </summary>
        public CLocalAccountBrandManager LocalBrandManager
        {
            get { return m_LocalBrandManager; }
        }
        /// <summary>
        /// 系统选项管理对象
        /// </summary>
        public CSystemOptionalManager SystemOptionalManager
        {
            get { return m_SystemOptionalManager; }
        }
        /// <summary>
        /// 地区管理对象
        /// </summary>
        public CAreaManager AreaManager
        {
            get { return m_AreaManager; }
            set { m_AreaManager = value; }
        }
        /// <summary>
        /// 服务器管理对象
        /// </summary>
        public CServerManager ServerManager
        {
            get { return m_ServerManager; }
            set { m_ServerManager = value; }
        }
        /// <summary>
        /// 业务类型管理对象
        /// </summary>
        public CBizTypeManager BizTypeManager
        {
            get { return m_BizTypeManager; }
        }
        /// <summary>
        /// 远程服务管理对象
        /// </summary>
        public CRemoteServiceManager RemoteServiceManager
        {
            get { return m_RemoteServiceManager; }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// m_SysConfigRole and m_UserInfo are inherited fields; GetServerList reads both later, so
        /// the role must be non-null before that method is called.
        /// </summary>
        public CAccountManagerPlatform(ISysConfigRole ASysConfigRole)
            : base()
        {
            m_SysConfigRole = ASysConfigRole;
            if (ASysConfigRole != null)
            {
                // The user is looked up by the role's AppName, so the role must already have its
                // UserAccountsManager available when this constructor runs.
                m_UserInfo = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
                InitManager(ASysConfigRole);
            }
        }
        /// <summary>
        /// 初始化服务
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        private void InitManager(ISysConfigRole ASysConfigRole)
        {

            // Each manager is created after the objects passed to it, so this order must be kept:
            // brand services come before their managers, and the module manager comes before the
            // app-define and grade managers, which in turn come before the account manager that
            // takes both along with the brand manager.
            m_ClientBrandSvc = new CClientAccountBrandService(ASysConfigRole);
            m_AccountBrandManager = new CAccountBrandManager(ASysConfigRole, m_ClientBrandSvc);
            m_LoaclBrandCS = new CLocalAccountBrandCS(ASysConfigRole);
            m_LocalBrandManager = new CLocalAccountBrandManager(ASysConfigRole, m_LoaclBrandCS);
            m_AppModManager = new CAppModuleManager(ASysConfigRole);
            m_AppDefineManager = new CAppDefineManager(ASysConfigRole, m_AppModManager);
            m_AssociatorGradeManager = new CAssociatorGradeManager(ASysConfigRole, m_AppModManager);
            m_AccountManager = new CAccountManager(ASysConfigRole, m_AssociatorGradeManager, m_AppDefineManager,m_AccountBrandManager);
            m_SystemOptionalManager = new CSystemOptionalManager(ASysConfigRole);

            // City and server-structure managers come first because the area-server relation needs
            // the structure manager, the area manager needs the city and relation managers, and
            // the server manager needs the structure manager and both relation managers.
            m_CityManager = new CCityManager(ASysConfigRole);
            m_ServerStructManager = new CServerStructManager(ASysConfigRole);
            m_AreaServerSvc = new CAreaServerRelationManager(ASysConfigRole, m_ServerStructManager);
            m_AreaManager = new CAreaManager(ASysConfigRole, m_CityManager, m_AreaServerSvc);
            m_ServerBizTypeSvc = new CServerBizTypeRelationManager(ASysConfigRole);
            m_ServerManager = new CServerManager(ASysConfigRole, m_ServerStructManager, m_AreaServerSvc, m_ServerBizTypeSvc);
            m_BizTypeManager = new CBizTypeManager(ASysConfigRole, m_ServerBizTypeSvc);
            // The area-server relation and the structure manager are built before the area and
            // server managers exist, so their links back to those managers are set here; replacing
            // AreaManager or ServerManager through their setters later does not update these
            // links.
            m_AreaServerSvc.SetAreaService(m_AreaManager);
            m_AreaServerSvc.SetServerService(m_ServerManager);
            m_ServerStructManager.SetServerService(m_ServerManager);
            m_RemoteServiceManager = new CRemoteServiceManager(ASysConfigRole);
        }
        #endregion

        /// <summary>
        /// 得到服务器连接信息
        /// </summary>
        /// <returns></returns>
        public List<CRemoteServerInfo> GetServerList()
        {
            // The list is always returned, never null: if the platform has no configuration for
            // this role and user it stays empty.
            List<CRemoteServerInfo> vList = new List<CRemoteServerInfo>();
            IAppConfigManager vAppConfigManager=
                m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo);
            if (vAppConfigManager != null)
            {
                CRemoteServerInfo vInfo = null;
                // Servers are fetched by index from 0 to ServerCount minus 1, so a configuration
                // with three servers yields entries 0, 1 and 2 in that order; each entry is added
                // as returned, including any null.
                for (int i = 0; i < vAppConfigManager.ServerCount; i++)
                {
                    vInfo = vAppConfigManager.GetServerInfo(i);
                    vList.Add(vInfo);
                }
            }
            return vList;
        }
    }
}
