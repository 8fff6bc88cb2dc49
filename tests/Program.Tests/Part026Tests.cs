/*
 * Runs the client business platform end to end against a server that Part028Tests.WithServer
 * starts, and calls a few server services directly through Part029Server. Part026Client builds a
 * temporary platform folder holding the shipped configs rewritten to the test port, points the
 * registry at it, and creates the local Access database. It then registers the application role, a
 * local executive user and a logged-in normal user, and Start makes CBizPlatform from that user.
 * Tests work through the platform's managers and check server rows through IDataAccess. A second
 * client built on the same port plays another login that reads back what the first one wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Albelia.BizPlatform.Client;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.BizPlatform.Client.Services;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
using Microsoft.Win32;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Server;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The business platform as 022's CBelreviaApplicationV2.Login leaves it once the token check has
	/// passed: the application's role over the shipped client config (its server at the port given),
	/// its local user (an organ's client user) and the logged-in user, from whom the platform is made
	/// (new CBizPlatform(user)). The business platform's folder (HKLM\SoftWare\PridaLin\BizPlatform
	/// Path) holds the shipped sp\BizPlatform.spf and the local database Data\YRSDB.mdb, as the
	/// database manager leaves it.
	/// </summary>
	public class Part026Client
	{
		/// <summary>
		/// The GUID gives each client a folder of its own, so two clients in one test never share a
		/// local database.
		/// </summary>
		public readonly string BizDir = Path.Combine(Path.GetTempPath(), "part026_" + Guid.NewGuid().ToString("N"));
		public readonly IAppRole App;
		public readonly IUserInfo Local;
		public readonly IUserInfo User;
		public CBizPlatform Platform;
		public const string Organ = "O26";
		public const string Employee = "E26";

		public string DB
		{
			get { return Path.Combine(BizDir, "Data", "YRSDB.mdb"); }
		}

		public string Backup
		{
			// Recomputed on every read from today's date, in the form YRSDB_yyyyMMdd.mdb next to
			// the database. This is the file name the tests expect a start to leave.
			get { return Path.Combine(BizDir, "Data", "YRSDB_" + DateTime.Now.ToString("yyyyMMdd") + ".mdb"); }
		}

		public Part026Client(int APort, ELocalUserKind AKind = ELocalUserKind.Kind_Client, string AAppName = "Part026")
		{
			// The constructor needs the static App of Part017Tests to be set before it runs.
			Assert.NotNull(Part017Tests.App);
			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			Directory.CreateDirectory(Path.Combine(BizDir, "sp"));
			Directory.CreateDirectory(Path.Combine(BizDir, "Data"));
			// Only the exact text Port="8085" is replaced. If the shipped file spells the port any
			// other way, the client keeps the shipped port.
			File.WriteAllText(Path.Combine(BizDir, "sp", "BizPlatform.spf"), File.ReadAllText(Path.Combine(baseDir, "Client/Config/BizPlatform/sp/BizPlatform.spf"))
				.Replace("Port=\"8085\"", "Port=\"" + APort + "\""));
			string common = Path.Combine(BizDir, "CommonConfig.ycf");
			File.WriteAllText(common, File.ReadAllText(Path.Combine(baseDir, "Client/Config/common/CommonConfig.ycf")).Replace("Port=\"8085\"", "Port=\"" + APort + "\""));
			// This registry value is machine-wide, so every new client repoints it to its own
			// folder. That is why each client's Start follows its own constructor before any other
			// client is built.
			Registry.SetValue(@"HKEY_LOCAL_MACHINE\SoftWare\PridaLin\BizPlatform", "Path", BizDir);
			CreateDB(DB);

			App = new CClientAppRole(AAppName, EAppType.Client, new CHelperContainer());
			// The application and part platform configs are both read from the rewritten common
			// config. The application one also becomes the user manager's config.
			ISysConfigRole appConfig = CPublicConfingManager.RegisterPlatformConfig(App, EPlatformType.Application, common);
			CPublicConfingManager.RegisterPlatformConfig(App, EPlatformType.PartPlatform, common);
			CPrivateUserManager users = (CPrivateUserManager)App.UserManager;
			users.SysConfigRole = appConfig;
			// the licences of the login reply: the user's employee code
			ExDataSet licences = new ExDataSet();
			// The login reply's user table. Every column is a string, and m_employee_code carries
			// Employee, which the server later records as the order's applicant.
			ExDataTable info = new ExDataTable("T_UserInfo");
			foreach (string column in new[] { "m_userid", "m_password", "m_accountcode", "m_appid", "m_loginname", "m_machineid", "m_role", "m_username_cn", "m_username_en", "m_catalog_id", "m_verify_code", "m_employee_code" })
			{
				info.Columns.Add(column, typeof(string));
			}
			info.Rows.Add("1", "", "A26", AAppName, "l026", "", "", "l026", "l026", "", "", Employee);
			licences.Tables.Add(info);
			Local = users.RegisterUser("l026", string.Empty, App, ESysUserType.Executive, EPlatformType.Application, licences.Vdata);
			Local.OrganCode = Organ;
			// a client user keeps its design bills at the server under its organ; an organ user its customers
			Local.LocalUserKind = AKind;
			// The platform is made from this user, which is given no licence data and is marked as
			// logged in.
			User = users.RegisterUser("u026", string.Empty, App, ESysUserType.NormalUser, EPlatformType.PartPlatform, string.Empty);
			User.OrganCode = Organ;
			User.IsLogined = true;
		}

		/// <summary>The platform as the login makes it.</summary>
		public CBizPlatform Start()
		{
			// Each call builds a new platform and replaces Platform. A later start of the same
			// client therefore runs the database checks again on the same folder.
			Platform = new CBizPlatform(User);
			return Platform;
		}

		/// <summary>An Access file (the data stand-in's SQLite) with one table.</summary>
		public static void CreateDB(string AFile)
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = AFile;
			using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
			{
				Assert.True(data.CreateDataBase(AFile));
				long affected;
				// T_Local holds the rows the backup tests use to tell whether the database file
				// still has its data.
				data.Execute("create table T_Local (m_name varchar(50), m_data blob)", out affected);
			}
		}

		/// <summary>
		/// Opens a new connection for each statement and closes it at once, so the platform is
		/// never blocked by a lingering connection. The affected-row count it returns lets a test
		/// see whether a row exists.
		/// </summary>
		public static long Execute(string AFile, string ASql)
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = AFile;
			using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
			{
				long affected;
				data.Execute(ASql, out affected);
				return affected;
			}
		}
	}

	/// <summary>
	/// xUnit runs the tests of one collection one after another, which keeps the shared registry
	/// value and the dialog capture from being used by two tests at once.
	/// </summary>
	[Collection("WinForms")]
	public class Part026Tests
	{
		[Fact]
		public void PlatformStart_OpensTheLocalDatabase_BacksItUpCompactsAndRestoresIt()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part026Client client = new Part026Client(port);
				// rows written and deleted leave free pages that a compaction gives back
				Part026Client.Execute(client.DB, "insert into T_Local (m_name, m_data) values ('keep', zeroblob(1000))");
				Part026Client.Execute(client.DB, "insert into T_Local (m_name, m_data) values ('gone', zeroblob(400000))");
				Part026Client.Execute(client.DB, "delete from T_Local where m_name = 'gone'");
				long before = new FileInfo(client.DB).Length;

				CBizPlatform platform = client.Start();
				Assert.NotNull(platform.ProjectManager);
				Assert.NotNull(platform.CustomerManager);
				Assert.NotNull(platform.OrderManager);
				// The first start leaves today's backup and a database file smaller than the one
				// measured before it.
				Assert.True(File.Exists(client.Backup));
				Assert.True(new FileInfo(client.DB).Length < before);

				// the database lost: the next start restores today's backup
				File.Delete(client.DB);
				client.Start();
				Assert.True(File.Exists(client.DB));
				// One updated row proves the restored file still holds the 'keep' row.
				Assert.Equal(1, Part026Client.Execute(client.DB, "update T_Local set m_name = 'kept' where m_name = 'keep'"));
			});
		}

		[Fact]
		public void PlatformStart_WithTwentyDailyBackups_KeepsTheDatabase()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part026Client client = new Part026Client(port);
				Part026Client.Execute(client.DB, "insert into T_Local (m_name) values ('keep')");
				// the backups that twenty earlier days' starts left
				for (int day = 1; day <= 20; day++)
				{
					// Twenty copies carry file names in the backup pattern, one for each day of a
					// month. The assertion below only checks that the live database keeps its row.
					File.Copy(client.DB, Path.Combine(client.BizDir, "Data", string.Format("YRSDB_202601{0:00}.mdb", day)));
				}
				client.Start();
				Assert.Equal(1, Part026Client.Execute(client.DB, "update T_Local set m_name = 'kept' where m_name = 'keep'"));
			});
		}

		[Fact]
		public void PlatformStart_OnANewMachine_GetsItsDatabaseFromTheDatabaseManager()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part026Client client = new Part026Client(port);
				// a new machine: neither the database nor a backup. The code starts the database manager from
				// the current folder, where the build put it; it reads the platform's folder from Mono's
				// registry, which Mono writes out only a while after it is set
				File.Delete(client.DB);
				Registry.LocalMachine.OpenSubKey(@"SoftWare\PridaLin\BizPlatform").Flush();
				CBizPlatform platform = client.Start();
				Assert.True(File.Exists(client.DB));
				// The file the database manager makes already has T_PartDocument, empty.
				Assert.Equal(0, Rows(platform.DataSvc, "select * from T_PartDocument").Rows.Count);
			});
		}

		private static DataTable Rows(IDataAccess AServer, string ASql)
		{
			DataTable table = null;
			// The table is filled through the ref argument and returned as the call leaves it.
			AServer.GetDataTable(ASql, ref table);
			return table;
		}

		[Fact]
		public void Projects_AddedSavedFoundAndRemoved_AtTheServer()
		{
			Part028Tests.WithServer((port, server) =>
			{
				IProjectManager projects = new Part026Client(port).Start().ProjectManager;
				IProject kitchen = projects.CreateProject("Kitchen");
				kitchen.Code = "K1";
				Assert.True(projects.Add(kitchen));
				// Add gives the project its ID, which the second login later uses to find it.
				Assert.False(string.IsNullOrEmpty(kitchen.ID));
				kitchen.Name = "Kitchen two";
				Assert.True(projects.Save(kitchen));
				// Save sends the rename to the server, where the single T_Project row now has the
				// new name.
				Assert.Equal("Kitchen two", Rows(server, "select m_name from T_Project").Rows[0][0]);

				// another login's platform loads it from the server
				IProjectManager again = new Part026Client(port).Start().ProjectManager;
				Assert.True(again.Load());
				Assert.Equal("K1", again.QueryProjectByID(kitchen.ID).Code);
				Assert.True(projects.Remove(kitchen));
				Assert.Equal(0, Rows(server, "select * from T_Project").Rows.Count);
			});
		}

		[Fact]
		public void Projects_MarkedDeleted_AreLeftOutOfTheSearch_AndKeptAmongTheChanges()
		{
			Part028Tests.WithServer((port, server) =>
			{
				CProjectManager projects = (CProjectManager)new Part026Client(port).Start().ProjectManager;
				CProject kitchen = (CProject)projects.CreateProject("Kitchen");
				Assert.True(projects.Add(kitchen));
				string id = kitchen.ID;
				CProject hall = (CProject)projects.CreateProject("Hall");
				// Delete only marks the project. FindByID no longer finds it, but its row still
				// maps to the same object, and it is listed among the deleted changes.
				Assert.True(projects.Delete(kitchen));
				Assert.Null(projects.FindByID(id));
				Assert.Same(kitchen, projects.GetObject(kitchen.Row));
				Assert.Same(kitchen, projects.GetChangeItems(DataRowState.Deleted).Single());
				// the new project, never sent, goes at once; the saved one stays marked deleted
				Assert.True(projects.DeleteAll());
				Assert.Equal(DataRowState.Detached, hall.Row.RowState);
				Assert.Same(kitchen, projects.GetChangeItems(DataRowState.Deleted).Single());
			});
		}

		[Fact]
		public void QuoteDocuments_AddedToAProject_AreFoundByTheColligateQuery()
		{
			Part028Tests.WithServer((port, server) =>
			{
				IProjectManager projects = new Part026Client(port).Start().ProjectManager;
				IProject project = projects.CreateProject("Hall");
				Assert.True(projects.Add(project));
				IPartDocument bill = project.CreatePartDocument();
				bill.Name = "Hall quote";
				bill.Code = "Q1";
				Assert.True(project.Add(bill));
				// The bill is stored under the client user's organ code.
				Assert.Equal(Part026Client.Organ, Rows(server, "select m_organ_code from T_PartDocument").Rows[0][0]);

				// A single string parameter named "design_bill" that carries the bill's ID.
				// ColligateQuery finds the bill by it, and finds nothing once the value is "none".
				IDataParameterList keys = new CDataParameterList();
				IExDataParameter key = new CExDataParameter();
				key.DbTypeName = typeof(string).Name;
				key.ParameterName = "design_bill";
				key.Value = bill.ID;
				keys.Add(key);
				// another login's platform finds it by the query's keys
				IProjectManager again = new Part026Client(port).Start().ProjectManager;
				Assert.True(again.Load());
				IProject hall = again.QueryProjectByID(project.ID);
				hall.ColligateQuery(keys);
				Assert.Equal(1, hall.PartDocCount);
				Assert.Equal("Hall quote", hall[0].Name);
				key.Value = "none";
				hall.ColligateQuery(keys);
				Assert.Equal(0, hall.PartDocCount);
			});
		}

		/// <summary>A project with a quote document of the platform's organ.</summary>
		private static IPartDocument NewBill(CBizPlatform APlatform, string AName)
		{
			IProject project = APlatform.ProjectManager.CreateProject(AName);
			Assert.True(APlatform.ProjectManager.Add(project));
			IPartDocument bill = project.CreatePartDocument();
			bill.Name = AName;
			bill.Code = AName;
			Assert.True(project.Add(bill));
			return bill;
		}

		/// <summary>
		/// Every part made here has brand "B26".
		/// </summary>
		private static IPart Part(string ACode, string AName, EProductKind AKind)
		{
			CPartDefine define = new CPartDefine();
			define.BrandID = "B26";
			define.Code = ACode;
			define.Name = AName;
			define.ProductKind = AKind;
			return define.CreatePart();
		}

		/// <summary>A cabinet (a product group) of a side and a door, as the designer adds them to the area.</summary>
		private static IBizPart Cabinet(IDocumentArea AArea, double ACount)
		{
			// The cabinet has no parent and ACount as its amount. The side (amount 2) and the door
			// (amount 1) are created under it, so the cabinet has two elements.
			IBizPart cabinet = AArea.CreateBizPart(null, Part("C1", "Cabinet", EProductKind.ProductGroup), ACount);
			AArea.CreateBizPart(cabinet, Part("S1", "Side", EProductKind.Part), 2);
			AArea.CreateBizPart(cabinet, Part("D1", "Door", EProductKind.Part), 1);
			return cabinet;
		}

		[Fact]
		public void DocumentAreas_AndTheirBusinessPartTree_AreSavedAndLoadedAgain()
		{
			Part028Tests.WithServer((port, server) =>
			{
				CBizPlatform platform = new Part026Client(port).Start();
				IPartDocument bill = NewBill(platform, "Kitchen");
				IDocumentArea area = bill.CreateDocArea();
				area.Name = "North wall";
				Assert.True(bill.Add(area));
				// the designer opens the area (its parts, none yet, read from the server) and adds a cabinet
				Assert.True(area.Load());
				IBizPart cabinet = Cabinet(area, 2);
				Assert.True(area.AddBizPart(cabinet));
				// The side's amount of 2 does not add an element, so the cabinet holds two
				// elements.
				Assert.Equal(2, cabinet.ElementCount);

				// another login reads the area and its parts from the server
				IProjectManager again = new Part026Client(port).Start().ProjectManager;
				Assert.True(again.Load());
				// The project and bill are found by the IDs the first login's saves gave them.
				IPartDocument readBill = again.QueryProjectByID(bill.ProjectID).QuerySpecifityDocument(bill.ID);
				Assert.Equal(1, readBill.Count);
				IDocumentArea read = readBill[0];
				Assert.Equal("North wall", read.Name);
				Assert.True(read.Load());
				Assert.Equal(1, read.Count);
				IBizPart readCabinet = read[0];
				Assert.Equal("Cabinet", readCabinet.Name);
				// The names are sorted so the check does not depend on the order the server
				// returns the elements.
				Assert.Equal(new[] { "Door", "Side" }, Enumerable.Range(0, readCabinet.ElementCount).Select(i => readCabinet.Elements(i).Name).OrderBy(n => n).ToArray());
			});
		}

		[Fact]
		public void BusinessParts_RecreatedWithoutTheirElements_AndSavedWithQuoteFlags_LoseThemAtTheServer()
		{
			Part028Tests.WithServer((port, server) =>
			{
				CBizPlatform platform = new Part026Client(port).Start();
				IPartDocument bill = NewBill(platform, "Study");
				IDocumentArea area = bill.CreateDocArea();
				Assert.True(bill.Add(area));
				Assert.True(area.Load());
				IBizPart cabinet = Cabinet(area, 1);
				Assert.True(area.AddBizPart(cabinet));
				// the designer re-creates the cabinet from a group with no elements: its side and door are deleted
				cabinet.ReCreate(Part("C1", "Cabinet", EProductKind.ProductGroup));
				Assert.Equal(0, cabinet.ElementCount);
				// Saving the re-created cabinet removes its side and door at the server, so a
				// later read finds the cabinet with no elements.
				Assert.True(area.SaveBizPart(area, true, false, false, cabinet));

				IProjectManager again = new Part026Client(port).Start().ProjectManager;
				Assert.True(again.Load());
				IDocumentArea read = again.QueryProjectByID(bill.ProjectID).QuerySpecifityDocument(bill.ID)[0];
				Assert.True(read.Load());
				Assert.Equal(1, read.Count);
				Assert.Equal(0, read[0].ElementCount);
			});
		}

		[Fact]
		public void BusinessParts_TwoCabinetsAddedToANewArea_AreCountedWhenTheAreaIsRead()
		{
			Part028Tests.WithServer((port, server) =>
			{
				CBizPlatform platform = new Part026Client(port).Start();
				IPartDocument bill = NewBill(platform, "Porch");
				IDocumentArea first = bill.CreateDocArea();
				Assert.True(bill.Add(first));
				Assert.True(first.Load());
				// a new area of the open bill gets two cabinets (top-level groups have no path), then its count is read
				IDocumentArea area = bill.CreateDocArea();
				Assert.True(bill.Add(area));
				Assert.True(area.AddBizPart(Cabinet(area, 1)));
				Assert.True(area.AddBizPart(Cabinet(area, 1)));
				// The count includes both cabinets added to the area.
				Assert.Equal(2, area.Count);
			});
		}

		[Fact]
		public void Orders_AppliedForAuditedAndQueried()
		{
			Part028Tests.WithServer((port, server) =>
			{
				CBizPlatform platform = new Part026Client(port).Start();
				IPartDocument bill = NewBill(platform, "Bedroom");
				// ReferOrder writes an order row for the bill, with the employee code from the
				// login reply as the applicant.
				Assert.True(bill.ReferOrder());
				DataRow order = Rows(server, "select * from T_Order").Rows[0];
				Assert.Equal(bill.ID, order["m_design_bill_id"]);
				Assert.Equal(Part026Client.Employee, order["m_apply_man_code"]);
				// sent again while it waits for audit: refused
				Assert.False(bill.ReferOrder());

				IOrderManager orders = platform.OrderManager;
				// not audited yet
				Assert.Equal(1, orders.QueryUnAuditOrder().Count);
				IPartDocList waiting = orders.QueryAuditOrder();
				Assert.Equal(1, waiting.Count);
				// After this call the order reports Audited. It then cannot be cancelled, and
				// neither audit query lists it any more.
				Assert.True(orders.AbandonToAudit(waiting[0]));
				Assert.Equal((int)EOrderStatus.Audited, waiting[0].OrderStatus);
				// an audited order is not cancelled
				Assert.False(orders.CancelOrder(waiting[0]));
				Assert.Equal(0, orders.QueryUnAuditOrder().Count);
				Assert.Equal(0, orders.QueryAuditOrder().Count);

				IDataParameterList keys = new CDataParameterList();
				IExDataParameter key = new CExDataParameter();
				key.DbTypeName = typeof(string).Name;
				key.ParameterName = "design_bill";
				key.Value = bill.ID;
				keys.Add(key);
				// The colligate query finds the order's bill by its "design_bill" key.
				IPartDocList found = orders.ColligateQuery(keys);
				Assert.Equal("Bedroom", found[0].Name);
			});
		}

		[Fact]
		public void Orders_DeletedFromTheDesignBill_AreGoneAtTheServer()
		{
			Part028Tests.WithServer((port, server) =>
			{
				// DeleteOrder is called on the CPartDocument type, so the bill is cast to it.
				CPartDocument bill = (CPartDocument)NewBill(new Part026Client(port).Start(), "Porch");
				Assert.True(bill.ReferOrder());
				Assert.True(bill.DeleteOrder());
				Assert.Equal(0, Rows(server, "select * from T_Order").Rows.Count);
			});
		}

		[Fact]
		public void Customers_AddedFoundAndSearched()
		{
			Part028Tests.WithServer((port, server) =>
			{
				// Customers are handled by an organ user.
				ICustomerManager customers = new Part026Client(port, ELocalUserKind.Organ).Start().CustomerManager;
				ICustomer smith = customers.Create();
				smith.Code = "C01";
				smith.Name = "Smith";
				smith.Phone = "5550100";
				Assert.True(customers.Add(smith));
				ICustomer jones = customers.Create();
				jones.Code = "C02";
				jones.Name = "Jones";
				Assert.True(customers.Add(jones));
				smith.Mobile = "13900000001";
				Assert.True(customers.Save(smith));
				Assert.Equal(Part026Client.Organ, Rows(server, "select m_organ_code from T_Customer where m_code = 'C01'").Rows[0][0]);

				// another login loads them from the server
				ICustomerManager again = new Part026Client(port, ELocalUserKind.Organ).Start().CustomerManager;
				again.Load();
				Assert.Equal(2, again.Count);
				// Passing null as the second argument excludes no customer, so the code's holder
				// is found.
				Assert.Equal("13900000001", again.QueryCustomerByCode("C01", null).Mobile);
				// a code another customer holds is found, the customer's own is not
				ICustomer readSmith = again.QueryCustomerByID(smith.CustomerID);
				Assert.Null(again.QueryCustomerByCode("C01", readSmith));
				// "Jo" matches part of the name "Jones", and only that customer.
				ICustomerList blur = again.BlurQuery(eCustomerFiled.Name, "Jo");
				Assert.Equal(1, blur.Count);
				Assert.Equal("C02", blur[0].Code);
			});
		}

		[Fact]
		public void Customers_Removed_AreGoneAtTheServerAndFromTheList()
		{
			Part028Tests.WithServer((port, server) =>
			{
				ICustomerManager customers = new Part026Client(port, ELocalUserKind.Organ).Start().CustomerManager;
				ICustomer smith = customers.Create();
				smith.Code = "C01";
				smith.Name = "Smith";
				Assert.True(customers.Add(smith));
				// Remove deletes the customer at the server and drops it from the manager's list.
				Assert.True(customers.Remove(smith));
				Assert.Equal(0, Rows(server, "select * from T_Customer").Rows.Count);
				Assert.Equal(0, customers.Customers().Count);
			});
		}

		private static IDataParameterList Keys(string AName, object AValue)
		{
			IDataParameterList keys = new CDataParameterList();
			IExDataParameter key = new CExDataParameter();
			// The type name comes from the value's runtime type, "String" for a string, so a null
			// value throws here.
			key.DbTypeName = AValue.GetType().Name;
			key.ParameterName = AName;
			key.Value = AValue;
			keys.Add(key);
			return keys;
		}

		[Fact]
		public void QuotePriceBill_IsCreatedFromTheDesignBill_AndPrintedThroughTheReportService()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part026Client client = new Part026Client(port);
				CBizPlatform platform = client.Start();
				IPartDocument bill = NewBill(platform, "Study");
				IDocumentArea area = bill.CreateDocArea();
				area.Name = "Desk";
				Assert.True(bill.Add(area));
				Assert.True(area.Load());
				IBizPart cabinet = Cabinet(area, 2);
				cabinet.Price = 150;
				cabinet.Money = 300;
				cabinet.IsQuotePrice = true;
				Assert.True(area.AddBizPart(cabinet));

				// The returned string is the quote bill's ID, which keys the detail rows queried
				// below.
				string quote = bill.CreateQuotePriceBill(bill.ID, bill.ID);
				Assert.False(string.IsNullOrEmpty(quote));
				// the print reads the bill's lines through the report service
				CQuotePriceBillClientService print = new CQuotePriceBillClientService(CPublicConfingManager.QueryConfigRole(client.App, EPlatformType.BizPlatform), null);
				// The SQL names the parameter with a colon, while Keys is given the name without
				// one.
				IClientDataTable lines = print.Select("select m_name, m_money from T_QuotePriceDetail where m_quotebill_id = :quotebill_id", Keys("quotebill_id", quote));
				IClientDataRow line = Enumerable.Range(0, lines.RowCount).Select(i => lines.GetRow(i)).Single(r => "Cabinet".Equals(r.GetValue("m_name")));
				// The cabinet's line carries the Money set on it, 300 (a price of 150 for 2
				// cabinets), not a value recalculated here.
				Assert.Equal(300.0, Convert.ToDouble(line.GetValue("m_money")));
				Assert.Equal(0, print.Select("select m_name from T_QuotePriceDetail where m_quotebill_id = :quotebill_id", Keys("quotebill_id", "none")).RowCount);
			});
		}

		[Fact]
		public void ProcessModeAnalysis_WritesTheBoardsCuttingFiles_AndTheComponentsModesAreRead()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part026Client client = new Part026Client(port);
				CBizPlatform platform = client.Start();
				IPartDocument bill = NewBill(platform, "Wardrobe");
				// a board and a handle of the bill, as the partition leaves them at the server, and the board's modes
				long affected;
				// The board row gives a length of 720, a width of 560, a thickness of 18, two line
				// holes as x,y pairs and one slot as two end points. The assertions below find
				// these values again in the cutting files.
				server.Execute(string.Format("insert into T_Part_Component (m_organ_code, m_partdoc_id, m_part_id, m_code, m_name, m_final_length, m_final_width, m_thickness, m_line_hole, m_slot) values ('{0}', '{1}', 'BD1', 'S1', 'Side', 720, 560, 18, '32,37;64,37', '0,100,720,100')", Part026Client.Organ, bill.ID), out affected);
				server.Execute(string.Format("insert into T_Part_Component (m_organ_code, m_partdoc_id, m_part_id, m_code, m_name) values ('{0}', '{1}', 'HD1', 'H1', 'Handle')", Part026Client.Organ, bill.ID), out affected);
				server.Execute(string.Format("insert into T_Part_ProcessMode (m_organ_code, m_partdoc_id, m_part_id, m_owner_component_id, m_name, m_process_mode) values ('{0}', '{1}', 'PM1', 'BD1', 'Edge', 'band')", Part026Client.Organ, bill.ID), out affected);
				string app = Path.Combine(client.BizDir, "App");
				// Sets the Path value under the key named for the client's default application
				// name, Part026.
				Registry.SetValue(@"HKEY_LOCAL_MACHINE\SoftWare\PridaLin\Part026", "Path", app);

				// Part028Dialogs records the dialogs shown while it is in scope, and the operation
				// shows exactly one.
				using (Part028Dialogs dialogs = new Part028Dialogs())
				{
					platform.ProcessModeOperation(Part026Client.Organ, bill.ID);
					Assert.Single(dialogs.Shown);
				}
				// Only the board gets an analysis row. The handle has no size or machining data
				// and gets none.
				Assert.Equal(new object[] { "BD1" }, Rows(server, "select m_part_id from T_ProcessAnalyseFile").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
				string top, bottom;
				platform.QueryBoardCNCFile(Part026Client.Organ, bill.ID, "BD1", out top, out bottom);
				string cut = File.ReadAllText(top);
				// The top file runs to X720 Y560, the board's length and width. It moves to the
				// second hole at X64 Y37 and drills to Z-18, the board's thickness. The bottom
				// file runs the slot to X720 Y100.
				Assert.Contains("G1 X720 Y560", cut);
				Assert.Contains("G0 X64 Y37\r\nG81 Z-18", cut);
				Assert.Contains("G1 X720 Y100", File.ReadAllText(bottom));
				// a board without an analysis has no files
				platform.QueryBoardCNCFile(Part026Client.Organ, bill.ID, "HD1", out top, out bottom);
				// With no analysis row, both file names come back empty.
				Assert.Equal(string.Empty, top);

				List<IPart> modes = platform.LoadSpecifityComponentProcessMode(Part026Client.Organ, "BD1");
				// The mode saved for owner BD1 is returned under its part ID PM1.
				Assert.Equal("PM1", modes.Single().ID);
			});
		}

		[Fact]
		public void BusinessParts_BillOfMaterials_IsReadFromTheLeafsComponents()
		{
			Part028Tests.WithServer((port, server) =>
			{
				// a designer reads the bill of materials
				CBizPlatform platform = new Part026Client(port, ELocalUserKind.Designer).Start();
				IPartDocument bill = NewBill(platform, "Office");
				IDocumentArea area = bill.CreateDocArea();
				Assert.True(bill.Add(area));
				Assert.True(area.Load());
				IBizPart cabinet = Cabinet(area, 1);
				Assert.True(area.AddBizPart(cabinet));
				IBizPart side = cabinet.Elements(0);
				// the side's components as the partition leaves them at the server (a panel, its edge band; a door's hinge)
				long affected;
				// Two components belong to the side and one to the door. Each row gets a new part
				// ID and is marked as a last, non-virtual component.
				foreach (string[] row in new[] { new[] { side.ID, "Panel" }, new[] { side.ID, "Edge band" }, new[] { cabinet.Elements(1).ID, "Hinge" } })
				{
					server.Execute(string.Format("insert into T_Part_Component (m_organ_code, m_partdoc_id, m_bizpart_id, m_part_id, m_parent_part_id, m_name, m_islast, m_isvirtual) values ('{0}', '{1}', '{2}', '{3}', '', '{4}', 1, 0)",
						Part026Client.Organ, bill.ID, row[0], Guid.NewGuid(), row[1]), out affected);
				}
				IBizPartList bom = ((CDocumentArea)area).QueryPartComponentTree(side);
				// The query for the side returns only its own two components, and not the door's
				// hinge.
				Assert.Equal(new[] { "Edge band", "Panel" }, Enumerable.Range(0, bom.Count).Select(i => bom[i].Name).OrderBy(n => n).ToArray());
			});
		}

		[Fact]
		public void BusinessParts_Partitioned_ShareTheQuotedMoneyByAmount_AndTheBillIsSummedAgain()
		{
			Part028Tests.WithServer((port, server) =>
			{
				CBizPlatform platform = new Part026Client(port).Start();
				IPartDocument bill = NewBill(platform, "Lounge");
				IDocumentArea area = bill.CreateDocArea();
				Assert.True(bill.Add(area));
				Assert.True(area.Load());
				IBizPart cabinet = Cabinet(area, 1);
				cabinet.Price = 300;
				cabinet.Money = 300;
				Assert.True(area.AddBizPart(cabinet));
				IBizPart other = Cabinet(area, 1);
				other.Price = 150;
				other.Money = 150;
				Assert.True(area.AddBizPart(other));
				// both cabinets' leaves partitioned at the server (a worker each, at once), under the progress dialog
				using (new Part028Dialogs())
				{
					// Both cabinets go to the partition at once, and it runs under the captured
					// progress dialog.
					Assert.True(area.PartPartition(area.GetProductGroupList()));
				}
				// the first's 300 shared by amount (two sides 200, the door 100), the other's 150 likewise,
				// and summed up again
				IBizPart side = cabinet.Elements(0), door = cabinet.Elements(1);
				// The cabinet's 300 spread over 3 units (2 sides + 1 door) gives 100 per unit. The
				// sides' money is 200 and the door's 100, and the cabinet sums back to 300. The
				// other cabinet's 150 spreads to 50 per unit (sides 100, door 50). The bill sums
				// to 450.
				Assert.Equal(new[] { 100.0, 200.0, 100.0, 100.0, 300.0 }, new[] { side.Price, side.Money, door.Price, door.Money, cabinet.Money });
				Assert.Equal(new[] { 100.0, 50.0, 150.0 }, new[] { other.Elements(0).Money, other.Elements(1).Money, other.Money });
				Assert.Equal(450.0, Convert.ToDouble(Rows(server, "select m_sum_money from T_PartDocument").Rows[0][0]));

				// another login reads both cabinets back (top-level groups are kept with no path), with
				// their shares
				IProjectManager again = new Part026Client(port).Start().ProjectManager;
				Assert.True(again.Load());
				IDocumentArea read = again.QueryProjectByID(bill.ProjectID).QuerySpecifityDocument(bill.ID)[0];
				Assert.True(read.Load());
				Assert.Equal(2, read.Count);
				IBizPart readCabinet = Enumerable.Range(0, read.Count).Select(i => read[i]).Single(c => c.ID == cabinet.ID);
				// Money read back is sorted, because the order the elements come back in is not
				// checked.
				Assert.Equal(new[] { 100.0, 200.0 }, Enumerable.Range(0, readCabinet.ElementCount).Select(i => readCabinet.Elements(i).Money).OrderBy(m => m).ToArray());
				IBizPart readOther = Enumerable.Range(0, read.Count).Select(i => read[i]).Single(c => c.ID == other.ID);
				Assert.Equal(new[] { 50.0, 100.0 }, Enumerable.Range(0, readOther.ElementCount).Select(i => readOther.Elements(i).Money).OrderBy(m => m).ToArray());
			});
		}

		private static ExDataTable Table(byte[] AData)
		{
			return ExDataTable.SetData(AData);
		}

		[Fact]
		public void OrderStates_MoveOnlyFromTheirAllowedStates_AndAreReadByOrgan()
		{
			// These tests call server services directly, without a client platform.
			using (Part029Server server = new Part029Server())
			{
				byte[] sys = null;
				IApplyforOrderService apply = server.Lookup<IApplyforOrderService>();
				IAuditOrderService audit = server.Lookup<IAuditOrderService>();
				Assert.False(apply.CheckAuthoreion("other"));
				server.Execute("insert into T_PartDocument (m_document_id, m_code, m_name, m_organ_code) values ('DB1', 'Q9', 'Hall', 'O1')");
				// A bill that does not exist cannot be sent for an order, and DB1, which does,
				// can.
				Assert.False(apply.ReferOrder("O1", "none", "E1", ref sys));
				Assert.True(apply.ReferOrder("O1", "DB1", "E1", ref sys));
				// waiting for audit: not sent to audit again, sent back to design, then waiting again and audited
				Assert.False(audit.ToAuditOrder("O1", "DB1", "E2", ref sys));
				Assert.True(audit.CancelOrder("O1", "DB1", "E2", ref sys));
				Assert.False(audit.AbandonToAudit("O1", "DB1", "E2", ref sys));
				Assert.True(audit.ToAuditOrder("O1", "DB1", "E2", ref sys));
				Assert.True(audit.AbandonToAudit("O1", "DB1", "E2", ref sys));
				Assert.False(apply.DeleteOrder("O1", "DB1", ref sys));
				// A call under another organ finds no order for DB1 and is refused.
				Assert.False(audit.CancelOrder("O2", "DB1", "E2", ref sys));

				IOrderQueryService query = server.Lookup<IOrderQueryService>();
				// The audit calls recorded E2 as the checker. The same key under organ O2 returns
				// nothing.
				Assert.Equal("E2", Table(query.QuerySpecifityOrder("O1", "ODB1", null, ref sys)).Rows[0]["m_ccheck_code"]);
				Assert.Equal(0, Table(query.QuerySpecifityOrder("O2", "ODB1", null, ref sys)).Rows.Count);
				Assert.Equal(0, Table(query.QueryUnAuditOrder("O1", null, ref sys)).Rows.Count);
				Assert.Equal(0, Table(query.QueryOrderForAudit("O1", null, ref sys)).Rows.Count);

				ExDataTable bills = new ExDataTable();
				bills.Columns.Add("m_organ_code", typeof(string));
				bills.Columns.Add("m_design_bill_id", typeof(string));
				bills.Rows.Add("O1", "DB1");
				bills.Rows.Add("O1", "DB9");
				// DB9 has no order, so only DB1's status comes back.
				ExDataTable statuses = Table(server.Lookup<IOrderBillColligateQueryService>().QueryOrderStatusByAnge("O1", bills.Vdata, null, ref sys));
				Assert.Equal((int)EOrderStatus.Audit, Convert.ToInt32(statuses.Rows.Cast<DataRow>().Single()["m_order_status"]));
			}
		}

		[Fact]
		public void OrderMoney_IsSummedUpTheTree_AndAGroupsMoneySharedByAmount()
		{
			using (Part029Server server = new Part029Server())
			{
				byte[] sys = null;
				IApplyforOrderService apply = server.Lookup<IApplyforOrderService>();
				server.Execute("insert into T_PartDocument (m_document_id, m_name) values ('DB2', 'Kitchen')");
				// G holds A (2 at 10) and B (4 at 5), so A sums to 20, B to 20 and G to 40.
				server.Execute("insert into T_Part (m_partdoc_id, m_part_id, m_parent_part_id, m_amount, m_price) values ('DB2', 'G', '', 1, 0)");
				server.Execute("insert into T_Part (m_partdoc_id, m_part_id, m_parent_part_id, m_amount, m_price) values ('DB2', 'A', 'G', 2, 10)");
				server.Execute("insert into T_Part (m_partdoc_id, m_part_id, m_parent_part_id, m_amount, m_price) values ('DB2', 'B', 'G', 4, 5)");
				ExDataTable sums = Table(apply.SummaryMoney("O1", "DB2", ref sys));
				Func<DataTable, string, double> money = (t, id) => Convert.ToDouble(t.Select("m_part_id = '" + id + "'")[0]["m_money"]);
				Assert.Equal(20.0, money(sums, "A"));
				Assert.Equal(40.0, money(sums, "G"));

				ExDataTable parts = new ExDataTable("T_Part", null);
				foreach (string column in new[] { "m_part_id", "m_parent_part_id" }) parts.Columns.Add(column, typeof(string));
				foreach (string column in new[] { "m_amount", "m_price", "m_money" }) parts.Columns.Add(column, typeof(double));
				// G's 90 is shared by amount: A (1) and B (2) make 3 units at 30 each, so A gets
				// 30 and B gets 60.
				parts.Rows.Add("G", "", 1.0, 90.0, 90.0);
				parts.Rows.Add("A", "G", 1.0, 0.0, 0.0);
				parts.Rows.Add("B", "G", 2.0, 0.0, 0.0);
				ExDataSet set = new ExDataSet();
				set.Tables.Add(parts);
				ExDataTable shared = Table(apply.PartPartition("O1", "DB2", set.Vdata, ref sys));
				Assert.Equal(30.0, money(shared, "A"));
				Assert.Equal(60.0, money(shared, "B"));
			}
		}

		[Fact]
		public void BusinessPartProperties_AddedAndSaved_AreReadByAnotherManager()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part026Client client = new Part026Client(port);
				client.Start();
				ISysConfigRole role = CPublicConfingManager.QueryConfigRole(client.App, EPlatformType.BizPlatform);
				CBizPartPropManager props = new CBizPartPropManager(role, null);
				IBizPartProperty colour = props.CreatePartProp("P1");
				colour.Name = "colour";
				colour.ValueType = PartPropertyType.String;
				colour.StringValue = "oak";
				CErrorMsg error = null;
				Assert.True(props.Add(colour, ref error));
				// Add gives the property a positive RID, and Save then updates that row.
				Assert.True(colour.RID > 0);
				colour.StringValue = "walnut";
				Assert.True(props.Save(colour));

				// A new manager reads from the server, so the value shown is the saved one and not
				// a cached copy.
				IBizPartPropList read = new CBizPartPropManager(role, null).QueryPartProp("P1");
				Assert.Equal(1, read.Count);
				Assert.Equal("walnut", read[0].StringValue);
				Assert.Equal(0, new CBizPartPropManager(role, null).QueryPartProp("P2").Count);
			});
		}

		[Fact]
		public void BusinessPartProperties_OneFailingToSave_KeepsTheOthersEdits()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part026Client client = new Part026Client(port);
				client.Start();
				ISysConfigRole role = CPublicConfingManager.QueryConfigRole(client.App, EPlatformType.BizPlatform);
				CBizPartPropManager props = new CBizPartPropManager(role, null);
				CErrorMsg error = null;
				IBizPartProperty colour = props.CreatePartProp("P3");
				colour.Name = "colour";
				colour.ValueType = PartPropertyType.String;
				colour.StringValue = "oak";
				Assert.True(props.Add(colour, ref error));
				IBizPartProperty size = props.CreatePartProp("P3");
				size.Name = "size";
				size.ValueType = PartPropertyType.String;
				size.StringValue = "small";
				Assert.True(props.Add(size, ref error));
				colour.StringValue = "walnut";
				// the part's property names are unique, so naming the size like the colour is refused
				long affected;
				// The unique index on part and name makes renaming size to "colour" fail at the
				// server.
				server.Execute("create unique index UX_Part_Property_P3 on T_Part_Property (m_part_id, m_name)", out affected);
				size.Name = "colour";
				Assert.False(props.Save(size));
				// The failed save of one property leaves the other's unsaved edit in place, so it
				// can still be saved.
				Assert.Equal("walnut", colour.StringValue);
				Assert.True(props.Save(colour));
				Assert.Equal("walnut", new CBizPartPropManager(role, null).QueryPartProp("P3")[0].StringValue);
			});
		}

		[Fact]
		public void ProcessModes_AddedAndChanged_AndReadAsRootsAndLeafComponents()
		{
			using (Part029Server server = new Part029Server())
			{
				byte[] sys = null;
				IProcessModeOpQueryService query = server.Lookup<IProcessModeOpQueryService>();
				ExDataTable modes = Table(query.LoadPartProcessMode("O1", "DB3", ref sys));
				// Adds a blank row shaped like the loaded table, which is then filled in as the
				// root mode with no owner.
				modes.Rows.Add(modes.NewRow().ItemArray);
				modes.Rows[0]["m_organ_code"] = "O1";
				modes.Rows[0]["m_partdoc_id"] = "DB3";
				modes.Rows[0]["m_name"] = "Root mode";
				DataRow owned = modes.NewRow();
				// The owned mode copies the root row's values, then takes owner K1 and its own
				// name.
				owned.ItemArray = modes.Rows[0].ItemArray;
				owned["m_owner_component_id"] = "K1";
				owned["m_name"] = "Edge";
				modes.Rows.Add(owned);
				Assert.True(server.Lookup<IProcessModeOpService>().SaveProcessMode(modes.Vdata, ref sys));
				ExDataTable roots = Table(query.LoadPartProcessMode("O1", "DB3", ref sys));
				// The part-level load returns only the mode with no owner component.
				Assert.Equal("Root mode", roots.Rows.Cast<DataRow>().Single()["m_name"]);
				// a changed row
				ExDataTable component = Table(query.LoadSpecifityComponentProcessMode("O1", "K1", ref sys));
				component.Rows[0]["m_name"] = "Edge band";
				// Saving the loaded table with one changed value updates that row rather than
				// adding a new one.
				Assert.True(server.Lookup<IProcessModeOpService>().SaveProcessMode(component.Vdata, ref sys));
				Assert.Equal("Edge band", Table(query.LoadSpecifityComponentProcessMode("O1", "K1", ref sys)).Rows[0]["m_name"]);

				// a part's leaves through the components that hold others
				foreach (string[] row in new[] { new[] { "M", "P" }, new[] { "L1", "M" }, new[] { "L2", "M" }, new[] { "L3", "P" }, new[] { "X", "Q" } })
				{
					server.Execute(string.Format("insert into T_Part_Component (m_organ_code, m_partdoc_id, m_part_id, m_parent_part_id) values ('O1', 'DB3', '{0}', '{1}')", row[0], row[1]));
				}
				Assert.Equal(new[] { "L1", "L2", "L3" }, Table(query.LoadOwnerLeafComponent("O1", "DB3", "P", ref sys)).Rows.Cast<DataRow>().Select(r => r["m_part_id"].ToString()).OrderBy(id => id).ToArray());
			}
		}
	}
}
