/*
 * Hosts five tabs on a property-page view and swaps the content of m_MainWorkArea whenever the
 * selected tab changes. The constructor stores the brand manager and the platform, builds the
 * designer layout, and only then hides the tabs the current role may not see; the tabs exist only
 * after InitializeComponent. On each tab change, OpenView closes the current view. It creates the
 * tab's view on its first visit and keeps it in the tab's Tag, so later visits reuse it, then
 * shows it in the work area. The brand tab instead opens a modal dialog, which is created once and
 * kept in a field.
 */
using System.Windows.Forms;
using welmeTra.Client.ControlLibrary;

using quaveTia.Common;

using Albelia.Common.Client;
using Albelia.Common.Client.View;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

namespace TalbeRex
{
    public partial class frmOrganManager : CBasePropertyPageView
    {
        #region CViewKey
        /// <summary>
        /// These values must match the Key of each tab set in the designer. CheckPermission indexes
        /// Tabs by them, and OpenView compares them with SameText.
        /// </summary>
        private class CViewKey
        {
            public const string RoleDefineView = "tpRoleDefine";
            public const string OrganKindView = "tpOrganKind";
            public const string OrganManagerView = "tpOrganManager";
            public const string PermissionView = "tpPermission";
            public const string BrandManagerView = "tpBrandManager";
        }
        #endregion 

        #region CPrivateMember
        /// <summary>
        /// Only passed on to the brand dialog in GetBrandManagerDlg.
        /// </summary>
        private CLocalAccountBrandManager m_LocalBrandManager;
        /// <summary>
        /// 机构管理平台
        /// </summary>
        COrganMangerPlatform m_OrganManagerPlatform;

        /// <summary>
        /// Created on the first visit to the brand tab, then reused.
        /// </summary>
        private frmRemoteBrandManager m_BrandManagerDlg;
        #endregion 

        #region CProperties
        /// <summary>
        /// 机构管理平台
        /// </summary>
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return this.m_OrganManagerPlatform; }
        }

        /// <summary>
        /// 角色获取
        /// </summary>
        protected IAppRole AppRole
        {
            get
            {
                // Without a platform there is no role, and CheckPermission then leaves every tab
                // as the designer set it.
                if (OrganManagerPlatform != null)
                {
                    return OrganManagerPlatform.AppRole;
                }

                return null;
            }
        }
        #endregion 

        /// <summary>
        /// 机构维护主界面构造函数
        /// </summary>
        /// <param name="ALocalBrandManager">厂牌</param>
        /// <param name="AOrganManagerPlatform">机构管理平台</param>
        public frmOrganManager(CLocalAccountBrandManager ALocalBrandManager, COrganMangerPlatform AOrganManagerPlatform)
        {
            this.m_LocalBrandManager = ALocalBrandManager;
            this.m_OrganManagerPlatform = AOrganManagerPlatform;
            // The designer code sets no Text for this form, so this title is kept.
            this.Text = GetLocalString("机构管理");
            InitializeComponent();
            // Must run after InitializeComponent, because it indexes PropertyTab.Tabs by key.
            CheckPermission();
        }

        /// <summary>
        /// 检查权限
        /// </summary>
        private void CheckPermission()
        {
            // With no role, no tab is hidden.
            if (AppRole != null)
            {
                CAppPermissionService Service = new CAppPermissionService(AppRole);

                //机构管理
                this.PropertyTab.Tabs[CViewKey.OrganManagerView].Visible = Service.IsEnableOrganManagerView;
                //角色定义
                this.PropertyTab.Tabs[CViewKey.RoleDefineView].Visible = Service.IsEnableRoleManagerView;
                //权限管理
                this.PropertyTab.Tabs[CViewKey.PermissionView].Visible = Service.IsEnableRightManagerView;
                //机构性质
                this.PropertyTab.Tabs[CViewKey.OrganKindView].Visible = Service.IsEnableOrganKindManagerView;
                //厂牌管理
                this.PropertyTab.Tabs[CViewKey.BrandManagerView].Visible = Service.IsEnableBrandManagerView;
            }
        }

        /// <summary>
        /// 打开视图
        /// </summary>
        /// <param name="ASelectTable"></param>
        private void OpenView(Infragistics.Win.UltraWinTabControl.UltraTab ASelectTable)
        {
            if (ASelectTable != null)
            {
                // The current view is closed first, so only the newly selected one occupies the
                // work area.
                CloseView(m_MainWorkArea);

                // Null on a tab's first visit. Afterwards it holds the view cached below.
                CBaseView tempView = (CBaseView)ASelectTable.Tag;

                // The key is read from PropertyTab.SelectedTab. The tab-change handler passes that
                // same tab in as ASelectTable.
                if (CCommonOperation.SameText(this.PropertyTab.SelectedTab.Key, CViewKey.RoleDefineView))
                {
                    if (tempView == null)
                    {
                        // The role view is rebuilt with InitView on every visit, not only when
                        // first created.
                        tempView = new frmRoleManagerView(OrganManagerPlatform);

                        ASelectTable.Tag = tempView;
                    }

                    ((frmRoleManagerView)tempView).InitView();
                }
                else if (CCommonOperation.SameText(this.PropertyTab.SelectedTab.Key, CViewKey.OrganManagerView))
                {
                    // The organ and permission views are only created here and are not
                    // re-initialised on later visits.
                    if (tempView == null)
                    {
                        tempView = new frmOrganDefine(OrganManagerPlatform);

                        ASelectTable.Tag = tempView;
                    }
                }
                else if (CCommonOperation.SameText(this.PropertyTab.SelectedTab.Key, CViewKey.PermissionView))
                {
                    if (tempView == null)
                    {
                        tempView = new frmPermissionManager(OrganManagerPlatform);

                        ASelectTable.Tag = tempView;
                    }
                }
                else if (CCommonOperation.SameText(this.PropertyTab.SelectedTab.Key, CViewKey.OrganKindView))
                {
                    if (tempView == null)
                    {
                        tempView = new frmOrganKindView(OrganManagerPlatform);

                        ASelectTable.Tag = tempView;
                    }

                    // Like the role view, the organ kind view is re-initialised on every visit.
                    InitOrgankindDefineView(tempView);
                }
                else if (CCommonOperation.SameText(this.PropertyTab.SelectedTab.Key, CViewKey.BrandManagerView))
                {
                    // The brand tab never stores a view in its Tag, so tempView stays null for it.
                    frmRemoteBrandManager BrandManagerDlg = GetBrandManagerDlg();

                    if (BrandManagerDlg != null)
                    {
                        // Modal: the call returns only when the dialog closes.
                        BrandManagerDlg.ShowDialog();
                    }
                }
                // Only the brand tab reaches here with a null view, so after its dialog closes the
                // work area stays empty.
                if (tempView != null)
                {
                    tempView.ShowView(m_MainWorkArea);
                }
            }
        }

        private frmRemoteBrandManager GetBrandManagerDlg()
        {
            if (this.m_BrandManagerDlg == null)
            {
                m_BrandManagerDlg = new frmRemoteBrandManager(this.m_LocalBrandManager);
            }

            return this.m_BrandManagerDlg;
        }

        /// <summary>
        /// The cast requires that the view passed in is a frmOrganKindView.
        /// </summary>
        private void InitOrgankindDefineView(CBaseView AView)
        {
            ((frmOrganKindView)AView).InitView();
        }

        #region CPrivateEvent

        /// <summary>
        /// Wired in the designer to PropertyTab.SelectedTabChanged.
        /// </summary>
        private void ultraTabStripControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            OpenView(PropertyTab.SelectedTab);
        }
        #endregion 
    }
}
