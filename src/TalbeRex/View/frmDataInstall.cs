/*
 * A form that lets the user choose a target database, either a SQL Server database or an Access
 * file, and install a chosen publish record's data into it. The constructor stores the helper,
 * application and operation name. InitView then fills the data source list and the publish grid.
 * ShowView moves the input panel into a host panel and reloads the grid for a new operation name.
 * The install button reads the grid's active row and builds a CDBInfo from the inputs. It asks the
 * cached manager whether the target exists, offers to create it if not, and then calls
 * InstallData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;
using TalbeRex;

namespace TalbeRex.View
{
    public partial class frmDataInstall : Form
    {
        #region 初始化

        /// <summary>
        /// Created on the first GetManager call and reused while later calls give the same
        /// operation name; another name creates it again.
        /// </summary>
        private IOfflineDataInstall m_Manager;
        /// <summary>
        /// Operation name the cached m_Manager was built for; GetManager compares it with the
        /// requested name.
        /// </summary>
        private string m_ManagerOPName;
        /// <summary>
        /// Passed to every SQLDataAccess that GetDataSvc creates.
        /// </summary>
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        private CDBManagerApplication m_DBApp;
        /// <summary>
        /// Picks both the publish list loaded into the grid and the install manager used; it stays
        /// empty until the constructor sets it.
        /// </summary>
        private string m_OPName = string.Empty;
        private CInnerCommonUnit m_AppHelper;
        public frmDataInstall(CInnerCommonUnit AppHelper, CDBManagerApplication ADBApplication, string AOPName)
        {
            
            m_DBApp = ADBApplication;
            m_OPName = AOPName;
            m_AppHelper = AppHelper;
            InitializeComponent();
            // InitView must follow InitializeComponent because it uses the controls. Setting
            // SelectedIndex to 0 there fires m_cboDataSource_SelectedIndexChanged, so a SQL Server
            // search already runs during construction.
            InitView();
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitView()
        {
            // Item order is relied on: GetDBInfo and both combo handlers treat index 0 as SQL
            // Server and any other index as Access.
            this.m_cboDataSource.Items.Add("SQL Sserver");
            this.m_cboDataSource.Items.Add("Microsoft Access");
            this.m_cboDataSource.SelectedIndex = 0;
            m_AppHelper.InitOffLineGridView(this.m_dgvPublishInfo);
        }
        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowView(Panel APanel, string AOPName)
        {
            // Only the panel holding the inputs and grid moves to the host; the form's own Exec
            // and Exit buttons stay on the form.
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = DockStyle.Fill;
            // Replaces the name passed to the constructor; GetManager then builds the manager
            // for it.
            m_OPName = AOPName;
            RefreshBrandList();
        }
        /// <summary>
        /// Maps the subscribe operation name to the matching publish data name, e.g. OS_PriceData
        /// becomes BrandPriceData, and then reloads the grid.
        /// </summary>
        private void RefreshBrandList()
        {
            string
                lPublishName = string.Empty;
            // An operation name with no match here, OS_RALLEZOData included, passes an empty
            // publish name to LoadDataPublishList.
            if (CCommonOperation.StringEquals(DataSubscribeOPName.OS_BrandConfig, m_OPName))
            {
                lPublishName = CPublishDataNameDefine.BrandConfigData;
            }
            else if (CCommonOperation.StringEquals(DataSubscribeOPName.OS_PartitionData, m_OPName))
            {
                lPublishName = CPublishDataNameDefine.BrandPartitionData;
            }
            else if(CCommonOperation.StringEquals(DataSubscribeOPName.OS_PriceData, m_OPName))
            {
                lPublishName = CPublishDataNameDefine.BrandPriceData;
            }
            else if (CCommonOperation.StringEquals(DataSubscribeOPName.OS_BizData, m_OPName))
            {
                lPublishName = CPublishDataNameDefine.BizData;
            }
            else if (CCommonOperation.StringEquals(DataSubscribeOPName.OS_SysData, m_OPName))
            {
                lPublishName = CPublishDataNameDefine.SysData;
            }
            // The install handler later reads the brand ID and DB name columns of this grid by
            // EPublishGridCol index.
            m_AppHelper.LoadDataPublishList(m_dgvPublishInfo, lPublishName);
        }
        /// <summary>
        /// 返回数据
        /// </summary>
        public CDBInfo GetDBInfo()
        {
            CDBInfo
                lDBInfo = new CDBInfo();
            // For SQL Server the file name is just the database name. For Access it is the folder
            // plus the name plus ".mdb", e.g. folder C:\data and name Shop give C:\data\Shop.mdb.
            if (m_cboDataSource.SelectedIndex == 0)
            {
                lDBInfo.OleProvider = "SQLOLEDB.1";
                lDBInfo.DBMSID = EDatabaseName.SqlServer2008;
                lDBInfo.FileName = this.m_cboDBName.Text;
            }
            else
            {
                lDBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                lDBInfo.DBMSID = EDatabaseName.Access;
                lDBInfo.FileName = System.IO.Path.Combine(this.m_txtFilePath.Text, this.m_cboDBName.Text + ".mdb");
            }
            // Host, user and password are copied in both modes, including Access.
            lDBInfo.DBName = this.m_cboDBName.Text;
            lDBInfo.HostName = this.m_cboSQLServers.Text;
            lDBInfo.UserName = this.m_txtUserName.Text;
            lDBInfo.PassWord = this.m_txtPassWord.Text;
            // Built after every field is set, so a caller that changes a field afterwards must
            // rebuild it, as m_cboDBName_DropDown does.
            lDBInfo.ConnectionString = lDBInfo.CreateConnectionString();
            return lDBInfo;
        }
        private IOfflineDataInstall GetManager(string AOPName)
        {
            // Rebuilt when nothing is cached or the name differs; asking for the same name again
            // returns the same instance.
            if (m_Manager == null || m_ManagerOPName != AOPName)
            {
                m_Manager = m_DBApp.OfflineDataSubscribeTaskCtrl.GetDataInstallService(AOPName);
                m_ManagerOPName = AOPName;
            }
            return m_Manager;
        }
        public IDataAccess GetDataSvc(CDBInfo ADBInfo)
        {
            IDataAccess
                lDataSvc = null;
            // Returns null for a null argument. For any other input it creates a SQLDataAccess,
            // whatever DBMSID says.
            if (ADBInfo != null)
            {
                lDataSvc = new quaveTia.Common.Data.SQLDataAccess(ADBInfo, m_HelperContainer);
            }
            return lDataSvc;
        }
        /// <summary>
        /// 安装离线数据.
        /// </summary>
        /// <param name="ADBInfo">客户端数据库配置.</param>
        /// <param name="ABrandID">发布ID.</param>
        /// <param name="ASourceDBName">源数据库名.</param>
        /// <param name="AKey">操作名.</param>
        private void OS_SubscribeData(CDBInfo ADBInfo,string ABrandID, string ASourceDBName, string AKey)
        {
            bool lHasData = false;
            // Receives InstallData's out value; nothing here reads it afterwards.
            int lWorkNo = 0;
            SBrandInfo
                lBrandInfo = new SBrandInfo();
            lBrandInfo.BrandID = ABrandID;

            // An empty brand ID shows an error and installs nothing.
            if (CCommonOperation.StringEquals(lBrandInfo.BrandID, string.Empty))
            {
                MessageBox.Show(m_AppHelper.GetMessage(CErrorMessageDefine.Error_NoSelectBrand), m_AppHelper.GetMessage(CMessageDefine.SystemPrompt), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The success box appears only when InstallData returns true; on false this method
            // shows nothing.
            lHasData = GetManager(AKey).InstallData(ADBInfo, ASourceDBName, lBrandInfo, out lWorkNo);
            if (lHasData)
                MessageBox.Show(CCommonOperation.LanguageConvert("离线安装数据成功！"), CCommonOperation.LanguageConvert("离线发布"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion
        #region 界面上消息处理

        private void m_cboDBName_DropDown(object sender, EventArgs e)
        {
            // Runs only in SQL Server mode; in Access mode the list is left as it is and the open
            // button fills the name.
            if (m_cboDataSource.SelectedIndex == 0)
            {
                this.m_cboDBName.Items.Clear();
                // The catalog table is read on the server's master database; each row's name
                // column becomes a list entry.
                string lSql = "select * from sysdatabases where status = 0 or status = 16";
                CDBInfo
                    lDBInfo = GetDBInfo();
                if (lDBInfo != null)
                {
                    // GetDBInfo returns a new object each call, so pointing this copy at master
                    // leaves the user's chosen name untouched.
                    lDBInfo.DBName = "master";
                    lDBInfo.ConnectionString = lDBInfo.CreateConnectionString();
                    IDataAccess
                           lDataSvc = GetDataSvc(lDBInfo);
                    DataTable lDt = null;
                    // The list is refilled only when the query returns at least one row; with none
                    // it stays cleared.
                    if (lDataSvc.GetDataTable(lSql, ref lDt, null) > 0)
                    {
                        foreach (DataRow lDr in lDt.Rows)
                        {
                            this.m_cboDBName.Items.Add(lDr["name"].ToString());
                        }
                        if (CCommonOperation.StringEquals(DataSubscribeOPName.OS_PartitionData, m_OPName))
                        { 
                            // For the partition operation only, a fixed extra name is appended
                            // after the server's databases.
                            this.m_cboDBName.Items.Add("MILETECPublishDB10");
                        }
                        // Each time the list opens, the first entry is selected, which replaces
                        // any text typed into the box.
                        m_cboDBName.SelectedIndex = 0;
                    }
                }
            }
        }
        private void m_cboDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cboDataSource.SelectedIndex == 0)
            {
                // SQL Server mode disables the file picker and searches for servers again on every
                // switch back to index 0.
                m_txtFilePath.Enabled = false;
                m_btnOpen.Enabled = false;
                List<string>
                    lSQLServers = m_AppHelper.SearchSQLServer();
                this.m_cboSQLServers.Items.Clear();
                foreach (string lServerName in lSQLServers)
                {
                    this.m_cboSQLServers.Items.Add(lServerName);
                }
                // A server is preselected only when the search found one; otherwise the list stays
                // empty for typing.
                if (lSQLServers.Count > 0)
                    this.m_cboSQLServers.SelectedIndex = 0;
            }
            else
            {
                m_txtFilePath.Enabled = true;
                m_btnOpen.Enabled = true;
            }
        }
        private void m_btnOpen_Click(object sender, EventArgs e)
        {
            DialogResult
                lResult = this.openFileDialog1.ShowDialog();
            if (lResult == DialogResult.OK)
            {
                // Splits the chosen file into a folder and a name without extension, e.g.
                // C:\data\Shop.mdb gives C:\data and Shop; GetDBInfo joins them again.
                string
                    lDir = System.IO.Path.GetDirectoryName(this.openFileDialog1.FileName);
                string
                    lDBName = System.IO.Path.GetFileNameWithoutExtension(this.openFileDialog1.FileName);
                this.m_txtFilePath.Text = lDir;
                this.m_cboDBName.Text = lDBName;
            }
        }

        private void m_tbInstall_Click(object sender, EventArgs e)
        {
            string
                lDBName = m_cboDBName.Text;
            // An empty database name stops the install and puts focus back on the name box.
            if (string.IsNullOrEmpty(lDBName))
            {
                MessageBox.Show(m_AppHelper.GetMessage(CErrorMessageDefine.Error_NoSelectDB), m_AppHelper.GetMessage(CMessageDefine.SystemPrompt), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_cboDBName.Focus();
                return;

            }
            //PublishID
            string
                lPublishID = m_dgvPublishInfo.Cell(m_dgvPublishInfo.ActiveCell.Row, (int)EPublishGridCol.BrandID).Text;
            // Both the publish ID and the source database name come from the grid's active row.
            string
                lSourceDBName = this.m_dgvPublishInfo.Cell(this.m_dgvPublishInfo.ActiveCell.Row, (int)EPublishGridCol.DBName).Text;
            CDBInfo
                lDBInfo = GetDBInfo();
            // Existence is checked through the manager for the current operation name, the same
            // one that later installs.
            bool lIsExists = GetManager(m_OPName).DBIsExists(lDBInfo);
            if (lIsExists)
            {
                OS_SubscribeData(lDBInfo, lPublishID, lSourceDBName, m_OPName);
            }
            else
            {
                DialogResult lDataResult = MessageBox.Show(
                CCommonOperation.LanguageConvert(string.Format("数据库“{0}”不存在，是否创建数据库？", lDBName)),
                m_AppHelper.GetMessage(CMessageDefine.SystemPrompt),
                MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (lDataResult == DialogResult.Yes)
                {
                    // Installing continues only if CreateDB returns true; on false nothing more is
                    // shown here.
                    if (GetManager(m_OPName).CreateDB(lDBInfo))
                    {
                        MessageBox.Show(CCommonOperation.LanguageConvert("数据库安装成功，请点击“确定”按钮继续。"));
                        OS_SubscribeData(lDBInfo, lPublishID, lSourceDBName, m_OPName);
                    }

                }
                else
                {
                    // Choosing No creates and installs nothing.
                    MessageBox.Show(CCommonOperation.LanguageConvert("系统已取消本次数据安装！"));
                }

            }

        }
        #endregion
    }

}
