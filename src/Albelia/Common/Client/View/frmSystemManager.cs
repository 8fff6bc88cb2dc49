/*
 * Edits product definitions, their modules and each product's group policy in one view, where the
 * product grid on the left drives the tab control on the right. Entering a product row loads its
 * modules into the module grid and unpacks its GroupPolicy bytes into the check boxes, combos,
 * activated group policy grid and default brand grid. Save does the reverse: it packs every policy
 * control into one blob on the selected product and batch-saves the manager. Grid rows map to list
 * items by position, so grid row r is item r - 1, and the active cell of m_dgvAppDefine decides
 * which product most methods act on.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Common.Data;
using FlexCell;
using System.Data;
using TalbeRex;
using ComboBox = FlexCell.ComboBox;
namespace Albelia.Common.Client.View
{
    public partial class frmSystemManager : CBaseView
    {
        /// <summary>
        /// Fills the verify and availability mode combos, and in Save turns their selected
        /// positions back into enum values, so one helper covers both directions.
        /// </summary>
        private CAppHelper m_AppHelper = new CAppHelper();
        /// <summary>
        /// Tool application handed to the constructor; it is passed on to the certificate editor
        /// when that tab is opened.
        /// </summary>
        private CToolApplication m_Application;
        /// <summary>
        /// Source of the product manager, the system optional groups and the brand list; every load
        /// and save in this view goes through it.
        /// </summary>
        private CAccountManagerPlatform m_ManagerPlatform;
        /// <summary>
        /// While its IsUpdating is true, the two computer-count check boxes leave the Enabled state
        /// of the count fields alone.
        /// </summary>
        private CUpdateControl m_ViewControl = new CUpdateControl();
        /// <summary>
        /// Brand list from AccountBrandManager, keyed on m_brand_id. Row i of this table is item i
        /// of the brand-name combo, and brand names shown in the grid are looked up here.
        /// </summary>
        private DataTable m_TempBrandTable;
        /// <summary>
        /// 是否已经初始化了列表
        /// </summary>
        private bool m_IsLoaded = false;
        /// <summary>
        /// Cleared while LoadAppBrandList runs and set again in its finally block, even when
        /// loading throws.
        /// </summary>
        private bool m_IsLoadedBrand = false;

        /// <summary>
        /// Editors built for the property tabs, keyed by name, so each is created once and reused
        /// on later visits.
        /// </summary>
        private Hashtable m_ViewList = new Hashtable();
        /// <summary>
        /// Init needs m_ManagerPlatform, so both fields are assigned first; the product list itself
        /// is not loaded until ShowView or UpdateView runs.
        /// </summary>
        public frmSystemManager(CToolApplication AToolApp)
        {
            InitializeComponent();
            m_Application = AToolApp;
            m_ManagerPlatform = AToolApp.ManagerPlatform;
            Init();
        }

        /// <summary>
        /// Clearing m_IsLoaded first makes LoadAppList reload instead of returning at once; the
        /// manager is refreshed before the grid is rebuilt from it.
        /// </summary>
        public override void UpdateView()
        {
            this.m_IsLoaded = false;
            m_ManagerPlatform.AppDefineManager.Refresh();
            LoadAppList();
        }

        /// <summary>
        /// Moves the designer's work area into the host panel and fills it. Because LoadAppList
        /// returns once m_IsLoaded is set, the product list is loaded only on the first call.
        /// </summary>
        public override void ShowView(Panel APanel)
        {
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            LoadAppList();
        }

        /// <summary>
        /// Configures every grid and combo once per form. InitActivateGroupPolicyView and
        /// InitAppBrandView also fill the combo lists that the click handlers later index by
        /// position.
        /// </summary>
        private void Init()
        {
            InitAppDefineView();
            InitAppModuleView();
            InitGroupPolicyView();
            InitActivateGroupPolicyView();
            InitAppBrandView();
        }
        /// <summary>
        /// 系统列表
        /// </summary>
        private void InitAppDefineView()
        {
            //设置网格基本属性
            this.m_dgvAppDefine.DefaultFont = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Regular);
            //打印设置
            this.m_dgvAppDefine.PageSetup.TopMargin = 1.5f;
            this.m_dgvAppDefine.PageSetup.CenterHorizontally = true;
            this.m_dgvAppDefine.PageSetup.PrintGridLines = true;
            this.m_dgvAppDefine.PageSetup.PrintFixedRow = true;
            this.m_dgvAppDefine.ExtendLastCol = true;
            this.m_dgvAppDefine.DisplayRowArrow = true;
            CAppHelper.SetGridColor(this.m_dgvAppDefine);
            // 201 rows give header row 0 plus 200 data rows; the seven columns are column 0 plus
            // the six columns named below.
            this.m_dgvAppDefine.Rows = 201;
            this.m_dgvAppDefine.Cols = 7;
            this.m_dgvAppDefine.Cell(0, (int)AppDefineColName.SN).Text = CCommonOperation.LanguageConvert("序号");
            this.m_dgvAppDefine.Cell(0, (int)AppDefineColName.NameEn).Text = CCommonOperation.LanguageConvert("英文名");
            this.m_dgvAppDefine.Cell(0, (int)AppDefineColName.NameCn).Text = CCommonOperation.LanguageConvert("中文名");
            this.m_dgvAppDefine.Cell(0, (int)AppDefineColName.RID).Text = CCommonOperation.LanguageConvert("RID");
            this.m_dgvAppDefine.Cell(0, (int)AppDefineColName.AppID).Text = CCommonOperation.LanguageConvert("AppID");
            this.m_dgvAppDefine.Cell(0, (int)AppDefineColName.Hasmodule).Text = CCommonOperation.LanguageConvert("Hasmodule");
            //显示的列
            this.m_dgvAppDefine.Column((int)AppDefineColName.SN).Visible = true;
            this.m_dgvAppDefine.Column((int)AppDefineColName.NameEn).Visible = true;
            this.m_dgvAppDefine.Column((int)AppDefineColName.NameCn).Visible = true;
            //隐藏的列
            this.m_dgvAppDefine.Column((int)AppDefineColName.RID).Visible = false;
            // RID, AppID and Hasmodule stay hidden but are still filled by SetAppGridValue; an
            // empty RID cell is what m_dgvAppDefine_EditRow treats as a row with no product yet.
            this.m_dgvAppDefine.Column((int)AppDefineColName.AppID).Visible = false;
            this.m_dgvAppDefine.Column((int)AppDefineColName.Hasmodule).Visible = false;
            //设置列宽
            this.m_dgvAppDefine.Column(0).Width = 15;
            this.m_dgvAppDefine.Column((int)AppDefineColName.SN).Width = 30;
            this.m_dgvAppDefine.Column((int)AppDefineColName.NameEn).Width = 200;
            this.m_dgvAppDefine.Column((int)AppDefineColName.NameCn).Width = 200;
            this.m_dgvAppDefine.Column((int)AppDefineColName.RID).Width = 10;
            this.m_dgvAppDefine.Column((int)AppDefineColName.AppID).Width = 10;
            this.m_dgvAppDefine.Column((int)AppDefineColName.Hasmodule).Width = 10;

        }
        /// <summary>
        /// 模块列表
        /// </summary>
        private void InitAppModuleView()
        {
            this.m_dgvModuleDefine.DefaultFont = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Regular);
            //打印设置
            this.m_dgvModuleDefine.PageSetup.TopMargin = 1.5f;
            this.m_dgvModuleDefine.PageSetup.CenterHorizontally = true;
            this.m_dgvModuleDefine.PageSetup.PrintGridLines = true;
            this.m_dgvModuleDefine.PageSetup.PrintFixedRow = true;
            this.m_dgvModuleDefine.ExtendLastCol = true;
            this.m_dgvModuleDefine.DisplayRowArrow = true;
            CAppHelper.SetGridColor(this.m_dgvModuleDefine);
            this.m_dgvModuleDefine.Rows = 201;
            // Columns are addressed by number: 1 RID, 2 AppID, 3 ModuleID, 4 ServiceID, 5
            // Hascheck, 6 SN, 7 object address, 14 description, 15 authorize, 16 and 17 the names,
            // 18 service name. Columns 8, 10 and 12 hold the raw ObjectType, ServiceType and
            // PlatformType values beside their combo columns 9, 11 and 13.
            this.m_dgvModuleDefine.Cols = 19;
            this.m_dgvModuleDefine.Cell(0, 6).Text = CCommonOperation.LanguageConvert("序号");
            this.m_dgvModuleDefine.Cell(0, 16).Text = CCommonOperation.LanguageConvert("模块英文名");
            this.m_dgvModuleDefine.Cell(0, 17).Text = CCommonOperation.LanguageConvert("模块中文名");
            this.m_dgvModuleDefine.Cell(0, 4).Text = CCommonOperation.LanguageConvert("ServiceID");
            this.m_dgvModuleDefine.Cell(0, 18).Text = CCommonOperation.LanguageConvert("服务名");
            this.m_dgvModuleDefine.Cell(0, 7).Text = CCommonOperation.LanguageConvert("对象地址");
            this.m_dgvModuleDefine.Cell(0, 9).Text = CCommonOperation.LanguageConvert("对象类型");
            this.m_dgvModuleDefine.Cell(0, 11).Text = CCommonOperation.LanguageConvert("服务类型");
            this.m_dgvModuleDefine.Cell(0, 13).Text = CCommonOperation.LanguageConvert("平台类型");
            this.m_dgvModuleDefine.Cell(0, 15).Text = CCommonOperation.LanguageConvert("授权");
            this.m_dgvModuleDefine.Cell(0, 14).Text = CCommonOperation.LanguageConvert("模块描述");
            this.m_dgvModuleDefine.Cell(0, 1).Text = CCommonOperation.LanguageConvert("RID");
            this.m_dgvModuleDefine.Cell(0, 2).Text = CCommonOperation.LanguageConvert("AppID");
            this.m_dgvModuleDefine.Cell(0, 3).Text = CCommonOperation.LanguageConvert("ModuleID");
            this.m_dgvModuleDefine.Cell(0, 5).Text = CCommonOperation.LanguageConvert("Hascheck");
            this.m_dgvModuleDefine.Cell(0, 8).Text = CCommonOperation.LanguageConvert("ObjectType");
            this.m_dgvModuleDefine.Cell(0, 10).Text = CCommonOperation.LanguageConvert("ServiceType");
            this.m_dgvModuleDefine.Cell(0, 12).Text = CCommonOperation.LanguageConvert("PlatformType");
            this.m_dgvModuleDefine.Column(9).CellType = CellTypeEnum.ComboBox;
            this.m_dgvModuleDefine.Column(11).CellType = CellTypeEnum.ComboBox;
            this.m_dgvModuleDefine.Column(13).CellType = CellTypeEnum.ComboBox;
            // Column 15 shows IsAuthorize as a check box; SetAppModuleEditValue reads its text
            // back through CCommonOperation.ToBool.
            this.m_dgvModuleDefine.Column(15).CellType = CellTypeEnum.CheckBox;
            //显示的列
            this.m_dgvModuleDefine.Column(6).Visible = true;
            this.m_dgvModuleDefine.Column(16).Visible = true;
            this.m_dgvModuleDefine.Column(17).Visible = true;
            //隐藏的列
            this.m_dgvModuleDefine.Column(4).Visible = false;
            this.m_dgvModuleDefine.Column(18).Visible = true;
            this.m_dgvModuleDefine.Column(9).Visible = false;
            this.m_dgvModuleDefine.Column(11).Visible = false;
            this.m_dgvModuleDefine.Column(13).Visible = false;
            this.m_dgvModuleDefine.Column(8).Visible = false;
            this.m_dgvModuleDefine.Column(10).Visible = false;
            this.m_dgvModuleDefine.Column(12).Visible = false;
            this.m_dgvModuleDefine.Column(7).Visible = false;
            this.m_dgvModuleDefine.Column(15).Visible = true;
            this.m_dgvModuleDefine.Column(14).Visible = false;
            this.m_dgvModuleDefine.Column(1).Visible = false;
            this.m_dgvModuleDefine.Column(2).Visible = false;
            this.m_dgvModuleDefine.Column(3).Visible = false;
            // After these settings the visible module columns are SN (6), authorize (15), both
            // names (16 and 17) and service name (18).
            this.m_dgvModuleDefine.Column(5).Visible = false;
            //设置列宽
            this.m_dgvModuleDefine.Column(0).Width = 15;
            this.m_dgvModuleDefine.Column(6).Width = 30;
            this.m_dgvModuleDefine.Column(16).Width = 200;
            this.m_dgvModuleDefine.Column(17).Width = 200;
            this.m_dgvModuleDefine.Column(4).Width = 10;
            this.m_dgvModuleDefine.Column(18).Width = 150;
            this.m_dgvModuleDefine.Column(7).Width = 300;
            this.m_dgvModuleDefine.Column(9).Width = 60;
            this.m_dgvModuleDefine.Column(11).Width = 60;
            this.m_dgvModuleDefine.Column(13).Width = 60;
            this.m_dgvModuleDefine.Column(8).Width = 10;
            this.m_dgvModuleDefine.Column(10).Width = 10;
            this.m_dgvModuleDefine.Column(12).Width = 10;
            this.m_dgvModuleDefine.Column(15).Width = 40;
            this.m_dgvModuleDefine.Column(14).Width = 230;
            this.m_dgvModuleDefine.Column(1).Width = 10;
            this.m_dgvModuleDefine.Column(2).Width = 10;
            this.m_dgvModuleDefine.Column(3).Width = 10;
            this.m_dgvModuleDefine.Column(5).Width = 10;

        }

        /// <summary>
        /// 所有的初始化数据交换对象
        /// </summary>
        private void InitGroupPolicyView()
        {

            // Clearing first leaves the combo holding exactly the helper's list, which
            // GetVerifyMode in Save depends on when it turns SelectedIndex back into a
            // Verify_Mode.
            this.m_cboVerifyMode.Items.Clear();
            m_AppHelper.SetVerifyModeCombox(this.m_cboVerifyMode);
            if (m_cboVerifyMode.Items.Count > 0)
            {
                // Starts on the first mode so the combo always has a selection; LoadGroupPolicy
                // later moves it to the stored value.
                m_cboVerifyMode.SelectedIndex = 0;
            }

            this.m_cboAvailabilityMode.Items.Clear();
            m_AppHelper.SetAvailabilityModeCombox(this.m_cboAvailabilityMode);
            if (m_cboAvailabilityMode.Items.Count > 0)
            {
                m_cboAvailabilityMode.SelectedIndex = 0;
            }
        }

        private void InitActivateGroupPolicyView()
        {

            this.m_dgvGroupPolicy.DefaultFont = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Regular);
            //打印设置
            this.m_dgvGroupPolicy.PageSetup.TopMargin = 1.5f;
            this.m_dgvGroupPolicy.PageSetup.CenterHorizontally = true;
            this.m_dgvGroupPolicy.PageSetup.PrintGridLines = true;
            this.m_dgvGroupPolicy.PageSetup.PrintFixedRow = true;
            this.m_dgvGroupPolicy.ExtendLastCol = true;
            this.m_dgvGroupPolicy.DisplayRowArrow = true;
            CAppHelper.SetGridColor(this.m_dgvGroupPolicy);
            // Ten rows leave nine policy rows under the header; GetActivateGroupPolicy walks rows
            // 1 to Rows - 1 and keeps those that have a group code.
            this.m_dgvGroupPolicy.Rows = 10;
            this.m_dgvGroupPolicy.Cols = 8;
            this.m_dgvGroupPolicy.Cell(0, (int)EAppActivateGroupPolicyColName.SN).Text = CCommonOperation.LanguageConvert("序号");
            this.m_dgvGroupPolicy.Cell(0, (int)EAppActivateGroupPolicyColName.GropuPolicyName).Text = CCommonOperation.LanguageConvert("组名称");
            this.m_dgvGroupPolicy.Cell(0, (int)EAppActivateGroupPolicyColName.Version).Text = CCommonOperation.LanguageConvert("版本");
            this.m_dgvGroupPolicy.Cell(0, (int)EAppActivateGroupPolicyColName.CustomGroupPolicyName).Text = CCommonOperation.LanguageConvert("定制组策略");
            // The hidden code columns are headed with data-table column names, and their text is
            // what GetActivateGroupPolicy parses and saves.
            this.m_dgvGroupPolicy.Cell(0, (int)EAppActivateGroupPolicyColName.GroupCode).Text = A_GPVersionTable.GroupCode;
            this.m_dgvGroupPolicy.Cell(0, (int)EAppActivateGroupPolicyColName.VersionCode).Text = A_GPDefineTable.VersionCode;
            this.m_dgvGroupPolicy.Cell(0, (int)EAppActivateGroupPolicyColName.Code).Text = A_GPDefineTable.Code;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.GropuPolicyName).CellType = CellTypeEnum.ComboBox;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.Version).CellType = CellTypeEnum.ComboBox;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.CustomGroupPolicyName).CellType = CellTypeEnum.ComboBox;
            //显示的列
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.SN).Visible = true;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.GropuPolicyName).Visible = true;


            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.Version).Visible = true;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.CustomGroupPolicyName).Visible = true;
            //隐藏的列
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.GroupCode).Visible = false;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.VersionCode).Visible = false;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.Code).Visible = false;
            //设置列宽
            this.m_dgvGroupPolicy.Column(0).Width = 15;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.SN).Width = 30;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.GropuPolicyName).Width = 120;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.Version).Width = 120;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.CustomGroupPolicyName).Width = 120;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.GroupCode).Width = 10;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.VersionCode).Width = 10;
            this.m_dgvGroupPolicy.Column((int)EAppActivateGroupPolicyColName.Code).Width = 10;
            // The group-name combo lists each system optional group's DisplayName in list order.
            // m_dgvGroupPolicy_ComboClick and m_dgvGroupPolicy_EditRow resolve a pick with
            // SystemOptionalManager[SelectedIndex], so this order must match the manager's order.
            ComboBox combox = this.m_dgvGroupPolicy.ComboBox((int)EAppActivateGroupPolicyColName.GropuPolicyName);
            combox.Items.Clear();
            CSystemOptionalList list = m_ManagerPlatform.SystemOptionalManager.Load();
            foreach (CSystemOptionalDefine item in list)
            {
                combox.Items.Add(item.DisplayName);
            }
        }
        private void InitAppBrandView()
        {
            this.m_dgvBrands.DefaultFont = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Regular);
            this.m_dgvBrands.PageSetup.TopMargin = 1.5f;
            this.m_dgvBrands.PageSetup.CenterHorizontally = true;
            this.m_dgvBrands.PageSetup.PrintGridLines = true;
            this.m_dgvBrands.PageSetup.PrintFixedRow = true;
            // Unlike the other grids, the last column is not stretched, so the brand ID column
            // keeps the width set below.
            this.m_dgvBrands.ExtendLastCol = false;
            this.m_dgvBrands.DisplayRowArrow = true;
            CAppHelper.SetGridColor(this.m_dgvBrands);
            this.m_dgvBrands.Rows = 10;
            // Nine columns: 1 SN, 2 hidden RID, 3 to 6 check boxes for activate, local pricing,
            // show detail and debug, 7 brand-name combo, 8 brand ID. Ten rows give nine brand
            // rows.
            this.m_dgvBrands.Cols = 9;
            this.m_dgvBrands.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
            this.m_dgvBrands.Cell(0, 3).Text = CCommonOperation.LanguageConvert("选用");
            this.m_dgvBrands.Cell(0, 4).Text = CCommonOperation.LanguageConvert("本地计价");
            this.m_dgvBrands.Cell(0, 5).Text = CCommonOperation.LanguageConvert("显示计价明细");
            this.m_dgvBrands.Cell(0, 6).Text = CCommonOperation.LanguageConvert("调试厂牌");
            this.m_dgvBrands.Cell(0, 7).Text = CCommonOperation.LanguageConvert("厂牌名称");
            this.m_dgvBrands.Cell(0, 8).Text = CCommonOperation.LanguageConvert("厂牌ID");
            this.m_dgvBrands.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
            this.m_dgvBrands.Column(7).CellType = CellTypeEnum.ComboBox;
            this.m_dgvBrands.Column(3).CellType = CellTypeEnum.CheckBox;
            this.m_dgvBrands.Column(4).CellType = CellTypeEnum.CheckBox;
            this.m_dgvBrands.Column(5).CellType = CellTypeEnum.CheckBox;
            this.m_dgvBrands.Column(6).CellType = CellTypeEnum.CheckBox;

            //显示的列
            this.m_dgvBrands.Column(1).Visible = true;
            this.m_dgvBrands.Column(3).Visible = true;
            this.m_dgvBrands.Column(8).Visible = true;
            this.m_dgvBrands.Column(7).Visible = true;
            this.m_dgvBrands.Column(4).Visible = true;
            this.m_dgvBrands.Column(5).Visible = true;
            this.m_dgvBrands.Column(6).Visible = true;
            //隐藏的列
            this.m_dgvBrands.Column(2).Visible = false;
            //设置列宽
            this.m_dgvBrands.Column(0).Width = 15;
            this.m_dgvBrands.Column(1).Width = 30;
            this.m_dgvBrands.Column(3).Width = 40;
            this.m_dgvBrands.Column(4).Width = 80;
            this.m_dgvBrands.Column(5).Width = 80;
            this.m_dgvBrands.Column(6).Width = 80;
            this.m_dgvBrands.Column(8).Width = 260;
            this.m_dgvBrands.Column(7).Width = 200;
            this.m_dgvBrands.Column(2).Width = 15;

            CAppDefine appDefine = GetAppDefine();

            // Fills the brand-name combo from the brand list during Init; switching products later
            // only refills the grid cells.
            LoadAppBrandList(appDefine);


        }
        /// <summary>
        /// 载入列表
        /// </summary>
        private void LoadAppList()
        {
            // m_IsLoaded stops repeated loads from ShowView; UpdateView clears it to force a
            // reload from the manager.
            if (!m_IsLoaded)
            {
                //清空列表
                CGridHelper.ClearGrid(this.m_dgvAppDefine);
                //载入数据
                m_ManagerPlatform.AppDefineManager.Load();
                //填充列表
                FillGrid();
                m_IsLoaded = true;
            }
        }

        private void FillGrid()
        {
            //添加数据
            CAppDefine appDefine;
            // Grid row r shows manager item r - 1, so the third product lands on row 3; the grid
            // was sized for 200 such rows.
            for (int row = 1; row <= m_ManagerPlatform.AppDefineManager.Count; row++)
            {
                appDefine = m_ManagerPlatform.AppDefineManager[row - 1];
                SetAppGridValue(row, appDefine);
            }
            // Focusing row 1 makes the first product the active one, so the next line reads item 0
            // and its modules fill the module grid.
            this.m_dgvAppDefine.Cell(1, 0).SetFocus();
            appDefine = m_ManagerPlatform.AppDefineManager[this.m_dgvAppDefine.ActiveCell.Row - 1];
            this.m_dgvAppDefine.AutoRedraw = true;
            this.m_dgvAppDefine.Refresh();
            LoadAppModuleList(appDefine);
            m_IsLoaded = true;
        }
        /// <summary>
        /// 设置系统列表行数据
        /// </summary>
        private void SetAppGridValue(int Row, CAppDefine AppDefine)
        {
            // The hidden RID, AppID and Hasmodule cells are filled as well; a blank RID marks a
            // row that m_dgvAppDefine_EditRow has yet to turn into a product.
            this.m_dgvAppDefine.Cell(Row, (int)AppDefineColName.SN).Text = AppDefine.SN.ToString();
            this.m_dgvAppDefine.Cell(Row, (int)AppDefineColName.NameEn).Text = AppDefine.NameEN;
            this.m_dgvAppDefine.Cell(Row, (int)AppDefineColName.NameCn).Text = AppDefine.NameCN;
            this.m_dgvAppDefine.Cell(Row, (int)AppDefineColName.RID).Text = AppDefine.RID.ToString();
            this.m_dgvAppDefine.Cell(Row, (int)AppDefineColName.AppID).Text = AppDefine.AppID;
            this.m_dgvAppDefine.Cell(Row, (int)AppDefineColName.Hasmodule).Text = AppDefine.Hasmodule.ToString();
        }


        /// <summary>
        /// 模块列表
        /// </summary>
        private void LoadAppModuleList(CAppDefine AppDefine)
        {
            // A null product leaves the module grid as it was. Otherwise the grid is cleared and
            // rebuilt, with grid row r holding module r - 1.
            if (AppDefine != null)
            {
                CGridHelper.ClearGrid(this.m_dgvModuleDefine);
                CAppModuleList moduleList = AppDefine.GetList();
                if (moduleList.Count > 0)
                {
                    for (int row = 1; row <= moduleList.Count; row++)
                    {
                        CAppModule appModule = moduleList[row - 1];
                        // No service definition is passed, so the service name, address and raw
                        // type cells stay empty after the clear.
                        SetAppModGridValue(row, appModule,null);
                    }
                }
                this.m_dgvModuleDefine.AutoRedraw = true;
                this.m_dgvModuleDefine.Refresh();
            }
        }
        private void SetAppModGridValue(int RowIndex, CAppModule AppModule ,CRemoteServiceDefine AServiceDefine)
        {
            // Writes nothing when CCommonOperation.CheckMethodParameters rejects the module.
            // Booleans go in as their ToString text, which SetAppModuleEditValue turns back into
            // bools.
            if (CCommonOperation.CheckMethodParameters(AppModule))
            {
                this.m_dgvModuleDefine.Cell(RowIndex, 6).Text = AppModule.SN.ToString();
                this.m_dgvModuleDefine.Cell(RowIndex, 16).Text = AppModule.NameEN;
                this.m_dgvModuleDefine.Cell(RowIndex, 17).Text = AppModule.NameCN;
                this.m_dgvModuleDefine.Cell(RowIndex, 15).Text = AppModule.IsAuthorize.ToString();
                this.m_dgvModuleDefine.Cell(RowIndex, 14).Text = AppModule.Summarize;
                this.m_dgvModuleDefine.Cell(RowIndex, 1).Text = AppModule.RID.ToString();
                this.m_dgvModuleDefine.Cell(RowIndex, 2).Text = AppModule.AppID;
                this.m_dgvModuleDefine.Cell(RowIndex, 3).Text = AppModule.ModuleID;
                this.m_dgvModuleDefine.Cell(RowIndex, 5).Text = AppModule.Hascheck.ToString();
                this.m_dgvModuleDefine.Cell(RowIndex, 4).Text = AppModule.ServiceID;
                if (AServiceDefine != null)
                {
                    this.m_dgvModuleDefine.Cell(RowIndex, 18).Text = AServiceDefine.ServiceName;
                    this.m_dgvModuleDefine.Cell(RowIndex, 7).Text = AServiceDefine.Uri.ToString();
                    this.m_dgvModuleDefine.Cell(RowIndex, 8).Text = AServiceDefine.ObjectType.ToString();
                    this.m_dgvModuleDefine.Cell(RowIndex, 10).Text = AServiceDefine.ServiceType.ToString();
                    this.m_dgvModuleDefine.Cell(RowIndex, 12).Text = AServiceDefine.PlatformType.ToString();
                    // The raw enum values go to the hidden columns 8, 10 and 12, while their
                    // visible combo columns 9, 11 and 13 are blanked.
                    this.m_dgvModuleDefine.Cell(RowIndex, 9).Text = "";
                    this.m_dgvModuleDefine.Cell(RowIndex, 11).Text = "";
                    this.m_dgvModuleDefine.Cell(RowIndex, 13).Text = "";
                }
            }
        }

        /// <summary>
        /// Linear search of the product's modules by ModuleID using CCommonOperation.StringEquals;
        /// returns the first match, or null when none matches.
        /// </summary>
        private CAppModule GetModule(CAppDefine AppDefine, string AModuleID)
        {
            CAppModule m = null;
            CAppModuleList list = AppDefine.GetList();
            foreach (CAppModule module in list)
            {
                if (CCommonOperation.StringEquals(module.ModuleID, AModuleID))
                {
                    m = module;
                    break;
                }
            }
            return m;
        }
        /// <summary>
        /// Maps the active grid row to a manager index, so row 3 gives item 2. A row at or past
        /// Count, such as an empty row below the data, gives null.
        /// </summary>
        private CAppDefine GetAppDefine()
        {
            CAppDefine m = null;
            int row = this.m_dgvAppDefine.ActiveCell.Row - 1;
            if (row < m_ManagerPlatform.AppDefineManager.Count)
            {
                m = m_ManagerPlatform.AppDefineManager[row];
            }
            return m;
        }
        /// <summary>
        /// Resolves the active module row by position under the active product, not by ModuleID.
        /// Returns null when there is no product or the row index is out of range.
        /// </summary>
        private CAppModule GetAppModule()
        {
            CAppModule m = null;
            CAppDefine ad = GetAppDefine();
            if (ad != null)
            {
                int row = this.m_dgvModuleDefine.ActiveCell.Row - 1;
                if (row >= 0 && row < ad.Count)
                {
                    m = ad[row];
                }
            }
            return m;
        }

        /// <summary>
        /// Returns the hidden ModuleID cell (column 3) of the active module row, which is empty for
        /// a blank row.
        /// </summary>
        private string GetModuleID()
        {
            return this.m_dgvModuleDefine.Cell(this.m_dgvModuleDefine.ActiveCell.Row, 3).Text;
        }

        /// <summary>
        /// Copies an edited name from the grid into the product under the active cell; Row only
        /// picks which cell to read. Columns other than NameEn and NameCn are ignored, and a
        /// property is assigned only when the text differs from the stored value.
        /// </summary>
        private void SetAppDefineEditValue(int Row, int Col)
        {
            CAppDefine d = this.GetAppDefine();
            if (d != null)
            {
                string s = string.Empty;
                switch (Col)
                {
                    case (int)AppDefineColName.NameEn:
                        s = this.m_dgvAppDefine.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(s, d.NameEN))
                        {
                            d.NameEN = s;
                        }
                        break;
                    case (int)AppDefineColName.NameCn:
                        s = this.m_dgvAppDefine.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(s, d.NameCN))
                        {
                            d.NameCN = s;
                        }
                        break;
                }
            }

        }
        /// <summary>
        /// Copies one edited module cell back into the module at the active row. Columns 5 and 15
        /// are converted to bools through CCommonOperation.ToBool, and 14, 16 and 17 are copied as
        /// text. Any other column, or no module, changes nothing, and a property is set only when
        /// its value differs.
        /// </summary>
        private void SetAppModuleEditValue(int Row, int Col)
        {
            CAppModule module = this.GetAppModule();
            string s = string.Empty;
            bool b = false;
            if (module != null)
            {
                switch (Col)
                {
                    case (5):
                        s = this.m_dgvModuleDefine.Cell(Row, Col).Text;
                        b = CCommonOperation.ToBool(s);
                        if (b != module.Hascheck)
                        {
                            module.Hascheck = b;
                        }
                        break;
                    case (15):
                        s = this.m_dgvModuleDefine.Cell(Row, Col).Text;
                        b = CCommonOperation.ToBool(s);
                        if (b != module.IsAuthorize)
                        {
                            module.IsAuthorize = b;
                        }
                        break;
                    case (17):
                        s = this.m_dgvModuleDefine.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(s, module.NameCN))
                        {
                            module.NameCN = s;
                        }
                        break;
                    case (16):
                        s = this.m_dgvModuleDefine.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(s, module.NameEN))
                        {
                            module.NameEN = s;
                        }
                        break;
                    case (14):
                        s = this.m_dgvModuleDefine.Cell(Row, Col).Text;
                        if (!CCommonOperation.StringEquals(s, module.Summarize))
                        {
                            module.Summarize = s;
                        }
                        break;
                }
            }
        }
      


        private void LoadAppBrandList(CAppDefine AppDefine)
        {
            m_IsLoadedBrand = false;
            try
            {
                m_TempBrandTable = m_ManagerPlatform.AccountBrandManager.GetBrandList();
                // Keying the table on m_brand_id lets SetAppBrandGridValue find a brand's name
                // with Rows.Find.
                m_TempBrandTable.PrimaryKey = new DataColumn[] { m_TempBrandTable.Columns["m_brand_id"] };
                // Adds the activate, local-pricing and show-detail flag columns when the brand
                // list lacks them, so later reads of those columns by name find them.
                if (!m_TempBrandTable.Columns.Contains("m_is_activate"))
                {
                    m_TempBrandTable.Columns.Add("m_is_activate", typeof(bool));
                }
                if (!m_TempBrandTable.Columns.Contains("m_is_calculatebylocal"))
                {
                    m_TempBrandTable.Columns.Add("m_is_calculatebylocal", typeof(bool));
                }
                if (!m_TempBrandTable.Columns.Contains("m_display_detail"))
                {
                    m_TempBrandTable.Columns.Add("m_display_detail", typeof(bool));
                }
                CGridHelper.ClearGrid(m_dgvBrands);
                m_dgvBrands.AutoRedraw = false;
                // Combo item i is the name in table row i; m_dgvBrands_ComboClick relies on this
                // when it takes Rows[SelectedIndex].
                ComboBox combox = this.m_dgvBrands.ComboBox(7);
                if (combox != null)
                {
                    for (int i = 0; i < m_TempBrandTable.Rows.Count; i++)
                    {
                        DataRow row = m_TempBrandTable.Rows[i];
                        string name = row["m_brand_name"].ToString();
                        combox.Items.Add(name);
                    }
                }
            }
            finally
            {
                // Runs even when loading throws, so the grid is repainted and the load flag is set
                // again.
                m_dgvBrands.Cell(1, 0).SetFocus();
                m_dgvBrands.AutoRedraw = true;
                m_dgvBrands.Refresh();
                m_IsLoadedBrand = true;
            }
        }
        /// <summary>
        /// Writes one brand into a grid row. The SN cell is simply the grid row number, and the
        /// name comes from the brand list rather than from ARow. If the ID is no longer in the
        /// list, the name cell keeps whatever text it had.
        /// </summary>
        private void SetAppBrandGridValue(int AGridRowIndex, DataRow ARow)
        {
            this.m_dgvBrands.Cell(AGridRowIndex, 1).Text = AGridRowIndex.ToString();
            string brand_id = ARow["m_brand_id"].ToString();
            this.m_dgvBrands.Cell(AGridRowIndex, 8).Text = brand_id;
            DataRow findRow = m_TempBrandTable.Rows.Find(brand_id);
            if (findRow != null)
            {
                this.m_dgvBrands.Cell(AGridRowIndex, 7).Text = findRow["m_brand_name"].ToString();
            }

            // ARow must carry m_is_debug as well as the other three flags; LoadGroupPolicy adds
            // that column to stored tables that lack it.
            this.m_dgvBrands.Cell(AGridRowIndex, 3).Text = ExConvert.ToBoolean(ARow["m_is_activate"]).ToString();
            this.m_dgvBrands.Cell(AGridRowIndex, 4).Text = ExConvert.ToBoolean(ARow["m_is_calculatebylocal"]).ToString();
            this.m_dgvBrands.Cell(AGridRowIndex, 5).Text = ExConvert.ToBoolean(ARow["m_display_detail"]).ToString();
            this.m_dgvBrands.Cell(AGridRowIndex, 6).Text = ExConvert.ToBoolean(ARow["m_is_debug"]).ToString();
        }

        /// <summary>
        /// Packs the whole policy tab into one CDataWrapHelper. Website member settings go under
        /// App_ keys and main account settings under App_E_ keys. Child account and registration
        /// settings go under the shared property-name constants, and the two grids are added as
        /// byte blobs. LoadGroupPolicy reads the same keys, so a key renamed here must also be
        /// renamed there.
        /// </summary>
        private void Save()
        {
            //获取数据
            CDataWrapHelper dataHelper = new CDataWrapHelper();
            dataHelper.Add("App_AutoRegist", m_chkAssociator_AutoRegist.Checked);
            dataHelper.Add("App_AutoRegistApp", m_chkAutoRegisterApp.Checked);
            dataHelper.Add("App_AutoBindMachine", m_chkAssociator_AutoBindMachine.Checked);
            dataHelper.Add("App_AutoBindMachineByUse", m_chkAssociator_AutoBindMacByUse.Checked);
            dataHelper.Add("App_AutoRecordMachine", m_chkAssociator_AutoRecMachine.Checked);
            dataHelper.Add("App_GotoWebsiteLogin", m_chkAssociator_WebLogin.Checked);
            dataHelper.Add("App_AutoRecordMachineToList", m_chkAssociator_AutoRecMacToList.Checked);
            dataHelper.Add("App_IsRegisterComputer", m_chkRecComputer.Checked);
            // NumericUpDown values are decimals; they are stored as int and read back with ToInt32
            // in LoadGroupPolicy.
            dataHelper.Add("App_RegisterComputerAmount", (int)m_A_ComputerAmount.Value);


            dataHelper.Add("App_E_AutoRegistApp", m_chkAutoRegisterAppByEA.Checked);
            dataHelper.Add("App_E_AutoBindMachine", m_EUser_AutoBindMachine.Checked);
            dataHelper.Add("App_E_AutoBindMachineByUse", m_chkEUser_AutoBindMacByUse.Checked);
            dataHelper.Add("App_E_AutoRecordMachineToList", m_chkEUser_AutoRecMacToList.Checked);
            dataHelper.Add("App_E_AutoRecordMachine", m_chkEUser_AutoRecMachine.Checked);
            dataHelper.Add("App_E_IsRegisterComputer", m_chkRecComputerByEA.Checked);
            dataHelper.Add("App_E_RegisterComputerAmount", (int)m_E_ComputerAmount.Value);

            dataHelper.Add(CAppChildAccountLoginGroupPolicyPropertyName.AutoBindMachine, m_chkChild_AutoBindMachine.Checked);
            dataHelper.Add(CAppChildAccountLoginGroupPolicyPropertyName.AutoBindMachineByUse, m_chkChild_AutoBindMacByUse.Checked);
            dataHelper.Add(CAppChildAccountLoginGroupPolicyPropertyName.AutoRecordMachineToList, m_chkChild_AutoRecMacToList.Checked);
            dataHelper.Add(CAppChildAccountLoginGroupPolicyPropertyName.AutoRecordMachine, m_chkChild_AutoRecMachine.Checked); 
            // Enum values are found from the combos' selected positions through the helper and
            // stored as ints.
            Verify_Mode modeVerify = m_AppHelper.GetVerifyMode(this.m_cboVerifyMode.SelectedIndex);
            EAvailabilityMode modeAvailability = m_AppHelper.GetAvailabilityMode(this.m_cboAvailabilityMode.SelectedIndex);
            dataHelper.Add(CAppAssociatorRegisterGroupPolicyPropertyName.VerifyMode, (int)modeVerify);
            dataHelper.Add(CAppAssociatorRegisterGroupPolicyPropertyName.AvailabilityMode, (int)modeAvailability);
            dataHelper.Add(CAppAssociatorRegisterGroupPolicyPropertyName.AvailabilityAmount, (int)m_upAvailabilityAmount.Value);

            byte[] data = GetActivateGroupPolicy();
            dataHelper.Add(CAppPublicGroupPolicyPropertyName.ActivateGroupPolicy, data);
            data = GetDefaultBrand();
            dataHelper.Add(CAppPublicGroupPolicyPropertyName.DefaultBrandList, data);
            CAppDefine appDefine = GetAppDefine();
            // This replaces the product's policy blob; a row with no product behind it has none.
            // BatchSave then writes all pending product changes in the manager, not just this one.
            if (appDefine != null)
            {
                appDefine.GroupPolicy = dataHelper.UserData;
            }
            //保存修改信息
            m_ManagerPlatform.AppDefineManager.BatchSave();

        }

        /// <summary>
        /// Serializes the activated group policy grid into a table of three int columns. Only rows
        /// with a group code are kept. An empty or unparsable version or policy code becomes 0,
        /// because int.TryParse sets its out value to 0 on failure. The first column is named
        /// A_SystemOptionalTable.Code, which is the name SetActivateGropuPolicyGridValue reads
        /// back.
        /// </summary>
        private byte[] GetActivateGroupPolicy()
        {
            byte[] data = null;
            ExDataTable groupPolicyTable = new ExDataTable();
            groupPolicyTable.Columns.Add(A_SystemOptionalTable.Code, typeof(int));
            groupPolicyTable.Columns.Add(A_GPVersionTable.VersionCode, typeof(int));
            groupPolicyTable.Columns.Add(A_GPDefineTable.Code, typeof(int));
            for (int row = 1; row < m_dgvGroupPolicy.Rows; row++)
            {
                string s = m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.GroupCode).Text;
                if (!string.IsNullOrEmpty(s))
                {
                    DataRow groupPolicyRow = groupPolicyTable.NewRow();
                    s = m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.GroupCode).Text;
                    int tempInt = 0;
                    int.TryParse(s, out tempInt);
                    groupPolicyRow[A_SystemOptionalTable.Code] = tempInt;
                    s = m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.VersionCode).Text;
                    int.TryParse(s, out tempInt);
                    groupPolicyRow[A_GPVersionTable.VersionCode] = tempInt;
                    s = m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.Code).Text;
                    int.TryParse(s, out tempInt);
                    groupPolicyRow[A_GPDefineTable.Code] = tempInt;
                    groupPolicyTable.Rows.Add(groupPolicyRow);
                }
            }
            // AcceptChanges marks every row Unchanged before the bytes are taken from Vdata;
            // LoadGroupPolicy later turns those bytes back into a table with ExDataTable.SetData.
            groupPolicyTable.AcceptChanges();
            data = groupPolicyTable.Vdata;
            return data;
        }
        /// <summary>
        /// Works the same way for brands: each grid row with a brand ID becomes a table row holding
        /// the ID and four flags parsed with CCommonOperation.ToBool. Rows without an ID are
        /// skipped, so a row whose brand was never picked is not saved.
        /// </summary>
        private byte[] GetDefaultBrand()
        {
            byte[] data = null;

            ExDataTable table = new ExDataTable();
            table.Columns.Add("m_brand_id", typeof(string));
            table.Columns.Add("m_is_activate", typeof(bool));
            table.Columns.Add("m_is_calculatebylocal", typeof(bool));
            table.Columns.Add("m_display_detail", typeof(bool));
            table.Columns.Add("m_is_debug", typeof(bool));
            for (int row = 1; row < m_dgvBrands.Rows; row++)
            {
                string s = m_dgvBrands.Cell(row, 8).Text;
                bool b = false;
                if (!string.IsNullOrEmpty(s))
                {
                    DataRow tempRow = table.NewRow();
                    tempRow["m_brand_id"] = s;
                    s = m_dgvBrands.Cell(row, 3).Text;
                    b = CCommonOperation.ToBool(s);
                    tempRow["m_is_activate"] = b;
                    s = m_dgvBrands.Cell(row, 4).Text;
                    b = CCommonOperation.ToBool(s);
                    tempRow["m_is_calculatebylocal"] = b;
                    s = m_dgvBrands.Cell(row, 5).Text;
                    b = CCommonOperation.ToBool(s);
                    tempRow["m_display_detail"] = b;
                    s = m_dgvBrands.Cell(row, 6).Text;
                    b = CCommonOperation.ToBool(s);
                    tempRow["m_is_debug"] = b;
                    table.Rows.Add(tempRow);
                }
            }
            table.AcceptChanges();
            data = table.Vdata;
            return data;
        }

        /// <summary>
        /// Does the reverse of Save for the product under the active cell. It clears both policy
        /// grids, unpacks GroupPolicy with CDataWrapHelper and writes each key into its control.
        /// Unsaved policy edits for the previous product are overwritten, so they must be saved
        /// before moving to another product row.
        /// </summary>
        private void LoadGroupPolicy()
        {
            try
            {
                CGridHelper.ClearGrid(m_dgvGroupPolicy);
                CGridHelper.ClearGrid(m_dgvBrands);
                CDataWrapHelper dataHelper = new CDataWrapHelper();
                CAppDefine appDefine = GetAppDefine();
                // The only caller, m_dgvAppDefine_EnterRow, runs this only after GetAppDefine has
                // returned a product.
                dataHelper.UserData = appDefine.GroupPolicy;
                m_chkAutoRegisterApp.Checked = dataHelper.ToBoolean("App_AutoRegistApp");
                m_chkAssociator_AutoRegist.Checked = dataHelper.ToBoolean("App_AutoRegist");
                m_chkAssociator_AutoBindMachine.Checked = dataHelper.ToBoolean("App_AutoBindMachine");
                m_chkAssociator_AutoBindMacByUse.Checked = dataHelper.ToBoolean("App_AutoBindMachineByUse");
                m_chkAssociator_AutoRecMachine.Checked = dataHelper.ToBoolean("App_AutoRecordMachine");
                m_chkAssociator_AutoRecMacToList.Checked = dataHelper.ToBoolean("App_AutoRecordMachineToList");
                m_chkAssociator_WebLogin.Checked = dataHelper.ToBoolean("App_GotoWebsiteLogin");
                m_chkRecComputer.Checked = dataHelper.ToBoolean("App_IsRegisterComputer");
                // NumericUpDown.Value throws ArgumentOutOfRangeException for a number outside its
                // range, which the designer sets to 0 to 1000000.
                m_A_ComputerAmount.Value = (decimal)dataHelper.ToInt32("App_RegisterComputerAmount");

                m_chkAutoRegisterAppByEA.Checked = dataHelper.ToBoolean("App_E_AutoRegistApp");
                m_EUser_AutoBindMachine.Checked = dataHelper.ToBoolean("App_E_AutoBindMachine");
                m_chkEUser_AutoBindMacByUse.Checked = dataHelper.ToBoolean("App_E_AutoBindMachineByUse");
                m_chkEUser_AutoRecMachine.Checked = dataHelper.ToBoolean("App_E_AutoRecordMachine");
                m_chkEUser_AutoRecMacToList.Checked = dataHelper.ToBoolean("App_E_AutoRecordMachineToList");
                m_chkRecComputerByEA.Checked = dataHelper.ToBoolean("App_E_IsRegisterComputer");
                m_E_ComputerAmount.Value = (decimal)dataHelper.ToInt32("App_E_RegisterComputerAmount");

                m_chkChild_AutoBindMachine.Checked = dataHelper.ToBoolean(CAppChildAccountLoginGroupPolicyPropertyName.AutoBindMachine);
                m_chkChild_AutoBindMacByUse.Checked = dataHelper.ToBoolean(CAppChildAccountLoginGroupPolicyPropertyName.AutoBindMachineByUse);
                m_chkChild_AutoRecMachine.Checked = dataHelper.ToBoolean(CAppChildAccountLoginGroupPolicyPropertyName.AutoRecordMachine);
                m_chkChild_AutoRecMacToList.Checked = dataHelper.ToBoolean(CAppChildAccountLoginGroupPolicyPropertyName.AutoRecordMachineToList);

                // Stored ints are cast back to the enums, and the helper moves each combo to the
                // matching entry.
                Verify_Mode modeVerify = (Verify_Mode)dataHelper.ToInt32(CAppAssociatorRegisterGroupPolicyPropertyName.VerifyMode);
                EAvailabilityMode modeAvailability = (EAvailabilityMode)dataHelper.ToInt32(CAppAssociatorRegisterGroupPolicyPropertyName.AvailabilityMode);
                m_AppHelper.SetVerifyModeComboxSelectIndex(this.m_cboVerifyMode, modeVerify);
                m_AppHelper.SetAvailabilityModeComboxSelectIndex(this.m_cboAvailabilityMode, modeAvailability);
                m_upAvailabilityAmount.Value = (decimal)dataHelper.ToInt32(CAppAssociatorRegisterGroupPolicyPropertyName.AvailabilityAmount);
                byte[] data = dataHelper.ToBytes(CAppPublicGroupPolicyPropertyName.ActivateGroupPolicy);
                // A missing blob, or one with no rows, leaves the grid as it was cleared above.
                if (data != null)
                {
                    ExDataTable dataTable = ExDataTable.SetData(data);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        SetActivateGropuPolicyGridValue(dataTable);
                    }
                }
                data = dataHelper.ToBytes(CAppPublicGroupPolicyPropertyName.DefaultBrandList);
                if (data != null)
                {
                    ExDataTable dataTable = ExDataTable.SetData(data);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // Stored brand tables without m_is_debug get that column added, because
                        // SetAppBrandGridValue reads it by name.
                        if (!dataTable.Columns.Contains("m_is_debug"))
                        {
                            dataTable.Columns.Add("m_is_debug", typeof(bool));
                        }
                        SetDefaultBrandGridValue(dataTable);
                    }
                }
                // Enabled is set here directly rather than left to CheckedChanged, which does
                // nothing while m_ViewControl.IsUpdating and does not fire when Checked keeps its
                // value.
                if (m_chkRecComputer.Checked)
                {
                    m_A_ComputerAmount.Enabled = true;
                }
                else
                {
                    m_A_ComputerAmount.Enabled = false;
                }

                if (m_chkRecComputerByEA.Checked)
                {
                    m_E_ComputerAmount.Enabled = true;
                }
                else
                {
                    m_E_ComputerAmount.Enabled = false;
                }
            }
            finally
            {
                // Both grids get redraw back even when a read above throws; only the
                // Set...GridValue methods call Refresh.
                m_dgvGroupPolicy.AutoRedraw = true;
                m_dgvBrands.AutoRedraw = true;
            }

        }

        /// <summary>
        /// Rebuilds the group policy grid from a stored table, placing table row index at grid row
        /// index + 1. Each level is filled only when the level above resolves. A group code that
        /// SystemOptionalManager no longer knows leaves only the SN, so its GroupCode cell stays
        /// empty and GetActivateGroupPolicy drops the row on the next Save.
        /// </summary>
        private void SetActivateGropuPolicyGridValue(ExDataTable ATable)
        {
            try
            {
                CGridHelper.ClearGrid(m_dgvGroupPolicy);
                m_dgvGroupPolicy.AutoRedraw = false;
                if (ATable != null && ATable.Rows.Count > 0)
                {
                    for (int index = 0; index < ATable.Rows.Count; index++)
                    {
                        DataRow row = ATable.Rows[index];
                        int optionalCode = ExConvert.ToInt32(row[A_SystemOptionalTable.Code]);
                        int versionCode = ExConvert.ToInt32(row[A_GPVersionTable.VersionCode]);
                        int code = ExConvert.ToInt32(row[A_GPDefineTable.Code]);
                        int gridRowIndex = index + 1;
                        m_dgvGroupPolicy.Cell(gridRowIndex, (int)EAppActivateGroupPolicyColName.SN).Text = gridRowIndex.ToString();
                        CSystemOptionalDefine optionalDefine = this.m_ManagerPlatform.SystemOptionalManager.GetOptionalDefine(optionalCode);
                        if (optionalDefine != null)
                        {
                            m_dgvGroupPolicy.Cell(gridRowIndex, (int)EAppActivateGroupPolicyColName.GroupCode).Text = optionalCode.ToString();
                            m_dgvGroupPolicy.Cell(gridRowIndex, (int)EAppActivateGroupPolicyColName.GropuPolicyName).Text = optionalDefine.DisplayName;
                            // These combos are taken by column, not by row, so after the loop they
                            // hold the lists for the last row that resolved.
                            // m_dgvGroupPolicy_ComboDropDown refills a list when it is opened.
                            ComboBox combox = this.m_dgvGroupPolicy.ComboBox((int)EAppActivateGroupPolicyColName.Version);
                            SetGPVersionCombox(optionalDefine, combox);
                            CAccountGPVersionDefine versionDefine = optionalDefine.GetVersionDefine(versionCode);
                            if (versionDefine != null)
                            {
                                combox = this.m_dgvGroupPolicy.ComboBox((int)EAppActivateGroupPolicyColName.CustomGroupPolicyName);
                                SetGPCombox(versionDefine, combox);
                                // When the version is found but the policy code is not, the Code
                                // cell stays empty, and the next Save stores that entry's code as
                                // 0.
                                m_dgvGroupPolicy.Cell(gridRowIndex, (int)EAppActivateGroupPolicyColName.VersionCode).Text = versionCode.ToString();
                                m_dgvGroupPolicy.Cell(gridRowIndex, (int)EAppActivateGroupPolicyColName.Version).Text = versionDefine.Name;
                                CAccountGPList gPList = versionDefine.GetList();
                                CAccountGPDefine gpDefine = versionDefine.GetGPDefine(code);
                                if (gpDefine != null)
                                {
                                    m_dgvGroupPolicy.Cell(gridRowIndex, (int)EAppActivateGroupPolicyColName.Code).Text = code.ToString();
                                    m_dgvGroupPolicy.Cell(gridRowIndex, (int)EAppActivateGroupPolicyColName.CustomGroupPolicyName).Text = gpDefine.Name;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                m_dgvGroupPolicy.AutoRedraw = true;
                m_dgvGroupPolicy.Refresh();
            }
        }

        /// <summary>
        /// Writes stored brand rows to grid rows 1, 2 and so on in table order; names are taken by
        /// ID from the current brand list.
        /// </summary>
        private void SetDefaultBrandGridValue(ExDataTable ATable)
        {
            try
            {
                CGridHelper.ClearGrid(m_dgvBrands);
                if (ATable != null && ATable.Rows.Count > 0)
                {
                    for (int i = 0; i < ATable.Rows.Count; i++)
                    {
                        DataRow row = ATable.Rows[i];
                        SetAppBrandGridValue(i + 1, row);
                    }
                }
            }
            finally
            {
                m_dgvBrands.AutoRedraw = true;
                m_dgvBrands.Refresh();
            }
        }
        private void m_dgvAppDefine_Click(object Sender, EventArgs e)
        {

        }



        /// <summary>
        /// On Delete, removes the active row's module from the product, finding it by ModuleID
        /// rather than by row position; the grid row itself is not removed here.
        /// </summary>
        private void m_dgvModuleDefine_KeyDown(object Sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                CAppDefine appDefine = GetAppDefine();
                string s = GetModuleID();
                CAppModule module = (appDefine != null) ? GetModule(appDefine, s) : null;
                if (appDefine != null && module != null)
                {
                    appDefine.DeleteModule(module);
                }
                else
                {
                    // When there is no product or module for the row, the key is marked as
                    // unhandled.
                    e.Handled = false;
                }
            }
        }

        /// <summary>
        /// Starting to edit a row whose RID cell is empty creates a new product in the manager and
        /// writes its RID, SN and AppID into the row, so the row is no longer treated as new.
        /// </summary>
        private void m_dgvAppDefine_EditRow(object Sender, Grid.EditRowEventArgs e)
        {
            int row = e.Row;
            if (CCommonOperation.StringEquals(this.m_dgvAppDefine.Cell(row, (int)AppDefineColName.RID).Text, string.Empty))
            {
                CAppDefine m = m_ManagerPlatform.AppDefineManager.Create();
                this.m_dgvAppDefine.Cell(row, (int)AppDefineColName.RID).Text = m.RID.ToString();
                this.m_dgvAppDefine.Cell(row, (int)AppDefineColName.SN).Text = m.SN.ToString();
                this.m_dgvAppDefine.Cell(row, (int)AppDefineColName.AppID).Text = m.AppID;
            }
        }

        private void m_dgvAppDefine_LeaveCell(object Sender, Grid.LeaveCellEventArgs e)
        {
            // EndCurrentEdit comes first so that the cell text read next includes the edit in
            // progress.
            this.m_dgvAppDefine.EndCurrentEdit();
            SetAppDefineEditValue(e.Row, e.Col);
        }

        private void m_dgvModuleDefine_LeaveCell(object Sender, Grid.LeaveCellEventArgs e)
        {
            // Same commit-then-copy step for module cells.
            this.m_dgvModuleDefine.EndCurrentEdit();
            SetAppModuleEditValue(e.Row, e.Col);
        }

        /// <summary>
        /// Uses the active row rather than e.Row. An empty AppID cell marks a row with no module
        /// yet, so a module is created under the active product and its RID, SN and AppID are
        /// written in.
        /// </summary>
        private void m_dgvModuleDefine_EditRow(object Sender, Grid.EditRowEventArgs e)
        {
            int row = this.m_dgvModuleDefine.ActiveCell.Row;
            if (this.m_dgvModuleDefine.Cell(row, 2).Text.Equals(string.Empty))
            {
                CAppDefine appDefine = GetAppDefine();
                CAppModule module = appDefine.CreateModule();
                this.m_dgvModuleDefine.Cell(row, 1).Text = module.RID.ToString();
                this.m_dgvModuleDefine.Cell(row, 6).Text = module.SN.ToString();
                this.m_dgvModuleDefine.Cell(row, 2).Text = module.AppID;
            }
        }

        /// <summary>
        /// Moving to another product clears the module grid, then reloads the modules and the whole
        /// policy tab for the new row. A row without a product leaves the modules empty and the
        /// policy controls unchanged.
        /// </summary>
        private void m_dgvAppDefine_EnterRow(object Sender, Grid.EnterRowEventArgs e)
        {
            CGridHelper.ClearGrid(m_dgvModuleDefine);
            try
            {
                CAppDefine appDefine = GetAppDefine();
                if (appDefine != null)
                {
                    LoadAppModuleList(appDefine);
                    LoadGroupPolicy();
                }
                // so does the certificate page when it is shown
                m_tpAppProperty_SelectedIndexChanged(m_tpAppProperty, EventArgs.Empty);
            }
            finally
            {
                this.m_dgvModuleDefine.AutoRedraw = true;
                this.m_dgvModuleDefine.Refresh();
            }
        }

        /// <summary>
        /// Discards pending product edits in the manager and rebuilds the product grid from what
        /// the manager then holds; FillGrid also reloads the first product's modules.
        /// </summary>
        private void m_btnCancelApp_Click(object sender, EventArgs e)
        {
            m_ManagerPlatform.AppDefineManager.CancelEdit();
            CGridHelper.ClearGrid(m_dgvAppDefine);
            try
            {
                FillGrid();
            }
            finally
            {
                this.m_dgvAppDefine.AutoRedraw = true;
                this.m_dgvAppDefine.Refresh();
            }
        }

        /// <summary>
        /// Discards module edits on the active product only, then reloads its module grid.
        /// </summary>
        private void m_btnCancelMod_Click(object sender, EventArgs e)
        {
            CAppDefine appDefine = GetAppDefine();
            if (appDefine != null)
            {
                appDefine.CancelEdit();
                LoadAppModuleList(appDefine);
            }
        }

        private void m_btnSaveApp_Click(object sender, EventArgs e)
        {
            // The cells being edited have not fired LeaveCell yet, so their text is copied into
            // the product and module before Save writes the policy tab and batch-saves.
            this.SetAppDefineEditValue(this.m_dgvAppDefine.ActiveCell.Row, this.m_dgvAppDefine.ActiveCell.Col);
            this.SetAppModuleEditValue(this.m_dgvModuleDefine.ActiveCell.Row, this.m_dgvModuleDefine.ActiveCell.Col);
            //保存修改信息
            Save();
        }

        /// <summary>
        /// Each selected row is focused in turn so GetAppDefine resolves it to a product, which is
        /// then deleted from the manager. The grid rows are removed afterwards in one DeleteByRow,
        /// and the module grid is reloaded for whichever row is active at that point.
        /// </summary>
        private void m_btnDeleteAppDefine_Click(object sender, EventArgs e)
        {
            this.m_dgvAppDefine.AutoRedraw = false;
            try
            {
                CAppDefine appDefine = null;
                for (int row = this.m_dgvAppDefine.Selection.FirstRow; row <= this.m_dgvAppDefine.Selection.LastRow; row++)
                {
                    this.m_dgvAppDefine.Cell(row, 0).SetFocus();
                    appDefine = GetAppDefine();
                    if (appDefine != null)
                    {
                        m_ManagerPlatform.AppDefineManager.Delete(appDefine);
                    }
                }
                this.m_dgvAppDefine.Selection.DeleteByRow();
                appDefine = GetAppDefine();
                if (appDefine != null)
                {
                    LoadAppModuleList(appDefine);
                }
            }
            finally
            {
                this.m_dgvAppDefine.AutoRedraw = true;
                this.m_dgvAppDefine.Refresh();
            }
        }

        /// <summary>
        /// Deletes modules for the selected rows by position, where row r is module r - 1 under the
        /// active product, then removes those grid rows.
        /// </summary>
        private void m_btnDeleteMod_Click(object sender, EventArgs e)
        {
            this.m_dgvModuleDefine.AutoRedraw = false;
            try
            {
                CAppDefine appDefine = GetAppDefine();
                if (appDefine != null)
                {
                    for (int row = this.m_dgvModuleDefine.Selection.FirstRow; row <= this.m_dgvModuleDefine.Selection.LastRow; row++)
                    {
                        CAppModule module = appDefine[row - 1];
                        if (module != null)
                        {
                            appDefine.DeleteModule(module);
                        }
                    }
                    this.m_dgvModuleDefine.Selection.DeleteByRow();
                }
            }
            finally
            {
                this.m_dgvModuleDefine.AutoRedraw = true;
                this.m_dgvModuleDefine.Refresh();
            }
        }



        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The refresh button reloads the manager and the product grid through UpdateView.
            this.UpdateView();
        }

        public void OnSaveEvent(byte[] AData)
        {

        }

        /// <summary>
        /// Callback given to the certificate editor. It stores the returned bytes on the active
        /// product and saves that product. It then runs Save, which also rewrites the product's
        /// group policy from the current controls and batch-saves the manager.
        /// </summary>
        public void OnSaveCertificateEvent(byte[] AData)
        {
            CAppDefine appDefine = GetAppDefine();
            if (appDefine != null)
            {
                appDefine.CertificatePolicy = AData;
                appDefine.Save();
                Save();
            }

        }
        private void m_tpAppProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            IGroupPolicyEditor View = null;
            // Index 2 is the certificate page, because the tab pages are added as tabPage1,
            // tabPage2, tabPage4, tabPage3; other indexes do nothing here.
            switch (this.m_tpAppProperty.SelectedIndex)
            {
                case 2:
                    // The certificate editor is built once and cached in m_ViewList. Each visit
                    // initializes it with the policy of the product selected (none on an empty row).
                    if (m_ViewList.Contains("CertificateView"))
                    {
                        View = (IGroupPolicyEditor)m_ViewList["CertificateView"];
                    }
                    else
                    {
                        View = new frmCertificateManager();
                        m_ViewList.Add("CertificateView", View);
                    }
                    CAppDefine appDefine = GetAppDefine();
                    // A null policy is passed when no product is active, and
                    // OnSaveCertificateEvent receives the edited certificate bytes.
                    View.Initialize(m_Application, appDefine == null ? null : appDefine.CertificatePolicy, OnSaveCertificateEvent);
                    View.ShowView(m_CertificateWorkArea);
                    break;
            }
        }

        /// <summary>
        /// Reads the hidden GroupCode of the active policy row; an empty or unparsable cell becomes
        /// 0, which is then looked up like any other code.
        /// </summary>
        private CSystemOptionalDefine GetOptionalDefine()
        {
            CSystemOptionalDefine define = null;
            string s = this.m_dgvGroupPolicy.Cell(this.m_dgvGroupPolicy.ActiveCell.Row, (int)EAppActivateGroupPolicyColName.GroupCode).Text;
            int i = 0;
            int.TryParse(s, out i);
            define = m_ManagerPlatform.SystemOptionalManager.GetOptionalDefine(i);
            return define;
        }
        /// <summary>
        /// Does the same for the row's VersionCode within the given group.
        /// </summary>
        private CAccountGPVersionDefine GetGPVersionDefine(CSystemOptionalDefine AOptionDefine)
        {
            CAccountGPVersionDefine define = null;
            string s = this.m_dgvGroupPolicy.Cell(this.m_dgvGroupPolicy.ActiveCell.Row, (int)EAppActivateGroupPolicyColName.VersionCode).Text;
            int i = 0;
            int.TryParse(s, out i);
            define = AOptionDefine.GetVersionDefine(i);
            return define;
        }
        /// <summary>
        /// Before a Version or custom-policy list opens, refills the combo from the active row's
        /// stored codes so it shows the choices for that row. Does nothing until the product list
        /// has loaded.
        /// </summary>
        private void m_dgvGroupPolicy_ComboDropDown(object Sender, Grid.ComboDropDownEventArgs e)
        {
            if (m_IsLoaded)
            {
                if (e.Col == (int)EAppActivateGroupPolicyColName.Version)
                {
                    CSystemOptionalDefine define = GetOptionalDefine();
                    if (define != null)
                    {
                        ComboBox combox = this.m_dgvGroupPolicy.ComboBox(0);
                        combox.Items.Clear();

                        CAccountGPVersionList list = define.GetList();
                        if (list != null && list.Count > 0)
                        {
                            foreach (CAccountGPVersionDefine version in list)
                            {
                                combox.Items.Add(version.Name);
                            }
                        }
                    }
                }
                else if (e.Col == (int)EAppActivateGroupPolicyColName.CustomGroupPolicyName)
                {
                    CSystemOptionalDefine optionalDefine = GetOptionalDefine();
                    if (optionalDefine != null)
                    {
                        CAccountGPVersionDefine versionDefine = GetGPVersionDefine(optionalDefine);
                        if (versionDefine != null)
                        {
                            CAccountGPList gpList = versionDefine.GetList();
                            if (gpList != null && gpList.Count > 0)
                            {
                                ComboBox combox = this.m_dgvGroupPolicy.ComboBox(0);
                                combox.Items.Clear();
                                foreach (CAccountGPDefine gp in gpList)
                                {
                                    combox.Items.Add(gp.Name);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears and refills a combo with the group's version names in list order;
        /// m_dgvGroupPolicy_ComboClick maps a pick back with GetList()[SelectedIndex], so that
        /// order must be kept.
        /// </summary>
        private void SetGPVersionCombox(CSystemOptionalDefine AOptionalDefine, ComboBox ACombox)
        {
            ACombox.Items.Clear();
            CAccountGPVersionList list = AOptionalDefine.GetList();
            if (list != null && list.Count > 0)
            {
                foreach (CAccountGPVersionDefine gpVersion in list)
                {
                    ACombox.Items.Add(gpVersion.Name);
                }
            }
        }
        /// <summary>
        /// Does the same for the policy names of one version.
        /// </summary>
        private void SetGPCombox(CAccountGPVersionDefine AGPVersionDefine, ComboBox ACombox)
        {
            ACombox.Items.Clear();
            CAccountGPList list = AGPVersionDefine.GetList();
            if (list != null && list.Count > 0)
            {
                foreach (CAccountGPDefine gpDefine in list)
                {
                    ACombox.Items.Add(gpDefine.Name);
                }
            }
        }
        /// <summary>
        /// Handles a pick in one of the three cascading columns. A group name sets GroupCode and
        /// loads the version combo, a version sets VersionCode and loads the policy combo, and a
        /// policy sets Code. Each pick is resolved by position in the list behind the combo, so
        /// picking the second group gives SystemOptionalManager[1].
        /// </summary>
        private void m_dgvGroupPolicy_ComboClick(object Sender, Grid.ComboClickEventArgs e)
        {
            int row = this.m_dgvGroupPolicy.ActiveCell.Row;
            int col = this.m_dgvGroupPolicy.ActiveCell.Col;
            if (col == (int)EAppActivateGroupPolicyColName.GropuPolicyName)
            {
                ComboBox combox = this.m_dgvGroupPolicy.ComboBox(col);
                CSystemOptionalDefine optionalDefine = this.m_ManagerPlatform.SystemOptionalManager[combox.SelectedIndex];
                if (optionalDefine != null)
                {
                    this.m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.GroupCode).Text = optionalDefine.Code.ToString();
                    // col + 1 is the Version column here and the custom-policy column in the next
                    // branch, so the enum must keep the three combo columns adjacent and in this
                    // order.
                    combox = this.m_dgvGroupPolicy.ComboBox(col + 1);
                    SetGPVersionCombox(optionalDefine, combox);
                }
            }
            else if (col == (int)EAppActivateGroupPolicyColName.Version)
            {
                ComboBox combox = this.m_dgvGroupPolicy.ComboBox(col);
                CSystemOptionalDefine gvOptionalDefine = GetOptionalDefine();
                CAccountGPVersionDefine gpVersionDefine = null;
                if (gvOptionalDefine != null)
                {
                    CAccountGPVersionList list = gvOptionalDefine.GetList();
                    gpVersionDefine = list[combox.SelectedIndex];
                    if (gpVersionDefine != null)
                    {
                        this.m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.VersionCode).Text = gpVersionDefine.VersionCode.ToString();
                        combox = this.m_dgvGroupPolicy.ComboBox(col + 1);
                        SetGPCombox(gpVersionDefine, combox);
                    }
                }
            }
            else if (col == (int)EAppActivateGroupPolicyColName.CustomGroupPolicyName)
            {
                ComboBox combox = this.m_dgvGroupPolicy.ComboBox(col);
                CSystemOptionalDefine gvOptionalDefine = GetOptionalDefine();
                CAccountGPVersionDefine gpVersionDefine = null;
                if (gvOptionalDefine != null)
                {
                    gpVersionDefine = GetGPVersionDefine(gvOptionalDefine);

                    if (gpVersionDefine != null)
                    {
                        CAccountGPDefine gpDefine = gpVersionDefine.GetList()[combox.SelectedIndex];
                        this.m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.Code).Text = gpDefine.Code.ToString();
                    }
                }
            }
            // Commits the combo text to the cell after the code cells have been updated.
            this.m_dgvGroupPolicy.EndCurrentEdit();
        }

        /// <summary>
        /// When the group-name cell of a row without an SN is edited, numbers the row and stores
        /// the selected group's code, so a new row gets its SN and GroupCode together.
        /// </summary>
        private void m_dgvGroupPolicy_EditRow(object Sender, Grid.EditRowEventArgs e)
        {
            if (m_IsLoaded)
            {
                int row = this.m_dgvGroupPolicy.ActiveCell.Row;
                int col = this.m_dgvGroupPolicy.ActiveCell.Col;
                if (this.m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.SN).Text.Equals(string.Empty) && col == (int)EAppActivateGroupPolicyColName.GropuPolicyName)
                {
                    this.m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.SN).Text = row.ToString();
                    ComboBox combox = this.m_dgvGroupPolicy.ComboBox(col);
                    CSystemOptionalDefine optionalDefine = this.m_ManagerPlatform.SystemOptionalManager[combox.SelectedIndex];
                    if (optionalDefine != null)
                    {
                        this.m_dgvGroupPolicy.Cell(row, (int)EAppActivateGroupPolicyColName.GroupCode).Text = optionalDefine.Code.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Picking a brand name fills the whole row from brand-list row SelectedIndex: the ID, the
        /// name and that list row's own flag values.
        /// </summary>
        private void m_dgvBrands_ComboClick(object Sender, Grid.ComboClickEventArgs e)
        {
            int row = this.m_dgvBrands.ActiveCell.Row;
            int col = this.m_dgvBrands.ActiveCell.Col;
            if (col == 7)
            {
                ComboBox combox = this.m_dgvBrands.ComboBox(col);
                DataRow findRow = m_TempBrandTable.Rows[combox.SelectedIndex];
                SetAppBrandGridValue(row, findRow);
            }
        }

        private void m_dgvBrands_EditRow(object Sender, Grid.EditRowEventArgs e)
        {

        }

        /// <summary>
        /// The count field is usable only while computers are to be registered; the handler does
        /// nothing while m_ViewControl.IsUpdating.
        /// </summary>
        private void m_chkRecComputer_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_ViewControl.IsUpdating)
            {
                if (m_chkRecComputer.Checked)
                {
                    this.m_A_ComputerAmount.Enabled = true;
                }
                else
                {
                    this.m_A_ComputerAmount.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Applies the same rule to the main account's computer count.
        /// </summary>
        private void m_chkRecComputerByEA_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_ViewControl.IsUpdating)
            {
                if (m_chkRecComputerByEA.Checked)
                {
                    this.m_E_ComputerAmount.Enabled = true;
                }
                else
                {
                    this.m_E_ComputerAmount.Enabled = false;
                }
            }
        }
    }
}
