/*
 * Represents the system configuration role for one platform type. It assigns a fresh role ID,
 * builds an IPrincipal for it through the helper container's security manager, and forwards
 * application-level members (AppName, configuration manager, user manager, language) to the
 * supplied IAppRole. It also stores three server-info strings that can be set only through the
 * IServerInfo interface. The helper container is excluded from serialization, so it is null on a
 * deserialized instance.
 */
using System;
using System.Security.Permissions;
using System.Security.Principal;

namespace quaveTia.Common
{
    /// <summary>
    /// 系统角色配置消息
    /// </summary>
    [Serializable]
    public class CSystemConfigRole : ISysConfigRole, IRole, IServerInfo
    {

        [NonSerialized]
        protected CHelperContainer m_HelperContainer;
        /// <summary>
        /// 系统角色
        /// </summary>
        protected IPrincipal m_ConfigPrincipal;
        protected EPlatformType m_PlatformType = EPlatformType.Unkonw;
        /// <summary>
        /// 系统角色
        /// </summary>
        protected string m_SysRole = CSysRole.Unknow;
        /// <summary>
        /// 角色ID
        /// </summary>
        protected string m_RoleID = String.Empty;

        private string m_AccountsServerInfo = string.Empty;
        private string m_PartServerInfo = string.Empty;
        private string m_BizServerInfo = string.Empty;


        private CSystemConfigRole() // 将默认的构造函数设置为私有的
        {
        }

        /// <summary>
        /// 根据角色和产品构造初始化信息
        /// </summary>
        public CSystemConfigRole(IAppRole AppRole, EPlatformType APlatformType,  CHelperContainer AHelperContainer)
        {
            m_HelperContainer = AHelperContainer;
            // m_RoleID starts empty, so each construction gets a new GUID in "N" form: 32 hex
            // digits with no hyphens.
            if (String.IsNullOrEmpty(m_RoleID))
            {
                m_RoleID = Guid.NewGuid().ToString("N");
            }
            // The role name is the enum member's name, so RoleName equals PlatformType.ToString().
            m_SysRole = APlatformType.ToString();
            m_PlatformType = APlatformType;
            // This call must follow the RoleID and m_SysRole assignments, because both feed the
            // principal. AHelperContainer and its SecurityManager must be non-null here.
            m_ConfigPrincipal = m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(RoleID, m_SysRole);
            m_AppRole = AppRole;
        }

        #region ISysConfigRole 成员
        /// <summary>
        /// 获取系统配置角色
        /// </summary>
        public virtual IPrincipal Principal
        {
            get { return m_ConfigPrincipal; }
        }
        /// <summary>
        /// 角色
        /// </summary>
        public virtual string RoleName
        {
            get { return m_SysRole.ToString(); }
        }
        /// <summary>
        /// 角色ID
        /// </summary>
        public virtual string RoleID
        {
            get { return m_RoleID; }
        }
        /// <summary>
        /// 获取平台类型
        /// </summary>
        public virtual EPlatformType PlatformType
        {
            get { return m_PlatformType; }
        }

        private IAppRole m_AppRole;

        public IAppRole AppRole
        {
            get { return m_AppRole; }
            set { m_AppRole = value; }
        }
        #endregion

        #region IRole 成员

        public string AppName
        {
            // Every IRole member goes through m_AppRole and throws NullReferenceException while it
            // is null.
            get { return m_AppRole.AppName; }
        }

        public virtual IPlatformConfigManager PlatformConfigManager
        {
            get { return m_AppRole.PlatformConfigManager; }
        }

        public IUserAccountsManager UserAccountsManager
        {
            get { return m_AppRole.UserManager; }
            
        }
        public enumConvertFlag LanguageType
        {
            // Reads through the virtual PlatformConfigManager property, so a subclass override
            // also changes where the language comes from.
            get { return PlatformConfigManager.LanguageType; }
        }

        #endregion

        #region IServerInfo 成员
        /// <summary>
        /// 账户服务器信息
        /// </summary>
        string IServerInfo.AccountsServerInfo
        {
            // The explicit IServerInfo members are the only setters for the server strings. The
            // public AccountsServerInfo and PartServerInfo properties below read the same fields,
            // and BizServerInfo can be read only through IServerInfo.
            get
            {
                return m_AccountsServerInfo;
            }
            set
            {
                m_AccountsServerInfo = value;
            }
        }

        string IServerInfo.PartServerInfo
        {
            get
            {
                return m_PartServerInfo;
            }
            set
            {
                m_PartServerInfo = value;
            }
        }

        string IServerInfo.BizServerInfo
        {
            get
            {
                return m_BizServerInfo;
            }
            set
            {
                m_BizServerInfo = value;
            }
        }

        public string AccountsServerInfo
        {
            get { return m_AccountsServerInfo;}
        }

        public string PartServerInfo
        {
            get { return m_PartServerInfo; }
        }

        #endregion
    }
}
