/*
 * Answers yes/no permission questions for the application's management screens and user-licence
 * actions by asking an app role whether a right object grants a right. CAppPermissionService
 * exposes read-only flags. On first use it builds one nested service that shares the same role,
 * and that service maps each flag to a fixed pair of right-object key and right key passed to the
 * role's CheckPermission. Only the nested service is kept between reads, so every flag read
 * queries the role again.
 */
namespace TalbeRex
{
    /// <summary>
    /// Holds the role that receives every permission check in this file; the role is set once in
    /// the constructor and only read afterwards.
    /// </summary>
    public class CBasePermissionService
    {
        private quaveTia.Common.IAppRole m_AppRole;

        public quaveTia.Common.IAppRole AppRole
        {
            get { return m_AppRole; }
        }
        public CBasePermissionService(quaveTia.Common.IAppRole AppRole)
        {
            m_AppRole = AppRole;
        }
    }
    public class CAppPermissionService : CBasePermissionService
    {
        /// <summary>
        /// Maps each named screen or action to one right-object key and one right key. Several
        /// checks share an object, for example the three user-licence checks differ only by right
        /// key: menu display, query, edit.
        /// </summary>
        private class COrganPermissionService : CBasePermissionService
        {
            private quaveTia.Common.IAppRole m_AppRole;
            public COrganPermissionService(quaveTia.Common.IAppRole AppRole)
                : base(AppRole)
            {
            }
            /// <summary>
            /// The result comes straight from the role on every call, with nothing remembered
            /// between calls.
            /// </summary>
            public bool CheckPermission(string ARightObjectKey, string ARightKey)
            {
                return this.AppRole.CheckPermission(ARightObjectKey, ARightKey);
            }

            public bool IsEnableOrganManagerView()
            {
                return CheckPermission("r_organ_manager", "p_query_list");
            }
            public bool IsEnableRoleManagerView()
            {
                return CheckPermission("r_role_manager", "p_query_list");
            }
            public bool IsEnableRightManagerView()
            {
                // The right manager and organ kind checks ask for p_query, while the organ and
                // role managers ask for p_query_list.
                return CheckPermission("r_right_manager", "p_query");
            }
            public bool IsEnableOrganKindManagerView()
            {
                return CheckPermission("r_organ_kind", "p_query");
            }
            public bool IsEnableBrandManagerView()
            {
                // The brand manager view depends on p_execute, not on a query right.
                return CheckPermission("r_brand_manager", "p_execute");
            }

            public bool IsDisplayUserLicensesMenu()
            {
                return CheckPermission("r_user_licenses_manager", "p_menu_display");
            }
            public bool IsEnableQueryUserLicenses()
            {
                return CheckPermission("r_user_licenses_manager", "p_query");
            }
            public bool IsEnableEditUserLicenses()
            {
                return CheckPermission("r_user_licenses_manager", "p_edit");
            }
        }

        /// <summary>
        /// Stays null until the first flag is read, then is reused for the life of this instance.
        /// </summary>
        private COrganPermissionService m_OrganPermissionSvc;
        
        /// <summary>
        /// Each flag reads through FindOrganPermissionSvc and then the matching nested method; the
        /// null test passes because FindOrganPermissionSvc assigns the field before returning it.
        /// </summary>
        public bool IsDisplayUserLicensesMenu
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsDisplayUserLicensesMenu();
            }
        }
        public bool IsEnableEditUserLicenses
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsEnableEditUserLicenses();
            }
        }
        public bool IsEnableQueryUserLicenses
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsEnableQueryUserLicenses();
            }
        }

        public bool IsEnableOrganManagerView
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsEnableOrganManagerView();
            }
        }
        public bool IsEnableRoleManagerView
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsEnableRoleManagerView();
            }
        }
        public bool IsEnableRightManagerView
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsEnableRightManagerView();
            }
        }
        public bool IsEnableOrganKindManagerView
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsEnableOrganKindManagerView();
            }
        }
        public bool IsEnableBrandManagerView
        {
            get
            {
                COrganPermissionService aSvc = FindOrganPermissionSvc();
                return aSvc != null && m_OrganPermissionSvc.IsEnableBrandManagerView();
            }
        }
        
        /// <summary>
        /// Only stores the role in the base; the nested service is built later from AppRole when a
        /// flag is first read.
        /// </summary>
        public CAppPermissionService(quaveTia.Common.IAppRole AppRole)
            : base(AppRole)
        {
        }

        /// <summary>
        /// Never returns null: the first call builds the nested service from this instance's role,
        /// and later calls return that same instance.
        /// </summary>
        private COrganPermissionService FindOrganPermissionSvc()
        {
            if (m_OrganPermissionSvc == null)
            {
                m_OrganPermissionSvc = new COrganPermissionService(this.AppRole);
            }
            return m_OrganPermissionSvc;
        }
    }
}
