/*
 * Builds every client manager for organ management from a single config role and exposes them
 * through properties. The constructor gets the config role from the AppRole's platform config
 * manager, and InitPlatform then creates the managers in three stages. First come the relation
 * managers, then the managers that take them as constructor arguments, and last each relation
 * manager is given the role, group, user or right-object manager it queries. Several relation
 * managers are shared, so a manager and its relations all see one instance.
 */
namespace TalbeRex
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using quaveTia.Common.Attribute;
    using System;
    using Albelia.Common.Client;

    /// <summary>
    /// Marks this class as the platform for EPlatformType.OrganManager.
    /// </summary>
    [CPlatformAttribute(EPlatformType.OrganManager)]
    public class COrganMangerPlatform : CBaseClientManager
    {

        private CAppDefineManager m_AppDefineManager;
        private COrganAppProductRelationManager m_OrganAppProductManager;

        private CBrandManager m_BrandManager;

        /// <summary>
        /// One instance is handed to both the brand manager and the organ manager, so organ-brand
        /// links are held once.
        /// </summary>
        private COrganBrandRelationManager m_OrangBrandRelationManager;

        /// <summary>
        /// Created as a CPasswordManager that takes only the config role. It is exposed read-only
        /// through PswManager.
        /// </summary>
        private IPasswordManagerV1 m_PswManager;



        /// <summary>
        /// Each of these four relation managers is passed to two managers in InitPlatform, so those
        /// two share one instance. For example, m_GroupRoleRelation goes to both CUserGroupManager
        /// and CRoleManager.
        /// </summary>
        private CGroupRoleRelationManager m_GroupRoleRelation;
        private CGroupUserRelationManager m_GroupUserRelation;
        private CUserRoleRelationManager m_UserRoleRelManager;
        private CRoleRightRelationManager m_RoleRightObjectManager;

        private CUserManager m_LocalUserManager;
        private CUserGroupManager m_UserGroupManager;
        private CRoleManager m_RoleManager;
        private CRightObjectManger m_RightObjectManager;
        private COrganManager m_OrganManager;
        private COrganKindManager m_OrganKindManager;
        private CPostManager m_PostDefineManager;
        private CEmployeeManager m_EmployeeManager;
        /// <summary>
        /// m_DeptEmployeeRelation is shared by the employee and organ managers, and
        /// m_OrganRoleRelationSvc by the role and organ managers.
        /// </summary>
        private CDeptEmployeeRelationManager m_DeptEmployeeRelation;
        private COrganRoleRelationManager m_OrganRoleRelationSvc;
        private CRoleDeptRelationManager m_RoleDeptRelation;
        private CRolePostRelationManager m_RolePostRelation;


        public IPasswordManagerV1 PswManager
        {
            get
            {
                return m_PswManager;
            }
        }

        /// <summary>
        /// The setter replaces only this field. Other managers built in InitPlatform keep whatever
        /// references they were given there.
        /// </summary>
        public COrganManager OrganManager
        {
            get
            {
                return this.m_OrganManager;
            }
            set
            {
                this.m_OrganManager = value;
            }
        }

        public COrganKindManager OrganKindManager
        {
            get
            {
                return this.m_OrganKindManager;
            }
            set
            {
                this.m_OrganKindManager = value;
            }
        }

        public CRoleManager RoleManager
        {
            get
            {
                return m_RoleManager;
            }
            // A new value does not reach the relation managers. They keep the role manager that
            // InitPlatform attached as their role query service.
            set
            {
                m_RoleManager = value;
            }
        }

        public CRightObjectManger RightObjectManager
        {
            get
            {
                return m_RightObjectManager;
            }
            set
            {
                m_RightObjectManager = value;
            }
        }

        /// <summary>
        /// AppDefine管理器
        /// </summary>
        public CAppDefineManager AppDefineManager
        {
            get
            {
                return this.m_AppDefineManager;
            }
            set
            {
                this.m_AppDefineManager = value;
            }
        }

        /// <summary>
        /// Unlike most manager properties here this one has no setter, so the brand manager is
        /// fixed once InitPlatform has run.
        /// </summary>
        public CBrandManager BrandManager
        {
            get
            {
                return this.m_BrandManager;
            }
        }


        /// <summary>
        /// Once a lookup returns a non-null value it is reused. A null result is looked up again on
        /// the next read.
        /// </summary>
        public IUserInfo LocalUserInfo
        {
            get
            {
                if (this.m_UserInfo == null)
                {
                    this.m_UserInfo = this.UserManager.FindLocalUserInfo();
                }
                return this.m_UserInfo;
            }
        }


        #region"构造函数"

        public COrganMangerPlatform(quaveTia.Common.IAppRole AppRole)
        {
            // With a null AppRole nothing is initialised, and every manager field stays null.
            if (AppRole != null)
            {
                // If QueryConfigRole returns null, InitPlatform throws, so construction fails
                // instead of leaving the managers null.
                this.m_SysConfigRole = AppRole.PlatformConfigManager.QueryConfigRole(AppRole);
                this.InitPlatform(this.m_SysConfigRole);
            }
        }
        #endregion

        public bool CheckPermission(string ARightObjectKey, string ARightKey)
        {
            // Without an AppRole every permission check returns false.
            bool result = false;
            if (this.AppRole != null)
            {
                result = this.AppRole.CheckPermission(ARightObjectKey, ARightKey);
            }
            return result;
        }       

        //初试化平台
        private void InitPlatform(ISysConfigRole ASysConfigRole)
        {
            this.m_HelperContainer.SecurityManager.GetPlatformType();
            this.m_SysConfigRole = ASysConfigRole;

            // A missing config role stops construction here, before any manager is created.
            if (this.m_SysConfigRole == null)
            {
                // The message text goes through GetLocalString before it is thrown.
                throw new Exception(GetLocalString("加载管理平台配置失败！"));
            }

            // Creation order matters. Relation managers come first because the managers below take
            // them as constructor arguments. The app define, employee and brand managers must
            // exist before CUserManager, and the user and group managers before COrganManager.
            this.m_OrganAppProductManager = new COrganAppProductRelationManager(this.m_SysConfigRole);
            this.m_DeptEmployeeRelation = new CDeptEmployeeRelationManager(this.m_SysConfigRole);
            this.m_RoleDeptRelation = new CRoleDeptRelationManager(this.m_SysConfigRole);
            this.m_RolePostRelation = new CRolePostRelationManager(this.m_SysConfigRole);
            this.m_OrganRoleRelationSvc = new COrganRoleRelationManager(this.m_SysConfigRole);

            // The brand relation manager gets no query service afterwards, unlike the relation
            // managers that are wired at the end of InitPlatform.
            this.m_OrangBrandRelationManager = new COrganBrandRelationManager(this.m_SysConfigRole);

            this.m_PostDefineManager = new CPostManager(this.m_SysConfigRole);
            // The employee manager takes the dept-employee relation built just above, so that
            // relation must be created first.
            this.m_EmployeeManager = new CEmployeeManager(this.m_SysConfigRole, m_DeptEmployeeRelation);
            this.m_OrganKindManager = new COrganKindManager(this.m_SysConfigRole);
            // ASysConfigRole and m_SysConfigRole hold the same reference here, because of the
            // assignment at the top of this method.
            this.m_BrandManager = new CBrandManager(ASysConfigRole, m_OrangBrandRelationManager);
            this.m_PswManager = new CPasswordManager(ASysConfigRole);

            // This constructor registers the app define manager as the query service of
            // m_OrganAppProductManager. The same relation manager instance is later passed to
            // COrganManager.
            this.m_AppDefineManager = new CAppDefineManager(this.m_SysConfigRole, this.m_OrganAppProductManager);

            this.m_GroupRoleRelation = new CGroupRoleRelationManager(this.m_SysConfigRole);
            this.m_GroupUserRelation = new CGroupUserRelationManager(this.m_SysConfigRole);
            this.m_UserRoleRelManager = new CUserRoleRelationManager(this.m_SysConfigRole);
            this.m_RoleRightObjectManager = new CRoleRightRelationManager(this.m_SysConfigRole);

            this.m_UserGroupManager = new CUserGroupManager(this.m_SysConfigRole, m_GroupRoleRelation, m_GroupUserRelation);
            // The role manager takes four relation managers: user-role, group-role, role-right and
            // organ-role.
            this.m_RoleManager = new CRoleManager(this.m_SysConfigRole, m_UserRoleRelManager, m_GroupRoleRelation, m_RoleRightObjectManager, m_OrganRoleRelationSvc);
            // The app define, employee and brand managers are passed as the app-product, employee
            // and brand query services. CUserManager's constructor also creates its own user
            // app-product manager and points it at the app define manager.
            this.m_LocalUserManager = new CUserManager(this.m_SysConfigRole, m_GroupUserRelation, m_UserRoleRelManager, this.m_AppDefineManager, this.m_EmployeeManager,this.m_BrandManager);
            this.m_RightObjectManager = new CRightObjectManger(this.m_SysConfigRole, m_RoleRightObjectManager);
            // The organ manager is created last because it needs the user and user-group managers
            // and seven relation managers that must all exist already.
            this.m_OrganManager = new COrganManager(this.m_SysConfigRole, m_DeptEmployeeRelation, this.m_EmployeeManager, m_RoleDeptRelation, m_RolePostRelation, m_OrganRoleRelationSvc, m_LocalUserManager, m_UserGroupManager, m_OrganAppProductManager, this.m_OrangBrandRelationManager);
          
            // Relation managers are built before the managers they query, so their query services
            // can only be attached here, once all managers exist.
            this.m_RoleDeptRelation.SetRolqQuerySvc(m_RoleManager);
            this.m_RolePostRelation.SetRoleQuerySvc(m_RoleManager);
            this.m_OrganRoleRelationSvc.SetRoleQuerySvc(m_RoleManager);
            this.m_GroupRoleRelation.SetRoleQuerySvc(m_RoleManager);
            this.m_GroupRoleRelation.SetUserGroupQuerySvc(m_UserGroupManager);
            // The group-user relation gets two query services, one for groups and one for users,
            // both set to the managers created above.
            m_GroupUserRelation.SetUserGroupQuerySvc(m_UserGroupManager);
            m_GroupUserRelation.SetUserQuerySvc(m_LocalUserManager);
            m_UserRoleRelManager.SetRoleQuerySvc(this.m_RoleManager);
            m_UserRoleRelManager.SetUserQuerySvc(this.m_LocalUserManager);
            // The role-right relation resolves right objects through m_RightObjectManager and
            // roles through m_RoleManager.
            m_RoleRightObjectManager.SetRightObjectQuerySvc(this.m_RightObjectManager);
            m_RoleRightObjectManager.SetRoleQuerySvc(this.m_RoleManager);

        }

    }

}
