/*
 * Manages the child accounts of one parent account in a modal window. The upper grid lists the
 * children, and the lower grid lists every product the parent owns, showing how the selected child
 * uses each one. Product state lives in a DataTable keyed by product RID, and that table is the
 * buffer between the lower grid and the child account objects. The constructor builds the table
 * and both grid layouts, and ShowView sets the parent, fills both grids and blocks until the
 * window closes. Cell edits go to the account object (upper grid) or to the table (lower grid)
 * when a cell is left. Save, row changes and closing move table changes onto the children and ask
 * before anything is lost.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Albelia.Common.Client.View
{
    public partial class frmChildAccount : Form
    {
        /// <summary>
        /// 帐号管理平台服务
        /// </summary>
        private CAccountManagerPlatform m_ManagerPlatform = null;

        /// <summary>
        /// Replaced in the constructor by the container the caller passes in; the password reset
        /// uses its SecurityManager.
        /// </summary>
        private quaveTia.Common.CHelperContainer m_HelperContainer = new quaveTia.Common.CHelperContainer();

        /// <summary>
        /// 帐号定义
        /// </summary>
        private CAccountDefine m_ParentAccount = null;
        
        /// <summary>
        /// 应用帮助类
        /// </summary>
        private CAppHelper m_AppHelper = null;

        /// <summary>
        /// 加载完毕
        /// </summary>
        private bool m_IsLoaded = false;

        /// <summary>
        /// Stays false while the product grid is cleared and refilled, so m_dgvAccountApp_LeaveCell
        /// does not copy half-loaded cells back into m_TempProductTable. It also lets
        /// CancelAccountEdit hold off product edit handling until LoadAccountProductList sets it
        /// again.
        /// </summary>
        private bool m_IsLoadedProduct = false;
        /// <summary>
        /// 临时产品表
        /// </summary>
        private DataTable m_TempProductTable = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AAppHelper">应用帮助类</param>
        /// <param name="AManagerPlatform">帐号管理平台服务</param>
        public frmChildAccount(CAppHelper AAppHelper, CAccountManagerPlatform AManagerPlatform, quaveTia.Common.CHelperContainer AHelperContainer)
        {
            // Must run first, because every later step works on the grids and toolbar that
            // InitializeComponent creates.
            InitializeComponent();
            m_AppHelper = AAppHelper;
            m_ManagerPlatform = AManagerPlatform;
            m_HelperContainer = AHelperContainer;
            // The table must exist before any load, because SetTempTable and
            // SetAccountProductEditValue look rows up in it by primary key.
            CreateSchema();
            Init();
        }

        /// <summary>
        /// 初始化Schema
        /// </summary>
        protected void CreateSchema()
        {
            // On a second call the same table object is kept. Its rows and then its columns are
            // cleared, so the column list below is always built from scratch and is never
            // duplicated.
            if (m_TempProductTable == null)
            {
                m_TempProductTable = new DataTable();
            }
            else
            {
                m_TempProductTable.Clear();
                m_TempProductTable.Columns.Clear();
            }
            //产品序列号
            m_TempProductTable.Columns.Add("m_rid", typeof(long));
            //行号
            m_TempProductTable.Columns.Add("m_sn", typeof(long));
            //产品授权Code
            m_TempProductTable.Columns.Add("m_user_app_id", typeof(string));
            //帐号CODE
            m_TempProductTable.Columns.Add("m_account_code", typeof(string));
            //产品ID
            m_TempProductTable.Columns.Add("m_app_id", typeof(string));
            //使用次数
            m_TempProductTable.Columns.Add("m_usedegree", typeof(int));
            //验证模式
            m_TempProductTable.Columns.Add("m_verifymode", typeof(int));
            //验证码
            m_TempProductTable.Columns.Add("m_verifycode", typeof(string));
            //是否激活
            m_TempProductTable.Columns.Add("m_isactivate", typeof(bool));
            //开始日期
            m_TempProductTable.Columns.Add("m_begin_date", typeof(DateTime));
            //结束日期
            m_TempProductTable.Columns.Add("m_end_date", typeof(DateTime));
            //有效期
            m_TempProductTable.Columns.Add("m_usefullife", typeof(int));
            //是否绑定机器
            m_TempProductTable.Columns.Add("m_isbindmac", typeof(bool));
            //绑定机器ID
            m_TempProductTable.Columns.Add("m_machine_id", typeof(string));
            //机器CODE
            m_TempProductTable.Columns.Add("m_machine_code", typeof(string));
            //是否选中产品
            m_TempProductTable.Columns.Add(TempUserAppTable.IsSelect, typeof(bool));

            // Making m_rid the primary key is what lets Rows.Find(rid) work in SetTempTable and
            // SetAccountProductEditValue. Adding a second row with an RID already present would
            // throw a ConstraintException, so SetTempTable looks the row up before it creates one.
            DataColumn[] TempKeys = new DataColumn[1];
            TempKeys[0] = m_TempProductTable.Columns["m_rid"];
            m_TempProductTable.PrimaryKey = TempKeys;
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        private void Init()
        {
            InitAccountDefineView();
            InitAccountAppView();
        }

        /// <summary>
        /// 初始化帐号界面
        /// </summary>
        private void InitAccountDefineView()
        {
            // Replaces the designer font, so both grids show Arial at runtime and not the font set
            // in the designer file.
            m_dgvAccount.DefaultFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            m_dgvAccount.PageSetup.TopMargin = 1.5F;
            m_dgvAccount.PageSetup.CenterHorizontally = true;
            m_dgvAccount.PageSetup.PrintGridLines = true;
            m_dgvAccount.PageSetup.PrintFixedRow = true;
            m_dgvAccount.ExtendLastCol = true;
            m_dgvAccount.DisplayRowArrow = true;
            CAppHelper.SetGridColor(m_dgvAccount);
            // Row 0 is the header and column 0 is the row-arrow column, so this gives 200 data
            // rows and data columns 1 to 40. The column numbers set below are the same numbers
            // that SetAccountValue writes and SetAccountEditValue switches on. Moving a column
            // here means changing those methods too.
            m_dgvAccount.Rows = 201;
            m_dgvAccount.Cols = 41;
            //序号
            m_dgvAccount.Cell(0, 1).Text = quaveTia.Common.CCommonOperation.LanguageConvert("序号");
            //帐号
            m_dgvAccount.Cell(0, 18).Text = quaveTia.Common.CCommonOperation.LanguageConvert("帐号");
            //登录名
            m_dgvAccount.Cell(0, 20).Text = quaveTia.Common.CCommonOperation.LanguageConvert("登录名");
            //客户中文名
            m_dgvAccount.Cell(0, 21).Text = quaveTia.Common.CCommonOperation.LanguageConvert("客户中文名");
            //客户英文名
            m_dgvAccount.Cell(0, 22).Text = quaveTia.Common.CCommonOperation.LanguageConvert("客户英文名");
            //帐号服务器
            m_dgvAccount.Cell(0, 23).Text = quaveTia.Common.CCommonOperation.LanguageConvert("帐号服务器");
            //ServerID
            m_dgvAccount.Cell(0, 24).Text = quaveTia.Common.CCommonOperation.LanguageConvert("ServerID");
            //厂牌ID
            m_dgvAccount.Cell(0, 25).Text = quaveTia.Common.CCommonOperation.LanguageConvert("厂牌ID");
            //拥有厂牌
            m_dgvAccount.Cell(0, 26).Text = quaveTia.Common.CCommonOperation.LanguageConvert("拥有厂牌");
            //允许调试厂牌
            m_dgvAccount.Cell(0, 27).Text = quaveTia.Common.CCommonOperation.LanguageConvert("允许调试厂牌");
            //地址
            m_dgvAccount.Cell(0, 31).Text = quaveTia.Common.CCommonOperation.LanguageConvert("地址");
            //传真
            m_dgvAccount.Cell(0, 32).Text = quaveTia.Common.CCommonOperation.LanguageConvert("传真");
            //固定电话
            m_dgvAccount.Cell(0, 33).Text = quaveTia.Common.CCommonOperation.LanguageConvert("固定电话");
            //移动电话
            m_dgvAccount.Cell(0, 34).Text = quaveTia.Common.CCommonOperation.LanguageConvert("移动电话");
            //联系人
            m_dgvAccount.Cell(0, 35).Text = quaveTia.Common.CCommonOperation.LanguageConvert("联系人");
            //邮箱
            m_dgvAccount.Cell(0, 36).Text = quaveTia.Common.CCommonOperation.LanguageConvert("邮箱");
            //网址
            m_dgvAccount.Cell(0, 37).Text = quaveTia.Common.CCommonOperation.LanguageConvert("网址");
            //备注
            m_dgvAccount.Cell(0, 40).Text = quaveTia.Common.CCommonOperation.LanguageConvert("备注");
            //会员等级
            m_dgvAccount.Cell(0, 19).Text = quaveTia.Common.CCommonOperation.LanguageConvert("会员等级");
            //激活
            m_dgvAccount.Cell(0, 16).Text = quaveTia.Common.CCommonOperation.LanguageConvert("激活");
            //状态
            m_dgvAccount.Cell(0, 2).Text = quaveTia.Common.CCommonOperation.LanguageConvert("状态");
            //网站会员
            m_dgvAccount.Cell(0, 17).Text = quaveTia.Common.CCommonOperation.LanguageConvert("网站会员");
            //大区
            m_dgvAccount.Cell(0, 28).Text = quaveTia.Common.CCommonOperation.LanguageConvert("大区"); 
            //城市
            m_dgvAccount.Cell(0, 29).Text = quaveTia.Common.CCommonOperation.LanguageConvert("城市");
            //时区
            m_dgvAccount.Cell(0, 30).Text = quaveTia.Common.CCommonOperation.LanguageConvert("时区");
            //网站区域
            m_dgvAccount.Cell(0, 38).Text = quaveTia.Common.CCommonOperation.LanguageConvert("网站区域");
            //网站会员类别
            m_dgvAccount.Cell(0, 39).Text = quaveTia.Common.CCommonOperation.LanguageConvert("网站会员类别");

            //StateID
            m_dgvAccount.Cell(0, 9).Text = quaveTia.Common.CCommonOperation.LanguageConvert("StateID");
            //Begin_Date
            m_dgvAccount.Cell(0, 4).Text = quaveTia.Common.CCommonOperation.LanguageConvert("Begin_Date");
            //End_Date
            m_dgvAccount.Cell(0, 5).Text = quaveTia.Common.CCommonOperation.LanguageConvert("End_Date");
            //UserID
            m_dgvAccount.Cell(0, 6).Text = quaveTia.Common.CCommonOperation.LanguageConvert("UserID");
            //Password
            m_dgvAccount.Cell(0, 10).Text = quaveTia.Common.CCommonOperation.LanguageConvert("Password");
            //UserType
            m_dgvAccount.Cell(0, 11).Text = quaveTia.Common.CCommonOperation.LanguageConvert("UserType");
            //UserGroup
            m_dgvAccount.Cell(0, 12).Text = quaveTia.Common.CCommonOperation.LanguageConvert("UserGroup");
            //BizAssociatorType
            m_dgvAccount.Cell(0, 13).Text = quaveTia.Common.CCommonOperation.LanguageConvert("BizAssociatorType");
            //PartAssociatorType
            m_dgvAccount.Cell(0, 14).Text = quaveTia.Common.CCommonOperation.LanguageConvert("PartAssociatorType");
            //GradeID
            m_dgvAccount.Cell(0, 15).Text = quaveTia.Common.CCommonOperation.LanguageConvert("GradeID");
            //RID
            m_dgvAccount.Cell(0, 3).Text = quaveTia.Common.CCommonOperation.LanguageConvert("RID");
            //AreaID
            m_dgvAccount.Cell(0, 7).Text = "m_area_id";
            //CityID
            m_dgvAccount.Cell(0, 8).Text = "m_city_id";

            //会员等级
            m_dgvAccount.Column(19).CellType = FlexCell.CellTypeEnum.ComboBox;
            //服务器
            m_dgvAccount.Column(23).CellType = FlexCell.CellTypeEnum.ComboBox;
            //大区
            m_dgvAccount.Column(28).CellType = FlexCell.CellTypeEnum.ComboBox;
            //城市
            m_dgvAccount.Column(29).CellType = FlexCell.CellTypeEnum.ComboBox;

            //激活
            m_dgvAccount.Column(16).CellType = FlexCell.CellTypeEnum.CheckBox;
            //是否网站会员
            m_dgvAccount.Column(17).CellType = FlexCell.CellTypeEnum.CheckBox;

            //状态
            m_dgvAccount.Column(2).CellType = FlexCell.CellTypeEnum.ComboBox;
            

            #region 控制列显示
            // Hidden columns still hold data that the code reads. Column 3 holds the RID, column 9
            // holds the numeric state that SetAccountEditValue parses, columns 7 and 8 hold area
            // and city IDs, and column 10 holds the password. They are hidden, not removed, so
            // that code can keep reading them.
            m_dgvAccount.Column(1).Visible = true;
            m_dgvAccount.Column(18).Visible = true;
            m_dgvAccount.Column(20).Visible = true;
            
            m_dgvAccount.Column(23).Visible = false;
            m_dgvAccount.Column(24).Visible = false;
            m_dgvAccount.Column(21).Visible = false;
            m_dgvAccount.Column(22).Visible = false;
            m_dgvAccount.Column(31).Visible = false;
            m_dgvAccount.Column(32).Visible = false;
            m_dgvAccount.Column(33).Visible = false;
            m_dgvAccount.Column(34).Visible = false;
            m_dgvAccount.Column(35).Visible = false;
            m_dgvAccount.Column(36).Visible = false;
            m_dgvAccount.Column(37).Visible = false;
            m_dgvAccount.Column(40).Visible = true;
            m_dgvAccount.Column(19).Visible = true;
            m_dgvAccount.Column(16).Visible = true;
            m_dgvAccount.Column(2).Visible = false;

            m_dgvAccount.Column(9).Visible = false;
            m_dgvAccount.Column(4).Visible = false;
            m_dgvAccount.Column(5).Visible = false;
            m_dgvAccount.Column(6).Visible = false;
            m_dgvAccount.Column(10).Visible = false;
            m_dgvAccount.Column(11).Visible = false;
            m_dgvAccount.Column(12).Visible = false;
            m_dgvAccount.Column(13).Visible = false;
            m_dgvAccount.Column(14).Visible = false;
            m_dgvAccount.Column(15).Visible = false;
            m_dgvAccount.Column(3).Visible = false;


            m_dgvAccount.Column(7).Visible = false;
            m_dgvAccount.Column(8).Visible = false;
            m_dgvAccount.Column(28).Visible = true;
            m_dgvAccount.Column(29).Visible = true;
            m_dgvAccount.Column(17).Visible = true;
            m_dgvAccount.Column(38).Visible = true;
            m_dgvAccount.Column(39).Visible = true;
            m_dgvAccount.Column(30).Visible = true;
            #endregion
            #region 调整列宽
            //序号
            m_dgvAccount.Column(0).Width = 15;
            // Hidden columns get a token width of 10, and visible text columns mostly get 80 or
            // 100.
            m_dgvAccount.Column(1).Width = 30;
            m_dgvAccount.Column(18).Width = 80;
            //登录名
            m_dgvAccount.Column(20).Width = 80;
            //ServerID
            m_dgvAccount.Column(24).Width = 10;
            m_dgvAccount.Column(23).Width = 80;
            m_dgvAccount.Column(21).Width = 80;
            m_dgvAccount.Column(22).Width = 80;
            m_dgvAccount.Column(31).Width = 80;
            m_dgvAccount.Column(32).Width = 80;
            m_dgvAccount.Column(33).Width = 80;
            m_dgvAccount.Column(34).Width = 80;
            m_dgvAccount.Column(35).Width = 80;
            m_dgvAccount.Column(36).Width = 80;
            m_dgvAccount.Column(37).Width = 80;
            m_dgvAccount.Column(40).Width = 80;
            m_dgvAccount.Column(19).Width = 80;
            m_dgvAccount.Column(16).Width = 40;
            //状态
            m_dgvAccount.Column(2).Width = 60;
            m_dgvAccount.Column(9).Width = 10;
            m_dgvAccount.Column(4).Width = 10;
            m_dgvAccount.Column(5).Width = 10;
            m_dgvAccount.Column(6).Width = 10;
            m_dgvAccount.Column(10).Width = 10;
            m_dgvAccount.Column(11).Width = 10;
            m_dgvAccount.Column(12).Width = 10;
            m_dgvAccount.Column(13).Width = 10;
            m_dgvAccount.Column(14).Width = 10;
            m_dgvAccount.Column(15).Width = 10;
            m_dgvAccount.Column(3).Width = 10;
            m_dgvAccount.Column(17).Width = 40;
            m_dgvAccount.Column(7).Width = 10;
            m_dgvAccount.Column(8).Width = 10;
            m_dgvAccount.Column(28).Width = 100;
            m_dgvAccount.Column(29).Width = 100;
            m_dgvAccount.Column(38).Width = 100;
            m_dgvAccount.Column(39).Width = 100;
            m_dgvAccount.Column(30).Width = 80;
            #endregion
            // Fills the drop-down list of the state column (2), which shows the state name
            // matching the numeric value kept in hidden column 9.
            FlexCell.ComboBox cbxState = m_dgvAccount.ComboBox(2);
            m_AppHelper.SetAccountStateCombox(cbxState);
        }

        /// <summary>
        /// 初始化账号产品界面
        /// </summary>
        private void InitAccountAppView()
        {
            // Same page and colour setup as the account grid. The 24 columns give data columns 1
            // to 23, and these numbers must match SetAccountProductGridValue and
            // SetAccountProductEditValue.
            m_dgvAccountApp.DefaultFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            m_dgvAccountApp.PageSetup.TopMargin = 1.5F;
            m_dgvAccountApp.PageSetup.CenterHorizontally = true;
            m_dgvAccountApp.PageSetup.PrintGridLines = true;
            m_dgvAccountApp.PageSetup.PrintFixedRow = true;
            m_dgvAccountApp.ExtendLastCol = true;
            m_dgvAccountApp.DisplayRowArrow = true;
            CAppHelper.SetGridColor(m_dgvAccountApp);
            m_dgvAccountApp.Rows = 201;
            m_dgvAccountApp.Cols = 24;
            //序号
            m_dgvAccountApp.Cell(0, 1).Text = quaveTia.Common.CCommonOperation.LanguageConvert("序号");
            //应用系统
            m_dgvAccountApp.Cell(0, 10).Text = quaveTia.Common.CCommonOperation.LanguageConvert("应用系统");
            //说明
            m_dgvAccountApp.Cell(0, 7).Text = quaveTia.Common.CCommonOperation.LanguageConvert("说明");
            //授权码
            m_dgvAccountApp.Cell(0, 13).Text = quaveTia.Common.CCommonOperation.LanguageConvert("授权码");
            //签名
            m_dgvAccountApp.Cell(0, 11).Text = quaveTia.Common.CCommonOperation.LanguageConvert("签名");
            //发放
            m_dgvAccountApp.Cell(0, 12).Text = quaveTia.Common.CCommonOperation.LanguageConvert("发放");
            //绑定
            m_dgvAccountApp.Cell(0, 9).Text = quaveTia.Common.CCommonOperation.LanguageConvert("绑定");
            //设备ID
            m_dgvAccountApp.Cell(0, 20).Text = quaveTia.Common.CCommonOperation.LanguageConvert("设备ID");
            //激活
            m_dgvAccountApp.Cell(0, 8).Text = quaveTia.Common.CCommonOperation.LanguageConvert("激活");
            //校验模式
            m_dgvAccountApp.Cell(0, 21).Text = quaveTia.Common.CCommonOperation.LanguageConvert("校验模式");
            //VerifyMode
            m_dgvAccountApp.Cell(0, 6).Text = quaveTia.Common.CCommonOperation.LanguageConvert("VerifyMode");
            //用户数
            m_dgvAccountApp.Cell(0, 22).Text = quaveTia.Common.CCommonOperation.LanguageConvert("用户数");
            //有效性方式
            m_dgvAccountApp.Cell(0, 15).Text = quaveTia.Common.CCommonOperation.LanguageConvert("有效性方式");
            //m_availability_mode
            m_dgvAccountApp.Cell(0, 14).Text = "m_availability_mode";
            //已用次数
            m_dgvAccountApp.Cell(0, 23).Text = quaveTia.Common.CCommonOperation.LanguageConvert("已用次数");
            //有效期(月)
            m_dgvAccountApp.Cell(0, 16).Text = quaveTia.Common.CCommonOperation.LanguageConvert("有效期(月)");
            //开始日期
            m_dgvAccountApp.Cell(0, 17).Text = quaveTia.Common.CCommonOperation.LanguageConvert("开始日期");
            //结束日期
            m_dgvAccountApp.Cell(0, 18).Text = quaveTia.Common.CCommonOperation.LanguageConvert("结束日期");
            //RID
            m_dgvAccountApp.Cell(0, 2).Text = quaveTia.Common.CCommonOperation.LanguageConvert("RID");
            //UserAppID
            m_dgvAccountApp.Cell(0, 3).Text = quaveTia.Common.CCommonOperation.LanguageConvert("UserAppID");
            //AccountCode
            m_dgvAccountApp.Cell(0, 4).Text = quaveTia.Common.CCommonOperation.LanguageConvert("AccountCode");
            //AppID
            m_dgvAccountApp.Cell(0, 5).Text = quaveTia.Common.CCommonOperation.LanguageConvert("AppID");
            //MachineID
            m_dgvAccountApp.Cell(0, 19).Text = quaveTia.Common.CCommonOperation.LanguageConvert("MachineID");

            //激活
            m_dgvAccountApp.Column(8).CellType = FlexCell.CellTypeEnum.CheckBox;
            //绑定设备
            m_dgvAccountApp.Column(9).CellType = FlexCell.CellTypeEnum.CheckBox;
            //授权码
            m_dgvAccountApp.Column(13).CellType = FlexCell.CellTypeEnum.Button;

            //锁住应用系统
            m_dgvAccountApp.Column(10).Locked = true;
            //锁住校验模式
            m_dgvAccountApp.Column(21).Locked = true;
            //控制列显示
            m_dgvAccountApp.Column(1).Visible = true;
            // Only row number, application name, authorization code, signature, verify mode name,
            // binding and activation are shown. The rest, such as RID (2), AppID (5) and machine
            // ID (19), stay hidden because they act as keys or saved values.
            m_dgvAccountApp.Column(10).Visible = true;
            m_dgvAccountApp.Column(7).Visible = false;
            m_dgvAccountApp.Column(13).Visible = true;
            m_dgvAccountApp.Column(11).Visible = true;
            m_dgvAccountApp.Column(12).Visible = false;
            m_dgvAccountApp.Column(21).Visible = true;
            m_dgvAccountApp.Column(9).Visible = true;
            m_dgvAccountApp.Column(20).Visible = false;
            m_dgvAccountApp.Column(19).Visible = false;
            m_dgvAccountApp.Column(6).Visible = false;
            m_dgvAccountApp.Column(8).Visible = true;
            m_dgvAccountApp.Column(22).Visible = false;
            m_dgvAccountApp.Column(16).Visible = false;
            m_dgvAccountApp.Column(17).Visible = false;
            m_dgvAccountApp.Column(18).Visible = false;
            m_dgvAccountApp.Column(2).Visible = false;
            m_dgvAccountApp.Column(3).Visible = false;
            m_dgvAccountApp.Column(4).Visible = false;
            m_dgvAccountApp.Column(5).Visible = false;
            m_dgvAccountApp.Column(14).Visible = false;
            m_dgvAccountApp.Column(15).Visible = false;
            m_dgvAccountApp.Column(23).Visible = false;

            //设置列宽
            m_dgvAccountApp.Column(0).Width = 15;
            // Application name, authorization code and signature get the widest columns, and
            // hidden key columns get 10.
            m_dgvAccountApp.Column(1).Width = 30;
            m_dgvAccountApp.Column(10).Width = 240;
            m_dgvAccountApp.Column(7).Width = 10;
            m_dgvAccountApp.Column(13).Width = 260;
            m_dgvAccountApp.Column(11).Width = 260;
            m_dgvAccountApp.Column(12).Width = 10;
            m_dgvAccountApp.Column(21).Width = 80;
            m_dgvAccountApp.Column(6).Width = 10;
            m_dgvAccountApp.Column(8).Width = 40;
            m_dgvAccountApp.Column(22).Width = 60;
            m_dgvAccountApp.Column(16).Width = 40;
            m_dgvAccountApp.Column(9).Width = 40;
            m_dgvAccountApp.Column(19).Width = 10;
            m_dgvAccountApp.Column(20).Width = 140;
            m_dgvAccountApp.Column(17).Width = 80;
            m_dgvAccountApp.Column(18).Width = 80;
            m_dgvAccountApp.Column(2).Width = 10;
            m_dgvAccountApp.Column(3).Width = 10;
            m_dgvAccountApp.Column(4).Width = 10;
            m_dgvAccountApp.Column(5).Width = 10;
            m_dgvAccountApp.Column(14).Width = 10;
            m_dgvAccountApp.Column(15).Width = 80;
            m_dgvAccountApp.Column(23).Width = 40;
        }

        /// <summary>
        /// 打开
        /// </summary>
        public void ShowView(CAccountDefine AParentAccount)
        {
            // The parent must be stored before loading, because SetTempTable, GetAccountDefine and
            // every toolbar handler work through m_ParentAccount. ShowDialog blocks, so the caller
            // gets control back only after the window closes and FormClosing has run
            // CheckModifiedData.
            m_ParentAccount = AParentAccount;
            LoadAccountList(AParentAccount);
            this.ShowDialog();
        }

        /// <summary>
        /// 加载账号列表
        /// </summary>
        /// <param name="AParentAccount">父账号定义</param>
        private void LoadAccountList(CAccountDefine AParentAccount)
        {
            // Cleared so that the LeaveCell, EnterRow and CheckModifiedData handlers ignore the
            // events raised while the grid is rebuilt.
            m_IsLoaded = false;
            try
            {
                // Account code (18) and grade (19) are kept read-only for the user, so they are
                // unlocked here only while the loader writes into them and are locked again in the
                // finally block.
                m_dgvAccount.Column(18).Locked = false;
                m_dgvAccount.Column(19).Locked = false;
                CGridHelper.ClearGrid(m_dgvAccount);
                CAccountList AccountList = AParentAccount.GetChildAccount();
                // Grid rows start at 1 because row 0 is the header. With three children, rows 1, 2
                // and 3 are filled in the order GetChildAccount returns them.
                int i = 0;
                foreach (CAccountDefine AccountDefine in AccountList)
                {
                    i = i + 1;
                    SetAccountValue(i, AccountDefine);
                }
                // Makes the first child the active row, which GetAccountDefine reads. m_IsLoaded
                // is still false here, so m_dgvAccount_EnterRow ignores any event this raises, and
                // the product grid is instead loaded in the finally block.
                m_dgvAccount.Cell(1, 0).SetFocus();
            }
            finally
            {
                m_dgvAccount.Column(18).Locked = true;
                m_dgvAccount.Column(19).Locked = true;
                m_dgvAccount.AutoRedraw = true;
                m_dgvAccount.Refresh();
                // Set before the product list loads, so later edits on the account grid are
                // processed. The product grid reloads even if filling the account grid threw.
                m_IsLoaded = true;

                LoadAccountProductList(AParentAccount);
            }
        }

        /// <summary>
        /// 设置帐号表格的值
        /// </summary>
        /// <param name="Row">行号</param>
        /// <param name="AccountDefine">账号定义</param>
        private void SetAccountValue(int Row, CAccountDefine AccountDefine)
        {
            // Booleans are written as their ToString text ("True"/"False"), which
            // CCommonOperation.ToBool reads back for the checkbox columns 16 and 17.
            m_dgvAccount.Cell(Row, 1).Text = AccountDefine.SN.ToString();
            m_dgvAccount.Cell(Row, 6).Text = AccountDefine.UserID;
            m_dgvAccount.Cell(Row, 10).Text = AccountDefine.Password;
            m_dgvAccount.Cell(Row, 18).Text = AccountDefine.AccountCode;
            m_dgvAccount.Cell(Row, 20).Text = AccountDefine.LoginName;
            m_dgvAccount.Cell(Row, 40).Text = AccountDefine.Remark;
            m_dgvAccount.Cell(Row, 16).Text = AccountDefine.IsActivate.ToString();

            // The grade name is written only when a grade object exists; otherwise column 19 keeps
            // whatever text the cell already held.
            CAssociatorGrade AssGrade = AccountDefine.GetAssGrade();
            if (AssGrade != null)
            {
                m_dgvAccount.Cell(Row, 19).Text = AssGrade.Name;
            }

            m_dgvAccount.Cell(Row, 3).Text = AccountDefine.RID.ToString();
            // The state goes in twice: the display name into column 2 and the raw number into
            // hidden column 9. Column 9 is the value that case 9 of SetAccountEditValue compares
            // with the account.
            string StateName = m_AppHelper.GetAccountState((EAccountState)AccountDefine.State);
            m_dgvAccount.Cell(Row, 2).Text = StateName;
            m_dgvAccount.Cell(Row, 9).Text = AccountDefine.State.ToString();
            m_dgvAccount.Cell(Row, 17).Text = AccountDefine.IsWebUser.ToString();

            // Area and city are stored as IDs in hidden columns 7 and 8. Visible columns 28 and 29
            // are not written here.
            m_dgvAccount.Cell(Row, 7).Text = AccountDefine.AreaID.ToString();
            m_dgvAccount.Cell(Row, 8).Text = AccountDefine.CityID.ToString();
            m_dgvAccount.Cell(Row, 30).Text = AccountDefine.ZoneCode;
            m_dgvAccount.Cell(Row, 38).Text = AccountDefine.WebAreaName;
            m_dgvAccount.Cell(Row, 39).Text = AccountDefine.UserSort;
        }

        /// <summary>
        /// 加载产品列表
        /// </summary>
        /// <param name="AParentAccount">父账号</param>
        private void LoadAccountProductList(CAccountDefine AParentAccount)
        {
            // Cleared so that m_dgvAccountApp_LeaveCell skips the events raised while rows are
            // cleared and rewritten.
            m_IsLoadedProduct = false;
            try
            {
                // Application name (10) and verify mode name (21) are read-only for the user. They
                // are unlocked only for this fill and locked again in the finally block.
                m_dgvAccountApp.Column(10).Locked = false;
                m_dgvAccountApp.Column(21).Locked = false;
                CGridHelper.ClearGrid(m_dgvAccountApp);
                m_dgvAccountApp.AutoRedraw = false;
                // With no parent the grid is just left empty. Otherwise there is one grid row per
                // parent product, with product i placed in grid row i + 1 below the header.
                if (AParentAccount != null)
                {
                    // Called before ProductCount and GetProduct are read, so the loop runs over
                    // the parent's product list as GetAppList leaves it.
                    AParentAccount.GetAppList();

                    for (int i = 0; i < AParentAccount.ProductCount; i++)
                    {
                        CAccountApp Product = AParentAccount.GetProduct(i);
                        SetTempTable(i + 1, Product);
                    }
                }
            }
            finally
            {
                // The finally block restores focus, redraw, the column locks and the loaded flag
                // even when filling throws, so the grid is never left unlocked or without redraw.
                m_dgvAccountApp.Cell(1, 0).SetFocus();
                m_dgvAccountApp.AutoRedraw = true;
                m_dgvAccountApp.Refresh();
                m_dgvAccountApp.Column(10).Locked = true;
                m_dgvAccountApp.Column(21).Locked = true;
                m_IsLoadedProduct = true;
            }
        }

        /// <summary>
        /// 设置临时表
        /// </summary>
        /// <param name="GridRowIndex">行索引</param>
        /// <param name="AProduct">产品定义</param>
        private void SetTempTable(int GridRowIndex, CAccountApp AProduct)
        {
            // Each grid row mixes two sources: product fields from the parent's product, and how
            // the active child uses it, found by AppID. If no child is selected, nothing is added
            // and the grid row stays blank.
            CAccountDefine AccountDefine = GetAccountDefine();
            if (AccountDefine != null)
            {
                // An existing row with the same RID is reused. Callers that switch accounts clear
                // the table first, while toolStripButton1_Click does not, so after adding a child
                // the existing rows only get a new overlay.
                DataRow row = m_TempProductTable.Rows.Find(AProduct.RID);
                if (row == null)
                {
                    // Product-level fields are copied only when the row is first created. A reused
                    // row keeps its earlier dates, counts and verify mode.
                    row = m_TempProductTable.NewRow();
                    row["m_rid"] = AProduct.RID;
                    row["m_sn"] = AProduct.SN;
                    row["m_isactivate"] = AProduct.IsActivate;
                    row["m_user_app_id"] = AProduct.UserAppID;
                    row["m_app_id"] = AProduct.AppID;
                    row["m_verifymode"] = (int)AProduct.VerifyMode;
                    row["m_usedegree"] = AProduct.Usedegree;
                    row["m_begin_date"] = AProduct.BeginDate;
                    row["m_end_date"] = AProduct.EndDate;
                    row["m_usefullife"] = AProduct.Usefullife;
                    m_TempProductTable.Rows.Add(row);
                }

                // Example: a product with AppID "A" that the child also has takes the child's
                // account code, activation, authorization code, binding and machine ID, and is
                // marked selected.
                CAccountApp accountApp = AccountDefine.GetProductByAppID(AProduct.AppID);
                if (accountApp != null)
                {
                    row["m_account_code"] = accountApp.AccountCode;
                    row["m_isactivate"] = accountApp.IsActivate;
                    row["m_verifycode"] = accountApp.VerifyCode;
                    row["m_isbindmac"] = accountApp.IsBindMc;
                    row["m_machine_id"] = accountApp.MachineID;

                    // The device is resolved against the parent's machine list. An ID the parent
                    // does not know gives an empty machine code, and the grid then shows no
                    // device.
                    CAccountMac Mac = m_ParentAccount.GetMacByID(accountApp.MachineID);
                    if (Mac != null)
                    {
                        row["m_machine_code"] = Mac.MachineCode;
                    }
                    else
                    {
                        row["m_machine_code"] = string.Empty;
                    }
                    row[TempUserAppTable.IsSelect] = true;
                }
                else
                {
                    // A product the child lacks gets the child's own account code, so SaveToChild
                    // can still find the child if the user activates it later. Activation keeps
                    // the value copied from the parent's product, or the row's earlier value if
                    // the row was reused.
                    row["m_account_code"] = AccountDefine.AccountCode;
                    row["m_verifycode"] = string.Empty;
                    row["m_isbindmac"] = false;
                    row["m_machine_id"] = string.Empty;
                    row[TempUserAppTable.IsSelect] = false;
                }
                // Marks the row unchanged, so GetChanges in SaveToChild and CheckModifiedData
                // report only what the user edits afterwards. Without this, every loaded row would
                // count as modified, and leaving a row would always ask to save.
                row.AcceptChanges();
                SetAccountProductGridValue(GridRowIndex, row);
            }
        }

        /// <summary>
        /// 账户产品表格赋值
        /// </summary>
        /// <param name="AGridRowIndex">Grid行索引</param>
        /// <param name="ARow">数据行</param>
        private void SetAccountProductGridValue(int AGridRowIndex, DataRow ARow)
        {
            // Numbers and booleans go through ExConvert and are written back as text. Dates are
            // shown as year-month-day with hyphens, and both the verify mode name (21) and its
            // number (6) are written.
            m_dgvAccountApp.Cell(AGridRowIndex, 1).Text = quaveTia.Common.ExConvert.ToInt32(ARow["m_sn"]).ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 2).Text = quaveTia.Common.ExConvert.ToInt32(ARow["m_rid"]).ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 4).Text = ARow["m_account_code"].ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 3).Text = ARow["m_user_app_id"].ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 5).Text = ARow["m_app_id"].ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 21).Text = m_AppHelper.GetVerifyModeName((Verify_Mode)quaveTia.Common.ExConvert.ToInt32(ARow["m_verifymode"]));
            m_dgvAccountApp.Cell(AGridRowIndex, 6).Text = quaveTia.Common.ExConvert.ToInt32(ARow["m_verifymode"]).ToString();
            //授权码
            m_dgvAccountApp.Cell(AGridRowIndex, 13).Text = ARow["m_verifycode"].ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 8).Text = quaveTia.Common.ExConvert.ToBoolean(ARow["m_isactivate"]).ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 22).Text = quaveTia.Common.ExConvert.ToInt32(ARow["m_usedegree"]).ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 16).Text = quaveTia.Common.ExConvert.ToInt32(ARow["m_usefullife"].ToString()).ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 17).Text = quaveTia.Common.ExConvert.ToDateTime(ARow["m_begin_date"]).ToString("yyyy-MM-dd");
            m_dgvAccountApp.Cell(AGridRowIndex, 18).Text = quaveTia.Common.ExConvert.ToDateTime(ARow["m_end_date"]).ToString("yyyy-MM-dd");

            // The application name and summary come from the platform's application catalog,
            // looked up by the row's AppID, and not from the table row.
            CAppDefine AppDefine = m_ManagerPlatform.AppDefineManager.QueryAppDefineByID(ARow["m_app_id"].ToString());
            //应用系统
            m_dgvAccountApp.Cell(AGridRowIndex, 10).Text = AppDefine.NameCN;
            //说明信息
            m_dgvAccountApp.Cell(AGridRowIndex, 7).Text = AppDefine.Summarize;
            m_dgvAccountApp.Cell(AGridRowIndex, 9).Text = quaveTia.Common.ExConvert.ToBoolean(ARow["m_isbindmac"]).ToString();
            //设备ID
            m_dgvAccountApp.Cell(AGridRowIndex, 20).CellType = FlexCell.CellTypeEnum.ComboBox;
            m_dgvAccountApp.Cell(AGridRowIndex, 20).Text = ARow["m_machine_code"].ToString();
            m_dgvAccountApp.Cell(AGridRowIndex, 19).Text = ARow["m_machine_id"].ToString();
        }

        /// <summary>
        /// 根据选中行返回帐号定义
        /// </summary>
        /// <returns>账号定义</returns>
        private CAccountDefine GetAccountDefine()
        {
            // Reads the account code from column 18 of the active row and looks it up among the
            // parent's children. Callers treat a null result as "no account selected" and do
            // nothing.
            CAccountDefine AccountDefine = null;
            int CurRow = m_dgvAccount.ActiveCell.Row;
            string AccountCode = m_dgvAccount.Cell(CurRow, 18).Text;
            AccountDefine = m_ParentAccount.FindChildAccount(AccountCode);

            return AccountDefine;
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        private void frmChildAccount_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 建立子账号
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The new child is written into the grid row equal to the new child count, so with
            // three children it lands in row 4. This relies on grid rows following the child list
            // order. The product grid is then rebuilt for whichever account is active.
            CAccountDefine ChildAccount = m_ParentAccount.AddChildAccount();
            if (ChildAccount != null)
            {
                SetAccountValue(m_ParentAccount.ChildCount, ChildAccount);
                LoadAccountProductList(m_ParentAccount);
            }
        }

        /// <summary>
        /// 刷新帐号信息
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            // The table is emptied first, so that SetTempTable rebuilds every product row from the
            // refreshed parent and does not reuse stale rows by RID.
            m_TempProductTable.Clear();
            m_ParentAccount.Refresh();
            m_IsLoaded = false;
            LoadAccountList(m_ParentAccount);
        }

        /// <summary>
        /// 保存按钮事件
        /// </summary>
        private void m_tbAppSave_Click(object sender, EventArgs e)
        {
            // Routes the toolbar save through the same Save used by CheckModifiedData.
            Save();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            //首先刷新帐号的编辑状态
            m_dgvAccount.EndCurrentEdit();
            // The active cell has not raised LeaveCell yet, so after EndCurrentEdit commits the
            // editor text, its value is applied by hand. Without this the last edited cell would
            // be lost.
            SetAccountEditValue(m_dgvAccount.ActiveCell.Row, m_dgvAccount.ActiveCell.Col);

            m_dgvAccountApp.EndCurrentEdit();
            // The same flush for the product grid. It must happen before SaveToChild reads the
            // table changes.
            SetAccountProductEditValue(m_dgvAccountApp.ActiveCell.Row, m_dgvAccountApp.ActiveCell.Col);

            // Table changes must be copied onto the child accounts before the parent persists its
            // children, or product edits would not be saved.
            SaveToChild();
            m_ParentAccount.SaveChild();
        }

        /// <summary>
        /// 将数据保存到子账号中
        /// </summary>
        private void SaveToChild()
        {
            // GetChanges returns null when no row changed since AcceptChanges, so an untouched
            // grid saves no product data. Each changed row finds its child through the account
            // code stored in it, not through the active grid row.
            DataTable modifiedTable = m_TempProductTable.GetChanges();
            if (modifiedTable != null)
            {
                foreach (DataRow ARow in modifiedTable.Rows)
                {
                    string AccountCode = ARow["m_account_code"].ToString();
                    CAccountDefine ChildAccount = m_ParentAccount.FindChildAccount(AccountCode);
                    if (ChildAccount != null)
                    {
                        string AppID = ARow["m_app_id"].ToString();
                        CAccountApp AccountProduct = ChildAccount.GetProductByAppID(AppID);

                        bool IsActivate = quaveTia.Common.ExConvert.ToBoolean(ARow["m_isactivate"]);
                        if (!IsActivate)
                        {
                            bool IsBindMac = quaveTia.Common.ExConvert.ToBoolean(ARow["m_isbindmac"]);
                            string VerifyCode = ARow["m_verifycode"].ToString();
                            // A product that is not activated and has neither a device binding nor
                            // an authorization code is removed from the account instead of being
                            // stored. Otherwise the row is copied onto the account's product.
                            if (!IsBindMac && VerifyCode==string.Empty)
                            {
                                // Removal happens only when the child already has the product. A
                                // product the child never had is simply skipped.
                                if (AccountProduct != null)
                                {
                                    ChildAccount.DeleteApp(AccountProduct);
                                }
                            }
                            else
                            {
                                RowToObject(ChildAccount, AccountProduct, ARow);
                            }
                        }
                        else
                        {
                            // An activated product is written, creating it on the account if
                            // absent, so the active state is recorded.
                            RowToObject(ChildAccount, AccountProduct, ARow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 数据行中得值赋给帐号产品定义
        /// </summary>
        /// <param name="ChildAccount">帐号定义</param>
        /// <param name="AccountProduct">帐号产品定义</param>
        /// <param name="ARow">数据行</param>
        private void RowToObject(CAccountDefine ChildAccount, CAccountApp AccountProduct, DataRow ARow)
        {
            // When the child has no product for this AppID, a new user application is added to it
            // first. Only activation, AppID, binding, machine ID and authorization code are
            // copied; dates and usage counts are left as they are.
            string AppID = ARow["m_app_id"].ToString();
            bool IsActivate = quaveTia.Common.ExConvert.ToBoolean(ARow["m_isactivate"]);
            if (AccountProduct == null)
            {
                AccountProduct = ChildAccount.AddUserApp();
            }
            AccountProduct.IsActivate = IsActivate;
            AccountProduct.AppID = AppID;
            AccountProduct.IsBindMc = quaveTia.Common.ExConvert.ToBoolean(ARow["m_isbindmac"]);
            AccountProduct.MachineID = ARow["m_machine_id"].ToString();
            AccountProduct.VerifyCode = ARow["m_verifycode"].ToString();
        }

        /// <summary>
        /// 单元格离开事件
        /// </summary>
        private void m_dgvAccount_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
            // While m_IsLoaded is false, focus changes made during loading would otherwise write
            // grid text into the account.
            if (m_IsLoaded)
            {
                m_dgvAccount.EndCurrentEdit();
                SetAccountEditValue(e.Row, e.Col);
            }
        }

        /// <summary>
        /// Maps an account grid column to one account property and assigns only when the cell text
        /// differs from the current value. Columns without a case, including the locked code and
        /// grade columns, are ignored. GetAccountDefine uses the active row, which may not be the
        /// Row passed in.
        /// </summary>
        private void SetAccountEditValue(int Row, int Col)
        {
            CAccountDefine AccountDefine = GetAccountDefine();
            if (AccountDefine != null)
            {
                string SQLGridValue = string.Empty;
                bool BooleanGridValue = false;
                int IntGridValue = 0;
                switch (Col)
                {
                    //管理账号客户中文名
                    case 21:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.NameCN))
                        {
                            AccountDefine.NameCN = SQLGridValue;
                        }
                        break;
                    //管理账号客户英文名
                    case 22:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.NameEN))
                        {
                            AccountDefine.NameEN = SQLGridValue;
                        }
                        break;
                    //处理帐号登录名
                    case 20:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.LoginName))
                        {
                            AccountDefine.LoginName = SQLGridValue;
                        }
                        break;
                    case 16:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        // Checkbox text such as "True" is turned into a bool, and activation is
                        // set only if it differs.
                        BooleanGridValue = quaveTia.Common.CCommonOperation.ToBool(SQLGridValue);
                        if (BooleanGridValue != AccountDefine.IsActivate)
                        {
                            AccountDefine.IsActivate = BooleanGridValue;
                        }
                        break;
                    //地址
                    case 31:

                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Address))
                        {
                            AccountDefine.Address = SQLGridValue;
                        }
                        break;
                    case 32:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Fax))
                        {
                            AccountDefine.Fax = SQLGridValue;
                        }
                        break;
                    case 33:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Telephone))
                        {
                            AccountDefine.Telephone = SQLGridValue;
                        }
                        break;
                    case 34:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Mobilephone))
                        {
                            AccountDefine.Mobilephone = SQLGridValue;
                        }
                        break;
                    case 35:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Linkmen))
                        {
                            AccountDefine.Linkmen = SQLGridValue;
                        }
                        break;
                    case 36:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Email))
                        {
                            AccountDefine.Email = SQLGridValue;
                        }
                        break;
                    case 37:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Url))
                        {
                            AccountDefine.Url = SQLGridValue;
                        }
                        break;
                    //备注
                    case 40:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.Remark))
                        {
                            AccountDefine.Remark = SQLGridValue;
                        }
                        break;
                    //会员等级  
                    case 15:
                        // Reads the raw grade ID from hidden column 15 as text and compares it
                        // with GradID.
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        if (!quaveTia.Common.CCommonOperation.StringEquals(SQLGridValue, AccountDefine.GradID))
                        {
                            AccountDefine.GradID = SQLGridValue;
                        }
                        break;
                    //该account状态
                    case 9:
                        SQLGridValue = m_dgvAccount.Cell(Row, Col).Text;
                        // If the text in column 9 does not parse, TryParse leaves 0, and the state
                        // is then set to 0 whenever the account's state is not already 0.
                        int.TryParse(SQLGridValue, out IntGridValue);
                        if (IntGridValue != AccountDefine.State)
                        {
                            AccountDefine.State = IntGridValue;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 设置Temp类的值
        /// </summary>
        /// <param name="ARow">行</param>
        /// <param name="AFieldName">字段名字</param>
        /// <param name="Value">设置的值</param>
        private void ModifyFieldValue(DataRow ARow, string AFieldName, object Value)
        {
            // Writes only when the boxed values differ. An unchanged cell then does not touch the
            // row, and the row stays out of GetChanges. For example, a row holding false and a
            // cell reading "False" compare equal, so nothing is written.
            if (!object.Equals(ARow[AFieldName], Value))
            {
                ARow[AFieldName] = Value;
            }
        }

        /// <summary>
        /// Finds the table row by the RID in hidden column 2. If the text does not parse, the
        /// lookup uses 0 and finds nothing unless a product really has RID 0. Only columns 8, 9, 20
        /// and 13 change the row.
        /// </summary>
        private void SetAccountProductEditValue(int Row, int Col)
        {
            string SQLGridValue = string.Empty;
            bool BooleanGridValue = false;
            long lrid = 0;
            long.TryParse(m_dgvAccountApp.Cell(Row, 2).Text, out lrid);
            DataRow ARow = m_TempProductTable.Rows.Find(lrid);
            if (ARow != null)
            {
                switch (Col)
                {
                    case 8:
                        SQLGridValue = m_dgvAccountApp.Cell(Row, Col).Text;
                        BooleanGridValue = quaveTia.Common.CCommonOperation.ToBool(SQLGridValue);
                        ModifyFieldValue(ARow, "m_isactivate", BooleanGridValue);
                        break;
                    //绑定设备
                    case 9:
                        SQLGridValue = m_dgvAccountApp.Cell(Row, Col).Text;
                        BooleanGridValue = quaveTia.Common.CCommonOperation.ToBool(SQLGridValue);
                        ModifyFieldValue(ARow, "m_isbindmac", BooleanGridValue);
                        // Turning binding on unlocks the device cell of that row, and turning it
                        // off locks it again. The row's machine ID is left as it is.
                        if (BooleanGridValue == true)
                        {
                            m_dgvAccountApp.Cell(Row, 20).Locked = false;
                        }
                        else
                        {
                            m_dgvAccountApp.Cell(Row, 20).Locked = true;
                        }
                        break;
                    case 20:
                        // Reads hidden column 19 and not the device code shown in column 20,
                        // because the table stores the machine ID.
                        SQLGridValue = m_dgvAccountApp.Cell(Row, 19).Text;
                        ModifyFieldValue(ARow, "m_machine_id", SQLGridValue);
                        break;
                    case 13:
                        SQLGridValue = m_dgvAccountApp.Cell(Row, 13).Text;
                        ModifyFieldValue(ARow, "m_verifycode", SQLGridValue);
                        break;
                }
            }
        }

        /// <summary>
        /// 处理表格的离开单元格事件
        /// </summary>
        private void m_dgvAccountApp_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
        {
            // Skipped while the product grid is loading, so refilled cells are not taken as user
            // edits.
            if (m_IsLoadedProduct)
            {
                m_dgvAccountApp.EndCurrentEdit();
                SetAccountProductEditValue(e.Row, e.Col);
            }
        }

        /// <summary>
        /// 下拉时清空下拉列表
        /// </summary>
        private void m_dgvAccountApp_ComboDropDown(object Sender, FlexCell.Grid.ComboDropDownEventArgs e)
        {
            // Reads column 3 of the active product row and asks the parent for that product. When
            // one is found, the items of the grid's combo box at index 0 are cleared before the
            // list opens.
            CAccountDefine LParentAccount = m_ParentAccount;
            if (LParentAccount != null)
            {
                string AppID = m_dgvAccountApp.Cell(m_dgvAccountApp.ActiveCell.Row, 3).Text;
                CAccountApp AccountProduct = LParentAccount.GetProduct(AppID);
                if (AccountProduct != null)
                {
                    FlexCell.ComboBox DurationTypeCombo = m_dgvAccountApp.ComboBox(0);
                    DurationTypeCombo.Items.Clear();
                }
            }
        }

        /// <summary>
        /// 生成授权码
        /// </summary>
        private void m_dgvAccountApp_ButtonClick(object Sender, FlexCell.Grid.ButtonClickEventArgs e)
        {
            // Column 13 is the only column given the Button type in this form. The click puts a
            // newly generated code into that cell and records it at once through case 13, without
            // waiting for LeaveCell.
            m_dgvAccountApp.Cell(e.Row, e.Col).Text = quaveTia.Common.CCommonOperation.MakeValidateCode();
            SetAccountProductEditValue(e.Row, e.Col);
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            CAccountDefine AccountDefine = GetAccountDefine();
            if (AccountDefine != null)
            {
                // The account's password is replaced with the MD5 form of DefaultPassword.Value,
                // produced by the security manager in Left encode mode. If no account is selected,
                // nothing is assigned.
                AccountDefine.Password = m_HelperContainer.SecurityManager.EncryStringByMD5(DefaultPassword.Value, quaveTia.Common.EncodeMode.Left);
            }
            SetAccountEditValue(m_dgvAccount.ActiveCell.Row, 10);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which runs CheckModifiedData before the window goes
            // away.
            this.Close();
        }

        /// <summary>
        /// 删除账户信息
        /// </summary>
        private void m_tbAppDelete_Click(object sender, EventArgs e)
        {
            // Redraw is off while the selected rows are processed, and the finally block turns it
            // back on even if a delete throws.
            m_dgvAccount.AutoRedraw = false;
            try
            {
                // Each row from the first to the last selected row is matched by account code
                // (column 18). Only matches are removed from the parent, but every selected grid
                // row is deleted afterwards.
                for(int row = m_dgvAccount.Selection.FirstRow ; row <= m_dgvAccount.Selection.LastRow ; row++)                    
                {
                    string AccountCode = m_dgvAccount.Cell(row, 18).Text;
                    CAccountDefine AccountDefine = m_ParentAccount.FindChildAccount(AccountCode);
                    if (AccountDefine != null)
                    {
                        m_ParentAccount.DeleteChild(AccountDefine);
                    }
                }
                m_dgvAccount.Selection.DeleteByRow();
            }
            finally
            {
                m_dgvAccount.AutoRedraw = true;
                m_dgvAccount.Refresh();
            }

        }

        /// <summary>
        /// 取消
        /// </summary>
        private void m_tbAppCancel_Click(object sender, EventArgs e)
        {
            CancelAccountEdit();
        }

        /// <summary>
        /// 取消对帐号的编辑
        /// </summary>
        private void CancelAccountEdit()
        {
            // Both loaded flags are cleared before the reload, so the leave, enter and closing
            // handlers do nothing until LoadAccountList and LoadAccountProductList set them again.
            m_ParentAccount.CancelEdit();
            m_IsLoaded = false;
            m_IsLoadedProduct = false;
            LoadAccountList(m_ParentAccount);
        }

        private void m_dgvAccountApp_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
        }

        /// <summary>
        /// 当点击账户时判断账户信息是否改变
        /// </summary>
        private void m_dgvAccount_LeaveRow(object Sender, FlexCell.Grid.LeaveRowEventArgs e)
        {
            // Copies pending product edits onto the children first, so the parent's IsModified
            // reflects them. CheckModifiedData then asks whether to save.
            SaveToChild();
            CheckModifiedData();
        }

        /// <summary>
        /// 检查修改数据是否保存
        /// </summary>
        private void CheckModifiedData()
        {
            // Does nothing before the first load completes. Data counts as changed if the parent
            // reports modifications or the product table has rows changed since AcceptChanges.
            bool IsModified = false;
            if (m_IsLoaded)
            {
                if (m_ParentAccount.IsModified)
                {
                    IsModified = true;
                }
                else
                {
                    DataTable modifiedTable = m_TempProductTable.GetChanges();
                    if (modifiedTable != null)
                    {
                        IsModified = true;
                    }
                }

                if (IsModified)
                {
                    DialogResult sysInfoResult = MessageBox.Show(quaveTia.Common.CCommonOperation.LanguageConvert("有未保存的数据，是否保存？"), quaveTia.Common.CCommonOperation.LanguageConvert("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (sysInfoResult == DialogResult.Yes)
                    {
                        Save();
                    }
                    else
                    {
                        // Answering No empties the product table and reloads from the parent after
                        // CancelEdit, dropping all unsaved account and product edits.
                        m_TempProductTable.Clear();
                        CancelAccountEdit();
                    }
                }
            }
        }

        /// <summary>
        /// 窗口关闭前的时间
        /// </summary>
        private void frmChildAccount_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is never cancelled here. Whichever answer is chosen, the form still closes
            // after the save or the reload.
            CheckModifiedData();
        }

        /// <summary>
        /// 上移切换帐号
        /// </summary>
        private void m_dgvAccount_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
        {
            // Once loaded, entering another account row rebuilds the product grid for it. The
            // table is cleared first, so every row's overlay comes from the new account and not
            // from rows reused by RID.
            if (m_IsLoaded && m_ParentAccount != null)
            {
                m_TempProductTable.Clear();
                LoadAccountProductList(m_ParentAccount);
            }
        }
    }
}
