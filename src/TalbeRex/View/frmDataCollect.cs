/*
 * Collects SQL Server or Access connection details, lets the user test the connection and pick a
 * database and a brand, then publishes offline data for the current operation and lists published
 * versions in a grid. The three-argument constructor stores the helper and the application and
 * then calls InitView, whose data source selection at once starts a SQL Server search. For SQL
 * Server, the database and brand lists load only when their drop-downs open, each time through a
 * new data access object built from GetDBInfo. The collect button checks the selections, rebuilds
 * the connection info, publishes through a service cached per operation name and then refreshes
 * the grid. m_OPName is the shared state that picks the publish service, the brand columns read
 * and the grid key, and ShowView can change it after construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using quaveTia.Common;
using FlexCell;
using ComboBox = System.Windows.Forms.ComboBox;
using quaveTia.Common.Data;

namespace TalbeRex.View
{
    /// <summary>
    /// Hosts the publish screen. m_WorkArea holds every input and the publish grid, so ShowView can
    /// move the whole screen into another panel. Only the Cancel and Execute buttons stay on the
    /// form.
    /// </summary>
    public class frmDataCollect : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Cached publish service, paired with m_ManagerOPName. GetManager is the only code that
        /// writes either field, so the two always describe the same operation.
        /// </summary>
        private IOfflineDataPublish m_Manager;
        private string m_ManagerOPName;
        /// <summary>
        /// Supplies the publish task controller that GetManager and OL_PublishData use. It stays
        /// null with the parameterless constructor, so publishing needs the three-argument
        /// constructor.
        /// </summary>
        protected CDBManagerApplication m_DBApp = null;
        /// <summary>
        /// Table bound through m_bsBrand to the brand combo. It is rebuilt on each SQL Server brand
        /// drop-down, with the "all" row first.
        /// </summary>
        protected DataTable m_BrandList = null;
        protected CInnerCommonUnit m_AppHelper = null;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton m_tbTest;
        private ToolStripSeparator toolStripSeparator4;
        private Button m_btnExit;
        private Button m_btnExec;
        private Label label1;
        private Label lblPass;
        private Label lblUser;
        private Label label2;
        /// <summary>
        /// Its Text, whether selected from the list or typed, becomes DBName in GetDBInfo.
        /// </summary>
        protected ComboBox m_cboDBName;
        private Label label3;
        private TextBox m_txtFilePath;
        private Label label4;
        private Button m_btnOpen;
        private OpenFileDialog openFileDialog1;
        private Label label6;
        private Grid m_dgvPublishInfo;
        private Label label5;
        protected ComboBox m_cboDataSource;
        protected ComboBox m_cboBrandList;
        /// <summary>
        /// The designer sets this as m_cboBrandList.DataSource, so the combo's selected item is the
        /// Current row that GetBrandInfo and GetRALLEZOBrandInfo read.
        /// </summary>
        protected BindingSource m_bsBrand;
        /// <summary>
        /// One helper container is shared by every data access object that GetDataSvc creates for
        /// this form.
        /// </summary>
        CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// Operation name that picks the publish service, which brand columns are read and which
        /// grid key is loaded. It stays empty until the constructor or ShowView sets it.
        /// </summary>
        protected string m_OPName = string.Empty;
        protected Panel m_WorkArea;
        protected ToolStripButton m_tbCollect;
        protected ToolStrip toolStrip1;
        protected TextBox m_txtPassWord;
        protected TextBox m_txtUserName;
        /// <summary>
        /// Its Text becomes HostName, so a typed server name is used just like one found by the
        /// search.
        /// </summary>
        protected ComboBox m_cboSQLServers;

        public frmDataCollect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fields are assigned before InitView because InitView and the data source change handler
        /// it triggers both use m_AppHelper. The parameterless constructor never calls InitView, so
        /// its combo boxes stay empty.
        /// </summary>
        public frmDataCollect(CInnerCommonUnit AppHelper, CDBManagerApplication ADBApplication, string AOPName)
            : this()
        {
            m_DBApp = ADBApplication;

            m_OPName = AOPName;

            m_AppHelper = AppHelper;

            InitView();
        }

        private void InitSQLServerGroups()
        {

        }

        protected void InitView()
        {
            m_cboDataSource.Items.Clear();

            m_cboDataSource.Items.Add("SQL Sserver");

            m_cboDataSource.Items.Add("Microsoft Access");

            // Setting the index raises m_cboDataSource_SelectedIndexChanged, which searches for
            // SQL Servers. The items and m_AppHelper must already exist at this point.
            m_cboDataSource.SelectedIndex = 0;

            m_AppHelper.InitOffLineGridView(m_dgvPublishInfo);

        }

        /// <summary>
        /// The op name is replaced before the refresh so the grid lists versions for the new
        /// operation.
        /// </summary>
        public void ShowView(System.Windows.Forms.Panel APanel, string AOPName)
        {
            // Setting Dock to Fill after the parent change makes the panel follow APanel's size
            // instead of the designer anchors.
            m_WorkArea.Parent = APanel;

            m_WorkArea.Dock = DockStyle.Fill;

            m_OPName = AOPName;

            RefreshPublishData();
        }

        /// <summary>
        /// Index 0 means SQL Server and any other index means Access. Only Access sets FileName.
        /// The connection string is built last, after every field is filled, and a new object is
        /// always returned.
        /// </summary>
        public CDBInfo GetDBInfo()
        {
            // Example: with Access chosen and "D:\data\brands.mdb" picked through the open button,
            // FileName is that full path and DBName is "brands".
            CDBInfo vDBInfo = new CDBInfo();
            if (m_cboDataSource.SelectedIndex == 0)
            {
                vDBInfo.OleProvider = "SQLOLEDB.1";
                vDBInfo.DBMSID = EDatabaseName.C_DatabaseName_Sever_Mssql;
            }
            else
            {
                vDBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                vDBInfo.DBMSID = EDatabaseName.C_DatabaseName_Access;
                vDBInfo.FileName = m_txtFilePath.Text;
            }

            // These four fields are copied for both sources. For Access, HostName keeps whatever
            // the server combo still shows from an earlier search.
            vDBInfo.DBName = m_cboDBName.Text;
            vDBInfo.HostName = m_cboSQLServers.Text;
            vDBInfo.UserName = m_txtUserName.Text;
            vDBInfo.PassWord = m_txtPassWord.Text;
            vDBInfo.ConnectionString = vDBInfo.CreateConnectionString();

            return vDBInfo;
        }

        /// <summary>
        /// Returns null when ADBInfo is null or its DBMSID is neither SQL Server nor Access.
        /// </summary>
        public IDataAccess GetDataSvc(CDBInfo ADBInfo)
        {
            // Each call creates a new object and nothing here keeps it, so the test button and
            // both drop-down handlers each work on their own instance.
            IDataAccess vIDataAccess = null;
            if (ADBInfo != null)
            {
                switch (ADBInfo.DBMSID)
                {
                    case EDatabaseName.C_DatabaseName_Sever_Mssql:
                        vIDataAccess = new SQLDataAccess(ADBInfo,m_HelperContainer);
                        break;
                    case EDatabaseName.C_DatabaseName_Access:
                        vIDataAccess = new AccessDataAccess(ADBInfo, m_HelperContainer);
                        break;
                    default:
                        break;
                }
            }
            return vIDataAccess;
        }

        /// <summary>
        /// The service is cached. It is created again when a later call passes a different
        /// AOPName.
        /// </summary>
        private IOfflineDataPublish GetManager(string AOPName)
        {
            // The string != check is ordinal and case-sensitive. Example: "BizDataPublish" creates
            // a service, a second "BizDataPublish" reuses it, and "SysDataPublish" replaces it.
            if (m_Manager == null || m_ManagerOPName != AOPName)
            {
                m_Manager = m_DBApp.OfflineDataPublishTaskController.GetDataPublishService(AOPName);
                m_ManagerOPName = AOPName;
            }
            return m_Manager;
        }

        #region 获取基本信息

        /// <summary>
        /// Needs a current DataRowView in m_bsBrand with m_brand_id and m_brand_name columns. When
        /// the first entry is chosen this is the added row with id "all".
        /// </summary>
        private SBrandInfo GetBrandInfo()
        {
            SBrandInfo vBrandInfo;
            vBrandInfo.BrandID = ((DataRowView)(this.m_bsBrand.Current)).Row["m_brand_id"].ToString();
            vBrandInfo.BrandName = ((DataRowView)(this.m_bsBrand.Current)).Row["m_brand_name"].ToString();

            return vBrandInfo;
        }

        /// <summary>
        /// Reads the m_ID and m_Name columns used by the manufacturer table.
        /// </summary>
        private SBrandInfo GetRALLEZOBrandInfo()
        {
            SBrandInfo vBrandInfo;
            vBrandInfo.BrandID = ((DataRowView)(this.m_bsBrand.Current)).Row["m_ID"].ToString();
            vBrandInfo.BrandName = ((DataRowView)(this.m_bsBrand.Current)).Row["m_Name"].ToString();

            return vBrandInfo;
        }
        #endregion
        #region 发布数据
        /// <summary>
        /// The data file is reloaded after both success and failure.
        /// </summary>
        private void OL_PublishData(CDBInfo ADBInfo,string AKey)
        {
            int vRecArea = 0;
            IOfflineDataPublish vIOfflineUserManager = GetManager(AKey);
            // AKey picks both the service and the brand reader. Only OP_RALLEZOPublish reads the
            // m_ID and m_Name columns, and every other key reads m_brand_id and m_brand_name. The
            // brand info is read while the arguments are evaluated, so a missing current row stops
            // the call before publishing begins.
            if (vIOfflineUserManager.OL_PublishData(ADBInfo, CCommonOperation.StringEquals(AKey, DataPublishOPName.OP_RALLEZOPublish) ? GetRALLEZOBrandInfo() : GetBrandInfo(),out vRecArea))
            {
                ///发布数据成功
                MessageBox.Show(CCommonOperation.LanguageConvert("离线发布数据成功，请查看文件版本！"), CCommonOperation.LanguageConvert("离线发布"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("离线发布数据失败！"), CCommonOperation.LanguageConvert("离线发布"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            m_DBApp.OfflineDataPublishTaskController.ReLoadDataFile();
        }

        #endregion
        #region 刷新数据发布列表
        /// <summary>
        /// Maps the op name to the key whose published versions fill the grid. The
        /// RALLEZOBrandDataPublish op leaves the grid untouched.
        /// </summary>
        private void RefreshPublishData()
        {
            // This first check uses ordinal !=, while the branches below use StringEquals.
            // Example: "OP_PriceData" maps to "BrandPriceData". A name that matches no branch
            // leaves the key empty, and LoadDataPublishList is still called with it.
            if (m_OPName != "RALLEZOBrandDataPublish")
            {
                string vBizDataKey = String.Empty;

                if (CCommonOperation.StringEquals("OP_BrandConfig", m_OPName))
                {
                    vBizDataKey = "BrandConfigData";
                }
                else if (CCommonOperation.StringEquals("OP_PartitionData", m_OPName))
                {
                    vBizDataKey = "BrandPartitionData";
                }
                else if (CCommonOperation.StringEquals("OP_PriceData", m_OPName))
                {
                    vBizDataKey = "BrandPriceData";
                }
                else if (CCommonOperation.StringEquals("BizDataPublish", m_OPName))
                {
                    vBizDataKey = "BizData";
                }
                else if (CCommonOperation.StringEquals("SysDataPublish", m_OPName))
                {
                    vBizDataKey = "SysData";
                }
                else if(CCommonOperation.StringEquals("RALLEZOBrandDataPublish",m_OPName))
                {
                    vBizDataKey = "DB";
                }

                m_AppHelper.LoadDataPublishList(m_dgvPublishInfo, vBizDataKey);
            }

        }
        #endregion

        #region 数据收集事件
        /// <summary>
        /// A database passes the check when an item is selected or text was typed, since Access
        /// sets the name as text. A brand must be a selected list item.
        /// </summary>
        private void m_tbCollect_Click(object sender, EventArgs e)
        {
            // Example: after an Access file is opened, Text is "brands" and SelectedIndex is -1,
            // so the check passes. With nothing selected or typed, the error is shown, focus moves
            // to the combo and nothing is published.
            if (this.m_cboDBName.SelectedIndex == -1 && this.m_cboDBName.Text == string.Empty)
            {
                MessageBox.Show(m_AppHelper.GetMessage(CErrorMessageDefine.Error_NoSelectDB), m_AppHelper.GetMessage(CMessageDefine.SystemPrompt),MessageBoxButtons.OK,MessageBoxIcon.Error);
                this.m_cboDBName.Focus();
                return;
            }

            // The brand combo uses DropDownList style, so the user cannot type a brand. It stays
            // at -1 until a drop-down handler has bound rows to m_bsBrand.
            if (this.m_cboBrandList.SelectedIndex == -1)
            {
                MessageBox.Show(m_AppHelper.GetMessage(CErrorMessageDefine.Error_NoSelectBrand), m_AppHelper.GetMessage(CMessageDefine.SystemPrompt), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.m_cboBrandList.Focus();
                return;
            }

            // The connection info is rebuilt from the inputs at click time, so edits made after a
            // connection test are used.
            CDBInfo vDBInfo = this.GetDBInfo();

            // m_OPName is the publish key, so GetManager caches the service under it.
            OL_PublishData(vDBInfo, m_OPName);

            // Refreshes the grid so a newly published version shows up.
            RefreshPublishData();
        }
        #endregion

        private void m_btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A message appears only when the connection works. A failed test shows nothing here.
        /// </summary>
        private void m_tbTest_Click(object sender, EventArgs e)
        {
         
            // A new DBInfo and a new data access object are built for each test, and Activated is
            // taken as the success flag.
            CDBInfo vDBInfo = this.GetDBInfo();
            IDataAccess vIDataAccess = GetDataSvc(vDBInfo);
            if ((vIDataAccess != null) && (vIDataAccess.Activated))
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("数据库连接测试成功！"));
            }

        }

        private void m_btnExec_Click(object sender, EventArgs e)
        {
        }

        private void frmDataCollect_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The SQL Server list is searched again each time SQL Server is chosen, and the first
        /// server found is selected. When no server is found, the list is left empty.
        /// </summary>
        private void m_cboDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SearchSQLServer returns its list directly, so the form waits until the search is
            // done. The file path box and the open button are disabled because GetDBInfo only
            // reads the path for Access.
            if (this.m_cboDataSource.SelectedIndex == 0)
            {
                this.m_txtFilePath.Enabled = false;
                this.m_btnOpen.Enabled = false;
                List<string> vDBServers = m_AppHelper.SearchSQLServer();
                m_cboSQLServers.Items.Clear();
                foreach (string vStr in vDBServers)
                {
                    m_cboSQLServers.Items.Add(vStr);
                }
                if(vDBServers.Count > 0)
                {
                    m_cboSQLServers.SelectedIndex = 0;
                }
            }
            else
            {
                // Switching to Access leaves the server list and the host text as they were.
                this.m_txtFilePath.Enabled = true;
                this.m_btnOpen.Enabled = true;
            }

        }

        /// <summary>
        /// The database name becomes the file name without extension, for example "brands.mdb"
        /// gives "brands". DropDown style lets the combo show text that is not in its items.
        /// </summary>
        private void m_btnOpen_Click(object sender, EventArgs e)
        {
            DialogResult vResult = this.openFileDialog1.ShowDialog();
            if (vResult == DialogResult.OK)
            {
                String vPath = Path.GetDirectoryName(this.openFileDialog1.FileName);
                String vFile = Path.GetFileNameWithoutExtension(this.openFileDialog1.FileName);
                // The full path goes into the text box, and GetDBInfo later copies it into
                // FileName.
                this.m_txtFilePath.Text = this.openFileDialog1.FileName;
                this.m_cboDBName.DropDownStyle = ComboBoxStyle.DropDown;
                this.m_cboDBName.Text = vFile;
            }
        }

        /// <summary>
        /// Runs only for SQL Server. The list is cleared and refilled on every open, and the first
        /// database is selected when any rows come back.
        /// </summary>
        private void m_cboDBName_DropDown(object sender, EventArgs e)
        {
            if (m_cboDataSource.SelectedIndex == 0)
            {
                // Clearing first keeps names from an earlier server or login from piling up across
                // openings.
                m_cboDBName.Items.Clear();
                string vSQL = "select * from sysdatabases where status = 0 or status = 16";
                CDBInfo vDBInfo = GetDBInfo();
                if (vDBInfo != null)
                {
                    // GetDBInfo built the connection string for the typed database, so it is
                    // rebuilt here to query the server catalog in master.
                    vDBInfo.DBName = "master";
                    vDBInfo.ConnectionString = vDBInfo.CreateConnectionString();
                    // The user name and password come from the text boxes, with only the database
                    // name switched to master.
                    IDataAccess vDataAccess = GetDataSvc(vDBInfo);
                    DataTable vTable = null;
                    // Only a positive count fills the list. Example: three rows add three names
                    // and select the first, which replaces any name the user had typed. Zero rows
                    // leave the list empty.
                    if (vDataAccess.GetDataTable(vSQL, ref vTable) > 0)
                    {
                        foreach (DataRow vRec in vTable.Rows)
                        {
                            this.m_cboDBName.Items.Add(vRec["name"].ToString());
                        }
                        this.m_cboDBName.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// This handler runs only for SQL Server. The manufacturer variant attaches its own handler
        /// for Access, so only one of the two acts. The brand list is reloaded on every open.
        /// </summary>
        private void comboBox1_DropDown(object sender, EventArgs e)
        {
            if(m_cboDataSource.SelectedIndex == 0)
            {
                string vSQL = string.Format("select * from {0} ", "T_BrandList");
                // GetDBInfo uses the database chosen in m_cboDBName, so T_BrandList is read from
                // that database and not from master.
                CDBInfo vDBInfo = GetDBInfo();
                if (vDBInfo != null)
                {
                    // Clearing the bound table empties the combo even if the reload below finds no
                    // rows.
                    if (m_BrandList != null)
                        m_BrandList.Clear();

                    IDataAccess vDataAccess = GetDataSvc(vDBInfo);
                    // The table's presence is checked before the query, so a database without it
                    // shows the error instead of running the select.
                    if (vDataAccess.Exists("T_BrandList") == true)
                    {
                        ExDataTable vTable = null;
                        // When the query returns no rows, the table stays cleared and the binding
                        // is left as it was.
                        if (vDataAccess.GetDataTable(vSQL, ref vTable) > 0)
                        {
                            m_BrandList = vTable.CustomClone();
                            // Clearing right after the clone makes sure the "all" row is the first
                            // row.
                            m_BrandList.Clear();
                            DataRow vAll = m_BrandList.NewRow();
                            vAll["m_brand_name"] = CCommonOperation.LanguageConvert("所有厂牌");
                            vAll["m_brand_id"] = "all";
                            m_BrandList.Rows.Add(vAll);
                            // Merge appends the fetched brands after the "all" row. AcceptChanges
                            // then marks every row unchanged.
                            m_BrandList.Merge(vTable);
                            m_BrandList.AcceptChanges();

                            // A new table is bound on each opening. Example: two fetched brands
                            // give three items, "all" followed by the two brands.
                            m_bsBrand.DataSource = m_BrandList;
                            m_cboBrandList.DisplayMember = "m_brand_name";

                            // Selects the "all" row.
                            m_cboBrandList.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        MessageBox.Show("指定的数据库不存在厂牌！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// The designer created m_bsBrand with components, so disposing components also releases
        /// the binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDataCollect));
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.m_cboSQLServers = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_dgvPublishInfo = new FlexCell.Grid();
            this.m_cboBrandList = new System.Windows.Forms.ComboBox();
            this.m_bsBrand = new System.Windows.Forms.BindingSource(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.m_btnOpen = new System.Windows.Forms.Button();
            this.m_txtFilePath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_cboDataSource = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cboDBName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtPassWord = new System.Windows.Forms.TextBox();
            this.lblPass = new System.Windows.Forms.Label();
            this.m_txtUserName = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbTest = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbCollect = new System.Windows.Forms.ToolStripButton();
            this.m_btnExit = new System.Windows.Forms.Button();
            this.m_btnExec = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.m_WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_WorkArea.Controls.Add(this.m_cboSQLServers);
            this.m_WorkArea.Controls.Add(this.label6);
            this.m_WorkArea.Controls.Add(this.m_dgvPublishInfo);
            this.m_WorkArea.Controls.Add(this.m_cboBrandList);
            this.m_WorkArea.Controls.Add(this.label5);
            this.m_WorkArea.Controls.Add(this.m_btnOpen);
            this.m_WorkArea.Controls.Add(this.m_txtFilePath);
            this.m_WorkArea.Controls.Add(this.label4);
            this.m_WorkArea.Controls.Add(this.m_cboDataSource);
            this.m_WorkArea.Controls.Add(this.label3);
            this.m_WorkArea.Controls.Add(this.m_cboDBName);
            this.m_WorkArea.Controls.Add(this.label2);
            this.m_WorkArea.Controls.Add(this.label1);
            this.m_WorkArea.Controls.Add(this.m_txtPassWord);
            this.m_WorkArea.Controls.Add(this.lblPass);
            this.m_WorkArea.Controls.Add(this.m_txtUserName);
            this.m_WorkArea.Controls.Add(this.lblUser);
            this.m_WorkArea.Controls.Add(this.toolStrip1);
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(463, 458);
            this.m_WorkArea.TabIndex = 0;
            // 
            // m_cboSQLServers
            // 
            this.m_cboSQLServers.FormattingEnabled = true;
            this.m_cboSQLServers.Location = new System.Drawing.Point(96, 91);
            this.m_cboSQLServers.Name = "m_cboSQLServers";
            this.m_cboSQLServers.Size = new System.Drawing.Size(358, 20);
            this.m_cboSQLServers.TabIndex = 80;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 234);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 79;
            this.label6.Text = "数据列表：";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_dgvPublishInfo
            // 
            this.m_dgvPublishInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvPublishInfo.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPublishInfo.CheckedImage")));
            this.m_dgvPublishInfo.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvPublishInfo.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvPublishInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvPublishInfo.Location = new System.Drawing.Point(3, 254);
            this.m_dgvPublishInfo.Name = "m_dgvPublishInfo";
            this.m_dgvPublishInfo.Size = new System.Drawing.Size(451, 201);
            this.m_dgvPublishInfo.TabIndex = 78;
            this.m_dgvPublishInfo.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvPublishInfo.UncheckedImage")));
            // 
            // m_cboBrandList
            // 
            this.m_cboBrandList.DataSource = this.m_bsBrand;
            this.m_cboBrandList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboBrandList.FormattingEnabled = true;
            this.m_cboBrandList.Location = new System.Drawing.Point(96, 201);
            this.m_cboBrandList.Name = "m_cboBrandList";
            this.m_cboBrandList.Size = new System.Drawing.Size(358, 20);
            this.m_cboBrandList.TabIndex = 76;
            this.m_cboBrandList.DropDown += new System.EventHandler(this.comboBox1_DropDown);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(49, 205);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 77;
            this.label5.Text = "厂牌：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_btnOpen
            // 
            this.m_btnOpen.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.m_btnOpen.Location = new System.Drawing.Point(423, 63);
            this.m_btnOpen.Name = "m_btnOpen";
            this.m_btnOpen.Size = new System.Drawing.Size(31, 22);
            this.m_btnOpen.TabIndex = 8;
            this.m_btnOpen.Text = "...";
            this.m_btnOpen.UseVisualStyleBackColor = true;
            this.m_btnOpen.Click += new System.EventHandler(this.m_btnOpen_Click);
            // 
            // m_txtFilePath
            // 
            this.m_txtFilePath.Location = new System.Drawing.Point(96, 63);
            this.m_txtFilePath.Name = "m_txtFilePath";
            this.m_txtFilePath.Size = new System.Drawing.Size(321, 21);
            this.m_txtFilePath.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(25, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 75;
            this.label4.Text = "文件路径：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_cboDataSource
            // 
            this.m_cboDataSource.FormattingEnabled = true;
            this.m_cboDataSource.Location = new System.Drawing.Point(96, 36);
            this.m_cboDataSource.Name = "m_cboDataSource";
            this.m_cboDataSource.Size = new System.Drawing.Size(358, 20);
            this.m_cboDataSource.TabIndex = 6;
            this.m_cboDataSource.SelectedIndexChanged += new System.EventHandler(this.m_cboDataSource_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(37, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 73;
            this.label3.Text = "数据源：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_cboDBName
            // 
            this.m_cboDBName.FormattingEnabled = true;
            this.m_cboDBName.Location = new System.Drawing.Point(96, 175);
            this.m_cboDBName.Name = "m_cboDBName";
            this.m_cboDBName.Size = new System.Drawing.Size(358, 20);
            this.m_cboDBName.TabIndex = 12;
            this.m_cboDBName.DropDown += new System.EventHandler(this.m_cboDBName_DropDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(37, 179);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 71;
            this.label2.Text = "数据库：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 95);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 69;
            this.label1.Text = "服务器地址：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_txtPassWord
            // 
            this.m_txtPassWord.Location = new System.Drawing.Point(96, 147);
            this.m_txtPassWord.Name = "m_txtPassWord";
            this.m_txtPassWord.PasswordChar = '*';
            this.m_txtPassWord.Size = new System.Drawing.Size(358, 21);
            this.m_txtPassWord.TabIndex = 11;
            this.m_txtPassWord.Text = "sa";
            this.m_txtPassWord.UseSystemPasswordChar = true;
            // 
            // lblPass
            // 
            this.lblPass.AutoSize = true;
            this.lblPass.Location = new System.Drawing.Point(49, 151);
            this.lblPass.Name = "lblPass";
            this.lblPass.Size = new System.Drawing.Size(41, 12);
            this.lblPass.TabIndex = 67;
            this.lblPass.Text = "密码：";
            this.lblPass.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_txtUserName
            // 
            this.m_txtUserName.BackColor = System.Drawing.SystemColors.Window;
            this.m_txtUserName.Location = new System.Drawing.Point(96, 119);
            this.m_txtUserName.Name = "m_txtUserName";
            this.m_txtUserName.Size = new System.Drawing.Size(358, 21);
            this.m_txtUserName.TabIndex = 10;
            this.m_txtUserName.Text = "sa";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(37, 123);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(53, 12);
            this.lblUser.TabIndex = 65;
            this.lblUser.Text = "用户名：";
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.m_tbTest,
            this.toolStripSeparator4,
            this.m_tbCollect});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(463, 25);
            this.toolStrip1.TabIndex = 57;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbTest
            // 
            this.m_tbTest.Image = ((System.Drawing.Image)(resources.GetObject("m_tbTest.Image")));
            this.m_tbTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbTest.Name = "m_tbTest";
            this.m_tbTest.Size = new System.Drawing.Size(51, 22);
            this.m_tbTest.Text = "测试";
            this.m_tbTest.Click += new System.EventHandler(this.m_tbTest_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbCollect
            // 
            this.m_tbCollect.Image = ((System.Drawing.Image)(resources.GetObject("m_tbCollect.Image")));
            this.m_tbCollect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbCollect.Name = "m_tbCollect";
            this.m_tbCollect.Size = new System.Drawing.Size(75, 22);
            this.m_tbCollect.Text = "数据收集";
            this.m_tbCollect.Click += new System.EventHandler(this.m_tbCollect_Click);
            // 
            // m_btnExit
            // 
            this.m_btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnExit.Location = new System.Drawing.Point(388, 464);
            this.m_btnExit.Name = "m_btnExit";
            this.m_btnExit.Size = new System.Drawing.Size(75, 23);
            this.m_btnExit.TabIndex = 63;
            this.m_btnExit.Text = "取消";
            this.m_btnExit.UseVisualStyleBackColor = true;
            this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
            // 
            // m_btnExec
            // 
            this.m_btnExec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnExec.Location = new System.Drawing.Point(307, 464);
            this.m_btnExec.Name = "m_btnExec";
            this.m_btnExec.Size = new System.Drawing.Size(75, 23);
            this.m_btnExec.TabIndex = 62;
            this.m_btnExec.Text = "执行";
            this.m_btnExec.UseVisualStyleBackColor = true;
            this.m_btnExec.Click += new System.EventHandler(this.m_btnExec_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "MS Access文件|*.mdb|所有文件|*.*";
            // 
            // frmDataCollect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(463, 489);
            this.Controls.Add(this.m_btnExit);
            this.Controls.Add(this.m_btnExec);
            this.Controls.Add(this.m_WorkArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "frmDataCollect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "收集数据";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmDataCollect_Load);
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bsBrand)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion



    }
}
