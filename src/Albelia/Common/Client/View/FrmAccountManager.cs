namespace Albelia.Common.Client.View
{
    #region 引用命名空间
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using FlexCell;
    using quaveTia.Common;
    using quaveTia.Common.Client;
    using quaveTia.Common.Data;
    using TalbeRex;
    using System.Security;
    using System.Drawing.Drawing2D;
    using System.IO;
    using Infragistics.Win.UltraWinTabControl;
    #endregion
    public partial class frmAccountManager : CBaseView
    {
        #region 变量定义
        /// <summary>
        /// One CUpdateControl per grid. Code that fills a grid calls BeginUpdate first and
        /// EndUpdate or EndAllUpdate in a finally block. The grid's event handlers check IsUpdating
        /// and do nothing while it is true, so a programmatic fill never reaches the Set*EditValue
        /// methods.
        /// </summary>
        private CUpdateControl m_AccountMacGridUpdateControl = new CUpdateControl();
        private CUpdateControl m_AccountAppGridUpdateControl = new CUpdateControl();
        private CUpdateControl m_AccountAppMacGridUpdateControl = new CUpdateControl();
        private CUpdateControl m_AccountAppOwnBrandGridUpdateControl = new CUpdateControl();
        private CUpdateControl m_AccountDefBrandGridUpdateControl = new CUpdateControl();
        private CUpdateControl m_AccountGridUpdateControl = new CUpdateControl();
        /// <summary>
        /// Guards the device grid m_dgvDeviceList; gridAccountAppMac_EnterRow checks it before
        /// rebuilding the device list.
        /// </summary>
        private CUpdateControl m_UserDeviceControl = new CUpdateControl();
        /// <summary>
        /// Converts account states, verify modes and availability modes between enum values,
        /// display names and combo indexes. The same instance goes to the child account view and
        /// the product property dialog.
        /// </summary>
        private CAppHelper m_AppHelper = new CAppHelper();
        private CToolApplication m_Application;
        /// <summary>
        /// Source of every manager used here (accounts, grades, application definitions, brands,
        /// servers); taken from the tool application in the constructor and never replaced.
        /// </summary>
        private CAccountManagerPlatform m_ManagerPlatform;
        private frmChildAccount m_ChildAccountView;
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// Per-account brand flag table keyed by m_brand_id. SetTempBrandTable writes each row and
        /// calls AcceptChanges, which sets the baseline; SetAccountBrandEditValue changes rows;
        /// SaveActivateBrand reads GetChanges to find the rows that were edited.
        /// </summary>
        private DataTable m_TempBrandTable;
        /// <summary>
        /// Read by UpdateAccountDefBrandsGridEx and SetAccountBrandEditValueEx, which look rows up
        /// by brand ID with Rows.Find.
        /// </summary>
        private ExDataTable m_LastAccountDefBrandTable;
        private ExDataTable m_LastAccountAppBrandTable;
        private frmRemoteBrandManager m_BrandManagerDlg;
        /// <summary>
        /// Login servers in the same order as the items of the server combo in column 23. The index
        /// of the selected item is used directly in m_ServerList, and SetAccountValue resolves each
        /// account's LoginServerID through Find.
        /// </summary>
        private Albelia.Common.Client.CServerList m_ServerList;
        private frmPassword m_PswDialog;
        #endregion
        #region 构造及析构
        /// <summary>
        /// InitializeComponent must run first so the grids exist. m_ManagerPlatform must be set
        /// before Init, because Init fills the grade and product combos from the platform's
        /// managers. OnSetNewAccount is registered so the AccountManager can report an account's
        /// old and new RID and its account code, and the grid row is renumbered in place.
        /// </summary>
        public frmAccountManager(CToolApplication AToolApp)
        {
            InitializeComponent();
            m_Application = AToolApp;
            m_ManagerPlatform = AToolApp.ManagerPlatform;
            m_ManagerPlatform.AccountManager.SetCallbackEvent(OnSetNewAccount);
            m_ChildAccountView = new frmChildAccount(m_AppHelper, m_ManagerPlatform, m_HelperContainer);
            Init();
        }
        #endregion
        #region 公开函数
        /// <summary>
        /// 更新显示界面
        /// </summary>
        public override void UpdateView()
        {
            // Refreshes the manager's data before LoadAccountList builds the pages, so the grid
            // and tabs reflect current accounts. The Query All menu item also ends up here.
            m_ManagerPlatform.AccountManager.Refresh();
            LoadAccountList();
        }
        public override void ShowView(Panel APanel)
        {
            // Only the work-area panel is moved into the host panel and docked to fill it. The
            // form itself is never shown, so every control this view uses lives inside m_WorkArea.
            this.m_WorkArea.Parent = APanel;
            this.m_WorkArea.Dock = DockStyle.Fill;
        }
        #endregion
        /// <summary>
        /// Builds the brand flag table, or empties an existing one of rows and columns and rebuilds
        /// it. m_brand_id is the primary key so that Rows.Find(brandID) can locate a brand's row.
        /// </summary>
        protected void CreateBrandSchema()
        {
            if (m_TempBrandTable == null)
            {
                m_TempBrandTable = new DataTable();
            }
            else
            {
                m_TempBrandTable.Clear();
                m_TempBrandTable.Columns.Clear();
            }
            m_TempBrandTable.Columns.Add("m_rid", typeof(Int64));
            m_TempBrandTable.Columns.Add("m_sn", typeof(Int64));
            m_TempBrandTable.Columns.Add("m_brand_id", typeof(String));
            m_TempBrandTable.Columns.Add("m_brand_name", typeof(String));
            m_TempBrandTable.Columns.Add("m_is_calculatebylocal", typeof(Boolean));
            m_TempBrandTable.Columns.Add("m_is_debug", typeof(Boolean));
            m_TempBrandTable.Columns.Add("m_display_detail", typeof(Boolean));
            System.Data.DataColumn[] PrimaryKeys = new System.Data.DataColumn[1];
            PrimaryKeys[0] = m_TempBrandTable.Columns["m_brand_id"];
            m_TempBrandTable.PrimaryKey = PrimaryKeys;
        }
        #region 初始化
        /// <summary>
        /// Sets layout, headers and combo contents for every grid. No account rows are loaded here;
        /// that waits for UpdateView or a query.
        /// </summary>
        private void Init()
        {
            this.InitAccountDefineView();
            this.InitAccountMacView();
            InitAccountDefBrandGrid();
            InitAccountAppOwnsBrandGrid();
            InitAccountAppView();
            InitAccountComputerView();

            InitModuleView();
        }
        private void InitAccountDefineView()
        {
            // The layout is built inside BeginUpdate so events raised while columns and combos are
            // set up find IsUpdating true and are ignored.
            m_AccountGridUpdateControl.BeginUpdate();
            try
            {
                GridAccount.DefaultFont = new Font("Arial", 9.0f, FontStyle.Regular);
                GridAccount.PageSetup.TopMargin = 1.5f;
                GridAccount.PageSetup.CenterHorizontally = true;
                GridAccount.PageSetup.PrintGridLines = true;
                GridAccount.PageSetup.PrintFixedRow = true;
                GridAccount.ExtendLastCol = true;
                GridAccount.DisplayRowArrow = true;
                CAppHelper.SetGridColor(GridAccount);
                // Only the header row exists until a page is loaded. The 41 columns run from index
                // 0 (row header) to 40. Visible combo columns are paired with hidden value
                // columns: state 2 with 9, grade 19 with 15, login server 23 with 24, brand name
                // 26 with 25, area 28 with 7, city 29 with 8. The combo handlers write the hidden
                // column, and SetAccountEditValue reads it from there.
                GridAccount.Rows = 1;
                GridAccount.Cols = 41;
                GridAccount.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
                GridAccount.Cell(0, 18).Text = CCommonOperation.LanguageConvert("帐号");
                GridAccount.Cell(0, 20).Text = CCommonOperation.LanguageConvert("登录名");
                GridAccount.Cell(0, 21).Text = CCommonOperation.LanguageConvert("客户中文名");
                GridAccount.Cell(0, 22).Text = CCommonOperation.LanguageConvert("客户英文名");
                GridAccount.Cell(0, 23).Text = CCommonOperation.LanguageConvert("帐号服务器");
                GridAccount.Cell(0, 24).Text = CCommonOperation.LanguageConvert("ServerID");
                GridAccount.Cell(0, 25).Text = CCommonOperation.LanguageConvert("厂牌ID");
                GridAccount.Cell(0, 26).Text = CCommonOperation.LanguageConvert("拥有厂牌");
                GridAccount.Cell(0, 27).Text = CCommonOperation.LanguageConvert("调试厂牌");
                GridAccount.Cell(0, 31).Text = CCommonOperation.LanguageConvert("地址");
                GridAccount.Cell(0, 32).Text = CCommonOperation.LanguageConvert("传真");
                GridAccount.Cell(0, 33).Text = CCommonOperation.LanguageConvert("固定电话");
                GridAccount.Cell(0, 34).Text = CCommonOperation.LanguageConvert("移动电话");
                GridAccount.Cell(0, 35).Text = CCommonOperation.LanguageConvert("联系人");
                GridAccount.Cell(0, 36).Text = CCommonOperation.LanguageConvert("邮箱");
                GridAccount.Cell(0, 37).Text = CCommonOperation.LanguageConvert("网址");
                GridAccount.Cell(0, 40).Text = CCommonOperation.LanguageConvert("备注");
                GridAccount.Cell(0, 19).Text = CCommonOperation.LanguageConvert("会员等级");
                GridAccount.Cell(0, 16).Text = CCommonOperation.LanguageConvert("激活");

                GridAccount.Cell(0, 2).Text = CCommonOperation.LanguageConvert("状态");
                GridAccount.Cell(0, 17).Text = CCommonOperation.LanguageConvert("网站会员");

                GridAccount.Cell(0, 28).Text = CCommonOperation.LanguageConvert("大区");
                GridAccount.Cell(0, 29).Text = CCommonOperation.LanguageConvert("城市");
                GridAccount.Cell(0, 30).Text = CCommonOperation.LanguageConvert("时区");
                GridAccount.Cell(0, 38).Text = CCommonOperation.LanguageConvert("网站区域");
                GridAccount.Cell(0, 39).Text = CCommonOperation.LanguageConvert("网站会员类别");
                GridAccount.Cell(0, 9).Text = CCommonOperation.LanguageConvert("StateID");
                GridAccount.Cell(0, 4).Text = CCommonOperation.LanguageConvert("Begin_Date");
                GridAccount.Cell(0, 5).Text = CCommonOperation.LanguageConvert("End_Date");
                GridAccount.Cell(0, 6).Text = CCommonOperation.LanguageConvert("UserID");
                GridAccount.Cell(0, 10).Text = CCommonOperation.LanguageConvert("Password");
                GridAccount.Cell(0, 11).Text = CCommonOperation.LanguageConvert("UserType");
                GridAccount.Cell(0, 12).Text = CCommonOperation.LanguageConvert("UserGroup");
                GridAccount.Cell(0, 13).Text = CCommonOperation.LanguageConvert("BizAssociatorType");
                GridAccount.Cell(0, 14).Text = CCommonOperation.LanguageConvert("PartAssociatorType");
                GridAccount.Cell(0, 15).Text = CCommonOperation.LanguageConvert("GradeID");

                GridAccount.Cell(0, 3).Text = CCommonOperation.LanguageConvert("RID");
                GridAccount.Cell(0, 7).Text = "m_area_id";
                GridAccount.Cell(0, 8).Text = "m_city_id";


                GridAccount.Column(19).CellType = CellTypeEnum.ComboBox;
                GridAccount.Column(23).CellType = CellTypeEnum.ComboBox;
                GridAccount.Column(28).CellType = CellTypeEnum.ComboBox;
                GridAccount.Column(29).CellType = CellTypeEnum.ComboBox;
                GridAccount.Column(16).CellType = CellTypeEnum.CheckBox;
                GridAccount.Column(17).CellType = CellTypeEnum.CheckBox;
                GridAccount.Column(2).CellType = CellTypeEnum.ComboBox;

                GridAccount.Column(26).CellType = CellTypeEnum.ComboBox;
                GridAccount.Column(27).CellType = CellTypeEnum.CheckBox;
                // The account code column is not user-editable. InitPage, UpdateAccountGrid,
                // RefreshAccountList and ColligateQuery unlock it only while they write rows, and
                // relock it in their finally blocks.
                GridAccount.Column(18).Locked = true;

                GridAccount.Column(1).Visible = true;
                GridAccount.Column(18).Visible = true;
                GridAccount.Column(20).Visible = true;
                GridAccount.Column(23).Visible = true;
                GridAccount.Column(24).Visible = false;
                GridAccount.Column(25).Visible = false;

                GridAccount.Column(21).Visible = true;
                GridAccount.Column(22).Visible = true;
                GridAccount.Column(31).Visible = true;
                GridAccount.Column(32).Visible = true;
                GridAccount.Column(33).Visible = true;
                GridAccount.Column(34).Visible = true;
                GridAccount.Column(35).Visible = true;
                GridAccount.Column(36).Visible = true;
                GridAccount.Column(37).Visible = true;
                GridAccount.Column(40).Visible = true;
                GridAccount.Column(19).Visible = true;
                GridAccount.Column(16).Visible = true;
                GridAccount.Column(2).Visible = false;
                GridAccount.Column(9).Visible = false;
                GridAccount.Column(4).Visible = false;
                GridAccount.Column(5).Visible = false;
                GridAccount.Column(6).Visible = false;
                GridAccount.Column(10).Visible = false;
                GridAccount.Column(11).Visible = false;
                GridAccount.Column(12).Visible = false;
                GridAccount.Column(13).Visible = false;
                GridAccount.Column(14).Visible = false;
                GridAccount.Column(15).Visible = false;

                GridAccount.Column(3).Visible = false;
                GridAccount.Column(7).Visible = false;
                GridAccount.Column(8).Visible = false;

                GridAccount.Column(28).Visible = true;
                GridAccount.Column(29).Visible = true;
                GridAccount.Column(17).Visible = true;
                GridAccount.Column(38).Visible = true;
                GridAccount.Column(39).Visible = true;
                GridAccount.Column(30).Visible = true;

                GridAccount.Column(27).Visible = true;

                GridAccount.Column(26).Visible = true;

                //Column
                GridAccount.Column(0).Width = 15;
                GridAccount.Column(1).Width = 30;
                GridAccount.Column(18).Width = 80;
                GridAccount.Column(20).Width = 80;
                GridAccount.Column(24).Width = 10;
                GridAccount.Column(23).Width = 200;
                GridAccount.Column(25).Width = 80;

                GridAccount.Column(26).Width = 80;
                GridAccount.Column(21).Width = 80;
                GridAccount.Column(22).Width = 80;
                GridAccount.Column(31).Width = 80;
                GridAccount.Column(32).Width = 80;
                GridAccount.Column(33).Width = 80;
                GridAccount.Column(34).Width = 80;
                GridAccount.Column(35).Width = 80;
                GridAccount.Column(36).Width = 80;
                GridAccount.Column(37).Width = 80;
                GridAccount.Column(40).Width = 80;
                GridAccount.Column(19).Width = 80;
                GridAccount.Column(16).Width = 40;
                GridAccount.Column(27).Width = 60;
                GridAccount.Column(2).Width = 60;
                GridAccount.Column(9).Width = 10;
                GridAccount.Column(4).Width = 10;
                GridAccount.Column(5).Width = 10;
                GridAccount.Column(6).Width = 10;
                GridAccount.Column(10).Width = 10;
                GridAccount.Column(11).Width = 10;
                GridAccount.Column(12).Width = 10;
                GridAccount.Column(13).Width = 10;
                GridAccount.Column(14).Width = 10;
                GridAccount.Column(15).Width = 10;
                GridAccount.Column(3).Width = 10;
                GridAccount.Column(17).Width = 60;
                GridAccount.Column(7).Width = 10;
                GridAccount.Column(8).Width = 10;
                GridAccount.Column(28).Width = 100;
                GridAccount.Column(29).Width = 100;
                GridAccount.Column(38).Width = 100;
                GridAccount.Column(39).Width = 100;
                GridAccount.Column(30).Width = 80;

                // Grade names are added in the order AssociatorGradeManager.Load enumerates them.
                // That is why GridAccount_ComboClick can turn the combo's SelectedIndex back into
                // a grade through AssociatorGradeManager[index].
                CAssGradeList GradList = m_ManagerPlatform.AssociatorGradeManager.Load();
                FlexCell.ComboBox GradeCombo = GridAccount.ComboBox(19);
                if (GradeCombo != null)
                {
                    foreach (CAssociatorGrade AssGrade in GradList)
                    {
                        GradeCombo.Items.Add(AssGrade.Name);
                    }
                }
                // The state combo's items come from m_AppHelper. IndexOfState and GetAccountState
                // use the same item order to convert between EAccountState and combo index.
                FlexCell.ComboBox accountStateCombo = GridAccount.ComboBox(2);
                m_AppHelper.SetAccountStateCombox(accountStateCombo);
            }
            finally
            {
                m_AccountGridUpdateControl.EndAllUpdate();
            }
        }

        /// <summary>
        /// 201 rows give the header plus 200 blank rows. When an empty row is edited,
        /// GridAccountMac_EditRow creates a machine for it; the row counts as empty while its RID
        /// cell in column 2 is blank. Only the serial number and machine code are shown; RID,
        /// MachineID and account code stay hidden for the edit handlers.
        /// </summary>
        private void InitAccountMacView()
        {
            GridAccountMac.DefaultFont = new Font("Arial", 9.0f, FontStyle.Regular);
            GridAccountMac.PageSetup.TopMargin = 1.5f;
            GridAccountMac.PageSetup.CenterHorizontally = true;
            GridAccountMac.PageSetup.PrintGridLines = true;
            GridAccountMac.PageSetup.PrintFixedRow = true;
            GridAccountMac.ExtendLastCol = false;
            GridAccountMac.DisplayRowArrow = true;
            CAppHelper.SetGridColor(GridAccountMac);
            GridAccountMac.Rows = 201;
            GridAccountMac.Cols = 6;
            GridAccountMac.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            GridAccountMac.Cell(0, 3).Text = CCommonOperation.LanguageConvert("MachineID");
            GridAccountMac.Cell(0, 5).Text = CCommonOperation.LanguageConvert("设备ID");
            GridAccountMac.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            GridAccountMac.Cell(0, 4).Text = CCommonOperation.LanguageConvert("AccountCode");
            GridAccountMac.Column(1).Visible = true;
            GridAccountMac.Column(5).Visible = true;
            GridAccountMac.Column(3).Visible = false;
            GridAccountMac.Column(2).Visible = false;
            GridAccountMac.Column(4).Visible = false;
            GridAccountMac.Column(0).Width = 15;
            GridAccountMac.Column(1).Width = 30;
            GridAccountMac.Column(5).Width = 200;
            GridAccountMac.Column(3).Width = 15;
            GridAccountMac.Column(2).Width = 15;
            GridAccountMac.Column(4).Width = 15;
        }
        /// <summary>
        /// Shared layout for a brand grid: column 1 row number, 2 hidden RID, 3 to 6 check boxes
        /// for the activate, local calculation, detail display and debug flags, 7 brand ID, 8 brand
        /// name. LoadBaseInfoBrandGridList fills columns 1, 7 and 8, and SetBrandGridRowInfoEx
        /// fills the flags, so those column numbers must stay in step with this layout.
        /// </summary>
        private void InitBrandGridView(CUpdateControl AUpdateControl, FlexCell.Grid ABrandGrid)
        {
            AUpdateControl.BeginUpdate();
            try
            {
                ABrandGrid.DefaultFont = new Font("Arial", 9.0f, FontStyle.Regular);
                ABrandGrid.PageSetup.TopMargin = 1.5f;
                ABrandGrid.PageSetup.CenterHorizontally = true;
                ABrandGrid.PageSetup.PrintGridLines = true;
                ABrandGrid.PageSetup.PrintFixedRow = true;
                ABrandGrid.ExtendLastCol = false;
                ABrandGrid.DisplayRowArrow = true;
                CAppHelper.SetGridColor(ABrandGrid);
                // Up to 200 brands fit before a fill resizes the grid; LoadBaseInfoBrandGridList
                // sets Rows to the brand count plus one.
                ABrandGrid.Rows = 201;
                ABrandGrid.Cols = 9;
                ABrandGrid.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
                ABrandGrid.Cell(0, 3).Text = CCommonOperation.LanguageConvert("选用");
                ABrandGrid.Cell(0, 4).Text = CCommonOperation.LanguageConvert("本地计价");
                ABrandGrid.Cell(0, 5).Text = CCommonOperation.LanguageConvert("显示计价明细");
                ABrandGrid.Cell(0, 6).Text = CCommonOperation.LanguageConvert("调试厂牌");
                ABrandGrid.Cell(0, 8).Text = CCommonOperation.LanguageConvert("厂牌名称");
                ABrandGrid.Cell(0, 7).Text = CCommonOperation.LanguageConvert("厂牌ID");
                ABrandGrid.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
                ABrandGrid.Column(3).CellType = CellTypeEnum.CheckBox;
                ABrandGrid.Column(4).CellType = CellTypeEnum.CheckBox;
                ABrandGrid.Column(5).CellType = CellTypeEnum.CheckBox;
                ABrandGrid.Column(6).CellType = CellTypeEnum.CheckBox;
                ABrandGrid.Column(1).Visible = true;
                ABrandGrid.Column(3).Visible = true;
                ABrandGrid.Column(7).Visible = true;
                ABrandGrid.Column(8).Visible = true;
                ABrandGrid.Column(4).Visible = true;
                ABrandGrid.Column(5).Visible = true;
                ABrandGrid.Column(6).Visible = true;
                ABrandGrid.Column(2).Visible = false;
                ABrandGrid.Column(0).Width = 15;
                ABrandGrid.Column(1).Width = 30;
                ABrandGrid.Column(3).Width = 40;
                ABrandGrid.Column(4).Width = 80;
                ABrandGrid.Column(5).Width = 80;
                ABrandGrid.Column(6).Width = 80;
                ABrandGrid.Column(7).Width = 260;
                ABrandGrid.Column(8).Width = 200;
                ABrandGrid.Column(2).Width = 15;
            }
            finally
            {
                AUpdateControl.EndUpdate();
            }
        }
        private void InitAccountDefBrandGrid()
        {
            InitBrandGridView(this.m_AccountDefBrandGridUpdateControl, this.GridAccountDefBrands);
        }
        private void InitAccountAppOwnsBrandGrid()
        {
        }
        /// <summary>
        /// Product grid with 24 columns. Hidden value columns back the visible editors: 5 holds the
        /// AppID behind the product combo in 10, 6 the verify mode number behind combo 21, 14 the
        /// availability mode number behind combo 15, and 19 the MachineID. The 200 blank rows let
        /// GridAccountApp_EditRow add a product in any unused row.
        /// </summary>
        private void InitAccountAppView()
        {
            GridAccountApp.DefaultFont = new Font("Arial", 9.0f, FontStyle.Regular);
            GridAccountApp.PageSetup.TopMargin = 1.5f;
            GridAccountApp.PageSetup.CenterHorizontally = true;
            GridAccountApp.PageSetup.PrintGridLines = true;
            GridAccountApp.PageSetup.PrintFixedRow = true;
            GridAccountApp.ExtendLastCol = true;
            GridAccountApp.DisplayRowArrow = true;
            CAppHelper.SetGridColor(GridAccountApp);
            GridAccountApp.Rows = 201;
            GridAccountApp.Cols = 24;
            GridAccountApp.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            GridAccountApp.Cell(0, 10).Text = CCommonOperation.LanguageConvert("应用系统");
            GridAccountApp.Cell(0, 7).Text = CCommonOperation.LanguageConvert("说明");
            GridAccountApp.Cell(0, 13).Text = CCommonOperation.LanguageConvert("授权码");
            GridAccountApp.Cell(0, 11).Text = CCommonOperation.LanguageConvert("签名");
            GridAccountApp.Cell(0, 12).Text = CCommonOperation.LanguageConvert("发放");
            GridAccountApp.Cell(0, 9).Text = CCommonOperation.LanguageConvert("绑定");
            GridAccountApp.Cell(0, 20).Text = CCommonOperation.LanguageConvert("设备ID");
            GridAccountApp.Cell(0, 8).Text = CCommonOperation.LanguageConvert("激活");
            GridAccountApp.Cell(0, 21).Text = CCommonOperation.LanguageConvert("校验模式");
            GridAccountApp.Cell(0, 6).Text = CCommonOperation.LanguageConvert("VerifyMode");
            GridAccountApp.Cell(0, 22).Text = CCommonOperation.LanguageConvert("用户数");
            GridAccountApp.Cell(0, 15).Text = CCommonOperation.LanguageConvert("有效性方式");
            GridAccountApp.Cell(0, 14).Text = "m_availability_mode";
            GridAccountApp.Cell(0, 23).Text = CCommonOperation.LanguageConvert("已用次数");
            GridAccountApp.Cell(0, 16).Text = CCommonOperation.LanguageConvert("有效次数");
            GridAccountApp.Cell(0, 17).Text = CCommonOperation.LanguageConvert("开始日期");
            GridAccountApp.Cell(0, 18).Text = CCommonOperation.LanguageConvert("结束日期");
            GridAccountApp.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            GridAccountApp.Cell(0, 3).Text = CCommonOperation.LanguageConvert("UserAppID");
            GridAccountApp.Cell(0, 4).Text = CCommonOperation.LanguageConvert("AccountCode");
            GridAccountApp.Cell(0, 5).Text = CCommonOperation.LanguageConvert("AppID");
            GridAccountApp.Cell(0, 19).Text = CCommonOperation.LanguageConvert("MachineID");
            GridAccountApp.Column(10).CellType = CellTypeEnum.ComboBox;
            GridAccountApp.Column(8).CellType = CellTypeEnum.CheckBox;
            // Columns 11 and 13 are buttons. GridAccountApp_ButtonClick generates a signature or a
            // validation code when one is pressed.
            GridAccountApp.Column(13).CellType = CellTypeEnum.Button;
            GridAccountApp.Column(11).CellType = CellTypeEnum.Button;
            GridAccountApp.Column(12).CellType = CellTypeEnum.CheckBox;
            GridAccountApp.Column(21).CellType = CellTypeEnum.ComboBox;
            GridAccountApp.Column(15).CellType = CellTypeEnum.ComboBox;
            // Begin and end dates use calendar cells. SetAccountProductGridValue writes them as
            // yyyy-MM-dd, and SetAccountProductEditValue compares edits against that same format.
            GridAccountApp.Column(17).CellType = CellTypeEnum.Calendar;
            GridAccountApp.Column(18).CellType = CellTypeEnum.Calendar;

            GridAccountApp.Column(9).CellType = CellTypeEnum.CheckBox;
            /**
             * columns
            */
            GridAccountApp.Column(1).Visible = true;
            GridAccountApp.Column(10).Visible = true;
            GridAccountApp.Column(7).Visible = false;
            GridAccountApp.Column(13).Visible = true;
            GridAccountApp.Column(11).Visible = false;
            GridAccountApp.Column(12).Visible = false;
            GridAccountApp.Column(21).Visible = false;
            GridAccountApp.Column(9).Visible = true;
            GridAccountApp.Column(20).Visible = false;
            GridAccountApp.Column(19).Visible = false;
            GridAccountApp.Column(6).Visible = false;
            GridAccountApp.Column(8).Visible = true;
            GridAccountApp.Column(22).Visible = false;
            GridAccountApp.Column(14).Visible = false;
            GridAccountApp.Column(15).Visible = true;
            GridAccountApp.Column(23).Visible = true;
            GridAccountApp.Column(16).Visible = true;
            GridAccountApp.Column(17).Visible = true;
            GridAccountApp.Column(18).Visible = true;
            GridAccountApp.Column(2).Visible = false;
            GridAccountApp.Column(3).Visible = false;
            GridAccountApp.Column(4).Visible = false;
            GridAccountApp.Column(5).Visible = false;


            GridAccountApp.Column(0).Width = 15;
            GridAccountApp.Column(1).Width = 30;
            GridAccountApp.Column(10).Width = 120;
            GridAccountApp.Column(7).Width = 10;

            GridAccountApp.Column(13).Width = 260;
            GridAccountApp.Column(11).Width = 260;
            GridAccountApp.Column(12).Width = 40;
            GridAccountApp.Column(21).Width = 80;
            GridAccountApp.Column(6).Width = 10;

            GridAccountApp.Column(8).Width = 40;
            GridAccountApp.Column(22).Width = 60;
            GridAccountApp.Column(14).Width = 10;
            GridAccountApp.Column(15).Width = 80;
            GridAccountApp.Column(16).Width = 80;

            GridAccountApp.Column(23).Width = 40;

            GridAccountApp.Column(9).Width = 40;
            GridAccountApp.Column(19).Width = 10;
            GridAccountApp.Column(20).Width = 140;
            GridAccountApp.Column(17).Width = 80;

            GridAccountApp.Column(18).Width = 80;

            GridAccountApp.Column(2).Width = 10;
            GridAccountApp.Column(3).Width = 10;
            GridAccountApp.Column(4).Width = 10;
            GridAccountApp.Column(5).Width = 10;

            // Product names are added in AppDefineManager.Load order. The EditRow and ComboClick
            // handlers depend on this: they turn the product combo's SelectedIndex back into a
            // definition through AppDefineManager[index].
            FlexCell.ComboBox ProductCombo = GridAccountApp.ComboBox(10);
            ProductCombo.Items.Clear();
            CAppDefineList AppDefList = m_ManagerPlatform.AppDefineManager.Load();
            foreach (CAppDefine AppProduct in AppDefList)
            {
                ProductCombo.Items.Add(AppProduct.NameCN);
            }
            // The verify mode and availability mode combos are filled by m_AppHelper. Its
            // GetVerifyMode and GetAvailabilityMode helpers convert a combo index back to the enum
            // in GridAccountApp_ComboClick.
            FlexCell.ComboBox verifyModeCombo = GridAccountApp.ComboBox(21);
            m_AppHelper.SetVerifyModeCombox(verifyModeCombo);
            FlexCell.ComboBox availabilityModeCombo = GridAccountApp.ComboBox(15);
            m_AppHelper.SetAvailabilityModeCombox(availabilityModeCombo);
        }
        /// <summary>
        /// Grid of computers registered for the selected product. Column 4 holds the computer code,
        /// which UpdateUserDeviceGrid reads from the active row as the key for the device list
        /// shown underneath.
        /// </summary>
        private void InitAccountComputerView()
        {
            gridAccountAppMac.DefaultFont = new Font("Arial", 9.0f, FontStyle.Regular);
            gridAccountAppMac.PageSetup.TopMargin = 1.5f;
            gridAccountAppMac.PageSetup.CenterHorizontally = true;
            gridAccountAppMac.PageSetup.PrintGridLines = true;
            gridAccountAppMac.PageSetup.PrintFixedRow = true;
            gridAccountAppMac.ExtendLastCol = true;
            gridAccountAppMac.DisplayRowArrow = true;
            CAppHelper.SetGridColor(this.gridAccountAppMac);
            gridAccountAppMac.Rows = 1;
            gridAccountAppMac.Cols = 6;
            gridAccountAppMac.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            gridAccountAppMac.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            gridAccountAppMac.Cell(0, 3).Text = "m_user_app_id";
            gridAccountAppMac.Cell(0, 4).Text = CCommonOperation.LanguageConvert("电脑编号");
            gridAccountAppMac.Cell(0, 5).Text = CCommonOperation.LanguageConvert("主机名");

            gridAccountAppMac.Column(1).Visible = true;
            gridAccountAppMac.Column(4).Visible = true;
            gridAccountAppMac.Column(5).Visible = true;
            gridAccountAppMac.Column(2).Visible = false;
            gridAccountAppMac.Column(3).Visible = false;

            gridAccountAppMac.Column(0).Width = 15;
            gridAccountAppMac.Column(2).Width = 10;
            gridAccountAppMac.Column(1).Width = 30;
            gridAccountAppMac.Column(3).Width = 10;
            gridAccountAppMac.Column(4).Width = 80;
            gridAccountAppMac.Column(5).Width = 140;
            this.InitAccountDeviceView();
        }
        /// <summary>
        /// Device grid for one computer: row number, device type label, device ID text and use
        /// frequency are shown. The user app ID, computer code and internal device ID are kept
        /// hidden.
        /// </summary>
        private void InitAccountDeviceView()
        {
            m_dgvDeviceList.DefaultFont = new Font("Arial", 9.0f, FontStyle.Regular);
            m_dgvDeviceList.PageSetup.TopMargin = 1.5f;
            m_dgvDeviceList.PageSetup.CenterHorizontally = true;
            m_dgvDeviceList.PageSetup.PrintGridLines = true;
            m_dgvDeviceList.PageSetup.PrintFixedRow = true;
            m_dgvDeviceList.ExtendLastCol = true;
            m_dgvDeviceList.DisplayRowArrow = true;
            CAppHelper.SetGridColor(this.m_dgvDeviceList);
            m_dgvDeviceList.Rows = 1;
            m_dgvDeviceList.Cols = 9;

            m_dgvDeviceList.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            m_dgvDeviceList.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            m_dgvDeviceList.Cell(0, 3).Text = "m_user_app_id";
            m_dgvDeviceList.Cell(0, 4).Text = CCommonOperation.LanguageConvert("电脑编号");
            m_dgvDeviceList.Cell(0, 5).Text = CCommonOperation.LanguageConvert("设备内部ID");
            m_dgvDeviceList.Cell(0, 6).Text = CCommonOperation.LanguageConvert("设备");
            m_dgvDeviceList.Cell(0, 7).Text = CCommonOperation.LanguageConvert("设备ID");
            m_dgvDeviceList.Cell(0, 8).Text = CCommonOperation.LanguageConvert("使用频率");

            m_dgvDeviceList.Column(1).Visible = true;
            m_dgvDeviceList.Column(6).Visible = true;
            m_dgvDeviceList.Column(7).Visible = true;
            m_dgvDeviceList.Column(8).Visible = true;
            m_dgvDeviceList.Column(2).Visible = false;
            m_dgvDeviceList.Column(4).Visible = false;
            m_dgvDeviceList.Column(5).Visible = false;
            m_dgvDeviceList.Column(3).Visible = false;

            m_dgvDeviceList.Column(0).Width = 15;
            m_dgvDeviceList.Column(2).Width = 10;
            m_dgvDeviceList.Column(1).Width = 30;
            m_dgvDeviceList.Column(6).Width = 80;
            m_dgvDeviceList.Column(7).Width = 140;
            m_dgvDeviceList.Column(8).Width = 40;
        }
        /// <summary>
        /// The module grid is read-only. Locked stays true except while UpdateGradeModuleGrid
        /// writes rows, and the finally block there sets it back.
        /// </summary>
        private void InitModuleView()
        {
            GridAccountModule.DefaultFont = new Font("Arial", 9.0f, FontStyle.Regular);
            GridAccountModule.PageSetup.TopMargin = 1.5f;
            GridAccountModule.PageSetup.CenterHorizontally = true;
            GridAccountModule.PageSetup.PrintGridLines = true;
            GridAccountModule.PageSetup.PrintFixedRow = true;
            GridAccountModule.ExtendLastCol = true;
            GridAccountModule.DisplayRowArrow = true;
            GridAccountModule.Locked = true;
            CAppHelper.SetGridColor(GridAccountModule);
            GridAccountModule.Rows = 201;
            GridAccountModule.Cols = 10;
            GridAccountModule.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            GridAccountModule.Cell(0, 6).Text = CCommonOperation.LanguageConvert("应用系统");
            GridAccountModule.Cell(0, 7).Text = CCommonOperation.LanguageConvert("模块英文名");
            GridAccountModule.Cell(0, 8).Text = CCommonOperation.LanguageConvert("模块中文名");
            GridAccountModule.Cell(0, 9).Text = CCommonOperation.LanguageConvert("模块描述");
            GridAccountModule.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            GridAccountModule.Cell(0, 3).Text = CCommonOperation.LanguageConvert("AppID");
            GridAccountModule.Cell(0, 4).Text = CCommonOperation.LanguageConvert("ModuleID");
            GridAccountModule.Cell(0, 5).Text = CCommonOperation.LanguageConvert("GradeID");
            /**
             * columns
             * */
            GridAccountModule.Column(1).Visible = true;
            GridAccountModule.Column(6).Visible = true;
            GridAccountModule.Column(7).Visible = false;
            GridAccountModule.Column(8).Visible = true;
            GridAccountModule.Column(9).Visible = true;
            GridAccountModule.Column(2).Visible = false;
            GridAccountModule.Column(3).Visible = false;
            GridAccountModule.Column(4).Visible = false;
            GridAccountModule.Column(5).Visible = false;

            GridAccountModule.Column(0).Width = 15;
            GridAccountModule.Column(1).Width = 30;
            GridAccountModule.Column(6).Width = 200;
            GridAccountModule.Column(7).Width = 150;
            GridAccountModule.Column(8).Width = 180;
            GridAccountModule.Column(9).Width = 230;
            GridAccountModule.Column(2).Width = 10;
            GridAccountModule.Column(3).Width = 10;
            GridAccountModule.Column(4).Width = 10;
            GridAccountModule.Column(5).Width = 10;
        }
        #endregion
        #region 加载数据
        /// <summary>
        /// The brand grid is reloaded on every call. The login server combo and the brand combo are
        /// filled only while they are empty, so their lists are fetched once per form.
        /// LoadLoginServerList also assigns m_ServerList, which SetAccountValue needs to resolve
        /// server IDs, so this must run before any account rows are written.
        /// </summary>
        private void InitAccountGridData()
        {
            this.LoadBaseInfoBrandGridList(m_AccountDefBrandGridUpdateControl, GridAccountDefBrands);
            FlexCell.ComboBox loginServerCombo = GridAccount.ComboBox(23);
            if (loginServerCombo.Items.Count == 0)
            {
                this.LoadLoginServerList();
            }
            FlexCell.ComboBox brandCombo = GridAccount.ComboBox(26);
            if (brandCombo.Items.Count == 0)
            {
                this.LoadBrandList();
            }
        }
        /// <summary>
        /// Order matters here. LoadPaging returns the page count, InitPage rebuilds the tabs and
        /// the combo data, UpdateAccountGrid(0) shows the first page, and only then does
        /// UpdateCurAccountInfos refresh the detail tabs for the active row.
        /// </summary>
        private void LoadAccountList()
        {
            this.LoadBaseInfoBrandGridList(m_AccountDefBrandGridUpdateControl, GridAccountDefBrands);
            int pageAmount = m_ManagerPlatform.AccountManager.LoadPaging();
            this.InitPage(pageAmount);

            this.UpdateAccountGrid(0);
            this.UpdateCurAccountInfos();
        }
        /// <summary>
        /// The product grid is refilled before UpdateAccountAppMacGrid, because that method finds
        /// its product through GetCurAccountApp, which reads the product grid's active row. With no
        /// account (null), most of these calls clear their grid and the label shows the no-account
        /// text; UpdateAccountDefBrandsGrid instead leaves the brand grid as it was.
        /// </summary>
        private void UpdateCurAccountInfos()
        {
            CAccountDefine AccountDefine = this.GetAccountDefine();
            this.ShowCurAccountShortInfo(AccountDefine);
            this.UpdateAccountAppGrid(AccountDefine);
            this.UpdateAccountMacGrid(AccountDefine);
            this.UpdateAccountDefBrandsGrid(AccountDefine);
            this.UpdateAccountAppMacGrid();
            this.UpdateGradeModuleGrid(AccountDefine);
        }
        /// <summary>
        /// Tabs are rebuilt inside BeginUpdate, so m_tbAccount_SelectedTabChanged (which checks
        /// IsUpdating) does not load a page for every tab as it is added. Tabs are labelled with
        /// page numbers counted from 1: for 3 pages they read 页1, 页2 and 页3. With 0 pages no tab is
        /// added and the grid stays cleared.
        /// </summary>
        private void InitPage(int APageAmount)
        {
            m_AccountGridUpdateControl.BeginUpdate();
            try
            {
                GridAccount.Column(18).Locked = false;
                CGridHelper.ClearGrid(GridAccount);
                this.m_tbAccount.Tabs.Clear();

                this.InitAccountGridData();

                if (APageAmount > 0)
                {
                    for (int index = 0; index < APageAmount; index++)
                    {
                        Infragistics.Win.UltraWinTabControl.UltraTab tab = this.m_tbAccount.Tabs.Add();
                        tab.Text = string.Format("页{0}", (index + 1).ToString());
                    }
                }

            }
            finally
            {
                GridAccount.Column(18).Locked = true;
                GridAccount.AutoRedraw = true;
                GridAccount.Refresh();
                m_AccountGridUpdateControl.EndUpdate();
            }
        }
        /// <summary>
        /// Shows the page whose index equals the tab index. Rows is set to the page's count plus
        /// one for the header, so a page of 20 accounts fills rows 1 to 20. A null page leaves the
        /// grid cleared.
        /// </summary>
        private void UpdateAccountGrid(int AIndex)
        {
            m_AccountGridUpdateControl.BeginUpdate();
            try
            {
                GridAccount.Column(18).Locked = false;
                CGridHelper.ClearGrid(GridAccount);
                int rowIndex = 0;
                CAccountList AccountList = m_ManagerPlatform.AccountManager.Page(AIndex);
                if (AccountList != null)
                {
                    GridAccount.Rows = AccountList.Count + 1;
                    foreach (CAccountDefine AccountDefine in AccountList)
                    {
                        rowIndex++;
                        SetAccountValue(rowIndex, AccountDefine);
                    }

                }
            }
            finally
            {
                GridAccount.Column(18).Locked = true;
                GridAccount.AutoRedraw = true;
                GridAccount.Refresh();
                m_AccountGridUpdateControl.EndUpdate();
            }
        }
        /// <summary>
        /// Writes one account into one grid row. Hidden columns keep the raw values that the edit
        /// and lookup code reads back: RID in 3, numeric state in 9, grade ID in 15, brand ID in
        /// 25, area and city IDs in 7 and 8. The visible columns show the resolved names. A null
        /// account leaves the row untouched.
        /// </summary>
        private void SetAccountValue(int ARow, CAccountDefine AccountDefine)
        {
            if (AccountDefine == null)
            {
                return;
            }
            GridAccount.Cell(ARow, 1).Text = AccountDefine.SN.ToString();
            GridAccount.Cell(ARow, 4).Text = AccountDefine.BeginDate.ToString();
            GridAccount.Cell(ARow, 5).Text = AccountDefine.End_Date.ToString();
            GridAccount.Cell(ARow, 6).Text = AccountDefine.UserID;
            GridAccount.Cell(ARow, 10).Text = AccountDefine.Password;
            GridAccount.Cell(ARow, 11).Text = AccountDefine.UserType.ToString();
            GridAccount.Cell(ARow, 12).Text = AccountDefine.UserGroup.ToString();
            GridAccount.Cell(ARow, 13).Text = AccountDefine.BizAssociatorType.ToString();
            GridAccount.Cell(ARow, 14).Text = AccountDefine.PartAssociatorType.ToString();
            GridAccount.Cell(ARow, 15).Text = AccountDefine.GradID.ToString();
            GridAccount.Cell(ARow, 25).Text = AccountDefine.BrandID;
            GridAccount.Cell(ARow, 18).Text = AccountDefine.AccountCode;
            GridAccount.Cell(ARow, 20).Text = AccountDefine.LoginName;
            GridAccount.Cell(ARow, 21).Text = AccountDefine.NameCN;
            GridAccount.Cell(ARow, 22).Text = AccountDefine.NameEN;
            GridAccount.Cell(ARow, 31).Text = AccountDefine.Address;
            GridAccount.Cell(ARow, 32).Text = AccountDefine.Fax;
            GridAccount.Cell(ARow, 33).Text = AccountDefine.Telephone;
            GridAccount.Cell(ARow, 34).Text = AccountDefine.Mobilephone;
            GridAccount.Cell(ARow, 35).Text = AccountDefine.Linkmen;
            GridAccount.Cell(ARow, 36).Text = AccountDefine.Email;
            GridAccount.Cell(ARow, 37).Text = AccountDefine.Url;
            GridAccount.Cell(ARow, 40).Text = AccountDefine.Remark;

            GridAccount.Cell(ARow, 16).Text = AccountDefine.IsActivate.ToString();

            // The brand name is looked up only when a brand ID is set; otherwise column 26 is not
            // written.
            if (!string.IsNullOrEmpty(AccountDefine.BrandID))
            {
                GridAccount.Cell(ARow, 26).Text = this.m_ManagerPlatform.AccountBrandManager.GetBrandName(AccountDefine.BrandID);
            }
            if (AccountDefine.LoginServerID > 0)
            {
                CServerDefine ServerDefine = m_ServerList.Find(AccountDefine.LoginServerID);
                if (ServerDefine != null)
                {
                    GridAccount.Cell(ARow, 23).Text = string.Format("{0}://{1}:{2}",
                        ServerDefine.Protocol,
                        ServerDefine.IP,
                        ServerDefine.Port);
                }
            }

            CAssociatorGrade AssGrade = AccountDefine.GetAssGrade();
            if (AssGrade != null)
            {
                // The grade combo belongs to the whole column, not to a row, so after a page is
                // filled its SelectedIndex matches the last row that had a grade.
                SetGradeComboxSelectIndex(AssGrade);
                GridAccount.Cell(ARow, 19).Text = AssGrade.Name;
            }
            GridAccount.Cell(ARow, 3).Text = AccountDefine.RID.ToString();
            // The stored integer state is cast to EAccountState to get its display name; the raw
            // number also goes into hidden column 9, which SetAccountEditValue reads.
            string stateName = m_AppHelper.GetAccountState((EAccountState)AccountDefine.State);
            GridAccount.Cell(ARow, 2).Text = stateName;
            GridAccount.Cell(ARow, 9).Text = AccountDefine.State.ToString();

            GridAccount.Cell(ARow, 17).Text = AccountDefine.IsWebUser.ToString();
            GridAccount.Cell(ARow, 27).Text = AccountDefine.IsDebug.ToString();

            GridAccount.Cell(ARow, 7).Text = AccountDefine.AreaID.ToString();
            GridAccount.Cell(ARow, 8).Text = AccountDefine.CityID.ToString();
            GridAccount.Cell(ARow, 30).Text = AccountDefine.ZoneCode;
            GridAccount.Cell(ARow, 38).Text = AccountDefine.WebAreaName;
            GridAccount.Cell(ARow, 39).Text = AccountDefine.UserSort;
            SetAccountStateComboxSelectIndex(AccountDefine);
        }
        /// <summary>
        /// Replaces m_TempBrandTable with the brand list from AccountBrandManager. It keys the
        /// table by m_brand_id and adds any missing flag columns, so the activate, local
        /// calculation and detail flags can be written into every row.
        /// </summary>
        private void LoadAppBrandList(CAppDefine AppDefine)
        {
            m_AccountDefBrandGridUpdateControl.BeginUpdate();
            try
            {

                m_TempBrandTable = this.m_ManagerPlatform.AccountBrandManager.GetBrandList();
                System.Data.DataColumn[] dcPK = new System.Data.DataColumn[1];
                dcPK[0] = m_TempBrandTable.Columns["m_brand_id"];
                m_TempBrandTable.PrimaryKey = dcPK;
                if (!m_TempBrandTable.Columns.Contains("m_is_activate"))
                {
                    m_TempBrandTable.Columns.Add("m_is_activate", typeof(Boolean));
                }
                if (!m_TempBrandTable.Columns.Contains("m_is_calculatebylocal"))
                {
                    m_TempBrandTable.Columns.Add("m_is_calculatebylocal", typeof(Boolean));
                }
                if (!m_TempBrandTable.Columns.Contains("m_display_detail"))
                {
                    m_TempBrandTable.Columns.Add("m_display_detail", typeof(Boolean));
                }
            }
            finally
            {
                m_AccountDefBrandGridUpdateControl.EndAllUpdate();
            }
        }
        /// <summary>
        /// Selects the state combo item that matches the account's numeric state through
        /// m_AppHelper.IndexOfState. Like the grade combo, it ends up tracking the last row
        /// written.
        /// </summary>
        private void SetAccountStateComboxSelectIndex(CAccountDefine AccountDefine)
        {
            FlexCell.ComboBox AccountStateCombo = GridAccount.ComboBox(2);
            if (AccountStateCombo != null)
            {
                AccountStateCombo.SelectedIndex = m_AppHelper.IndexOfState((EAccountState)AccountDefine.State);
            }
        }
        /// <summary>
        /// GetAppList loads the account's products before ProductCount is read. Product i goes into
        /// grid row i + 1, the mirror of the row-minus-one index used by GetCurAccountApp. The
        /// finally block focuses cell (1, 1) even when no account is given.
        /// </summary>
        private void UpdateAccountAppGrid(CAccountDefine aAccountDefine)
        {
            m_AccountAppGridUpdateControl.BeginUpdate();
            try
            {
                CGridHelper.ClearGrid(GridAccountApp);
                GridAccountApp.AutoRedraw = false;
                if (aAccountDefine != null)
                {
                    aAccountDefine.GetAppList();
                    for (int i = 0; i < aAccountDefine.ProductCount; i++)
                    {
                        CAccountApp Product = aAccountDefine.GetProduct(i);
                        SetAccountProductGridValue(i + 1, Product);
                    }
                }
            }
            finally
            {
                SetDefautSelectCellInGrid(GridAccountApp);
                GridAccountApp.AutoRedraw = true;
                GridAccountApp.Refresh();
                m_AccountAppGridUpdateControl.EndUpdate();
            }
        }
        private void ShowCurAccountShortInfo(CAccountDefine aAccountDefine)
        {
            if (aAccountDefine != null)
            {
                this.lblCurAccount.Text = string.Format("当前帐号:{0}", aAccountDefine.AccountCode);
            }
            else
            {
                this.lblCurAccount.Text = "未选中帐号";
            }
        }

        /// <summary>
        /// Writes one product into one grid row. Each visible name is paired with its hidden
        /// numeric value (verify mode in 21 and 6, availability mode in 15 and 14), so the edit
        /// code compares numbers rather than display text.
        /// </summary>
        private void SetAccountProductGridValue(int Row, CAccountApp AProduct)
        {
            GridAccountApp.Cell(Row, 1).Text = AProduct.SN.ToString();
            GridAccountApp.Cell(Row, 2).Text = AProduct.RID.ToString();
            GridAccountApp.Cell(Row, 4).Text = AProduct.AccountCode;
            GridAccountApp.Cell(Row, 3).Text = AProduct.UserAppID;
            GridAccountApp.Cell(Row, 5).Text = AProduct.AppID;
            GridAccountApp.Cell(Row, 21).Text = m_AppHelper.GetVerifyModeName(AProduct.VerifyMode);
            FlexCell.ComboBox verifyModeCombo = GridAccountApp.ComboBox(21);
            m_AppHelper.SetVerifyModeComboxSelectIndex(verifyModeCombo, AProduct.VerifyMode);
            GridAccountApp.Cell(Row, 6).Text = ((int)AProduct.VerifyMode).ToString();
            GridAccountApp.Cell(Row, 13).Text = AProduct.VerifyCode;
            GridAccountApp.Cell(Row, 8).Text = AProduct.IsActivate.ToString();
            GridAccountApp.Cell(Row, 22).Text = AProduct.Usedegree.ToString();
            GridAccountApp.Cell(Row, 15).Text = m_AppHelper.GetAvailabilityModeName(AProduct.AvailabilityMode);
            // The variable is reused here for column 15's availability combo, not the verify
            // combo.
            verifyModeCombo = GridAccountApp.ComboBox(15);
            m_AppHelper.SetAvailabilityModeComboxSelectIndex(verifyModeCombo, AProduct.AvailabilityMode);
            GridAccountApp.Cell(Row, 14).Text = ((int)AProduct.AvailabilityMode).ToString();
            GridAccountApp.Cell(Row, 23).Text = AProduct.UsedAmount.ToString();
            GridAccountApp.Cell(Row, 16).Text = AProduct.Usefullife.ToString();
            // Dates are written as yyyy-MM-dd. SetAccountProductEditValue compares the cell
            // against the stored date in that same format, so an untouched date cell is never
            // written back.
            GridAccountApp.Cell(Row, 17).Text = AProduct.BeginDate.ToString("yyyy-MM-dd");
            GridAccountApp.Cell(Row, 18).Text = AProduct.EndDate.ToString("yyyy-MM-dd");

            CAppDefine AppDefine = m_ManagerPlatform.AppDefineManager.QueryAppDefineByID(AProduct.AppID);
            if (AppDefine != null)
            {
                SetProductComboxSelectIndex(AppDefine);
                GridAccountApp.Cell(Row, 10).Text = AppDefine.NameCN;
                GridAccountApp.Cell(Row, 7).Text = AppDefine.Summarize;
            }

            GridAccountApp.Cell(Row, 9).Text = AProduct.IsBindMc.ToString();
            // The device ID cell becomes a combo box for this row only; SetAccountProductEditValue
            // case 9 locks or unlocks it when the bind check box changes.
            GridAccountApp.Cell(Row, 20).CellType = CellTypeEnum.ComboBox;
            GridAccountApp.Cell(Row, 20).Text = AProduct.MachineCode;
            // The signature bytes are shown as hex text. Case 11 of SetAccountProductEditValue
            // compares against that same hex form and converts back with StringToBytesByHex only
            // when the text differs.
            GridAccountApp.Cell(Row, 11).Text = CCommonOperation.BytesToHexString(AProduct.Signature);
            // Column 12 shows the inverse of IsDownload: a product with IsDownload true is shown
            // unchecked (False). Case 12 of SetAccountProductEditValue inverts the text again, so
            // an untouched cell round-trips: False is read as ToBool false, negated to true, and
            // matches IsDownload.
            if (AProduct.IsDownload)
            {
                GridAccountApp.Cell(Row, 12).Text = false.ToString();
            }
            else
            {
                GridAccountApp.Cell(Row, 12).Text = true.ToString();
            }
        }
        /// <summary>
        /// 加载服务器列表
        /// </summary>
        private void LoadLoginServerList()
        {
            // m_ServerList and the combo items are built in one loop, in the same order, so combo
            // item k is m_ServerList[k] when GridAccount_ComboClick handles the login server
            // column.
            m_ServerList = m_ManagerPlatform.ServerManager.QueryLoginServer();
            FlexCell.ComboBox loginServerCombo = GridAccount.ComboBox(23);
            if (loginServerCombo != null)
            {
                loginServerCombo.Items.Clear();
                foreach (CServerDefine server in m_ServerList)
                {
                    loginServerCombo.Items.Add(string.Format("{0}://{1}:{2}",
                        server.Protocol,
                        server.IP,
                        server.Port));
                }
            }
        }
        /// <summary>
        /// Adds one combo item per brand row, in table order, then one extra item 无 at the end.
        /// With 5 brand rows, indexes 0 to 4 are brands and index 5 is the extra item;
        /// GridAccount_ComboClick passes whichever index is chosen to GetBrandDataRow.
        /// </summary>
        private void LoadBrandList()
        {
            m_AccountDefBrandGridUpdateControl.BeginUpdate();
            try
            {
                DataTable BrandTable = this.m_ManagerPlatform.AccountBrandManager.GetBrandList();
                FlexCell.ComboBox cbBrandCombo = GridAccount.ComboBox(26);
                if (cbBrandCombo != null)
                {
                    cbBrandCombo.Items.Clear();
                    for (int i = 0; i < BrandTable.Rows.Count; i++)
                    {
                        if (cbBrandCombo != null)
                        {
                            DataRow ARow = BrandTable.Rows[i];
                            string BrandName = ARow["m_brand_name"].ToString();
                            cbBrandCombo.Items.Add(BrandName);
                        }
                    }
                    cbBrandCombo.Items.Add("无");
                }
            }
            finally
            {
                m_AccountDefBrandGridUpdateControl.EndAllUpdate();
            }
        }
        /// <summary>
        /// Fills only the row number, brand ID and brand name columns, one grid row per brand. The
        /// flag columns are filled per account later, by UpdateAccountDefBrandsGrid. If the
        /// platform or its brand manager is missing, or the list is null, the grid stays cleared.
        /// </summary>
        private void LoadBaseInfoBrandGridList(CUpdateControl AUpdateControl, FlexCell.Grid ABrandGrid)
        {
            AUpdateControl.BeginUpdate();
            try
            {
                CGridHelper.ClearGrid(ABrandGrid);
                ABrandGrid.AutoRedraw = false;
                if (m_ManagerPlatform != null && m_ManagerPlatform.AccountBrandManager != null)
                {
                    DataTable BrandTable = this.m_ManagerPlatform.AccountBrandManager.GetBrandList();
                    if (BrandTable != null)
                    {
                        ABrandGrid.Rows = BrandTable.Rows.Count + 1;
                        for (int i = 0; i < BrandTable.Rows.Count; i++)
                        {
                            System.Data.DataRow ARow = BrandTable.Rows[i];
                            ABrandGrid.Cell(i + 1, 1).Text = Convert.ToString(i + 1);
                            ABrandGrid.Cell(i + 1, 7).Text = ARow["m_brand_id"].ToString();
                            ABrandGrid.Cell(i + 1, 8).Text = ARow["m_brand_name"].ToString();
                        }
                    }
                }
            }
            finally
            {
                SetDefautSelectCellInGrid(ABrandGrid);
                ABrandGrid.AutoRedraw = true;
                ABrandGrid.Refresh();
                AUpdateControl.EndAllUpdate();
            }
        }
        /// <summary>
        /// A null account does nothing, so the brand grid keeps the flags of the account shown
        /// before.
        /// </summary>
        private void UpdateAccountDefBrandsGrid(CAccountDefine aAccountDefine)
        {
            if (aAccountDefine != null)
            {
                LoadAppBrandList(null);
                m_AccountDefBrandGridUpdateControl.BeginUpdate();
                try
                {
                    GridAccountDefBrands.AutoRedraw = false;
                    // Clears columns 2 to 6 (RID and the four flag check boxes) on every data row.
                    // The row numbers, brand IDs and names written by LoadBaseInfoBrandGridList
                    // stay in place.
                    GridAccountDefBrands.Range(1, 2, GridAccountDefBrands.Rows - 1, 6).ClearAll();
                    GridAccountDefBrands.Refresh();
                    if (aAccountDefine != null)
                    {
                        //如果使用本地的厂牌模块，想要用的厂牌
                        #region 使用本地的厂牌模块，想要用的厂牌

                        m_TempBrandTable = aAccountDefine.GetBrandList();
                        // GetUserBrandList is called before the rows are walked; for each row,
                        // SetTempBrandTable then asks the account for its activated brand by ID.
                        aAccountDefine.GetUserBrandList();

                        // Table row i is written to grid row i + 1 without comparing brand IDs.
                        // The account's brand list must therefore be in the same order as the list
                        // LoadBaseInfoBrandGridList put in the grid, or flags land on the wrong
                        // brand.
                        for (int RowIndex = 0; RowIndex < m_TempBrandTable.Rows.Count; RowIndex++)
                        {
                            this.SetTempBrandTable(RowIndex + 1, m_TempBrandTable.Rows[RowIndex], aAccountDefine);
                        }

                        #endregion
                    }
                }
                finally
                {
                    SetDefautSelectCellInGrid(GridAccountDefBrands);
                    GridAccountDefBrands.AutoRedraw = true;
                    GridAccountDefBrands.Refresh();
                    m_AccountDefBrandGridUpdateControl.EndUpdate();
                }
            }
        }
        /// <summary>
        /// Variant that matches by brand ID rather than by position. For each row of
        /// m_LastAccountDefBrandTable, SetBrandGridRowInfo looks up the brand ID in the grid's ID
        /// column and writes the flags into the matching row. Grid rows with no match stay cleared.
        /// </summary>
        private void UpdateAccountDefBrandsGridEx(CAccountDefine aAccountDefine)
        {
            m_AccountDefBrandGridUpdateControl.BeginUpdate();
            try
            {
                GridAccountDefBrands.AutoRedraw = false;
                GridAccountDefBrands.Range(1, 2, GridAccountDefBrands.Rows - 1, 6).ClearAll();
                GridAccountDefBrands.Refresh();

                if (aAccountDefine != null && m_LastAccountDefBrandTable != null)
                {
                    for (int RowIndex = 0; RowIndex < m_LastAccountDefBrandTable.Rows.Count; RowIndex++)
                    {
                        this.SetBrandGridRowInfo(this.GridAccountDefBrands, m_LastAccountDefBrandTable.Rows[RowIndex]);
                    }
                }
            }
            finally
            {
                SetDefautSelectCellInGrid(GridAccountDefBrands);
                GridAccountDefBrands.AutoRedraw = true;
                GridAccountDefBrands.Refresh();
                m_AccountDefBrandGridUpdateControl.EndUpdate();
            }
        }
        private void SetTempBrandTable(int GridRowIndex, DataRow ARow, CAccountDefine curAccountDefine)
        {
            if (curAccountDefine != null)
            {
                string BrandID = ARow["m_brand_id"].ToString();
                // The brands the account has activated get their flags copied. The other rows
                // are cleared, as the brand list holds the flags of the account shown before.
                CAccountBrandDefine curActivateBrand = curAccountDefine.GetActivateBrand(BrandID);
                if (curActivateBrand != null)
                {
                    ARow["m_is_activate"] = true;
                    ARow["m_is_calculatebylocal"] = curActivateBrand.IsLocalCalculate;
                    ARow["m_is_debug"] = curActivateBrand.IsDebug;
                    ARow["m_display_detail"] = curActivateBrand.IsDisplayDetail;
                }
                else
                {
                    ARow["m_is_activate"] = false;
                    ARow["m_is_calculatebylocal"] = false;
                    ARow["m_is_debug"] = false;
                    ARow["m_display_detail"] = false;
                }
                ARow.AcceptChanges();
                SetBrandGridRowInfoEx(GridAccountDefBrands, GridRowIndex, ARow);
            }
        }
        /// <summary>
        /// Writes a whole brand row, including RID, ID and name, into the given grid row. Unlike
        /// SetBrandGridRowInfoEx, it leaves the debug column 6 unwritten.
        /// </summary>
        private void SetBrandGridRowInfo(FlexCell.Grid ABrandGrid, int AGridRowIndex, DataRow ARow)
        {
            ABrandGrid.Cell(AGridRowIndex, 1).Text = AGridRowIndex.ToString();
            ABrandGrid.Cell(AGridRowIndex, 2).Text = ExConvert.ToInt32(ARow["m_rid"]).ToString();
            ABrandGrid.Cell(AGridRowIndex, 7).Text = ARow["m_brand_id"].ToString();
            ABrandGrid.Cell(AGridRowIndex, 8).Text = ARow["m_brand_name"].ToString();
            ABrandGrid.Cell(AGridRowIndex, 3).Text = ExConvert.ToBoolean(ARow["m_is_activate"]).ToString();
            ABrandGrid.Cell(AGridRowIndex, 4).Text = ExConvert.ToBoolean(ARow["m_is_calculatebylocal"]).ToString();
            ABrandGrid.Cell(AGridRowIndex, 5).Text = ExConvert.ToBoolean(ARow["m_display_detail"]).ToString();
        }
        /// <summary>
        /// Writes the row number and the activate, local-calculation, detail and debug flags. Brand
        /// ID and name are not rewritten.
        /// </summary>
        private void SetBrandGridRowInfoEx(FlexCell.Grid ABrandGrid, int AGridRowIndex, DataRow ARow)
        {
            ABrandGrid.Cell(AGridRowIndex, 1).Text = AGridRowIndex.ToString();
            ABrandGrid.Cell(AGridRowIndex, 3).Text = ExConvert.ToBoolean(ARow["m_is_activate"]).ToString();
            ABrandGrid.Cell(AGridRowIndex, 4).Text = ExConvert.ToBoolean(ARow["m_is_calculatebylocal"]).ToString();
            ABrandGrid.Cell(AGridRowIndex, 5).Text = ExConvert.ToBoolean(ARow["m_display_detail"]).ToString();
            ABrandGrid.Cell(AGridRowIndex, 6).Text = ExConvert.ToBoolean(ARow["m_is_debug"]).ToString();
        }
        /// <summary>
        /// 更新软件中的机器绑定
        /// </summary>
        /// <param name="aAccountDefine"></param>
        private void UpdateAccountMacGrid(CAccountDefine aAccountDefine)
        {
            m_AccountMacGridUpdateControl.BeginUpdate();
            try
            {
                CGridHelper.ClearGrid(GridAccountMac);
                GridAccountMac.AutoRedraw = false;
            }
            finally
            {
                GridAccountMac.AutoRedraw = true;
                GridAccountMac.Refresh();
                m_AccountMacGridUpdateControl.EndUpdate();
            }
        }
        /// <summary>
        /// Column layout follows InitAccountMacView: SN 1, RID 2, MachineID 3, account code 4,
        /// machine code 5.
        /// </summary>
        private void SetAccountMacGridValue(int Row, CAccountMac AccountMac)
        {
            GridAccountMac.Cell(Row, 1).Text = AccountMac.SN.ToString();
            GridAccountMac.Cell(Row, 2).Text = AccountMac.RID.ToString();
            GridAccountMac.Cell(Row, 4).Text = AccountMac.AccountCode;
            GridAccountMac.Cell(Row, 3).Text = AccountMac.MachineID;
            GridAccountMac.Cell(Row, 5).Text = AccountMac.MachineCode;
        }
        /// <summary>
        /// Requires at least one data row and one column past the row header. A grid with only its
        /// header row (Rows 1) keeps its focus unchanged.
        /// </summary>
        private void SetDefautSelectCellInGrid(FlexCell.Grid AGrid)
        {
            if (AGrid.Rows > 1 && AGrid.Cols > 1)
            {
                AGrid.Cell(1, 1).SetFocus();
            }
        }
        /// <summary>
        /// The computer grid and the device grid are both cleared first, so a product with no
        /// computers, or no current product, leaves both empty. When computers exist, focus moves
        /// to the first computer's code cell, because UpdateUserDeviceGrid lists the devices of
        /// whichever computer is in the active row's column 4.
        /// </summary>
        private void UpdateAccountAppMacGrid()
        {
            m_AccountAppMacGridUpdateControl.BeginUpdate();
            try
            {
                CGridHelper.ClearGrid(gridAccountAppMac);
                CGridHelper.ClearGrid(this.m_dgvDeviceList);
                m_dgvDeviceList.Rows = 1;
                gridAccountAppMac.AutoRedraw = false;
                CAccountApp AccountProduct = this.GetCurAccountApp();
                if (AccountProduct != null)
                {
                    CUserDeviceInfoList ProductMacList = AccountProduct.GetUserDeviceList();
                    if (ProductMacList.Count > 0)
                    {
                        gridAccountAppMac.Rows = ProductMacList.Count + 1;
                        for (int i = 0; i < ProductMacList.Count; i++)
                        {
                            CUserDeviceInfo ProductMac = ProductMacList[i];
                            SetProductMacGridValue(i + 1, ProductMac);
                        }
                        gridAccountAppMac.Cell(1, 4).SetFocus();
                        this.UpdateUserDeviceGrid();
                    }
                }
            }
            finally
            {
                SetDefautSelectCellInGrid(gridAccountAppMac);
                gridAccountAppMac.AutoRedraw = true;
                gridAccountAppMac.Refresh();
                m_AccountAppMacGridUpdateControl.EndUpdate();
            }
        }
        private void SetProductMacGridValue(int Row, CUserDeviceInfo AProductMac)
        {
            gridAccountAppMac.Cell(Row, 1).Text = AProductMac.SN.ToString();
            gridAccountAppMac.Cell(Row, 2).Text = AProductMac.RID.ToString();
            gridAccountAppMac.Cell(Row, 3).Text = AProductMac.UserAppID;
            gridAccountAppMac.Cell(Row, 4).Text = AProductMac.ComputerCode;
            gridAccountAppMac.Cell(Row, 5).Text = AProductMac.HostName.ToString();
        }
        /// <summary>
        /// The computer is found by the code text in column 4 of the computer grid's active row.
        /// Devices come from the table's DefaultView, so any sort or filter set on that view
        /// decides which rows appear and in what order. A missing computer or an empty view leaves
        /// just the header row.
        /// </summary>
        private void UpdateUserDeviceGrid()
        {
            m_UserDeviceControl.BeginUpdate();
            try
            {
                CGridHelper.ClearGrid(m_dgvDeviceList);
                m_dgvDeviceList.AutoRedraw = false;
                m_dgvDeviceList.Rows = 1;
                CAccountApp aCurAccountApp = this.GetCurAccountApp();
                if (aCurAccountApp != null)
                {
                    string aKeyValue = gridAccountAppMac.Cell(gridAccountAppMac.ActiveCell.Row, 4).Text;
                    CUserDeviceInfo AComputerInfo = aCurAccountApp.FindUserComputer(aKeyValue);
                    if (AComputerInfo != null)
                    {
                        DataTable deviceTable = AComputerInfo.GetDeviceList();
                        if (deviceTable != null && deviceTable.DefaultView.Count > 0)
                        {
                            m_dgvDeviceList.Rows = deviceTable.DefaultView.Count + 1;
                            int rowIndex = 0;
                            foreach (DataRowView ADeviceRowView in deviceTable.DefaultView)
                            {
                                SetUserDeviceGridValue(rowIndex + 1, ADeviceRowView.Row);
                                rowIndex++;
                            }
                        }
                    }
                }
            }
            finally
            {
                m_dgvDeviceList.AutoRedraw = true;
                m_dgvDeviceList.Refresh();
                m_UserDeviceControl.EndUpdate();
            }
        }
        /// <summary>
        /// The m_key text is compared with the HardwareType names EthernetMac, CPUID and
        /// SerialNumber to pick a localized type label. Any other key leaves the type column blank,
        /// while the device value and use frequency are still shown.
        /// </summary>
        private void SetUserDeviceGridValue(int Row, DataRow ADeviceRow)
        {
            m_dgvDeviceList.Cell(Row, 3).Text = ADeviceRow["m_user_app_id"].ToString();
            m_dgvDeviceList.Cell(Row, 4).Text = ADeviceRow["m_computer_code"].ToString();
            m_dgvDeviceList.Cell(Row, 5).Text = ADeviceRow["m_device_id"].ToString();
            //得到设备中心的类型
            string aCenterKey = ADeviceRow["m_key"].ToString();
            string tmpDeviceType = string.Empty;
            if (CCommonOperation.SameText(aCenterKey, HardwareType.EthernetMac.ToString()))
            {
                tmpDeviceType = base.GetLocalString("网卡");
            }
            else if (CCommonOperation.SameText(aCenterKey, HardwareType.CPUID.ToString()))
            {
                tmpDeviceType = base.GetLocalString("CPU");
            }
            else if (CCommonOperation.SameText(aCenterKey, HardwareType.SerialNumber.ToString()))
            {
                tmpDeviceType = base.GetLocalString("硬盘");
            }
            m_dgvDeviceList.Cell(Row, 1).Text = Row.ToString();
            m_dgvDeviceList.Cell(Row, 6).Text = tmpDeviceType;
            m_dgvDeviceList.Cell(Row, 7).Text = ADeviceRow["m_value"].ToString();
            m_dgvDeviceList.Cell(Row, 8).Text = ADeviceRow["m_use_frequency"].ToString();
        }
        /// <summary>
        /// Finds the grid row whose brand ID column 7 equals the row's brand ID and writes the
        /// flags there, stopping at the first match. A brand that has no grid row is skipped.
        /// </summary>
        private void SetBrandGridRowInfo(FlexCell.Grid ABrandGrid, DataRow ARow)
        {
            string BrandID = ARow["m_brand_id"].ToString();
            if (!string.IsNullOrEmpty(BrandID) && ARow != null)
            {
                for (int r = 0; r < ABrandGrid.Rows; r++)
                {
                    if (BrandID.Equals(ABrandGrid.Cell(r + 1, 7).Text))
                    {
                        SetBrandGridRowInfoEx(ABrandGrid, r + 1, ARow);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Unlocks the read-only grid for the fill only, and relocks it in finally even if a lookup
        /// throws. Modules come from the account's grade: module k goes to row k, starting at 1. No
        /// account, no grade or an empty module list leaves the grid cleared.
        /// </summary>
        private void UpdateGradeModuleGrid(CAccountDefine aAccountDefine)
        {
            try
            {
                GridAccountModule.AutoRedraw = false;
                GridAccountModule.Locked = false;
                CGridHelper.ClearGrid(GridAccountModule);
                if (aAccountDefine != null)
                {
                    CAssociatorGrade AssGrade = aAccountDefine.GetAssGrade();
                    if (AssGrade != null)
                    {
                        CGradeModuleList GradeModuleList = AssGrade.GetModuleList();
                        if (GradeModuleList != null && GradeModuleList.Count > 0)
                        {
                            for (int RowIndex = 1; RowIndex <= GradeModuleList.Count; RowIndex++)
                            {
                                CGradeModule GradeModule = GradeModuleList[RowIndex - 1];
                                SetGradeModGridValue(RowIndex, GradeModule);
                            }
                        }
                    }
                }
            }
            finally
            {
                GridAccountModule.Locked = true;
                GridAccountModule.AutoRedraw = true;
                GridAccountModule.Refresh();
            }
        }
        /// <summary>
        /// A module whose AppID has no application definition is skipped. Its row stays blank, and
        /// later modules keep their own row numbers.
        /// </summary>
        private void SetGradeModGridValue(int RowIndex, CGradeModule GradeModule)
        {

            CAppDefine App = m_ManagerPlatform.AppDefineManager.QueryAppDefineByID(GradeModule.AppID);
            if (App != null)
            {
                if (App != null)
                {
                    GridAccountModule.Cell(RowIndex, 1).Text = GradeModule.SN.ToString();
                    GridAccountModule.Cell(RowIndex, 6).Text = App.NameCN;
                    GridAccountModule.Cell(RowIndex, 8).Text = GradeModule.ModuleName;
                    GridAccountModule.Cell(RowIndex, 9).Text = GradeModule.Summarize;
                    GridAccountModule.Cell(RowIndex, 2).Text = GradeModule.RID.ToString();
                    GridAccountModule.Cell(RowIndex, 5).Text = GradeModule.GradeID.ToString();
                    GridAccountModule.Cell(RowIndex, 3).Text = GradeModule.AppID;
                    GridAccountModule.Cell(RowIndex, 4).Text = GradeModule.ModuleID;
                }
            }
        }
        /// <summary>
        /// Picks the grade's position in AssociatorGradeManager, which matches the combo because
        /// the items were added in that manager's order.
        /// </summary>
        private void SetGradeComboxSelectIndex(CAssociatorGrade AssGrade)
        {
            FlexCell.ComboBox GradeCombo = GridAccount.ComboBox(19);
            GradeCombo.SelectedIndex = m_ManagerPlatform.AssociatorGradeManager.IndexOf(AssGrade);
        }
        /// <summary>
        /// Selects the product combo item at the definition's index in AppDefineManager; the combo
        /// was filled in that manager's order.
        /// </summary>
        private void SetProductComboxSelectIndex(CAppDefine AppDefine)
        {
            FlexCell.ComboBox ProductCombo = GridAccountApp.ComboBox(10);
            ProductCombo.SelectedIndex = m_ManagerPlatform.AppDefineManager.IndexOf(AppDefine);
        }
        /// <summary>
        /// Selects the availability combo item that m_AppHelper maps to the given mode.
        /// </summary>
        private void SetProductComboxSelectIndex(EAvailabilityMode AvailabilityMode)
        {
            FlexCell.ComboBox AvailabilityModeCombo = GridAccountApp.ComboBox(15);
            AvailabilityModeCombo.SelectedIndex = m_AppHelper.IndexOfAvailabilityMode(AvailabilityMode);
        }
        /// <summary>
        /// Selects the verify combo item that m_AppHelper maps to the given mode.
        /// </summary>
        private void SetProductComboxSelectIndex(Verify_Mode AVerifyMode)
        {
            FlexCell.ComboBox VerifyModeCombo = GridAccountApp.ComboBox(21);
            VerifyModeCombo.SelectedIndex = m_AppHelper.IndexOfVerifyMode(AVerifyMode);
        }
        /// <summary>
        /// Reads the RID from hidden column 3 of the active row. TryParse leaves 0 when the text is
        /// empty or not a number, so the header row or a row without an RID yields null without
        /// asking the manager.
        /// </summary>
        private CAccountDefine GetAccountDefine()
        {
            CAccountDefine AccountDefine = null;
            long AccountDefineRID = 0;
            Int64.TryParse(GridAccount.Cell(GridAccount.ActiveCell.Row, 3).Text, out AccountDefineRID);
            if (AccountDefineRID != 0)
            {
                AccountDefine = m_ManagerPlatform.AccountManager.Find(AccountDefineRID);
            }
            return AccountDefine;
        }
        /// <summary>
        /// Grid row r maps to product index r − 1, the same offset UpdateAccountAppGrid uses when
        /// it writes product i to row i + 1. With no current account, the result is null.
        /// </summary>
        private CAccountApp GetCurAccountApp()
        {
            CAccountApp AccountProduct = null;
            int ProductIndex = GridAccountApp.ActiveCell.Row - 1;
            CAccountDefine AccountDefine = GetAccountDefine();
            if (AccountDefine != null)
            {
                AccountProduct = AccountDefine.GetProduct(ProductIndex);
            }
            return AccountProduct;
        }
        /// <summary>
        /// Same row-minus-one mapping as GetCurAccountApp, but for an account the caller already
        /// holds, so the RID lookup is skipped.
        /// </summary>
        private CAccountApp GetCurAccountProduct(CAccountDefine aAccountDefine)
        {
            CAccountApp AccountProduct = null;
            if (aAccountDefine != null)
            {
                int ProductIndex = GridAccountApp.ActiveCell.Row - 1;
                AccountProduct = aAccountDefine.GetProduct(ProductIndex);
            }
            return AccountProduct;
        }
        /// <summary>
        /// Machine index is the machine grid's active row minus one, within the account from the
        /// active account row.
        /// </summary>
        private CAccountMac GetCurAccountMac()
        {
            CAccountMac AccountMac = null;
            int MacIndex = GridAccountMac.ActiveCell.Row - 1;
            CAccountDefine AccountDefine = GetAccountDefine();
            if (AccountDefine != null)
            {
                AccountMac = AccountDefine.GetMachine(MacIndex);
            }
            return AccountMac;
        }
        /// <summary>
        /// Device index is the computer grid's active row minus one, read through the current
        /// product's indexer.
        /// </summary>
        private CUserDeviceInfo GetCurAccountAppMac()
        {
            CUserDeviceInfo ProductMac = null;
            int ProductMacIndex = gridAccountAppMac.ActiveCell.Row - 1;
            CAccountApp AccountProduct = this.GetCurAccountApp();
            if (AccountProduct != null)
            {
                ProductMac = AccountProduct[ProductMacIndex];
            }
            return ProductMac;
        }
        /// <summary>
        /// Module index is the module grid's active row minus one, taken from the account behind
        /// the active account row.
        /// </summary>
        private CGradeModule GetAccountModule()
        {
            CGradeModule AccountMod = null;
            int ModIndex = GridAccountModule.ActiveCell.Row - 1;
            CAccountDefine AccountDefine = GetAccountDefine();
            if (AccountDefine != null)
            {
                AccountMod = AccountDefine.GetModule(ModIndex);
            }
            return AccountMod;
        }
        /// <summary>
        /// 保存信息
        /// </summary>
        private void Save()
        {
            // A cell still being edited has not raised CellChange or LeaveCell yet. So each grid's
            // editor is closed and its active cell is pushed into the model by hand before
            // BatchSave; otherwise the last typed value would be lost. The computer grid has no
            // write-back method, so only its editor is closed.
            GridAccount.EndCurrentEdit();
            this.SetAccountEditValue(GridAccount.ActiveCell.Row, GridAccount.ActiveCell.Col);
            this.GridAccountApp.EndCurrentEdit();
            this.SetAccountProductEditValue(GridAccountApp.ActiveCell.Row, GridAccountApp.ActiveCell.Col);
            this.gridAccountAppMac.EndCurrentEdit();
            this.GridAccountMac.EndCurrentEdit();
            this.SetAccountMacEditValue(GridAccountMac.ActiveCell.Row, GridAccountMac.ActiveCell.Col);
            m_ManagerPlatform.AccountManager.BatchSave();
        }
        /// <summary>
        /// 保存用户帐号信息的内容
        /// </summary>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        private void SetAccountEditValue(int Row, int Col)
        {
            // Maps one grid cell back to an account. The account comes from the active row, while
            // the text comes from Row, so the two must be the same row for the value to land on
            // the right account. Each case assigns only when the text differs, so unchanged cells
            // leave the model alone. Columns not listed here change nothing.
            CAccountDefine AccountDefine = this.GetAccountDefine();
            if (AccountDefine != null)
            {
                string tmpModifiedValue = string.Empty;
                bool tmpBoolValue = false;
                int tmpInt32Value = 0;
                switch (Col)
                {
                    case 20:
                        //登录名
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        // A login name is only checked when it differs from the current one by
                        // CCommonOperation.SameText. If IsExistsLoginName reports the name as
                        // taken, a message is shown and the cell text reverts to the stored name.
                        if (!CCommonOperation.SameText(tmpModifiedValue, AccountDefine.LoginName))
                        {
                            if (!m_ManagerPlatform.AccountManager.IsExistsLoginName(tmpModifiedValue))
                            {
                                AccountDefine.LoginName = tmpModifiedValue;
                            }
                            else
                            {
                                MessageBox.Show(base.GetLocalString("登录名\"" + tmpModifiedValue + "\"已存在！"));
                                GridAccount.AutoRedraw = false;
                                // The revert runs inside BeginUpdate so the CellChange it raises
                                // is ignored by GridAccount_CellChange instead of entering this
                                // method again.
                                m_AccountGridUpdateControl.BeginUpdate();
                                try
                                {
                                    GridAccount.Cell(Row, Col).Text = AccountDefine.LoginName;
                                }
                                finally
                                {
                                    GridAccount.AutoRedraw = true;
                                    GridAccount.Refresh();
                                    m_AccountGridUpdateControl.EndUpdate();
                                }
                            }
                        }
                        break;
                    case 21:
                        //客户中文名
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.NameCN))
                        {
                            AccountDefine.NameCN = tmpModifiedValue;
                        }
                        break;
                    case 22:
                        //客户英文名
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.NameEN))
                        {
                            AccountDefine.NameEN = tmpModifiedValue;
                        }
                        break;
                    case 16:
                        //激活
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        // Check box cells hold True or False text; ToBool turns that text into the
                        // flag that is compared with IsActivate.
                        tmpBoolValue = CCommonOperation.ToBool(tmpModifiedValue);
                        if (tmpBoolValue != AccountDefine.IsActivate)
                        {
                            AccountDefine.IsActivate = tmpBoolValue;
                        }
                        break;
                    case 27:
                        //调试厂牌
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        tmpBoolValue = CCommonOperation.ToBool(tmpModifiedValue);
                        if (tmpBoolValue != AccountDefine.IsDebug)
                        {
                            AccountDefine.IsDebug = tmpBoolValue;
                        }
                        break;
                    case 31:
                        //地址
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Address))
                        {
                            AccountDefine.Address = tmpModifiedValue;
                        }
                        break;
                    case 32:
                        //传真
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Fax))
                        {
                            AccountDefine.Fax = tmpModifiedValue;
                        }
                        break;
                    case 33:
                        //固定电话
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Telephone))
                        {
                            AccountDefine.Telephone = tmpModifiedValue;
                        }
                        break;
                    case 34:
                        //移动电话
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Mobilephone))
                        {
                            AccountDefine.Mobilephone = tmpModifiedValue;
                        }
                        break;
                    case 35:
                        //联系人
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Linkmen))
                        {
                            AccountDefine.Linkmen = tmpModifiedValue;
                        }
                        break;
                    case 36:
                        //邮箱
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Email))
                        {
                            AccountDefine.Email = tmpModifiedValue;
                        }
                        break;
                    case 37:
                        //网址
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Url))
                        {
                            AccountDefine.Url = tmpModifiedValue;
                        }
                        break;
                    case 40:
                        //备注
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.Remark))
                        {
                            AccountDefine.Remark = tmpModifiedValue;
                        }
                        break;
                    // Hidden grade ID column. GridAccount_ComboClick writes it when a grade is
                    // chosen, after setting GradID on the account.
                    case 15:
                        //会员等级
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.GradID))
                        {
                            AccountDefine.GradID = tmpModifiedValue;
                        }
                        break;
                    // Hidden brand ID column. GridAccount_ComboClick writes it from the chosen
                    // brand row, or empties it when no row is returned.
                    case 25:
                        //所选厂牌
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.BrandID))
                        {
                            AccountDefine.BrandID = tmpModifiedValue;
                        }
                        break;
                    // Hidden numeric state written by the state combo. Text that fails to parse
                    // gives 0, so an empty cell sets State to 0 unless it already was 0.
                    case 9:
                        //状态
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        Int32.TryParse(tmpModifiedValue, out tmpInt32Value);
                        if (tmpInt32Value != AccountDefine.State)
                        {
                            AccountDefine.State = tmpInt32Value;
                        }
                        break;
                    // Area and city edits arrive on the visible combo columns 28 and 29, but the
                    // stored value is read from the hidden ID columns 7 and 8.
                    case 28:
                        //大区
                        tmpModifiedValue = GridAccount.Cell(Row, 7).Text;
                        Int32.TryParse(tmpModifiedValue, out tmpInt32Value);
                        if (tmpInt32Value != AccountDefine.AreaID)
                        {
                            AccountDefine.AreaID = tmpInt32Value;
                        }
                        break;
                    case 29:
                        //城市
                        tmpModifiedValue = GridAccount.Cell(Row, 8).Text;
                        Int32.TryParse(tmpModifiedValue, out tmpInt32Value);
                        if (tmpInt32Value != AccountDefine.CityID)
                        {
                            AccountDefine.CityID = tmpInt32Value;
                        }
                        break;

                    case 17:
                        //网站会员
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        tmpBoolValue = CCommonOperation.ToBool(tmpModifiedValue);
                        if (tmpBoolValue != AccountDefine.IsWebUser)
                        {
                            AccountDefine.IsWebUser = tmpBoolValue;
                        }
                        break;
                    case 38:
                        //网站区域
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.WebAreaName))
                        {
                            AccountDefine.WebAreaName = tmpModifiedValue;
                        }
                        break;
                    case 39:
                        //网站会员类别
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.UserSort))
                        {
                            AccountDefine.UserSort = tmpModifiedValue;
                        }
                        break;
                    case 30:
                        //时区
                        tmpModifiedValue = GridAccount.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountDefine.ZoneCode))
                        {
                            AccountDefine.ZoneCode = tmpModifiedValue;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 保存用户帐户授权App的内容
        /// </summary>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        private void SetAccountProductEditValue(int Row, int Col)
        {
            // Maps one product grid cell back to the product behind the active product row; the
            // text is read from Row and Col, so they should be that active row. Columns 7, 10 and
            // 21 write nothing here: choices in the product and verify combos reach the model
            // through hidden columns 5 and 6, via GridAccountApp_ComboClick.
            CAccountApp AccountProduct = this.GetCurAccountApp();
            if (AccountProduct != null)
            {
                string tmpModifiedValue = string.Empty;
                bool tmpBoolValue = false;
                int tmpInt32Value = 0;
                switch (Col)
                {
                    case 7:
                        break;
                    case 10:
                        break;
                    case 5:
                        //AppID
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountProduct.AppID))
                        {
                            AccountProduct.AppID = tmpModifiedValue;
                        }
                        break;
                    case 13:
                        //校验授权码
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountProduct.VerifyCode))
                        {
                            AccountProduct.VerifyCode = tmpModifiedValue;
                        }
                        break;
                    case 11:
                        //签名
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        // The signature is compared as hex text and converted back to bytes only
                        // when the text differs from the stored signature.
                        string oldSignature = CCommonOperation.BytesToHexString(AccountProduct.Signature);
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, oldSignature))
                        {
                            AccountProduct.Signature = CCommonOperation.StringToBytesByHex(tmpModifiedValue);
                        }
                        break;
                    case 12:
                        //代理发放
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        // Inverted on purpose to match how column 12 is displayed: a checked
                        // (True) cell gives IsDownload false, and an unchecked cell gives true.
                        tmpBoolValue = !CCommonOperation.ToBool(tmpModifiedValue);
                        if (tmpBoolValue != AccountProduct.IsDownload)
                        {
                            AccountProduct.IsDownload = tmpBoolValue;
                        }
                        break;
                    case 6:
                        //校验模式
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        // Hidden verify mode number written by the verify combo; text that fails
                        // to parse gives 0, and that 0 is cast to Verify_Mode.
                        Int32.TryParse(tmpModifiedValue, out tmpInt32Value);
                        if (tmpInt32Value != (int)AccountProduct.VerifyMode)
                        {
                            AccountProduct.VerifyMode = (Verify_Mode)tmpInt32Value;
                        }
                        break;
                    case 8:
                        //激活
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        tmpBoolValue = CCommonOperation.ToBool(tmpModifiedValue);
                        if (tmpBoolValue != AccountProduct.IsActivate)
                        {
                            AccountProduct.IsActivate = tmpBoolValue;
                        }
                        break;
                    case 21:
                        break;
                    // A value that is not a number parses as 0 and is stored as a user count of 0.
                    case 22:
                        //用户数
                        int.TryParse(GridAccountApp.Cell(Row, Col).Text, out tmpInt32Value);
                        if (AccountProduct.Usedegree != tmpInt32Value)
                        {
                            AccountProduct.Usedegree = tmpInt32Value;
                        }
                        break;
                    case 16:
                        //有效次数
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        Int32.TryParse(tmpModifiedValue, out tmpInt32Value);
                        if (AccountProduct.Usefullife != tmpInt32Value)
                        {
                            AccountProduct.Usefullife = tmpInt32Value;
                        }
                        break;
                    case 9:
                        //绑定
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        tmpBoolValue = CCommonOperation.ToBool(tmpModifiedValue);
                        if (tmpBoolValue != AccountProduct.IsBindMc)
                        {
                            AccountProduct.IsBindMc = tmpBoolValue;
                        }
                        // Binding the product unlocks the device ID cell of that row, and
                        // unbinding locks it again; this runs on every pass through this case,
                        // even when IsBindMc did not change.
                        if (AccountProduct.IsBindMc)
                        {
                            GridAccountApp.Cell(Row, 20).Locked = false;
                        }
                        else
                        {
                            GridAccountApp.Cell(Row, 20).Locked = true;
                        }
                        break;
                    case 20:
                        //设备ID
                        tmpModifiedValue = GridAccountApp.Cell(Row, 19).Text;//ComputerCode == MachineID
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountProduct.MachineID))
                        {
                            AccountProduct.MachineID = tmpModifiedValue;
                        }
                        break;
                    case 19:
                        //设备ID
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;//ComputerCode == MachineID
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountProduct.MachineID))
                        {
                            AccountProduct.MachineID = tmpModifiedValue;
                        }
                        break;
                    case 17:
                        //开始日期
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        // The cell is compared as yyyy-MM-dd text. Convert.ToDateTime runs only
                        // when the text differs, and it throws a FormatException for text it
                        // cannot parse as a date.
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountProduct.BeginDate.ToString("yyyy-MM-dd")))
                        {
                            AccountProduct.BeginDate = Convert.ToDateTime(tmpModifiedValue);
                        }
                        break;
                    case 18:
                        //结束日期
                        tmpModifiedValue = GridAccountApp.Cell(Row, 18).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountProduct.EndDate.ToString("yyyy-MM-dd")))
                        {
                            AccountProduct.EndDate = Convert.ToDateTime(tmpModifiedValue);
                        }
                        break;
                    case 14:
                        //有效性方式（有效期或计次）
                        tmpModifiedValue = GridAccountApp.Cell(Row, Col).Text;
                        Int32.TryParse(tmpModifiedValue, out tmpInt32Value);
                        if (tmpInt32Value != (int)AccountProduct.AvailabilityMode)
                        {
                            AccountProduct.AvailabilityMode = (EAvailabilityMode)tmpInt32Value;
                        }
                        break;
                    // The availability combo column. The mode number is read from hidden column
                    // 14, where GridAccountApp_ComboClick stores it.
                    case 15:
                        tmpModifiedValue = GridAccountApp.Cell(Row, 14).Text;
                        Int32.TryParse(tmpModifiedValue, out tmpInt32Value);
                        if (tmpInt32Value != (int)AccountProduct.AvailabilityMode)
                        {
                            AccountProduct.AvailabilityMode = (EAvailabilityMode)tmpInt32Value;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Returns null when there is no account, or when a machine with that code already exists,
        /// so a code is never added twice. A new machine's values go into grid row MachineCount: an
        /// account that had 2 machines gets the new one in row 3, matching the row-minus-one
        /// mapping of GetCurAccountMac.
        /// </summary>
        private CAccountMac CreateAccountMac(string AMachineCode)
        {
            CAccountDefine AccountDefine = this.GetAccountDefine();
            CAccountMac AccountMac = null;
            if (AccountDefine != null)
            {
                AccountMac = AccountDefine.FindAccountMachineByCode(AMachineCode);
                if (AccountMac == null)
                {
                    AccountMac = AccountDefine.CreateMachine();
                    AccountMac.MachineCode = AMachineCode;
                    bool isAdded = AccountDefine.AddMachine(AccountMac);
                    if (isAdded)
                    {
                        ((CBaseManagerEx)AccountMac).AcceptChanges();
                        GridAccountMac.Cell(AccountDefine.MachineCount, 2).Text = AccountMac.RID.ToString();
                        GridAccountMac.Cell(AccountDefine.MachineCount, 1).Text = AccountMac.SN.ToString();
                        GridAccountMac.Cell(AccountDefine.MachineCount, 4).Text = AccountMac.AccountCode;
                        GridAccountMac.Cell(AccountDefine.MachineCount, 3).Text = AccountMac.MachineID;
                        GridAccountMac.Cell(AccountDefine.MachineCount, 5).Text = AccountMac.MachineCode;
                    }
                }
                else
                {
                    AccountMac = null;
                }
            }
            return AccountMac;
        }
        /// <summary>
        /// 保存帐号设备的内容
        /// </summary>
        /// <param name="Row"></param>
        /// <param name="Col"></param>
        private void SetAccountMacEditValue(int Row, int Col)
        {
            // Only the MachineID (column 3) and machine code (column 5) columns are written back;
            // other columns, and a row with no machine, change nothing.
            CAccountMac AccountMac = this.GetCurAccountMac();
            if (AccountMac != null)
            {
                string tmpModifiedValue = string.Empty;
                switch (Col)
                {
                    case 3:
                        //MachineID
                        tmpModifiedValue = GridAccountMac.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountMac.MachineID))
                        {
                            AccountMac.MachineID = tmpModifiedValue;
                        }
                        break;
                    case 5:
                        //设备ID
                        tmpModifiedValue = GridAccountMac.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(tmpModifiedValue, AccountMac.MachineCode))
                        {
                            AccountMac.MachineCode = tmpModifiedValue;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 创建一个新的帐号
        /// </summary>
        private CAccountDefine CreateAccount()
        {
            // Appends the new account as the last grid row: with 10 accounts shown, Rows goes from
            // 11 to 12 and the account lands in row 11. Its RID goes into column 3 so
            // GetAccountDefine finds it once that row is active. The brand grid is refreshed for
            // the new account before the row exists.
            CAccountDefine AccountDefine = null;
            AccountDefine = m_ManagerPlatform.AccountManager.Create();
            this.UpdateAccountDefBrandsGrid(AccountDefine);
            int LastRow = GridAccount.Rows;
            GridAccount.Rows = LastRow + 1;
            GridAccount.Cell(LastRow, 3).Text = AccountDefine.RID.ToString();
            GridAccount.Cell(LastRow, 1).Text = AccountDefine.SN.ToString();
            CAssociatorGrade AssGrade = AccountDefine.GetAssGrade();
            if (AssGrade != null)
            {
                GridAccount.Cell(LastRow, 19).Text = AssGrade.Name;
            }
            return AccountDefine;
        }
        #endregion
        #region FLEX FUNCTION
        private void GridAccount_EditRow(object Sender, FlexCell.Grid.EditRowEventArgs e)
        {

        }
        /// <summary>
        /// An empty RID cell marks a row that has no product behind it yet. Editing such a row
        /// creates a product for the current account using the product chosen in the combo, then
        /// seeds the row with user count 1, valid count 1 and today's date as begin date. Rows that
        /// already have an RID are left to the LeaveCell and ComboClick handlers.
        /// </summary>
        private void GridAccountApp_EditRow(object Sender, FlexCell.Grid.EditRowEventArgs e)
        {
            if (m_AccountAppGridUpdateControl.IsUpdating)
            {
                return;
            }
            int curRowIndex = e.Row;
            string curRowValueString = GridAccountApp.Cell(curRowIndex, 2).Text;
            if (CCommonOperation.StringEquals(curRowValueString, string.Empty))
            {
                CAccountDefine AccountDefine = this.GetAccountDefine();
                if (AccountDefine != null)
                {
                    FlexCell.ComboBox ProductCombo = GridAccountApp.ComboBox(10);
                    // The combo index maps straight into AppDefineManager because the items were
                    // added in that manager's order. A null definition means no product is
                    // created.
                    CAppDefine AppProduct = m_ManagerPlatform.AppDefineManager[ProductCombo.SelectedIndex];
                    if (AppProduct != null)
                    {
                        CAccountApp Product = AccountDefine.AddUserApp();
                        Product.AppID = AppProduct.AppID;
                        Product.AccountCode = AccountDefine.AccountCode;
                        GridAccountApp.Cell(curRowIndex, 2).Text = Product.RID.ToString();
                        GridAccountApp.Cell(curRowIndex, 1).Text = Product.SN.ToString();
                        GridAccountApp.Cell(curRowIndex, 4).Text = Product.AccountCode;
                        GridAccountApp.Cell(curRowIndex, 3).Text = Product.UserAppID;
                        GridAccountApp.Cell(curRowIndex, 5).Text = Product.AppID;
                        GridAccountApp.Cell(curRowIndex, 22).Text = "1";
                        GridAccountApp.Cell(curRowIndex, 16).Text = "1";
                        GridAccountApp.Cell(curRowIndex, 17).Text = DateTime.Now.ToString("yyyy-MM-dd");
                    }
                }
            }
        }
        private void GridAppMac_EditRow(object Sender, FlexCell.Grid.EditRowEventArgs e)
        {
        }
        /// <summary>
        /// Same rule for machines: a row whose RID in column 2 is empty gets a machine created by
        /// the account. That machine's RID, SN and account code are written back so later edits of
        /// the row find it.
        /// </summary>
        private void GridAccountMac_EditRow(object Sender, FlexCell.Grid.EditRowEventArgs e)
        {
            int curRowIndex = e.Row;
            string curRowValueString = GridAccountMac.Cell(curRowIndex, 2).Text;
            if (CCommonOperation.StringEquals(curRowValueString, string.Empty))
            {
                CAccountDefine AccountDefine = this.GetAccountDefine();
                if (AccountDefine != null)
                {
                    CAccountMac AccountMac = AccountDefine.CreateMachine();
                    AccountMac.AccountCode = AccountDefine.AccountCode;
                    GridAccountMac.Cell(curRowIndex, 2).Text = AccountMac.RID.ToString();
                    GridAccountMac.Cell(curRowIndex, 1).Text = AccountMac.SN.ToString();
                    GridAccountMac.Cell(curRowIndex, 4).Text = AccountMac.AccountCode;
                }
            }
        }
        /// <summary>
        /// Closes the cell editor first so the cell text holds the typed value before it is written
        /// into the product; skipped while the product grid is being filled.
        /// </summary>
        private void GridAccountApp_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
            if (!m_AccountAppGridUpdateControl.IsUpdating)
            {
                GridAccountApp.EndCurrentEdit();
                this.SetAccountProductEditValue(e.Row, e.Col);
            }
        }
        /// <summary>
        /// Only closes the editor; computer rows have no field written back to the model here.
        /// </summary>
        private void GridAcountAppMac_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
            if (!m_AccountAppMacGridUpdateControl.IsUpdating)
            {
                gridAccountAppMac.EndCurrentEdit();
            }
        }
        /// <summary>
        /// Closes the editor and writes the left cell into the current machine; skipped while the
        /// machine grid is being filled.
        /// </summary>
        private void GridAccountMac_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
            if (!m_AccountMacGridUpdateControl.IsUpdating)
            {
                GridAccountMac.EndCurrentEdit();
                this.SetAccountMacEditValue(e.Row, e.Col);
            }
        }
        /// <summary>
        /// Index 0 is the product tab, 1 modules and 2 machines, following the order the pages were
        /// added to m_tbCtrlUserInfo. The brand tab (index 3) is not refreshed here; its flags are
        /// rewritten by UpdateCurAccountInfos when the account row changes.
        /// </summary>
        private void m_tbCtrlUserInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            CAccountDefine AccountDefine = this.GetAccountDefine();
            switch (m_tbCtrlUserInfo.SelectedIndex)
            {
                case 0:
                    this.UpdateAccountAppGrid(AccountDefine);
                    this.UpdateAccountAppMacGrid();
                    break;
                case 1:
                    if (AccountDefine != null)
                    {
                        UpdateGradeModuleGrid(AccountDefine);
                    }
                    break;
                case 2:
                    this.UpdateAccountMacGrid(AccountDefine);
                    break;
            }
        }
        /// <summary>
        /// Moving to another account row refreshes every detail tab; skipped during fills so a page
        /// load doesn't refresh once per row.
        /// </summary>
        private void GridAccount_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
        {
            if (!m_AccountGridUpdateControl.IsUpdating)
            {
                this.UpdateCurAccountInfos();
            }
        }
        /// <summary>
        /// A new product row changes which computers and devices apply, so both device grids are
        /// rebuilt.
        /// </summary>
        private void GridAccountApp_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
        {
            if (!m_AccountAppGridUpdateControl.IsUpdating)
            {
                this.UpdateAccountAppMacGrid();
            }
        }
        private void m_tbAppCancel_Click(object sender, System.EventArgs e)
        {
            this.CancelAccountEdit();
        }
        /// <summary>
        /// 取消编辑
        /// </summary>
        private void CancelAccountEdit()
        {
            // Discards all pending account edits in the manager, then reloads from page 0, which
            // also resets the tabs and the active row.
            m_ManagerPlatform.AccountManager.CancelEdit();
            this.LoadAccountList();
        }
        private void CancelAccountAppEdit()
        {
            // Undoes the pending edits of the account behind the active row, then redraws its
            // product grid from the restored data.
            CAccountDefine AccountDefine = this.GetAccountDefine();
            if (AccountDefine != null)
            {
                AccountDefine.CancelEdit();
                this.UpdateAccountAppGrid(AccountDefine);
            }
        }
        private void CancelAppMacEdit()
        {
            // Undoes pending computer edits of the current product and rebuilds the computer and
            // device grids.
            CAccountApp AccountProduct = this.GetCurAccountApp();
            if (AccountProduct != null)
            {
                AccountProduct.CancelEdit();
                this.UpdateAccountAppMacGrid();
            }
        }
        private void btnCancelAccountAppEdit_Click(object sender, EventArgs e)
        {
            CancelAccountAppEdit();
        }
        private void m_tbAppSave_Click(object sender, System.EventArgs e)
        {
            // Brand changes are turned into account brand objects first; Save then flushes the
            // other grids and calls BatchSave last.
            SaveActivateBrand();
            Save();
        }
        /// <summary>
        /// Combo choices in the product grid are applied at once instead of waiting for LeaveCell,
        /// through the hidden value columns, then pushed into the product by
        /// SetAccountProductEditValue.
        /// </summary>
        private void GridAccountApp_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
            if (m_AccountAppGridUpdateControl.IsUpdating)
            {
                return;
            }
            int ActiveRow = GridAccountApp.ActiveCell.Row;
            int ComboIndex = e.Index;
            FlexCell.ComboBox Combo = this.GridAccountApp.ComboBox(ComboIndex);
            CAccountApp AccountProduct = this.GetCurAccountApp();
            CAppDefine AppDefine;
            switch (ComboIndex)
            {
                case 10:
                    //用户产品
                    AppDefine = m_ManagerPlatform.AppDefineManager[Combo.SelectedIndex];
                    if (AppDefine != null && AccountProduct != null)
                    {
                        AccountProduct.AppID = AppDefine.AppID;
                        GridAccountApp.Cell(ActiveRow, 5).Text = AppDefine.AppID;
                        this.SetAccountProductEditValue(ActiveRow, 5);
                    }
                    break;
                case 21:
                    //校验方式
                    GridAccountApp.Cell(ActiveRow, 6).Text = ((int)m_AppHelper.GetVerifyMode(Combo.SelectedIndex)).ToString();
                    GridAccountApp.EndCurrentEdit();
                    this.SetAccountProductEditValue(ActiveRow, 6);
                    break;
                case 15:
                    //有效性方式
                    GridAccountApp.Cell(ActiveRow, 14).Text = ((int)m_AppHelper.GetAvailabilityMode(Combo.SelectedIndex)).ToString();
                    GridAccountApp.EndCurrentEdit();
                    this.SetAccountProductEditValue(ActiveRow, 14);
                    break;
            }
        }
        /// <summary>
        /// Each account combo writes the hidden column paired with it. Grade and login server also
        /// update the account directly; state and brand wait for SetAccountEditValue to read the
        /// hidden column. Skipped during fills.
        /// </summary>
        private void GridAccount_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
            if (!m_AccountGridUpdateControl.IsUpdating)
            {
                CAccountDefine AccountDefine = null;
                int ComboIndex = e.Index;
                int ActiveRow = GridAccount.ActiveCell.Row;
                FlexCell.ComboBox Combo = GridAccount.ComboBox(ComboIndex);
                CAssociatorGrade AssGrade;
                System.Data.DataRow ARow;
                CServerDefine ServerDefine;
                switch (ComboIndex)
                {
                    case 2:
                        // Converts the state combo index to the EAccountState number in hidden
                        // column 9, which case 9 of SetAccountEditValue later parses.
                        GridAccount.Cell(GridAccount.ActiveCell.Row, 9).Text = ((int)m_AppHelper.GetAccountState(Combo.SelectedIndex)).ToString();
                        break;
                    case 19:
                        //会员等级
                        AccountDefine = this.GetAccountDefine();
                        if (AccountDefine != null)
                        {
                            AssGrade = m_ManagerPlatform.AssociatorGradeManager[Combo.SelectedIndex];
                            if (AssGrade != null)
                            {
                                AccountDefine.GradID = AssGrade.GradeID;
                                GridAccount.Cell(GridAccount.ActiveCell.Row, 15).Text = AccountDefine.GradID;
                            }
                        }
                        break;
                    case 26:
                        //硬件厂牌
                        ARow = this.m_ManagerPlatform.AccountBrandManager.GetBrandDataRow(Combo.SelectedIndex);
                        if (ARow != null)
                        {
                            GridAccount.Cell(GridAccount.ActiveCell.Row, 25).Text = ARow["m_brand_id"].ToString();
                        }
                        else
                        {
                            GridAccount.Cell(GridAccount.ActiveCell.Row, 25).Text = string.Empty;
                        }
                        break;
                    case 23:
                        //登录服务器
                        ServerDefine = m_ServerList[Combo.SelectedIndex];
                        if (ServerDefine != null)
                        {
                            AccountDefine = this.GetAccountDefine();
                            if (AccountDefine != null)
                            {
                                AccountDefine.LoginServerID = ServerDefine.ServeID;
                                GridAccount.Cell(GridAccount.ActiveCell.Row, 24).Text = ServerDefine.ServeID.ToString();                               
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Closes the editor so the cell text is final, then writes that cell into the account;
        /// skipped while the account grid is being filled.
        /// </summary>
        private void GridAccount_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            if (!m_AccountGridUpdateControl.IsUpdating)
            {
                GridAccount.EndCurrentEdit();
                this.SetAccountEditValue(e.Row, e.Col);
            }
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the child account view for the account behind the active row; with no such account
        /// nothing is shown.
        /// </summary>
        private void ShowChildAccountView()
        {
            CAccountDefine AccountDefine = GetAccountDefine();
            if (AccountDefine != null)
            {
                m_ChildAccountView.ShowView(AccountDefine);
            }
        }
        private void GridAccountAppMac_LeaveRow(object Sender, FlexCell.Grid.LeaveRowEventArgs e)
        {

        }
        private void GridAccountMac_LeaveRow(object Sender, FlexCell.Grid.LeaveRowEventArgs e)
        {

        }
        /// <summary>
        /// Column 11 gets a fresh signature, the hex text of a new GUID's 16 bytes. Setting column
        /// 12 to True then clears IsDownload through the inverted mapping of case 12. Column 13
        /// gets a new validation code from CCommonOperation.MakeValidateCode, written to VerifyCode
        /// through case 13.
        /// </summary>
        private void GridAccountApp_ButtonClick(object Sender, FlexCell.Grid.ButtonClickEventArgs e)
        {
            if (e.Col == 11)
            {
                byte[] keys = Guid.NewGuid().ToByteArray();
                string signaturekeys = CCommonOperation.BytesToHexString(keys);
                keys = CCommonOperation.StringToBytesByHex(signaturekeys);
                GridAccountApp.Cell(e.Row, e.Col).Text = signaturekeys;
                this.SetAccountProductEditValue(e.Row, e.Col);
                GridAccountApp.Cell(e.Row, 12).Text = true.ToString();
                this.SetAccountProductEditValue(e.Row, 12);
            }
            else if (e.Col == 13)
            {
                GridAccountApp.Cell(e.Row, e.Col).Text = CCommonOperation.MakeValidateCode();
                this.SetAccountProductEditValue(e.Row, e.Col);
            }
        }
        private void m_tbAppDelete_Click(object sender, System.EventArgs e)
        {
        }
        private void GridAccountApp_ComboDropDown(object Sender, FlexCell.Grid.ComboDropDownEventArgs e)
        {

        }
        #endregion
        #region IMenuBar_EVENT
        /// <summary>
        /// Walks the selection from its last row to its first, so removing product r − 1 never
        /// shifts the index of a product still to be removed: rows 2 to 4 remove products 3, 2 and
        /// 1 in that order. The grid rows go in one call afterwards, and the device grids are
        /// rebuilt for whichever product row is then active.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            GridAccountApp.AutoRedraw = false;
            try
            {
                for (int rowIndex = GridAccountApp.Selection.LastRow; rowIndex >= GridAccountApp.Selection.FirstRow; rowIndex--)
                {
                    CAccountDefine accountDefine = this.GetAccountDefine();
                    CAccountApp accountApp = accountDefine != null ? accountDefine.GetProduct(rowIndex - 1) : null;
                    object[] parameters = new object[2];
                    parameters[0] = accountDefine;
                    parameters[1] = accountApp;
                    if (CCommonOperation.CheckMethodParameters(parameters))
                    {
                        accountDefine.DeleteApp(accountApp);
                    }
                }
                GridAccountApp.Selection.DeleteByRow();
                this.UpdateAccountAppMacGrid();
            }
            finally
            {
                GridAccountApp.AutoRedraw = true;
                GridAccountApp.Refresh();
            }
        }

        /// <summary>
        /// Same bottom-up walk for computers of the current product: selected row r is entry r − 1
        /// of the product's device list. The grid rows are deleted once, after the loop.
        /// </summary>
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            gridAccountAppMac.AutoRedraw = false;
            try
            {
                for (int rowIndex = gridAccountAppMac.Selection.LastRow; rowIndex >= gridAccountAppMac.Selection.FirstRow; rowIndex--)
                {
                    CAccountDefine accountDefine = this.GetAccountDefine();
                    CAccountApp accountApp = this.GetCurAccountApp();
                    CUserDeviceInfo deviceInfo = accountApp != null ? accountApp[rowIndex - 1] : null;
                    object[] parameters = new object[3];
                    parameters[0] = accountDefine;
                    parameters[1] = accountApp;
                    parameters[2] = deviceInfo;
                    if (CCommonOperation.CheckMethodParameters(parameters))
                    {
                        accountApp.DeleteMac(deviceInfo);
                    }
                }
                gridAccountAppMac.Selection.DeleteByRow();
            }
            finally
            {
                gridAccountAppMac.AutoRedraw = true;
                gridAccountAppMac.Refresh();
            }
        }
        /// <summary>
        /// Walks the selection from last row to first, so each machine index r − 1 is read before
        /// any lower-indexed machine is removed.
        /// </summary>
        private void btnDeleAccountMac_Click(object sender, EventArgs e)
        {
            GridAccountMac.AutoRedraw = false;
            try
            {
                for (int rowIndex = GridAccountMac.Selection.LastRow; rowIndex >= GridAccountMac.Selection.FirstRow; rowIndex--)
                {
                    CAccountDefine accountDefine = this.GetAccountDefine();
                    CAccountMac accountMac = accountDefine != null ? accountDefine.GetMachine(rowIndex - 1) : null;
                    object[] parameters = new object[2];
                    parameters[0] = accountDefine;
                    parameters[1] = accountMac;
                    if (CCommonOperation.CheckMethodParameters(parameters))
                    {
                        // Each pass removes the machine at that selected row from the account. The
                        // selected grid rows are deleted once, after the loop.
                        accountDefine.DeleteMachine(accountMac);
                    }
                }
                GridAccountMac.Selection.DeleteByRow();
            }
            finally
            {
                GridAccountMac.AutoRedraw = true;
                GridAccountMac.Refresh();
            }
        }
        /// <summary>
        /// Undoes the machine edits of the account behind the active row, then redraws the machine
        /// grid.
        /// </summary>
        private void CancelAccountMacEdit()
        {
            CAccountDefine AccountDefine = this.GetAccountDefine();
            if (AccountDefine != null)
            {
                AccountDefine.CancelAccountMachineEdit();
                UpdateAccountMacGrid(AccountDefine);
            }
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
        }

        private void ChangePsw(CAccountDefine AccountDefine)
        {
            this.SetAccountEditValue(GridAccount.ActiveCell.Row, 10);
        }
        #endregion 
        /// <summary>
        /// Leaving an account row that has unsaved changes prompts before the next row becomes
        /// active; rows changed by a fill are excluded by the IsUpdating check.
        /// </summary>
        private void GridAccount_LeaveRow(object Sender, FlexCell.Grid.LeaveRowEventArgs e)
        {
            if (!m_AccountGridUpdateControl.IsUpdating)
            {
                CheckModifiedState();
            }
        }
        /// <summary>
        /// Yes saves everything, then copies the account's code back into column 18 of the active
        /// row. No discards every pending edit in the manager, not only this row's. Without
        /// modifications no prompt appears.
        /// </summary>
        private void CheckModifiedState()
        {
            if (!m_AccountGridUpdateControl.IsUpdating && m_ManagerPlatform.AccountManager.IsModified)
            {
                DialogResult Result = MessageBox.Show(CCommonOperation.LanguageConvert("是否保存已修改的数据？"),
                    CCommonOperation.LanguageConvert("系统提示"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation);
                if (Result == System.Windows.Forms.DialogResult.Yes)
                {
                    Save();
                    CAccountDefine AccountDefine = GetAccountDefine();
                    if (AccountDefine != null)
                    {
                        GridAccount.Cell(GridAccount.ActiveCell.Row, 18).Text = AccountDefine.AccountCode;
                    }
                }
                else
                {
                    m_ManagerPlatform.AccountManager.CancelEdit();
                }
            }
        }
        private void SetAccountBrandEditValueEx(int Row, int Col)
        {
            if (m_AccountDefBrandGridUpdateControl.IsUpdating)
            {
                return;
            }
            if (Col > 0 && Col < 7)
            {
                CAccountDefine accountDefine = GetAccountDefine();
                CAccountBrandDefine accountBrand = null;
                if (m_LastAccountDefBrandTable != null && accountBrand != null)
                {
                    string tmpBrandID = GridAccountDefBrands.Cell(Row, 7).Text;
                    DataRow tmpRowInfo = m_LastAccountDefBrandTable.Rows.Find(tmpBrandID);
                    if (tmpRowInfo == null)
                    {
                        tmpRowInfo = m_LastAccountDefBrandTable.NewRow();
                        tmpRowInfo["m_rid"] = m_LastAccountDefBrandTable.GetNewID("m_rid");
                        tmpRowInfo["m_brand_id"] = tmpBrandID;
                        m_LastAccountDefBrandTable.Rows.Add(tmpRowInfo);
                    }
                    string tmpColumnValueString = GridAccountDefBrands.Cell(Row, Col).Text;
                    bool tmpBoolValue = CCommonOperation.ToBool(tmpColumnValueString);
                    switch (Col)
                    {
                        case 3:
                            //选用
                            ModifyFieldValue(tmpRowInfo, "m_is_activate", tmpBoolValue);
                            break;
                        case 4:
                            //本地计价
                            ModifyFieldValue(tmpRowInfo, "m_is_calculatebylocal", tmpBoolValue);
                            accountBrand.IsLocalCalculate = tmpBoolValue;
                            break;
                        case 5:
                            //显示计价明细
                            ModifyFieldValue(tmpRowInfo, "m_display_detail", tmpBoolValue);
                            accountBrand.IsDisplayDetail = tmpBoolValue;
                            break;
                        case 6:
                            //调试厂牌
                            ModifyFieldValue(tmpRowInfo, "m_is_debug", tmpBoolValue);
                            accountBrand.IsDebug = tmpBoolValue;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Finds the table row by the brand ID in column 7, through the m_brand_id primary key.
        /// Column 3 only changes the table row and takes effect in SaveActivateBrand. Columns 4 to
        /// 6 also update the account's activated brand at once when one exists. A blank brand ID,
        /// an unknown ID or an empty table changes nothing.
        /// </summary>
        private void SetAccountBrandEditValue(int Row, int Col)
        {
            string tmpColumnValueString = string.Empty;
            bool tmpBoolValue = false;
            if (m_TempBrandTable != null && m_TempBrandTable.Rows.Count > 0)
            {
                string tmpBrandID = GridAccountDefBrands.Cell(Row, 7).Text;
                if (!string.IsNullOrEmpty(tmpBrandID))
                {
                    DataRow tmpRowInfo = m_TempBrandTable.Rows.Find(tmpBrandID);
                    CAccountDefine accountDefine = null;
                    if (tmpRowInfo != null)
                    {
                        switch (Col)
                        {
                            case 3:
                                //选用
                                tmpColumnValueString = GridAccountDefBrands.Cell(Row, Col).Text;
                                tmpBoolValue = CCommonOperation.ToBool(tmpColumnValueString);
                                ModifyFieldValue(tmpRowInfo, "m_is_activate", tmpBoolValue);
                                break;
                            case 4:
                                //本地计价
                                tmpColumnValueString = GridAccountDefBrands.Cell(Row, Col).Text;
                                tmpBoolValue = CCommonOperation.ToBool(tmpColumnValueString);
                                ModifyFieldValue(tmpRowInfo, "m_is_calculatebylocal", tmpBoolValue);
                                accountDefine = GetAccountDefine();
                                if (accountDefine != null)
                                {
                                    CAccountBrandDefine accountBrand = accountDefine.GetActivateBrand(tmpBrandID);
                                    if (accountBrand != null)
                                    {
                                        accountBrand.IsLocalCalculate = tmpBoolValue;
                                    }
                                }
                                break;
                            case 5:
                                //显示计价明细
                                tmpColumnValueString = GridAccountDefBrands.Cell(Row, Col).Text;
                                tmpBoolValue = CCommonOperation.ToBool(tmpColumnValueString);
                                ModifyFieldValue(tmpRowInfo, "m_display_detail", tmpBoolValue);
                                accountDefine = GetAccountDefine();
                                if (accountDefine != null)
                                {
                                    CAccountBrandDefine accountBrand = accountDefine.GetActivateBrand(tmpBrandID);
                                    if (accountBrand != null)
                                    {
                                        accountBrand.IsDisplayDetail = tmpBoolValue;
                                    }
                                }
                                break;
                            case 6:
                                //调试厂牌
                                tmpColumnValueString = GridAccountDefBrands.Cell(Row, Col).Text;
                                tmpBoolValue = CCommonOperation.ToBool(tmpColumnValueString);
                                ModifyFieldValue(tmpRowInfo, "m_is_debug", tmpBoolValue);
                                accountDefine = GetAccountDefine();
                                if (accountDefine != null)
                                {
                                    CAccountBrandDefine accountBrand = accountDefine.GetActivateBrand(tmpBrandID);
                                    if (accountBrand != null)
                                    {
                                        accountBrand.IsDebug = tmpBoolValue;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Assigns only when object.Equals says the stored value differs. Writing true over true is
        /// skipped, so a row stays out of GetChanges unless some field really changed.
        /// </summary>
        private void ModifyFieldValue(DataRow ARow, string AFieldName, object Value)
        {
            if (!object.Equals(ARow[AFieldName], Value))
            {
                ARow[AFieldName] = Value;
            }
        }
        /// <summary>
        /// Closes the active brand cell's editor and applies that cell first. GetChanges then
        /// returns only the rows edited since SetTempBrandTable called AcceptChanges. An activated
        /// row replaces any existing account brand with a new one carrying the row's three flags; a
        /// deactivated row removes the account brand if there is one. With no changes, GetChanges
        /// returns null and nothing happens.
        /// </summary>
        private void SaveActivateBrand()
        {
            GridAccountDefBrands.EndCurrentEdit();
            SetAccountBrandEditValue(GridAccountDefBrands.ActiveCell.Row, GridAccountDefBrands.ActiveCell.Col);
            DataTable tmpChanges = m_TempBrandTable.GetChanges();
            if (tmpChanges != null)
            {
                CAccountDefine accountDefine = GetAccountDefine();
                foreach (System.Data.DataRow r in tmpChanges.Rows)
                {
                    string tmpBrandID = r["m_brand_id"].ToString();
                    bool tmpIsActivate = ExConvert.ToBoolean(r["m_is_activate"]);
                    CAccountBrandDefine accountBrand = accountDefine.GetActivateBrand(tmpBrandID);
                    if (tmpIsActivate)
                    {
                        if (accountBrand != null)
                        {
                            accountDefine.DeleteActivateBrand(accountBrand);
                        }
                        accountBrand = accountDefine.AddUserBrand(accountDefine.AccountCode, tmpBrandID);
                        bool tmpIsLocalCalculate = ExConvert.ToBoolean(r["m_is_calculatebylocal"]);
                        bool tmpIsDisplayDetail = ExConvert.ToBoolean(r["m_display_detail"]);
                        bool tmpIsDebug = ExConvert.ToBoolean(r["m_is_debug"]);
                        accountBrand.IsLocalCalculate = tmpIsLocalCalculate;
                        accountBrand.IsDisplayDetail = tmpIsDisplayDetail;
                        accountBrand.IsDebug = tmpIsDebug;
                    }
                    else
                    {
                        if (accountBrand != null)
                        {
                            accountDefine.DeleteActivateBrand(accountBrand);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// After the modal brand manager closes, the current account's brand flags are redrawn.
        /// Brand IDs and names in the grid are not reloaded here; they come from
        /// LoadBaseInfoBrandGridList.
        /// </summary>
        private void btnRefreshGridAccountDefBrands_Click(object sender, EventArgs e)
        {
            this.GetBrandManagerDlg().ShowDialog();
            CAccountDefine AccountDefine = this.GetAccountDefine();
            if (AccountDefine != null)
            {
                this.UpdateAccountDefBrandsGrid(AccountDefine);
            }
        }
        /// <summary>
        /// 获取或设置的BrandManagerDlg属性值
        /// </summary>
        #region Private Function GetBrandManagerDlg
        private frmRemoteBrandManager GetBrandManagerDlg()
        {
            // Created on first use and reused afterwards, so the dialog keeps its state between
            // openings.
            if (m_BrandManagerDlg == null)
            {
                m_BrandManagerDlg = new frmRemoteBrandManager(m_Application.ManagerPlatform.AccountBrandManager);
            }
            return m_BrandManagerDlg;
        }
        #endregion
        /// <summary>
        /// 获取或设置的PswDialog属性值
        /// </summary>
        #region Private Function GetPswDlg
        private frmPassword GetPswDlg()
        {
            // Created on first use and reused for each password change.
            if (m_PswDialog == null)
            {
                m_PswDialog = new frmPassword();
            }
            return m_PswDialog;
        }
        #endregion
        /// <summary>
        /// 刷新所有帐号
        /// </summary>
        private void RefreshAccountList(CAccountList AList)
        {
            // Fills the account grid from a given list inside BeginUpdate, so the EnterRow events
            // raised by the fill are ignored. UpdateCurAccountInfos runs in finally, after
            // EndAllUpdate, to refresh the detail tabs once for the focused row. A null list
            // changes nothing.
            if (AList != null)
            {
                m_AccountGridUpdateControl.BeginUpdate();
                try
                {
                    this.InitAccountGridData();
                    GridAccount.Column(18).Locked = false;
                    CGridHelper.ClearGrid(GridAccount);
                    GridAccount.AutoRedraw = false;
                    GridAccount.Rows = AList.Count + 1;
                    int rowIndex = 0;
                    foreach (CAccountDefine AccountDefine in AList)
                    {
                        rowIndex++;
                        this.SetAccountValue(rowIndex, AccountDefine);
                    }
                    SetDefautSelectCellInGrid(GridAccount);
                    GridAccount.Column(18).Locked = true;
                    GridAccount.AutoRedraw = true;
                    GridAccount.Refresh();
                }
                finally
                {
                    m_AccountGridUpdateControl.EndAllUpdate();
                    this.UpdateCurAccountInfos();
                }
            }
        }
        private void GridAccountDefBrands_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            // Closes the editor and writes the changed flag into the brand table; skipped while
            // the brand grid is being filled.
            if (!m_AccountDefBrandGridUpdateControl.IsUpdating)
            {
                GridAccountDefBrands.EndCurrentEdit();
                this.SetAccountBrandEditValue(e.Row, e.Col);
            }
        }
        
        /// <summary>
        /// Public entry that stores a group policy blob on the product in the active product row
        /// and saves that product at once, outside the BatchSave path. With no current product the
        /// data is dropped.
        /// </summary>
        public void OnSaveEvent(byte[] AData)
        {
            CAccountApp AccountProduct = this.GetCurAccountApp();
            if (AccountProduct != null)
            {
                AccountProduct.GroupPolicy = AData;
                AccountProduct.Save();
            }
        }
        /// <summary>
        /// Opens the property dialog for the product in the active row. A new dialog is created for
        /// each click, unlike the brand and password dialogs, which are reused.
        /// </summary>
        private void m_AppProp_Click(object sender, EventArgs e)
        {
            CAccountApp AccountProduct = this.GetCurAccountApp();
            frmAppProperty productPropertyView 
                = new frmAppProperty(m_Application, m_AppHelper, AccountProduct);
            productPropertyView.ShowDialog();
        }

        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            CancelAppMacEdit();
        }

        private void btnCancelAccountMacEdit_Click(object sender, EventArgs e)
        {
            this.CancelAccountMacEdit();
        }

        /// <summary>
        /// Asks once, naming the active row's login name, and on Yes deletes the accounts for every
        /// selected row. Grid row r is mapped to AccountManager[r − 1], then the selected grid rows
        /// are removed in a single call. With no accounts in the manager, or no account behind the
        /// active row, nothing is asked.
        /// </summary>
        private void DeleteAccount()
        {
            if (m_ManagerPlatform.AccountManager.Count > 0)
            {
                CAccountDefine AccountDefine = this.GetAccountDefine();
                if (AccountDefine != null)
                {
                    string tmpMessageString = string.Format("是否删除帐号[{0}]？", AccountDefine.LoginName);
                    DialogResult tmpDialogResult = MessageBox.Show(GetLocalString(tmpMessageString),
                        GetLocalString("系统"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (tmpDialogResult == DialogResult.Yes)
                    {
                        GridAccount.AutoRedraw = false;
                        try
                        {
                            for (int rowIndex = GridAccount.Selection.FirstRow; rowIndex <= GridAccount.Selection.LastRow; rowIndex++)
                            {
                                CAccountDefine tmpAccountDefine = m_ManagerPlatform.AccountManager[rowIndex - 1];
                                if (tmpAccountDefine != null)
                                {
                                    m_ManagerPlatform.AccountManager.Delete(tmpAccountDefine);
                                }
                            }
                            GridAccount.Selection.DeleteByRow();
                        }
                        finally
                        {
                            GridAccount.AutoRedraw = true;
                            GridAccount.Refresh();
                        }
                    }
                }
            }
        }

        private void m_btnChildAccountManager_Click(object sender, EventArgs e)
        {
            ShowChildAccountView();
        }

        private void m_btnDeleteAccount_Click(object sender, EventArgs e)
        {
            DeleteAccount();
        }

        private void m_btnQueryAllAccount_Click(object sender, EventArgs e)
        {

        }
        private void ResetPassword()
        {
            CAccountDefine AccountDefine = this.GetAccountDefine();
            if (AccountDefine != null)
            {
                AccountDefine.Password = m_HelperContainer.SecurityManager.EncryStringByMD5(DefaultPassword.Value, EncodeMode.Hexadecimal);
                this.ChangePsw(AccountDefine);
            }
        }
        private void ChangePassword()
        {
            // The dialog takes the account by reference; ChangePsw runs only when the dialog
            // returns OK.
            frmPassword PswDialog = this.GetPswDlg();
            CAccountDefine AccountDefine = this.GetAccountDefine();
            if (PswDialog.ShowDialog(ref AccountDefine) == DialogResult.OK)
            {
                ChangePsw(AccountDefine);
            }
        }
        private void QueryMacBind()
        {
            // Opens a modal dialog over the account and application managers; nothing in this view
            // is refreshed afterwards.
            frmBindMacManager Dlg = new frmBindMacManager();
            Dlg.ShowDialog(m_ManagerPlatform.AccountManager, m_ManagerPlatform.AppDefineManager);
        }
        /// <summary>
        /// BeginUpdate covers the whole query, the modal dialog included, so grid events raised
        /// while the grid is rebuilt are ignored. On OK, the grid and tabs are reset,
        /// LoadColligateQueryPaging loads the query's pages, InitPage builds the tabs and
        /// RefreshAccountList shows page 0 and refreshes the details. A cancelled dialog leaves the
        /// rows as they were, and the finally block still relocks column 18 and redraws.
        /// </summary>
        private void ColligateQuery()
        {
            try
            {
                m_AccountGridUpdateControl.BeginUpdate();
                SQueryInfo QueryInfo = new SQueryInfo();
                frmColligateQuery ColligateQueryDlg = new frmColligateQuery();
                if (ColligateQueryDlg.ShowDialog(ref QueryInfo, m_ManagerPlatform.AssociatorGradeManager))
                {
                    GridAccount.AutoRedraw = false;
                    GridAccount.Column(18).Locked = false;
                    GridAccount.Rows = 1;
                    this.m_tbAccount.Tabs.Clear();
                    CGridHelper.ClearGrid(GridAccount);
                    int pageAmount = this.m_ManagerPlatform.AccountManager.LoadColligateQueryPaging(QueryInfo);
                    this.InitPage(pageAmount);

                    CAccountList AccountList = this.m_ManagerPlatform.AccountManager.Page(0);
                    if (AccountList != null)
                    {
                        this.RefreshAccountList(AccountList);
                    }
                }
            }
            finally
            {
                GridAccount.Column(18).Locked = true;
                GridAccount.AutoRedraw = true;
                GridAccount.Refresh();
                m_AccountGridUpdateControl.EndUpdate();
            }
        }
        /// <summary>
        /// Called by the AccountManager with an old RID, a new RID and the account code. The first
        /// grid row whose RID equals the old one gets the new RID and code, and the search stops
        /// there. A new RID of 0 matches no row, and with only the header row, or a null data row,
        /// the method returns at once. The writes run under BeginUpdate so the grid handlers ignore
        /// them.
        /// </summary>
        public void OnSetNewAccount(DataRow ARow)
        {
            if (GridAccount.Rows > 1 && ARow != null)
            {
                Int64 OldRID = ExConvert.ToInt64(ARow["m_OldRID"]);
                Int64 NewRID = ExConvert.ToInt64(ARow["m_NewRID"]);
                string NewAccountCode = ARow["m_ID"].ToString();

                m_AccountGridUpdateControl.BeginUpdate();
                try
                {
                    GridAccount.AutoRedraw = false;
                    for (int CurRow = 1; CurRow < GridAccount.Rows; CurRow++)
                    {
                        Int64 curRID = 0;
                        Int64.TryParse(GridAccount.Cell(CurRow, 3).Text, out curRID);
                        if (NewRID != 0 && OldRID == curRID)
                        {
                            GridAccount.Cell(CurRow, 3).Text = NewRID.ToString();
                            GridAccount.Cell(CurRow, 18).Text = NewAccountCode;
                            break;
                        }
                    }
                }
                finally
                {
                    GridAccount.AutoRedraw = true;
                    m_AccountGridUpdateControl.EndAllUpdate();
                    GridAccount.Refresh();
                }
            }
        }

        private void m_btnResetPassword_Click(object sender, EventArgs e)
        {
            ResetPassword();
        }

        private void m_btnChangePassword_Click(object sender, EventArgs e)
        {
            ChangePassword();
        }

        private void m_btnQueryMacBind_Click(object sender, EventArgs e)
        {
            QueryMacBind();
        }

        private void m_btnColligateQuery_Click(object sender, EventArgs e)
        {
            ColligateQuery();
        }

        /// <summary>
        /// Shows every account again: UpdateView refreshes the manager and rebuilds the pages from
        /// page 0.
        /// </summary>
        private void m_btnQueryAllAccount_Click_1(object sender, EventArgs e)
        {
            this.UpdateView();
        }

        /// <summary>
        /// Appends a new blank account row; its fields are filled by editing the row and saving.
        /// </summary>
        private void m_btnAddAccount_Click(object sender, EventArgs e)
        {
            CreateAccount();
        }

        /// <summary>
        /// Tab index equals page index, so the selected tab's page is loaded. Tabs added or cleared
        /// by InitPage run under BeginUpdate and are ignored here.
        /// </summary>
        private void m_tbAccount_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            if (!m_AccountGridUpdateControl.IsUpdating)
            {
                this.UpdateAccountGrid(e.Tab.Index);
            }
        }

        /// <summary>
        /// Row 0 is the header, so entering it does not rebuild the device list; other rows list
        /// the devices of the computer in that row.
        /// </summary>
        private void gridAccountAppMac_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
        {
            if (!m_UserDeviceControl.IsUpdating && e.Row > 0)
            {
                this.UpdateUserDeviceGrid();
            }
        }
    }
}
