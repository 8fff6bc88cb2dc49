/*
 * Lets the user describe a SQL Server or Access connection, lists the schema entries read from a
 * data file in a grid, and then either collects the source schema or installs and upgrades a
 * target database, as set by the operation code given to a constructor. The constructors store the
 * helper, application and operation code, then InitView fills the data-source list and sets up the
 * grid, then ReLoadSchemaDataFile fills the grid. GetDBInfo rebuilds connection details from the
 * controls on every call, so the tests, the database list and the collect/install action always
 * use what is currently typed. The database name box is shared state: grid row changes, the file
 * dialog and the SQL Server database list all write to it. The results of the grid load are reused
 * by the two-argument-path constructor and by the collect/install action.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO; 
using quaveTia.Common;
using quaveTia.Common.Data;
using TalbeRex.Manager; 
namespace TalbeRex.View
{
    /// <summary>
    /// 数据库架构收集/安装窗体
    /// </summary>
    public partial class frmSchemaData : Form
    {
        /// <summary>
        /// 架构数据行数
        /// </summary>
        private int m_ScheamRowCount;
        /// <summary>
        /// 目标端架构管理器
        /// </summary>
        private CTargetSchemaManager m_Manager;
        /// <summary>
        /// 数据库控制器
        /// </summary>
        private CDBController m_DBController;
        /// <summary>
        /// 数据库管理应用
        /// </summary>
        private CDBManagerApplication m_DBApp;
        /// <summary>
        /// 品牌列表
        /// </summary>
        private DataTable m_BrandList;
        /// <summary>
        /// 应用帮助单元
        /// </summary>
        private CInnerCommonUnit m_AppHelper;

        /// <summary>
        /// 设置数据域文件的绝对路径
        /// </summary>
        public string DataFilePath
        {
            // The setter only stores the path. The grid is filled during construction, so a path
            // set afterwards is first used on the next reload, such as the one at the end of each
            // collect/install click.
            set
            {
                m_DataFilePath = value;
            }
        }

        /// <summary>
        /// One helper container, created with the form, passed to every data access object that
        /// GetDataSvc creates.
        /// </summary>
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// 操作码
        ///  当传入 “dbSchemaCollect” 表示按收集模式
        ///  当传入 “dbSchemaInstall” 表示按安装/配置模式
        /// </summary>
        private string m_OPName = string.Empty;
        /// <summary>
        /// 数据域文件的绝对路径
        /// 这是用来指定外部数据源文件的，如果不指定，会使用最新的数据源发布数据路径中
        /// 最新的数据文件。
        /// </summary>
        private string m_DataFilePath = string.Empty;       
        /// <summary>
        /// frmSchemaData构造函数
        /// </summary>
        public frmSchemaData():base()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// frmSchemaData构造函数
        /// </summary>
        public frmSchemaData(
                                                    CInnerCommonUnit AppHelper,
                                                    CDBManagerApplication ADBApplication,
                                                    string AOPName)
            : this()
        {
            m_DBApp = ADBApplication; 
            m_OPName = AOPName;
            // The helper must be assigned before InitView. Setting the data-source index there
            // raises SelectedIndexChanged, whose handler calls m_AppHelper.SearchSQLServer.
            m_AppHelper = AppHelper;
            InitView();
            ReLoadSchemaDataFile();
        }

        /// <summary>
        /// frmSchemaData构造函数
        /// </summary>
        public frmSchemaData(
                                                CInnerCommonUnit AppHelper,
                                                CDBManagerApplication ADBApplication,
                                                string AOPName,
                                                string AFilePath)
            : this()
        {
            // When a path is given, it replaces the published schema file as the grid's source for
            // the whole life of the form.
            m_DataFilePath = AFilePath;
            m_DBApp = ADBApplication;
            m_OPName = AOPName;
            m_AppHelper = AppHelper;            
            InitView();
            ReLoadSchemaDataFile();
            // With a single schema entry there is nothing to choose. The list, its label and the
            // execute button are hidden, and the form is cut off just below the database fields:
            // with the grid at Top 232 the height becomes 282.
            if (m_ScheamRowCount == 1)
            {
                lblDataList.Visible = false;
                m_dgvSchemaInfo.Visible = false;
                m_btnExec.Visible = false;
                this.Height = m_dgvSchemaInfo.Top + 50;
            }
        }

        /// <summary>
        /// 重新加载DataSchemaFile
        /// </summary>
        private void ReLoadSchemaDataFile()
        {
            LoadSchemaDataList(m_dgvSchemaInfo);
        }

        /// <summary>
        /// 加载数据表列表
        /// </summary>
        /// <param name="AGrid">数据表列表表格</param>
        public void LoadSchemaDataList(FlexCell.Grid AGrid)
        {
            // The grid is cleared first, so a reload after each action does not leave rows from
            // the previous file behind.
            CInnerCommonUnit.Clear(AGrid);
            // Painting is switched off while every cell is written and switched back on, with a
            // refresh, once the rows are in.
            AGrid.AutoRedraw = false;
            if (m_DBController == null)
                m_DBController = new CDBController();
            //本端使用源数据文件加载
            CBaseSchemaManager l_SchemaManager = new CBaseSchemaManager();
            ExDataTable l_DataTable = null;
            // An empty path means no file was given, so the published schema data file from the
            // helper is read instead.
            if (string.IsNullOrEmpty(m_DataFilePath))
            {
                l_DataTable = l_SchemaManager.LoadDataFile(CInnerCommonUnit.GetPublishSchemaDataFilePath());
            }
            else
            {
                l_DataTable = l_SchemaManager.LoadDataFile(m_DataFilePath);
            }
            int i = 0;
            // The row count is kept in a field because the constructor that takes a file path
            // reads it after loading to decide whether to hide the list.
            m_ScheamRowCount = l_DataTable.Rows.Count;
            foreach (DataRow l_dr in l_DataTable.Rows)
            {
                string l_DBName = l_dr[TPublishTable.DBName].ToString();

                // Grid rows are numbered from 1 here, so the first record goes to row 1. That same
                // number is shown in the SN column.
                i++;

                SetSchemaGridValue(AGrid, i, l_dr);

            }

            // Focus moves to the first data row after loading, so a row is active for the
            // collect/install action to read its name from.
            AGrid.Cell(1, 0).SetFocus();
            AGrid.AutoRedraw = true;
            AGrid.Refresh();
            // With exactly one entry, its database name is copied into the name box, because that
            // row cannot be reselected by the user.
            if (m_ScheamRowCount == 1)
            {
                m_cboDBName.Text = m_dgvSchemaInfo.Cell(1, (int)ESchemaGridCol.DBName).Text;
            }
        }
        /// <summary>
        /// 为Grid设置值
        /// </summary>
        /// <param name="AGrid">表格</param>
        /// <param name="Row">表行号</param>
        /// <param name="ARow">数据记录</param>
        private void SetSchemaGridValue(FlexCell.Grid AGrid, int Row,DataRow ARow)
        {
            // Each column is filled by the ESchemaGridCol index from the matching TPublishTable
            // field, so the grid layout set up by InitSchemaGridView must use the same column
            // order.
            AGrid.Cell(Row, (int)ESchemaGridCol.SN).Text = Row.ToString();
            AGrid.Cell(Row, (int)ESchemaGridCol.DBName).Text = ARow[TPublishTable.DBName].ToString();
            AGrid.Cell(Row, (int)ESchemaGridCol.DBDisplayName).Text = ARow[TPublishTable.DBDisplayName].ToString();
            AGrid.Cell(Row, (int)ESchemaGridCol.Version).Text = ARow[TPublishTable.Version].ToString();
            AGrid.Cell(Row, (int)ESchemaGridCol.Size).Text = ARow[TPublishTable.Size].ToString();
            AGrid.Cell(Row, (int)ESchemaGridCol.CreateDate).Text = ARow[TPublishTable.CreateDate].ToString();
        }
        /// <summary>
        /// 初始化SQL服务器组
        /// </summary>
        private void InitSQLServerGroups()
        {
           

        }

        /// <summary>
        /// 初始化视图内容
        /// </summary>
        private void InitView()
        {
            // The item order matters. Index 0 is read everywhere as SQL Server and any other index
            // as Access.
            m_cboDataSource.Items.Add("SQL Server");
            m_cboDataSource.Items.Add("Microsoft Access");
            // Selecting index 0 raises SelectedIndexChanged, which disables the file controls and
            // fills the server list before the form is shown.
            m_cboDataSource.SelectedIndex = 0;
            m_AppHelper.InitSchemaGridView(m_dgvSchemaInfo);                        
        }

        /// <summary>
        /// 在非共享内存方式下显示界面
        /// </summary>
        /// <param name="AOPName">操作码</param>
        /// <param name="IsShowFrm">是否显示</param>
        public void ShowView(string AOPName, Boolean IsShowFrm)
        {
            //按实际类型加载窗体界面
            switch (m_OPName)
            {
                // The title and the action button text come from the stored operation code. An
                // unrecognised code leaves the designer text unchanged.
                case "dbSchemaCollect":
                    this.Text = CCommonOperation.LanguageConvert("收集");
                    m_tbCollect.Text = CCommonOperation.LanguageConvert("数据库架构收集");
                    break;
                case "dbSchemaInstall":
                    //非数据收集时，可以编辑的
                    this.Text = CCommonOperation.LanguageConvert("安装");
                    m_tbCollect.Text = CCommonOperation.LanguageConvert("安装/升级数据库");
                    // In install mode the database name box becomes a Simple, enabled combo box,
                    // so the user can type a name that may not exist yet.
                    m_cboDBName.DropDownStyle = ComboBoxStyle.Simple;
                    m_cboDBName.Enabled = true;
                    m_cboDBName.Refresh();

                    break;
            }

            // Passing false only configures the form, which is how the panel-hosted overload uses
            // this method.
            if (IsShowFrm)
                this.ShowDialog();
        }
        /// <summary>
        /// 共享内存方式下显示界面
        /// </summary>
        /// <param name="APanel">用于显示窗口的面板</param>
        /// <param name="AOPName">操作码</param>
        public void ShowView
                                (Panel APanel, string AOPName)
        {
            // Only the work area panel moves into the host panel. The execute and cancel buttons
            // sit directly on the form and so stay behind.
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = DockStyle.Fill;
            m_OPName = AOPName;
            ShowView(AOPName, false);
            RefreshSchemaData();
        }
        /// <summary>
        /// 获取数据库连接信息
        /// </summary>
        /// <returns>数据库连接信息类</returns>
        public CDBInfo GetDBInfo()
        {
            CDBInfo l_DBInfo = new CDBInfo();
            // Index 0 builds SQL Server details. Any other index builds Access details, which also
            // carry the file path.
            if (m_cboDataSource.SelectedIndex == 0)
            {
                l_DBInfo.OleProvider = "SQLOLEDB.1";
                l_DBInfo.DBMSID = EDatabaseName.SQLServer;
            }
            else
            {
                l_DBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                l_DBInfo.DBMSID = EDatabaseName.Access;
                l_DBInfo.FileName = m_txtFilePath.Text;
            }

            // The connection string is built last, after all fields are set, so that it reflects
            // the name, host and credentials filled in just above.
            l_DBInfo.DBName = m_cboDBName.Text;
            l_DBInfo.HostName = m_cboSQLServers.Text;
            l_DBInfo.UserName = m_txtUserName.Text;
            l_DBInfo.PassWord = m_txtPassWord.Text;
            l_DBInfo.ConnectionString = l_DBInfo.CreateConnectionString();
            return l_DBInfo;
        }
        /// <summary>
        /// 根据数据库连接信息获取数据访问接口
        /// </summary>
        /// <param name="ADBInfo">数据库连接信息</param>
        /// <returns>数据访问接口</returns>
        public IDataAccess GetDataSvc(CDBInfo ADBInfo)
        {
            IDataAccess l_svc = null;
            // Null details, or a DBMSID other than the two handled, return null. Callers must
            // check before use.
            if (ADBInfo != null)
            {
                switch (ADBInfo.DBMSID)
                {
                    case (EDatabaseName.SQLServer):
                        l_svc = new SQLDataAccess(ADBInfo, m_HelperContainer);
                        break;
                    case (EDatabaseName.Access):
                        l_svc = new AccessDataAccess(ADBInfo, m_HelperContainer);
                        break;
                }
            }
            return l_svc;
        }
        /// <summary>
        /// 获取数据库管理器
        /// </summary>
        /// <returns>数据库管理器</returns>
        private CTargetSchemaManager GetManager()
        {
            // The manager is created on first use and then reused for the existence check and for
            // database creation.
            if (m_Manager == null)
            {
                m_Manager = new CTargetSchemaManager();
            }
            return m_Manager;
        }
        /// <summary>
        /// 刷新架构数据
        /// </summary>
        private void RefreshSchemaData()
        {
        }
        /// <summary>
        /// 架构收集/安装
        /// </summary>
        /// <param name="sender">触发单元</param>
        /// <param name="e">事件</param>
        private void m_tbCollect_Click(object sender, EventArgs e)
        {
            try
            {
                // The checks run in a fixed order: database name first, then the server address
                // (SQL Server only), then the file path (Access only). The first failure shows a
                // message, focuses the field, reloads the grid and stops.
                string l_DBName = m_cboDBName.Text;
                if (string.IsNullOrEmpty(l_DBName))
                {
                    MessageBox.Show(m_AppHelper.GetMessage(CErrorMessageDefine.Error_NoSelectDB),
                              m_AppHelper.GetMessage(CMessageDefine.SystemPrompt),
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_cboDBName.Focus();
                    ReLoadSchemaDataFile();
                    return;
                }
                //检查下拉列表没有选择
                if (m_cboDataSource.SelectedIndex == 0 && string.IsNullOrEmpty(m_cboSQLServers.Text))
                {
                    string l_Message = CCommonOperation.LanguageConvert("请输入服务器地址");
                    MessageBox.Show(l_Message,
                                m_AppHelper.GetMessage(CMessageDefine.SystemPrompt),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_cboSQLServers.Focus();
                    ReLoadSchemaDataFile();
                    return;
                }

                if (m_cboDataSource.SelectedIndex == 1 && string.IsNullOrEmpty(m_txtFilePath.Text))
                {
                    string l_Message = CCommonOperation.LanguageConvert("请输入文件路径");
                    MessageBox.Show(l_Message, 
                                m_AppHelper.GetMessage(CMessageDefine.SystemPrompt),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_txtFilePath.Focus();
                    ReLoadSchemaDataFile();
                    return;
                }
                CDBInfo l_DBInfo = GetDBInfo();
                // The schema file name used for the upgrade comes from the grid's active row, not
                // from the name box. The two can differ when the user types a name by hand.
                string l_FileName = m_dgvSchemaInfo.Cell(m_dgvSchemaInfo.ActiveCell.Row, 
                                    (int)ESchemaGridCol.DBName).Text;

                // A new controller is built for every click from the current connection details.
                // This replaces the default one created when the grid was loaded.
                m_DBController = new CDBController(l_DBInfo);
                switch (m_OPName)
                {
                    //数据库架构收集
                    case "dbSchemaCollect":
                        if (m_DBController.SaveSourceSchema())
                            MessageBox.Show(CCommonOperation.LanguageConvert("架构收集完成"));
                        else
                            MessageBox.Show(CCommonOperation.LanguageConvert("架构收集失败"));

                        break;
                    //修改数据库结构
                    case "dbSchemaInstall":
                        #region 处理数据库安装确认

                        // For installs, the existence check and database creation use the current
                        // connection details.
                        l_DBInfo = GetDBInfo();
                        bool l_DBIsExing = GetManager().DBIsExists(l_DBInfo);

                        // When the database is missing, answering No leaves the switch before the
                        // sync. Answering Yes goes on to the sync after the creation attempt.
                        if (!l_DBIsExing)
                        {
                            DialogResult l_Result =
                               MessageBox.Show(
                                           CCommonOperation.LanguageConvert(
                                                string.Format("数据库“{0}”不存在，是否创建数据库？", 
                                                      l_DBInfo.DBName)),
                                            m_AppHelper.GetMessage(CMessageDefine.SystemPrompt),
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                            if (l_Result == DialogResult.Yes)
                            {
                                if (GetManager().CreateDB(l_DBInfo))
                                {
                                    MessageBox.Show(CCommonOperation.LanguageConvert("数据库安装成功，请点击“确定”按钮继续。"));
                                }
                            }
                            else
                            {
                                MessageBox.Show(CCommonOperation.LanguageConvert("系统已取消本次数据安装！"));
                                break;
                            }
                        }
                        #endregion 
                        // The target schema is synchronised against the schema file named by the
                        // active grid row.
                        if (m_DBController.SyncTargetSchema(l_DBInfo, l_FileName))
                        {
                            MessageBox.Show(CCommonOperation.LanguageConvert("架构升级完成"));
                        }
                        else
                        {
                            MessageBox.Show(CCommonOperation.LanguageConvert("架构升级失败"));
                        }
                        break;
                }

                // The grid is reloaded after either operation, so the list reflects the data file
                // as it stands now. With an unknown operation code nothing runs except this
                // reload.
                ReLoadSchemaDataFile();
            }
            catch (Exception ex)
            {
                // Any exception from validation, connection or schema work is reported here only
                // by its message.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 退出窗口
        /// </summary>
        /// <param name="sender">触发单元</param>
        /// <param name="e">事件</param>
        private void m_btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 测试数据库连接
        /// </summary>
        /// <param name="sender">触发单元</param>
        /// <param name="e">事件</param>
        private void m_tbTest_Click(object sender, EventArgs e)
        {
            CDBInfo l_DBInfo = GetDBInfo();
            IDataAccess l_svc = GetDataSvc(l_DBInfo);
            if (l_svc != null)
            {
                // A message is shown only when the connection activates. A failed or unsupported
                // connection shows nothing here.
                if (l_svc.Activated)
                    MessageBox.Show(CCommonOperation.LanguageConvert("数据库连接测试成功！"));
            }
        }

        /// <summary>
        /// 此功能不再使用
        /// 直接由集合/安装操作的结果
        /// 替代
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnExec_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender">触发源</param>
        /// <param name="e">事件数据</param>
        private void frmDataCollect_Load(object sender,
                                                   EventArgs e)
        {
        }
        /// <summary>
        /// 数据源选择改变事件
        /// </summary>
        /// <param name="sender">触发源</param>
        /// <param name="e">事件数据</param>
        private void m_cboDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cboDataSource.SelectedIndex == 0)
            {
                // SQL Server does not use a file, so the path box and browse button are disabled.
                // The server list is then rebuilt from a fresh search.
                m_txtFilePath.Enabled = false;
                m_btnOpen.Enabled = false;
                System.Collections.Generic.List<string> l_SQLServers =
                                 m_AppHelper.SearchSQLServer();
                this.m_cboSQLServers.Items.Clear();

                foreach (string l_Server in l_SQLServers)
                {
                    m_cboSQLServers.Items.Add(l_Server);
                }
                // The first server found is preselected. If the search finds none, the address box
                // stays empty, and the collect action will then ask for one.
                if (l_SQLServers.Count > 0)
                {
                    m_cboSQLServers.SelectedIndex = 0;
                }
            }
            else
            {
                // Access needs a file path, so the path box and browse button are enabled. The
                // server list is left as it was.
                m_txtFilePath.Enabled = true;
                m_btnOpen.Enabled = true;
            }
        }
        /// <summary>
        /// 设置数据库路径
        /// </summary>
        /// <param name="sender">触发源</param>
        /// <param name="e">事件数据</param>
        private void m_btnOpen_Click(object sender, EventArgs e)
        {
            DialogResult l_result = openFileDialog1.ShowDialog();
            if (l_result == DialogResult.OK)
            {
                string l_dir = System.IO.Path.GetDirectoryName(openFileDialog1.FileName);
                String l_LogName = System.IO.Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
                // The database name is taken from the chosen file's name without its extension:
                // choosing C:\data\Shop.mdb sets the path box to that full path and the name box
                // to Shop.
                m_txtFilePath.Text = openFileDialog1.FileName;
                m_cboDBName.Text = l_LogName;
            }
        }
        /// <summary>
        /// 数据库列表下拉时的事件
        /// </summary>
        /// <param name="sender">触发源</param>
        /// <param name="e">事件数据</param>
        private void m_cboDBName_DropDown(object sender, EventArgs e)
        {
            // The database list is only filled for SQL Server. For Access the box keeps whatever
            // was typed or set from the file.
            if (m_cboDataSource.SelectedIndex == 0)
            {
                // Old items are cleared, so the list reflects the server currently entered.
                m_cboDBName.Items.Clear();

                String l_DBs=
                                "select * from sysdatabases where status = 0 or status = 16";   

                CDBInfo l_ConnDBInfo =
                        GetDBInfo();
                if (l_ConnDBInfo != null)
                {
                    // The user's connection details are reused, but pointed at master so that the
                    // query can list the server's databases.
                    l_ConnDBInfo.DBName = "master";
                    l_ConnDBInfo.FileName = "master"; 
                    l_ConnDBInfo.ConnectionString = l_ConnDBInfo.CreateConnectionString();
                    IDataAccess l_svc = GetDataSvc(l_ConnDBInfo);
                    DataTable l_dt=null;
                    // Items are added only when the query returns rows, and the first one is then
                    // selected. With no rows the list stays empty.
                    if (l_svc.GetDataTable(l_DBs, 
                                                        ref l_dt, null) > 0)
                    {


                        foreach (DataRow l_Row in l_dt.Rows)
                        {
                            m_cboDBName.Items.Add(l_Row["name"].ToString());
                        }
                        m_cboDBName.SelectedIndex = 0;
                    }
                }
            }

        }
        /// <summary>
        /// 数据库列表点击时的处理
        /// </summary>
        /// <param name="sender">触发源</param>
        /// <param name="e">事件数据</param>
        private void m_cboDBName_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 数据表表格行进入时触发的事件
        /// </summary>
        /// <param name="Sender">事件来源</param>
        /// <param name="e">事件数据</param>
        private void m_dgvSchemaInfo_EnterRow(object Sender,
                                                                FlexCell.Grid.EnterRowEventArgs e)
        {
            // Entering a grid row copies that row's database name into the name box, so the name
            // box follows the selected schema entry.
            m_cboDBName.Text =
              m_dgvSchemaInfo.Cell(e.Row, (int)ESchemaGridCol.DBName).Text;
        }
    }
}
