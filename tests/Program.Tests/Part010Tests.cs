/*
 * Runs the database manager's data jobs end to end and checks what lands in each database.
 * Part010DataTests covers the offline jobs: publish to the package file, install into a new
 * database, and schema collect and sync. Each test gets a fresh temp folder for its databases and
 * starts with no published package. Part010Server hosts a server from a copied config in its own
 * folder, optionally in a separate AppDomain, and reads and writes its Access database.
 * Part010Tests drives the online view against those servers with a Part010App; message boxes and
 * progress dialogs are answered from a timer, and the app config is restored after every click.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Server;
using TalbeRex;
using TalbeRex.View;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The database manager's offline jobs on SQL Server databases (SQLite files in PROGRAM_SQLITE_DIR,
	/// set for the process, as DataTests does; the suite runs one test at a time) and its window.
	/// </summary>
	[Collection("WinForms")]
	public class Part010DataTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own folder; the GUID in
		/// "N" format has no hyphens.
		/// </summary>
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "part010_" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// The variable is set before any data access in the test, so every database the test opens
		/// is created in m_Dir. Deleting the package file means the first publish in a test reports
		/// version 1.
		/// </summary>
		public Part010DataTests()
		{
			Directory.CreateDirectory(m_Dir);
			Environment.SetEnvironmentVariable("PROGRAM_SQLITE_DIR", m_Dir);
			File.Delete(CInnerCommonUnit.GetPublishDataFilePath());
		}

		/// <summary>
		/// Removes both package files. The recursive delete then drops every database file the test
		/// created.
		/// </summary>
		public void Dispose()
		{
			File.Delete(CInnerCommonUnit.GetPublishDataFilePath());
			File.Delete(CInnerCommonUnit.GetPublishSchemaDataFilePath());
			Directory.Delete(m_Dir, true);
		}

		/// <summary>
		/// The application as the start creates it. The process keeps one config path manager, made
		/// for its first client role (CConfigPathFactory); the 017 tests' application is made first.
		/// </summary>
		internal static CDBManagerApplication App
		{
			// Reading Part017Tests.App first makes sure that client's application, and with it the
			// process-wide config path manager, already exists. Each read of this property then
			// returns a new application.
			get
			{
				Assert.NotNull(Part017Tests.App);
				return new CDBManagerApplication();
			}
		}

		/// <summary>A SQL Server database as the views give it (GetDBInfo).</summary>
		private static CDBInfo Sql(string AName)
		{
			// Both FileName and DBName take AName, so Sql("Source010") and a later
			// Sql("Source010") reach the same database. The connection string is built last, from
			// the fields set above it.
			CDBInfo info = new CDBInfo();
			info.OleProvider = "SQLOLEDB.1";
			info.DBMSID = EDatabaseName.SQLServer;
			info.FileName = AName;
			info.DBName = AName;
			info.HostName = Environment.MachineName;
			info.UserName = "sa";
			info.PassWord = string.Empty;
			info.ConnectionString = info.CreateConnectionString();
			return info;
		}

		/// <summary>
		/// A new data access with its own helper container on each call; callers dispose it.
		/// </summary>
		private static SQLDataAccess Open(CDBInfo AInfo)
		{
			return new SQLDataAccess(AInfo, new CHelperContainer());
		}

		/// <summary>
		/// Each statement runs on one connection and must report a result above zero. The SQL is
		/// the assertion message, so a failure names the statement. A whole schema script passed as
		/// one string counts as one statement.
		/// </summary>
		private static void Exec(CDBInfo AInfo, params string[] ASql)
		{
			using (SQLDataAccess data = Open(AInfo))
			{
				foreach (string sql in ASql)
				{
					long affected;
					Assert.True(data.Execute(sql, out affected) > 0, sql);
				}
			}
		}

		/// <summary>
		/// The table stays null when GetDataTable fills nothing; the method then returns an empty
		/// array. Each row's values are joined with commas, and a DBNull prints as empty: ("Bill
		/// 1", DBNull) gives "Bill 1,".
		/// </summary>
		private static string[] Rows(CDBInfo AInfo, string ASql)
		{
			DataTable table = null;
			using (SQLDataAccess data = Open(AInfo))
			{
				data.GetDataTable(ASql, ref table);
			}
			return table == null ? new string[0] : table.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)).ToArray();
		}

		[Fact]
		public void BrandData_CollectedToTheFile_IsInstalledIntoANewDatabase_WithItsLogin()
		{
			// The source gets the schema plus one row for each of the two publish lists: a part
			// define under the partition list and a working sort under the price list.
			CDBManagerApplication app = App;
			CDBInfo source = Sql("Source010");
			Exec(source, File.ReadAllText(DataTests.SchemaFile()),
				"insert into T_Partition_PublishTable (m_tablename, m_is_publish) values ('T_Model_PartDefine', 1)",
				"insert into T_Brand_Milestone (m_brand_id, m_publish_version) values ('B1', 1)",
				"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B1', 'P1', 'Door')",
				"insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_WorkingSort', 1)",
				"insert into T_WorkingSort (m_brand_id, m_sort_id, m_code, m_name) values ('B1', '01', 'W9', 'Drilling')");
			SBrandInfo brand = new SBrandInfo { BrandID = "B1", BrandName = "Oak" };
			int version;
			// The package file was deleted in the constructor, so this first collect is version 1.
			Assert.True(app.OfflineDataPublishTaskController.GetDataPublishService(DataPublishOPName.OP_PartitionData).OL_PublishData(source, brand, out version));
			Assert.Equal(1, version);
			// a second collect replaces the package and counts its version up
			Assert.True(app.OfflineDataPublishTaskController.GetDataPublishService(DataPublishOPName.OP_PartitionData).OL_PublishData(source, brand, out version));
			Assert.Equal(2, version);
			// The price package goes into the same file as the partition package, and the target
			// installs each one separately.
			Assert.True(app.OfflineDataPublishTaskController.GetDataPublishService(DataPublishOPName.OP_PriceData).OL_PublishData(source, brand, out version));

			CDBInfo target = Sql("Target010");
			IOfflineDataInstall install = app.OfflineDataSubscribeTaskCtrl.GetDataInstallService(DataSubscribeOPName.OS_PartitionData);
			// The existence check goes false, then true, around CreateDB, so CreateDB really made
			// the database.
			Assert.False(install.DBIsExists(target));
			Assert.True(install.CreateDB(target));
			Assert.True(install.DBIsExists(target));
			Assert.True(install.InstallData(target, CPublishDataNameDefine.BrandPartitionData, brand, out version));
			Assert.Equal(new[] { "Door" }, Rows(target, "select m_name from T_Model_PartDefine where m_brand_id = 'B1'"));
			Assert.True(app.OfflineDataSubscribeTaskCtrl.GetDataInstallService(DataSubscribeOPName.OS_PriceData).InstallData(target, CPublishDataNameDefine.BrandPriceData, brand, out version));
			Assert.Equal(new[] { "Drilling" }, Rows(target, "select m_name from T_WorkingSort where m_brand_id = 'B1'"));
			// a named file that is missing installs nothing, and the published packages stay
			byte[] packages = File.ReadAllBytes(CInnerCommonUnit.GetPublishDataFilePath());
			// This is the ref overload, which is given an explicit file path; a path to a file
			// that does not exist makes it return false.
			Assert.False(app.OfflineDataSubscribeTaskCtrl.GetDataInstallService(DataSubscribeOPName.OS_PriceData).InstallData(target, CPublishDataNameDefine.BrandPriceData, ref brand, Path.Combine(m_Dir, "missing.dat"), out version));
			Assert.Equal(packages, File.ReadAllBytes(CInnerCommonUnit.GetPublishDataFilePath()));
			// the database's db_owner login
			Assert.Equal(new[] { "appdba" }, Rows(Sql("master"), "select name from master.dbo.syslogins"));
			Assert.Equal(new[] { "Target010,db_owner,appdba" }, Rows(Sql("master"), "select dbname, role, name from master.dbo.sysmembers"));
		}

		/// <summary>
		/// Publishes AOPName's data of ASource by the control list shipped beside the program and
		/// installs it into a new database, as the views call their managers (the brand picked, the
		/// grid's publish row).
		/// </summary>
		private static CDBInfo PublishAndInstall(CDBInfo ASource, string AOPName, string AInstallOPName, string ADataName)
		{
			// The "all" brand publishes the whole list. Version 1 holds because each test starts
			// with no package file.
			CDBManagerApplication app = App;
			SBrandInfo brand = new SBrandInfo { BrandID = "all", BrandName = "all" };
			int version;
			Assert.True(app.OfflineDataPublishTaskController.GetDataPublishService(AOPName).OL_PublishData(ASource, brand, out version));
			Assert.Equal(1, version);
			// The target is named from the source, for example "Biz010" becomes "Biz010Target".
			CDBInfo target = Sql(ASource.DBName + "Target");
			IOfflineDataInstall install = app.OfflineDataSubscribeTaskCtrl.GetDataInstallService(AInstallOPName);
			Assert.True(install.CreateDB(target));
			// The install is told which data to read by its name, which is passed both as the data
			// name and as the brand id.
			Assert.True(install.InstallData(target, ADataName, new SBrandInfo { BrandID = ADataName }, out version));
			return target;
		}

		[Fact]
		public void BizData_PublishedByItsControlList_IsInstalledIntoANewDatabase()
		{
			CDBInfo source = Sql("Biz010");
			// The part define row belongs to a brand table, so the business publish list should
			// leave it out.
			Exec(source, File.ReadAllText(DataTests.SchemaFile()),
				"insert into T_Project (m_project_id, m_name) values ('J1', 'Kitchen')",
				"insert into T_Customer (m_customer_id, m_name) values ('C1', 'Li')",
				"insert into T_PartDocument (m_project_id, m_name) values ('J1', 'Bill 1')",
				"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B1', 'P1', 'Door')");
			CDBInfo target = PublishAndInstall(source, DataPublishOPName.OP_BizDataPublish, DataSubscribeOPName.OS_BizData, CPublishDataNameDefine.BizData);
			// Each business table arrives with its one row; the order of the selected columns
			// decides the joined text.
			Assert.Equal(new[] { "J1,Kitchen" }, Rows(target, "select m_project_id, m_name from T_Project"));
			Assert.Equal(new[] { "C1,Li" }, Rows(target, "select m_customer_id, m_name from T_Customer"));
			Assert.Equal(new[] { "J1,Bill 1" }, Rows(target, "select m_project_id, m_name from T_PartDocument"));
			// a brand's tables are not business data
			Assert.Empty(Rows(target, "select name from sysobjects where name = 'T_Model_PartDefine'"));
		}

		[Fact]
		public void SysData_PublishedByItsControlList_IsInstalledIntoANewDatabase_WithItsAdministrator()
		{
			CDBInfo source = Sql("Sys010");
			// A user row is put in the source so the test can show that users are not carried
			// over.
			Exec(source, File.ReadAllText(DataTests.SchemaFile()),
				"insert into T_Base_AppDefine (m_app_id, m_name_cn, m_hasmodule) values ('A1', 'Shop', 1)",
				"insert into T_Base_ModuleDefine (m_app_id, m_module_id, m_name_cn) values ('A1', 'M1', 'Orders')",
				"insert into T_Base_UserInfo (m_login_name, m_password) values ('li', 'x')");
			CDBInfo target = PublishAndInstall(source, DataPublishOPName.OP_SysDataPublish, DataSubscribeOPName.OS_SysData, CPublishDataNameDefine.SysData);
			// The app and module definitions are copied with their keys, so the module still
			// points at app A1.
			Assert.Equal(new[] { "A1,Shop" }, Rows(target, "select m_app_id, m_name_cn from T_Base_AppDefine"));
			Assert.Equal(new[] { "A1,M1,Orders" }, Rows(target, "select m_app_id, m_module_id, m_name_cn from T_Base_ModuleDefine"));
			// the users are not copied: the administrator is made
			Assert.Equal(new[] { "admin" }, Rows(target, "select m_login_name from T_Base_UserInfo"));
		}

		[Fact]
		public void RALLEZOData_OfTwoManufacturers_PublishedInItsView_IsInstalledIntoANewDatabase()
		{
			CDBManagerApplication app = App;
			// The window is disposed at the end of the using block. The install below runs after
			// that, with the same application.
			using (Client.frmDBManager window = new Client.frmDBManager(app))
			{
				window.Show();
				// The node is searched for through the whole tree; Single also asserts that
				// exactly one node has that name.
				window.Tree.SelectedNode = window.Tree.Nodes.Find(DataPublishOPName.OP_RALLEZOPublish, true).Single();
				// the Access file as the open button takes it
				Part017Tests.Find(window, "m_txtFilePath").Text = Path.Combine(m_Dir, "Rallezo.mdb");
				ComboBox database = (ComboBox)Part017Tests.Find(window, "m_cboDBName");
				// A DropDownList combo only takes text that matches an item, so the style is
				// switched to allow typing a database name.
				database.DropDownStyle = ComboBoxStyle.DropDown;
				database.Text = "Rallezo";
				// GetDBInfo reads the path and name typed above, so the source is the database the
				// view would collect from.
				CDBInfo source = ((frmDataCollect)window.View).GetDBInfo();
				Assert.True(app.OfflineDataSubscribeTaskCtrl.CreateDB(source));
				Exec(source, File.ReadAllText(DataTests.SchemaFile()),
					"insert into T_Manufacturer (m_ID, m_Name) values (5, 'Oak Works')",
					"insert into T_Manufacturer (m_ID, m_Name) values (6, 'Pine Co')",
					"insert into T_GoodsSort (m_ID, m_Name) values (7, 'Doors')",
					"insert into T_Goods (m_Name, m_ManufacturerID, m_SortID) values ('Door', 5, 7)",
					"insert into T_Goods (m_Name, m_ManufacturerID, m_SortID) values ('Gate', 6, 7)");
				ComboBox brands = (ComboBox)Part017Tests.Find(window, "m_cboBrandList");
				// OnDropDown is protected, so it is called through reflection, as if the user had
				// opened the list; this is what fills the brand list from the source.
				typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(brands, new object[] { EventArgs.Empty });
				// The first entry is the all-brands text, followed by both manufacturer names.
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("所有厂牌"), "Oak Works", "Pine Co" }, brands.Items.Cast<object>().Select(brands.GetItemText));
				System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
				// Each message box's text is read from its private field. The box is closed
				// through BeginInvoke, so the close runs after this callback returns.
				Timer timer = Part017Tests.Drive<Form>(f =>
				{
					if (f.GetType().Name == "MessageBoxForm")
					{
						messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f).ToString());
						f.BeginInvoke(new MethodInvoker(f.Close));
					}
					return false;
				});
				// Indexes 1 and 2 are the two manufacturers (index 0 is the all-brands entry), so
				// each click collects one manufacturer's file.
				foreach (int index in new[] { 1, 2 })
				{
					brands.SelectedIndex = index;
					((ToolStrip)Part017Tests.Find(window, "toolStrip1")).Items["m_tbCollect"].PerformClick();
				}
				timer.Dispose();
				// One success message for each collect, with the same text both times.
				Assert.Equal(Enumerable.Repeat(CCommonOperation.LanguageConvert("离线发布数据成功，请查看文件版本！"), 2), messages);
			}

			// a new database with the tables as the schema install leaves them; each maker's file installed
			CDBInfo target = Sql("Rallezo010");
			// The target is created empty, and the schema script then gives it the tables the
			// install writes into.
			Assert.True(app.OfflineDataSubscribeTaskCtrl.CreateDB(target));
			Exec(target, File.ReadAllText(DataTests.SchemaFile()));
			// The manufacturer files are looked for in the folder that holds the package file.
			string folder = Path.GetDirectoryName(CInnerCommonUnit.GetPublishDataFilePath());
			foreach (string maker in new[] { "Oak Works", "Pine Co" })
			{
				// The ids 5 and 6 match the manufacturer rows inserted into the source.
				SBrandInfo brand = new SBrandInfo { BrandID = maker == "Oak Works" ? "5" : "6" };
				int version;
				// The install is passed the brand by ref, and BrandName comes back from the file;
				// the next assertion checks that.
				Assert.True(app.OfflineDataSubscribeTaskCtrl.GetDataInstallService(DataSubscribeOPName.OS_RALLEZOData).InstallData(target, "DB", ref brand, Path.Combine(folder, maker + ".rallezo"), out version));
				Assert.Equal(maker, brand.BrandName);
				// The file is deleted under both its manufacturer name and its id. Whichever name
				// was not used is simply absent, and File.Delete ignores a missing file.
				File.Delete(Path.Combine(folder, maker + ".rallezo"));
				File.Delete(Path.Combine(folder, brand.BrandID + ".rallezo"));
			}
			// The join shows that the goods keep their links to the manufacturer and the sort, not
			// just their names.
			Assert.Equal(new[] { "Door,Oak Works,Doors", "Gate,Pine Co,Doors" }, Rows(target,
				"select g.m_Name, m.m_Name, s.m_Name from T_Goods g join T_Manufacturer m on m.m_ID = g.m_ManufacturerID join T_GoodsSort s on s.m_ID = g.m_SortID order by g.m_Name"));
		}

		[Fact]
		public void Schema_CollectedFromASource_UpgradesAndCompletesTheTarget()
		{
			CDBInfo source = Sql("Schema010");
			// The source has two tables. T_PartDocument has the m_area column, and T_Customer is
			// absent from the target.
			Exec(source, "create table T_PartDocument (m_rid int IDENTITY(1,1) PRIMARY KEY, m_name nvarchar(50), m_area decimal(18,2))",
				"create table T_Customer (m_rid int IDENTITY(1,1) PRIMARY KEY, m_code varchar(20), m_name nvarchar(50))");
			// The collected schema is stored under the source's DBName, which is the name
			// SyncTargetSchema is given below.
			Assert.True(new CDBController(source).SaveSourceSchema());

			// an older database: its quote bills become the documents
			CDBInfo target = Sql("Old010");
			Exec(target, "create table T_PartDocument (m_rid int IDENTITY(1,1) PRIMARY KEY, m_old varchar(10))",
				"create table T_QuotePriceBill (m_rid int IDENTITY(1,1) PRIMARY KEY, m_name nvarchar(50))",
				"insert into T_QuotePriceBill (m_name) values ('Bill 1')");
			// A parameterless controller syncs the target to the schema saved as "Schema010".
			Assert.True(new CDBController().SyncTargetSchema(target, "Schema010"));
			// The old bill's name has moved into T_PartDocument, and m_area, a new column, is
			// null, so the row reads "Bill 1,".
			Assert.Equal(new[] { "Bill 1," }, Rows(target, "select m_name, m_area from T_PartDocument"));
			// After its rows have moved, the old quote bill table is gone.
			Assert.Empty(Rows(target, "select name from sysobjects where name = 'T_QuotePriceBill'"));
			Assert.Empty(Rows(target, "select m_code, m_name from T_Customer"));
			// a schema that was not collected changes nothing
			Assert.False(new CDBController().SyncTargetSchema(Sql("Other010"), "NoSuch010"));
			Assert.Empty(Rows(Sql("Other010"), "select name from sysobjects where xtype = 'U'"));
		}

		[Fact]
		public void Schema_SyncedByOneController_CompletesEachTargetItIsGiven()
		{
			// This reuses the name "Schema010"; with a fresh folder for each test, only this
			// source's one table is collected.
			CDBInfo source = Sql("Schema010");
			Exec(source, "create table T_Customer (m_rid int IDENTITY(1,1) PRIMARY KEY, m_code varchar(20), m_name nvarchar(50))");
			Assert.True(new CDBController(source).SaveSourceSchema());
			// One controller is kept for both targets, so any state it holds from the first sync
			// must not stop the second.
			CDBController controller = new CDBController();
			foreach (string target in new[] { "First010", "Second010" })
			{
				Assert.True(controller.SyncTargetSchema(Sql(target), "Schema010"));
				// Each target ends up with exactly one user table.
				Assert.Equal(new[] { "T_Customer" }, Rows(Sql(target), "select name from sysobjects where xtype = 'U'"));
			}
		}

		[Fact]
		public void Install_WithoutThePublishedFile_InstallsNothing()
		{
			CDBManagerApplication app = App;
			CDBInfo target = Sql("Empty010");
			SBrandInfo brand = new SBrandInfo { BrandID = "B1", BrandName = "Oak" };
			int version;
			// Nothing was published in this test, because the constructor deleted the package
			// file, so the install fails.
			Assert.False(app.OfflineDataSubscribeTaskCtrl.GetDataInstallService(DataSubscribeOPName.OS_PartitionData).InstallData(target, CPublishDataNameDefine.BrandPartitionData, brand, out version));
			// A failed install creates no tables in the target.
			Assert.Empty(Rows(target, "select name from sysobjects where xtype = 'U'"));
		}

		/// <summary>
		/// Walks the tree depth first. Each childless node is yielded in tree order before the walk
		/// moves to later siblings, and the expected list in the window test relies on this order.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<TreeNode> Leaves(TreeNodeCollection ANodes)
		{
			foreach (TreeNode node in ANodes)
			{
				if (node.Nodes.Count == 0)
				{
					yield return node;
				}
				foreach (TreeNode leaf in Leaves(node.Nodes))
				{
					yield return leaf;
				}
			}
		}

		[Fact]
		public void Window_ShowsTheViewOfEachTreeNodeInItsPanel()
		{
			using (Client.frmDBManager window = new Client.frmDBManager(App))
			{
				window.Show();
				System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
				foreach (TreeNode node in Leaves(window.Tree.Nodes))
				{
					// Selecting a node swaps the view shown in the work area.
					window.Tree.SelectedNode = node;
					// The work area must be unique and must still be inside the window after every
					// swap.
					Control workArea = window.Controls.Find("m_WorkArea", true).Single();
					Assert.Same(window, workArea.FindForm());
					shown.Add(node.Name + " " + window.View.GetType().Name);
				}
				// One entry for each leaf, in tree order, giving the node name and then the view
				// type.
				Assert.Equal(new[]
				{
					"dbSchemaCollect frmSchemaData", "dbSchemaInstall frmSchemaData",
					"OS_BrandConfig frmDataInstall", "OS_PartitionData frmDataInstall", "OS_PriceData frmDataInstall", "OS_BizData frmDataInstall", "OS_SysData frmDataInstall",
					"OP_BrandConfig frmDataCollect", "OP_PartitionData frmDataCollect", "OP_PriceData frmDataCollect", "RALLEZOBrandDataPublish frmDataCollectRALLEZO",
					"SysDataPublish frmDataCollect", "BizDataPublish frmDataCollect",
					"Online_PublishBrandConfig frmOnLineSubscribeData", "Online_PublishPartitionData frmOnLineSubscribeData", "Online_SubscribePriceData frmOnLineSubscribeData",
				}, shown);
			}
		}
	}

	/// <summary>
	/// The server start with its shipped Server.config (or Subscriber.config, the subscriber server)
	/// and schema.sql in a folder of its own, over tcp and http; in an application domain of its own
	/// when a second one runs beside it (the services are published at the same addresses).
	/// </summary>
	public sealed class Part010Server : IDisposable
	{
		/// <summary>
		/// A fresh folder for each server, so two servers in one test keep separate configs and
		/// databases.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "part010_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Separate tcp and http ports for each server; the online view reaches the server on
		/// HttpPort.
		/// </summary>
		public readonly int Port = ServerStartTests.FreePort();
		public readonly int HttpPort = ServerStartTests.FreePort();
		/// <summary>
		/// m_Domain stays null when the host runs in the test's own domain; Dispose checks for
		/// that.
		/// </summary>
		private readonly AppDomain m_Domain;
		private readonly CServerHost m_Host;
		private readonly string m_Config;

		public Part010Server(bool AOwnDomain, string AConfig = "Server.config")
		{
			Directory.CreateDirectory(Dir);
			m_Config = AConfig;
			string config = Path.Combine(Dir, AConfig);
			// The shipped config is copied from the base directory, so the server's files are
			// written next to the copy in Dir.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AConfig), config);
			if (AOwnDomain)
			{
				// The new domain takes Dir as its name and copies the current setup, so it loads
				// the same assemblies from the same base directory.
				m_Domain = AppDomain.CreateDomain(Dir, null, AppDomain.CurrentDomain.SetupInformation);
				m_Host = (CServerHost)m_Domain.CreateInstanceAndUnwrap(typeof(CServerHost).Assembly.FullName, typeof(CServerHost).FullName);
			}
			else
			{
				m_Host = new CServerHost();
			}
			// The host starts from the copied config, not the shipped one.
			m_Host.Start(config, Port, HttpPort);
		}

		/// <summary>The address the server listens on (its ServerURL setting).</summary>
		public static string Address
		{
			// This always reads the shipped Server.config, so it is the same for every server,
			// including those started with Subscriber.config; only the port tells servers apart.
			get { return ConfigurationManagerHelper.GetAppSettingsValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), "ServerURL"); }
		}

		public CDBInfo DB
		{
			get
			{
				CDBInfo info = new CDBInfo();
				info.DBMSID = EDatabaseName.MSACCESS;
				// The database file takes its name from the config's file name: "Server.config"
				// gives Dir\Server.db, and "Subscriber.config" gives Dir\Subscriber.db.
				info.FileName = Path.Combine(Dir, Path.ChangeExtension(m_Config, ".db"));
				return info;
			}
		}

		public void Execute(params string[] ASql)
		{
			// The same rule as Exec: each statement must report a result above zero, and the SQL
			// names a failure.
			using (AccessDataAccess data = new AccessDataAccess(DB, new CHelperContainer()))
			{
				foreach (string sql in ASql)
				{
					long affected;
					Assert.True(data.Execute(sql, out affected) > 0, sql);
				}
			}
		}

		public string[] Rows(string ASql)
		{
			DataTable table = null;
			// The same shape as Rows in the data tests: null gives an empty array, and values are
			// joined with commas.
			using (AccessDataAccess data = new AccessDataAccess(DB, new CHelperContainer()))
			{
				data.GetDataTable(ASql, ref table);
			}
			return table == null ? new string[0] : table.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)).ToArray();
		}

		public void Dispose()
		{
			// The host is stopped before its domain is unloaded, and only a separate domain is
			// unloaded. Deleting the folder last removes the server's database.
			m_Host.Stop();
			if (m_Domain != null)
			{
				AppDomain.Unload(m_Domain);
			}
			Directory.Delete(Dir, true);
		}
	}

	/// <summary>
	/// The database manager over the shipped client config, its role made as Init makes it: the
	/// process keeps one config path manager (CConfigPathFactory), made for the 017 tests' client,
	/// so the application's own Init would read that client's config; the role's config path (where
	/// the online views save their servers) is the shipped config, as the start's role finds it.
	/// The controllers are made over this role as the constructor makes them.
	/// </summary>
	public class Part010App : CDBManagerApplication
	{
		public Part010App()
		{
			// The 017 client's application must exist first, because it fixes the process-wide
			// config path manager.
			Assert.NotNull(Part017Tests.App);
			IAppRole app = new CClientAppRole("AlbeliaDBManager", EAppType.Client, new CHelperContainer());
			string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf");
			// The role's private config path field is set by reflection, with its name spelled as
			// it is declared, so the online views save their servers to the shipped config.
			typeof(CClientAppRole).GetField("m_AppConfingPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(app, config);
			// The platform config is registered before the controllers below, because both are
			// built over m_SysConfigRole.
			m_SysConfigRole = CPublicConfingManager.RegisterPlatformConfig(app, EPlatformType.Application, config);
			// The user is registered with an empty name and password as an Executive user.
			m_UserInfo = ((IClientUserManager)app.UserManager).RegisterUser(string.Empty, string.Empty, app, ESysUserType.Executive, EPlatformType.Application, string.Empty);
			Set("m_OnlineSyncManager", new COnlineDataSyncController(m_SysConfigRole));
			Set("m_OnlinePartitionSyncManager", new CPartitionDataSyncController(m_SysConfigRole));
		}

		/// <summary>
		/// The fields are private to CDBManagerApplication, and GetField on a derived type does not
		/// return a base class's private fields, so the base type is named explicitly.
		/// </summary>
		private void Set(string AField, object AValue)
		{
			typeof(CDBManagerApplication).GetField(AField, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, AValue);
		}
	}

	/// <summary>
	/// The database manager's online jobs against the server start, over http; their collection runs
	/// first (CollectionOrder).
	/// </summary>
	[Collection("Part010")]
	public class Part010Tests
	{
		private static Control Find(Control AParent, string AName)
		{
			// Searches all descendants and takes the first match; an empty result throws, which
			// fails the test.
			return AParent.Controls.Find(AName, true)[0];
		}

		/// <summary>
		/// Runs AJob with the application config path (where the online view saves the servers it
		/// subscribes) kept as it was.
		/// </summary>
		private static void KeepingConfig(CDBManagerApplication AApp, Action AJob)
		{
			// The config text is read before the job runs and written back in finally, so it is
			// restored even when the job throws.
			string config = AApp.AppRole.AppConfigPath;
			string text = File.ReadAllText(config);
			try
			{
				AJob();
			}
			finally
			{
				File.WriteAllText(config, text);
			}
		}

		[Fact]
		public void BrandConfig_PublishedOnline_IsCommittedAtTheSubscribeServer()
		{
			// The publisher runs in its own domain and the subscriber in the test's domain,
			// because both publish their services at the same addresses.
			using (Part010Server publisher = new Part010Server(true))
			using (Part010Server subscriber = new Part010Server(false))
			{
				// These rows go into the publisher's Server.db: one table on the brand publish
				// list and one row for it.
				publisher.Execute("insert into T_Brand_PublishTable (m_tablename, m_is_publish) values ('T_Model_PartDefine', 1)",
					"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B1', 'P1', 'Door')");
				Part010App app = new Part010App();
				Panel panel = OnlineView(app, OnlinePublishOPName.OP_BrandConfig, publisher, subscriber);
				// The click runs inside KeepingConfig because the view may save the ticked server
				// into the app config.
				KeepingConfig(app, () => ((ToolStrip)Find(panel, "toolStrip1")).Items["m_tbInstall"].PerformClick());
				Assert.Equal(new[] { "Door" }, subscriber.Rows("select m_name from T_Model_PartDefine where m_brand_id = 'B1'"));
			}
		}

		/// <summary>
		/// The online view of AOPName, its work area in a panel, with the publish server and one
		/// subscribe server filled in as the user fills them.
		/// </summary>
		private static Panel OnlineView(CDBManagerApplication AApp, string AOPName, Part010Server APublisher, Part010Server ASubscriber)
		{
			// The view is shown inside a bare panel, so the test finds its controls without
			// opening the manager window.
			frmOnLineSubscribeData view = new frmOnLineSubscribeData(new CInnerCommonUnit(AApp), AApp, AOPName);
			Panel panel = new Panel();
			view.ShowView(panel, AOPName);
			// The host comes from the shipped config and the port picks the publisher.
			Find(panel, "m_txtPublish").Text = Part010Server.Address;
			Find(panel, "m_txtPort").Text = APublisher.HttpPort.ToString();
			Subscribe(panel, ASubscriber);
			return panel;
		}

		/// <summary>
		/// The subscribe server typed into a new row of the view's server grid (below the config's
		/// servers, as the README says) and ticked.
		/// </summary>
		private static void Subscribe(Panel APanel, Part010Server ASubscriber)
		{
			// Data rows start at 1. The loop walks down while the host cell has text and stops at
			// the first empty row; with two servers from the config in rows 1 and 2, the
			// subscriber goes into row 3.
			FlexCell.Grid servers = (FlexCell.Grid)Find(APanel, "m_dgvSubscribeServer");
			int row = 1;
			while (servers.Cell(row, (int)ESubscribeServerGridCol.HostName).Text != string.Empty)
			{
				row++;
			}
			servers.Cell(row, (int)ESubscribeServerGridCol.HostName).Text = Part010Server.Address;
			servers.Cell(row, (int)ESubscribeServerGridCol.Port).Text = ASubscriber.HttpPort.ToString();
			// The tick column is set through its text, as the grid stores it.
			servers.Cell(row, (int)ESubscribeServerGridCol.IsSubscribe).Text = "true";
		}

		/// <summary>The brand of that name picked in the view's brand list, which the publish server fills.</summary>
		private static void PickBrand(Panel APanel, string AName)
		{
			ComboBox brands = (ComboBox)Find(APanel, "m_cboBrandList");
			// The list is opened through reflection so the publish server fills it. IndexOf
			// returns -1 for a name that is not there, which leaves nothing selected.
			typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(brands, new object[] { EventArgs.Empty });
			brands.SelectedIndex = brands.Items.IndexOf(AName);
		}

		[Fact]
		public void BrandConfig_OfABrandPicked_IsCommittedAtTheSubscriberServer()
		{
			// Both servers run in separate domains; the subscriber uses Subscriber.config and so
			// has its own Subscriber.db.
			using (Part010Server publisher = new Part010Server(true))
			using (Part010Server subscriber = new Part010Server(true, "Subscriber.config"))
			{
				// Two brands with one part each, so the result shows that only the picked brand
				// was sent.
				publisher.Execute("insert into T_BrandList (m_id, m_brand_id, m_brand_name) values (1, 'B1', 'Oak')",
					"insert into T_BrandList (m_id, m_brand_id, m_brand_name) values (2, 'B2', 'Pine')",
					"insert into T_Brand_PublishTable (m_tablename, m_is_publish) values ('T_Model_PartDefine', 1)",
					"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B1', 'P1', 'Door')",
					"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B2', 'P2', 'Shelf')");
				Part010App app = new Part010App();
				Panel panel = OnlineView(app, OnlinePublishOPName.OP_BrandConfig, publisher, subscriber);
				PickBrand(panel, "Oak");
				KeepingConfig(app, () => ((ToolStrip)Find(panel, "toolStrip1")).Items["m_tbInstall"].PerformClick());
				// Only Oak's part arrives; B2's row stays behind.
				Assert.Equal(new[] { "B1,Door" }, subscriber.Rows("select m_brand_id, m_name from T_Model_PartDefine"));
			}
		}

		[Fact]
		public void PriceData_OfABrandPicked_IsSubscribedByTheSubscriberServer()
		{
			using (Part010Server publisher = new Part010Server(true))
			using (Part010Server subscriber = new Part010Server(true, "Subscriber.config"))
			{
				// Three price tables are on the price publish list. Only B2 has a row in just one
				// of them, so that table shows whether the brand filter is applied.
				publisher.Execute("insert into T_BrandList (m_id, m_brand_id, m_brand_name) values (1, 'B1', 'Oak')",
					"insert into T_BrandList (m_id, m_brand_id, m_brand_name) values (2, 'B2', 'Pine')",
					"insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_ComponentPrice', 1)",
					"insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_name, m_pricegrade_1) values ('B1', 'C1', 'Door', 120)",
					"insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_name, m_pricegrade_1) values ('B1', 'C2', 'Drawer', 80)",
					"insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_name, m_pricegrade_1) values ('B2', 'C3', 'Shelf', 45)",
					"insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_CalculateMode', 1)",
					"insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_name) values ('B1', 7, 'Area')",
					"insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Model_MaterialColor', 1)",
					"insert into T_Model_MaterialColor (m_brand_id, m_materialcolor_id, m_code, m_name, m_pricegrade) values ('B1', 'M1', 'W01', 'White', 2)");
				Part010App app = new Part010App();
				// This view is opened with a subscribe operation name, not a publish one.
				Panel panel = OnlineView(app, OnlineSubscribeOPName.OS_PriceData, publisher, subscriber);
				PickBrand(panel, "Oak");
				KeepingConfig(app, () => ((ToolStrip)Find(panel, "toolStrip1")).Items["m_tbInstall"].PerformClick());
				// Ordering by component id keeps the result stable: C1 Door, then C2 Drawer.
				Assert.Equal(new[] { "B1,Door,120", "B1,Drawer,80" }, subscriber.Rows("select m_brand_id, m_name, m_pricegrade_1 from T_Price_ComponentPrice order by m_component_id"));
				Assert.Equal(new[] { "B1,Area" }, subscriber.Rows("select m_brand_id, m_name from T_Price_CalculateMode"));
				Assert.Equal(new[] { "B1,W01,2" }, subscriber.Rows("select m_brand_id, m_code, m_pricegrade from T_Model_MaterialColor"));
			}
		}

		[Fact]
		public void PartitionData_OfTwoBrandsPickedFromThePublishServer_IsSyncedToTheSubscriberServer()
		{
			using (Part010Server publisher = new Part010Server(true))
			using (Part010Server subscriber = new Part010Server(true, "Subscriber.config"))
			{
				// The partition table is also marked for remote publishing. Each brand has a
				// milestone version, and the test checks that version at the subscriber.
				publisher.Execute("insert into T_BrandList (m_id, m_brand_id, m_brand_name) values (1, 'B1', 'Oak')",
					"insert into T_BrandList (m_id, m_brand_id, m_brand_name) values (2, 'B2', 'Pine')",
					"insert into T_Partition_PublishTable (m_tablename, m_is_publish, m_is_remote_publish) values ('T_Model_PartDefine', 1, 1)",
					"insert into T_Brand_Milestone (m_brand_id, m_publish_version) values ('B1', 3)",
					"insert into T_Brand_Milestone (m_brand_id, m_publish_version) values ('B2', 5)",
					"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B1', 'P1', 'Door')",
					"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_name) values ('B2', 'P2', 'Shelf')");
				Part010App app = new Part010App();
				Panel panel = OnlineView(app, OnlinePublishOPName.OP_PartitionData, publisher, subscriber);
				ComboBox brands = (ComboBox)Find(panel, "m_cboBrandList");
				typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(brands, new object[] { EventArgs.Empty });
				// The list holds the all-brands entry followed by both brand names from the
				// publisher's T_BrandList.
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("全部"), "Oak", "Pine" }, brands.Items.Cast<string>());
				System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
				// The deadline the callback below uses to cancel a progress dialog that never
				// finishes.
				DateTime end = DateTime.Now.AddMinutes(2);
				Timer timer = Part017Tests.Drive<Form>(f =>
				{
					if (f.GetType().Name == "MessageBoxForm")
					{
						messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f).ToString());
						f.BeginInvoke(new MethodInvoker(f.Close));
					}
					// the task's end reaches the dialog it showed (its button turns to Next); a dialog
					// still waiting after two minutes is cancelled
					else if (f is frmProgressWithoutAD && (Find(f, "m_btnClose").Text == CCommonOperation.LanguageConvert("下一步") || DateTime.Now > end))
					{
						((Button)Find(f, "m_btnClose")).PerformClick();
					}
					return false;
				});
				// Each brand is synced by its own click, and the server row is filled in again
				// before each one.
				foreach (string brand in new[] { "Oak", "Pine" })
				{
					// the grid shows the config's servers again, unticked: the subscriber is typed and ticked again
					Subscribe(panel, subscriber);
					PickBrand(panel, brand);
					KeepingConfig(app, () => ((ToolStrip)Find(panel, "toolStrip1")).Items["m_tbInstall"].PerformClick());
				}
				timer.Dispose();
				// No message box at all means neither sync reported an error.
				Assert.Empty(messages);
				Assert.Equal(new[] { "B1,Door", "B2,Shelf" }, subscriber.Rows("select m_brand_id, m_name from T_Model_PartDefine order by m_brand_id"));
				// The milestone versions arrive unchanged, 3 and 5, with the parts.
				Assert.Equal(new[] { "B1,3", "B2,5" }, subscriber.Rows("select m_brand_id, m_publish_version from T_Brand_Milestone order by m_brand_id"));
			}
		}

		[Fact]
		public void Start_CreatesTheDatabaseManager_AndRunsItsWindow()
		{
			Assert.NotNull(Part017Tests.App);
			Client.frmDBManager window = null;
			// The callback captures the window the start opens and closes it, which lets Run
			// return.
			Timer timer = Part017Tests.Drive<Client.frmDBManager>(f =>
			{
				window = f;
				f.Close();
				return true;
			});
			// An exit code of 0 from the start means the window ran and closed normally.
			Assert.Equal(0, Client.CClientStart.Run(typeof(CDBManagerApplication).Assembly, "AlbeliaDBManager"));
			timer.Dispose();
			// The start builds a tree with a single root, the database manager node.
			Assert.Equal(new[] { CTreeViewMenuKey.DatabaseManager }, window.Tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
		}

		[Fact]
		public void PartitionSync_WithTheEntryTheBrandListHoldsBeforeItIsOpened_IsRefused()
		{
			using (Part010Server server = new Part010Server(false))
			{
				Part010App app = new Part010App();
				// One server acts as both publisher and subscriber; the sync is refused before any
				// data moves.
				Panel panel = OnlineView(app, OnlinePublishOPName.OP_PartitionData, server, server);
				// "all", picked by keyboard before the list is opened
				((ComboBox)Find(panel, "m_cboBrandList")).SelectedIndex = 0;
				// The refusal arrives as a message box, and its text is collected here.
				System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
				Timer timer = Part017Tests.Drive<Form>(f =>
				{
					if (f.GetType().Name == "MessageBoxForm")
					{
						messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f).ToString());
						f.BeginInvoke(new MethodInvoker(f.Close));
					}
					return false;
				});
				KeepingConfig(app, () => ((ToolStrip)Find(panel, "toolStrip1")).Items["m_tbInstall"].PerformClick());
				timer.Dispose();
				// Exactly one message is expected: the must-pick-a-brand text.
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("必须选择一个厂牌") }, messages);
			}
		}

		[Fact]
		public void PartitionSync_FromAPublishServerWithoutBrands_IsRefused()
		{
			using (Part010Server server = new Part010Server(false))
			{
				Part010App app = new Part010App();
				// This server has no T_BrandList rows.
				Panel panel = OnlineView(app, OnlinePublishOPName.OP_PartitionData, server, server);
				ComboBox brands = (ComboBox)Find(panel, "m_cboBrandList");
				typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(brands, new object[] { EventArgs.Empty });
				// only "all", which the partition sync does not take
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("全部") }, brands.Items.Cast<string>());
				// The only choice is the all entry, which the partition sync refuses, as with the
				// keyboard pick in the previous test.
				brands.SelectedIndex = 0;
				System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
				Timer timer = Part017Tests.Drive<Form>(f =>
				{
					if (f.GetType().Name == "MessageBoxForm")
					{
						messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f).ToString());
						f.BeginInvoke(new MethodInvoker(f.Close));
					}
					return false;
				});
				KeepingConfig(app, () => ((ToolStrip)Find(panel, "toolStrip1")).Items["m_tbInstall"].PerformClick());
				timer.Dispose();
				// The same single refusal message as when "all" was picked before the list was
				// opened.
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("必须选择一个厂牌") }, messages);
			}
		}
	}
}
