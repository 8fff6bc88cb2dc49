using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.Application;
using Albelia.PartPlatform.Common;
using Microsoft.Win32;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Server;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The brand price tool as a passed login leaves it (the token check passed): the tool's role
	/// over the shipped client config, its local user, the member account the login returns
	/// (logged in) and the part server the login reply names. Its own class carries no CApplication
	/// attribute, so the base's Init finds no role and sets nothing up.
	/// </summary>
	public class Part013App : CBrandPriceApp
	{
		public Part013App(ISysConfigRole ARole, IUserInfo ALocalUser) : base(null)
		{
			m_SysConfigRole = ARole;
			m_UserInfo = ALocalUser;
		}
	}

	/// <summary>
	/// One server start (shipped Server.config, schema.sql), with its subscriber server (Subscriber.config),
	/// and one price tool role over it for the process: 013 keeps its brand info manager per platform
	/// type (CBrandInfoFactory), so every test
	/// shares them. The part platform's price config (Client/Config/PartPlatform/sp) is found through
	/// the registry as an installation names it; the local price database is built from schema.sql.
	/// </summary>
	public static class Part013World
	{
		public static readonly string Dir = Path.Combine(Path.GetTempPath(), "part013_" + Guid.NewGuid().ToString("N"));
		public static readonly int Port = ServerStartTests.FreePort();
		public static readonly string LocalDB = Path.Combine(Dir, "PartPrice.mdb");
		public static ISysConfigRole Role;
		public static IAppRole App;
		public static IUserInfo LocalUser;
		public static IUserInfo Member;
		public static IUserInfo PartMember;
		private static CServerHost m_Host;
		private static AppDomain m_Domain;
		/// <summary>The factory publish's subscriber (server 2 of Server.config).</summary>
		public static Part010Server Subscriber;
		private static readonly object m_Lock = new object();

		public static void Start()
		{
			lock (m_Lock)
			{
				if (m_Host != null)
				{
					return;
				}
				// the process keeps one config path manager, made for its first client role
				Assert.NotNull(Part017Tests.App);
				Directory.CreateDirectory(Path.Combine(Dir, "sp"));
				string baseDir = AppDomain.CurrentDomain.BaseDirectory;
				Subscriber = new Part010Server(true, "Subscriber.config");
				File.WriteAllText(Path.Combine(Dir, "Server.config"), File.ReadAllText(Path.Combine(baseDir, "Server.config"))
					.Replace("Port=\"8087\"", "Port=\"" + Subscriber.Port + "\""));
				// in a domain of its own, whose server config (its server 2) is its own: the process keeps the
				// first server config it reads
				m_Domain = AppDomain.CreateDomain(Dir, null, AppDomain.CurrentDomain.SetupInformation);
				m_Host = (CServerHost)m_Domain.CreateInstanceAndUnwrap(typeof(CServerHost).Assembly.FullName, typeof(CServerHost).FullName);
				m_Host.Start(Path.Combine(Dir, "Server.config"), Port);

				string common = Path.Combine(Dir, "CommonConfig.ycf");
				File.WriteAllText(common, File.ReadAllText(Path.Combine(baseDir, "Client/Config/common/CommonConfig.ycf")).Replace("Port=\"8085\"", "Port=\"" + Port + "\""));
				File.WriteAllText(Path.Combine(Dir, "sp", "PartPlatform_Price.spf"), File.ReadAllText(Path.Combine(baseDir, "Client/Config/PartPlatform/sp/PartPlatform_Price.spf"))
					.Replace("Port=\"8085\"", "Port=\"" + Port + "\"").Replace("FileName=\"PartPrice.mdb\"", "FileName=\"" + LocalDB + "\""));
				Registry.SetValue(@"HKEY_LOCAL_MACHINE\SoftWare\PridaLin\PartPlatform", "Path", Dir);
				using (AccessDataAccess local = Open(LocalDB))
				{
					Assert.True(local.CreateDataBase(LocalDB));
					long affected;
					local.Execute(File.ReadAllText(Path.Combine(baseDir, "schema.sql")), out affected);
					// the colour grades, as the price subscribe leaves them in a client's database
					local.Execute("create table T_ColorPriceGrade (m_brand_id varchar(50), m_materialcolor_id varchar(50), m_pricegrade tinyint)", out affected);
				}

				App = new CClientAppRole("BrandPriceTool", EAppType.Client, new CHelperContainer());
				Role = CPublicConfingManager.RegisterPlatformConfig(App, EPlatformType.Application, common);
				IClientUserManager users = (IClientUserManager)App.UserManager;
				LocalUser = users.RegisterUser(string.Empty, string.Empty, App, ESysUserType.Executive, EPlatformType.Application, string.Empty);
				LocalUser.AccountCode = "A013";
				Member = users.RegisterUser("user013", string.Empty, App, ESysUserType.atAccount, EPlatformType.Application, string.Empty);
				Member.AccountCode = "A013";
				Member.IsLogined = true;
				// the same account on the part platform's tier, where the price managers look it up
				PartMember = users.RegisterUser("user013", string.Empty, App, ESysUserType.atAccount, EPlatformType.PartPlatform, string.Empty);
				PartMember.AccountCode = "A013";
				PartMember.IsLogined = true;
				// the part server of the login reply
				CRemoteServerInfo part = new CRemoteServerInfo();
				part.IP = "127.0.0.1";
				part.Port = Port.ToString();
				part.Protocol = "tcp";
				part.Description = "Part013";
				part.PlatformType = EPlatformType.PartPlatform;
				part.ServerBizType = EServerBizType.RemotePart;
				((IServerList)App).AddRemoteServer(part);

				Execute("insert into T_BrandList (m_brand_id, m_brand_name, m_name_en, m_order, m_is_test) values ('B13', 'Oak', 'OakEN', 2, 0)");
				Execute("insert into T_BrandList (m_brand_id, m_brand_name, m_name_en, m_order, m_is_test) values ('T13', 'Trial', 'TrialEN', 1, 1)");
				// two factories' brands, licensed to the tool's users
				Execute("insert into T_BrandList (m_brand_id, m_brand_name, m_name_en, m_order, m_is_test) values ('L13', 'Larch', 'LarchEN', 3, 0)");
				Execute("insert into T_BrandList (m_brand_id, m_brand_name, m_name_en, m_order, m_is_test) values ('N13', 'Nut', 'NutEN', 4, 0)");
				Execute("insert into T_BrandInfo (m_account_code, m_brand_id, m_brand_name, m_is_owner, m_is_custom, m_is_calculatebylocal) values ('F13', 'L13', 'Larch', 1, 0, 1)");
				Execute("insert into T_BrandInfo (m_account_code, m_brand_id, m_brand_name, m_is_owner, m_is_custom, m_is_calculatebylocal) values ('G13', 'N13', 'Nut', 1, 0, 1)");
				// the price tables the factories publish and the price commit takes
				Execute("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_WorkingSort', 1)");
				Execute("insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_ComponentPrice', 1)");
				Execute("insert into T_BrandInfo (m_account_code, m_brand_id, m_brand_name, m_is_owner, m_is_custom, m_is_calculatebylocal) values ('A013', 'B13', 'Oak', 1, 0, 1)");
			}
		}

		/// <summary>The server stops (its service addresses are the process's) and its folder goes.</summary>
		public static void Stop()
		{
			lock (m_Lock)
			{
				if (m_Host != null)
				{
					m_Host.Stop();
					AppDomain.Unload(m_Domain);
					Subscriber.Dispose();
					Directory.Delete(Dir, true);
				}
			}
		}

		public static AccessDataAccess Open(string AFile)
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = AFile;
			return new AccessDataAccess(info, new CHelperContainer());
		}

		/// <summary>Runs SQL on the server's database, as the test's own writes.</summary>
		public static void Execute(string ASQL)
		{
			Start();
			using (AccessDataAccess data = Open(Path.Combine(Dir, "Server.db")))
			{
				long affected;
				Assert.True(data.Execute(ASQL, out affected) > 0, ASQL);
			}
		}

		public static string[] Rows(string AFile, string ASQL, string AColumn)
		{
			using (AccessDataAccess data = Open(AFile))
			{
				DataTable table = null;
				data.GetDataTable(ASQL, ref table);
				return table == null ? new string[0] : table.Rows.Cast<DataRow>().Select(r => r[AColumn].ToString()).ToArray();
			}
		}

		/// <summary>The price manager the login creates for the brand (CBrandPriceApp.Login).</summary>
		public static CBrandPriceManager Manager(string ABrandID)
		{
			Start();
			return new CBrandPriceManager(ABrandID, Member);
		}
	}

	public class Part013Fixture : IDisposable
	{
		public void Dispose()
		{
			Part013World.Stop();
		}
	}

	/// <summary>
	/// The 013 tests run alone, after the parallel ones: their server holds the process's service
	/// addresses while they run, and they show windows.
	/// </summary>
	[CollectionDefinition("Part013", DisableParallelization = true)]
	public class Part013Collection : ICollectionFixture<Part013Fixture>
	{
	}

	[Collection("Part013")]
	public class Part013Tests
	{
		private static readonly FieldInfo m_Grid = typeof(frmBrandSelect).GetField("m_dgvBrand", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>Answers every message box with the button of AAnswer; the texts shown are kept.</summary>
		private static Timer Answer(DialogResult AAnswer, List<string> AShown)
		{
			return Part017Tests.Drive<Form>(form =>
			{
				if (form.GetType().Name == "MessageBoxForm" && form.Tag == null)
				{
					form.Tag = AAnswer;
					AShown.Add(form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form).ToString());
					form.BeginInvoke(new MethodInvoker(() => form.DialogResult = AAnswer));
				}
				return false;
			});
		}

		/// <summary>Pumps the message loop until ADone holds (the work threads call back on the pool).</summary>
		private static void WaitFor(Func<bool> ADone)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!ADone() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			Assert.True(ADone());
		}

		[Fact]
		public void Brands_AreListedByTheStartsWindow_AndThePickedBrandsPricesAreOpened()
		{
			Part013World.Start();
			Part013App app = new Part013App(Part013World.Role, Part013World.LocalUser);
			// closed without a pick: no brand's prices are opened
			Timer closer = Part017Tests.Drive<frmBrandSelect>(form =>
			{
				form.Close();
				return true;
			});
			using (Client.CBrandPriceWindow window = new Client.CBrandPriceWindow(app))
			{
				Application.Run(window);
			}
			closer.Dispose();
			Assert.Null(app.BrandPrices);

			List<string> listed = new List<string>();
			Timer timer = Part017Tests.Drive<frmBrandSelect>(form =>
			{
				FlexCell.Grid grid = (FlexCell.Grid)m_Grid.GetValue(form);
				for (int row = 1; row < grid.Rows; row++)
				{
					listed.Add(grid.Cell(row, 3).Text + "/" + grid.Cell(row, 5).Text + "/" + grid.Cell(row, 4).Text);
				}
				grid.Cell(2, 1).SetFocus();
				((Button)Part017Tests.Find(form, "m_btnOk")).PerformClick();
				return true;
			});
			using (Client.CBrandPriceWindow window = new Client.CBrandPriceWindow(app))
			{
				Application.Run(window);
			}
			timer.Dispose();
			Assert.Equal(new[] { "B13/Oak/OakEN", "L13/Larch/LarchEN", "N13/Nut/NutEN", "T13/Trial/TrialEN" }, listed.OrderBy(s => s));
			CBrandPriceManager prices = (CBrandPriceManager)app.BrandPrices;
			Assert.Equal(listed[1].Split('/')[0], prices.BrandID);
			Assert.Equal(4, prices.Count);
		}

		[Fact]
		public void BrandPrices_AreOpened_ForAListedBrandOnly()
		{
			CBrandPriceManager prices = Part013World.Manager("B13");
			IBrandPrice brand = prices.OpenBrand("B13");
			Assert.Equal("B13", brand.BrandID);
			Assert.Same(brand, prices.CurrBrand);
			Assert.Equal(EBrandKind.Owner, ((CBrandPrice)brand).BrandKind);
			Assert.Null(prices.OpenBrand("none"));
			Assert.Null(prices.CurrBrand);
		}

		/// <summary>The brand's price data as a new session reads it.</summary>
		private static CBrandPrice Reopened()
		{
			CBrandPriceManager prices = Part013World.Manager("B13");
			return (CBrandPrice)prices.OpenBrand("B13");
		}

		[Fact]
		public void PriceData_OfEachKind_IsAddedChangedAndReadBackThroughItsManager()
		{
			CBrandPrice brand = Reopened();

			// calculate modes
			CCalculateModeManager modes = (CCalculateModeManager)brand.CalculateModeManager;
			CCalculateMode area = (CCalculateMode)modes.Create();
			area.Name = "Area";
			area.PriceGrade_1 = 12.5;
			Assert.True(modes.Add(area));
			area.DisplayName = "By area";
			Assert.True(modes.Save(area));

			// working sorts
			CWorkingSortManager workings = (CWorkingSortManager)brand.WorkingSortManager;
			CWorkingSort edging = (CWorkingSort)workings.Create();
			edging.Code = "W1";
			edging.Name = "Edging";
			Assert.True(workings.Add(edging));
			edging.Name = "Edge banding";
			Assert.True(workings.Save(edging));

			// raw materials
			CRawMaterialManager materials = (CRawMaterialManager)brand.RawMaterialManager;
			CRawMaterial oak = (CRawMaterial)materials.Create();
			oak.Code = "R1";
			oak.Name = "Oak board";
			Assert.True(materials.Add(oak));
			oak.Remark = "18mm";
			Assert.True(materials.Save(oak));

			// stat sorts and their items
			CStatSortManager stats = (CStatSortManager)brand.StatSortManager;
			CStatSort boards = (CStatSort)stats.Create();
			boards.Code = "S1";
			boards.Name = "Boards";
			Assert.True(stats.Add(boards));
			boards.ReportName = "board";
			Assert.True(stats.Save(boards));

			CStatItem band = (CStatItem)boards.Create();
			band.Name = "Edge band";
			Assert.True(boards.Add(band));

			// component sorts and their components, which carry stat items
			CComponentSortManager sorts = (CComponentSortManager)brand.ComponentSortManager;
			CComponentSort doors = (CComponentSort)sorts.Create();
			doors.Code = "91";
			doors.Caption = "Doors";
			Assert.True(sorts.Add(null, doors));
			doors.Caption = "Cabinet doors";
			Assert.True(sorts.Save(doors));
			CComponentPriceManager components = (CComponentPriceManager)brand.ComponentPriceManager;
			CComponentPrice panel = (CComponentPrice)doors.CreateComponent();
			panel.ComponentCode = "P91";
			panel.Name = "Panel";
			panel.PriceGrade_1 = 30;
			Assert.True(components.Add(panel));
			panel.PriceGrade_1 = 35;
			Assert.True(components.Save(panel));
			Assert.True(components.AddStatItem("P91", boards.ID, band.ID));

			// adjust-size modes with their items, saved together
			CAdjustSizeManager sizes = (CAdjustSizeManager)brand.AdjustSizeManager;
			CAdjustSizeInfo wide = (CAdjustSizeInfo)sizes.Create();
			wide.Code = "M1";
			wide.Name = "Wide";
			CAdjustSizeItem size600 = (CAdjustSizeItem)wide.CreateItem("600");
			size600.SizeValue = 1.2;
			Assert.True(sizes.BatchSave());

			// colour sorts and colours come with the brand; a colour's price grade is changed
			Part013World.Execute("insert into T_Model_MaterialColorSort (m_brand_id, m_parentsort_id, m_sort_id, m_sort_code, m_minorIndex, m_caption) values ('B13', '', '01', '01', 1, 'Woods')");
			Part013World.Execute("insert into T_Model_MaterialColor (m_brand_id, m_sort_id, m_materialcolor_id, m_code, m_name, m_pricegrade) values ('B13', '01', 'C1', 'C1', 'Walnut', 3)");
			Part013World.Execute("insert into T_PropertyKeyWord (m_keyword, m_group_id) values ('width013', 'size')");
			ELocalUserKind kind = Part013World.LocalUser.LocalUserKind;
			Part013World.LocalUser.LocalUserKind = ELocalUserKind.Shared;
			try
			{
				CColorSortManager colourSorts = (CColorSortManager)brand.ColorSortManager;
				CColorSort woods = (CColorSort)((CColorSortList)colourSorts.GetList(null))[0];
				Assert.Equal("Woods", woods.Caption);
				CColorPrice walnut = (CColorPrice)((CColorPriceList)woods.GetList())[0];
				walnut.PriceGrade = 4;
				Assert.True(woods.BatchSave());
				CColorSort readWoods = (CColorSort)((CColorSortList)((CColorSortManager)Reopened().ColorSortManager).GetList(null))[0];
				Assert.Equal(4, ((CColorPrice)((CColorPriceList)readWoods.GetList())[0]).PriceGrade);
			}
			finally
			{
				Part013World.LocalUser.LocalUserKind = kind;
			}

			CBrandPrice read = Reopened();
			CCalculateModeManager readModes = (CCalculateModeManager)read.CalculateModeManager;
			readModes.Load();
			CCalculateMode readArea = (CCalculateMode)readModes.FindCalcMode(area.ID);
			Assert.Equal("By area", readArea.DisplayName);
			Assert.Equal(12.5, readArea.PriceGrade_1);
			Assert.Equal("Edge banding", ((CWorkingSort)((CWorkingSortManager)read.WorkingSortManager).QuerySortByCode("W1")).Name);
			Assert.Equal("18mm", ((CRawMaterial)((CRawMaterialManager)read.RawMaterialManager).QueryRawMaterialByCode("R1")).Remark);
			CStatSortManager readStats = (CStatSortManager)read.StatSortManager;
			readStats.Load();
			CStatSort readBoards = (CStatSort)readStats.GetSortByID(boards.ID);
			Assert.Equal("board", readBoards.ReportName);
			Assert.Equal("Edge band", ((CStatItem)((CStatitemList)readBoards.GetList())[0]).Name);
			CComponentSortManager readSorts = (CComponentSortManager)read.ComponentSortManager;
			readSorts.Load();
			CComponentSort readDoors = (CComponentSort)readSorts.RootItems(0);
			Assert.Equal("Cabinet doors", readDoors.Caption);
			CComponentPriceManager readComponents = (CComponentPriceManager)read.ComponentPriceManager;
			CComponentList doorsList = readComponents.GetListBySort(readDoors);
			Assert.Equal(35, ((CComponentPrice)doorsList[0]).PriceGrade_1);
			CStatitemList panelStats = new CStatitemList();
			readComponents.QueryStatItemList("P91", ref panelStats);
			Assert.Equal(new[] { "Edge band" }, panelStats.Cast<CStatItem>().Select(i => i.Name));
			CAdjustSizeManager readSizes = (CAdjustSizeManager)read.AdjustSizeManager;
			readSizes.Load();
			CAdjustSizeInfo readWide = (CAdjustSizeInfo)readSizes[0];
			Assert.Equal("Wide", readWide.Name);
			Assert.Equal(1.2, ((CAdjustSizeItem)((CAdjustSizeItemList)readWide.QueryItemBySpec("600"))[0]).SizeValue);
			CPropKeywordManager keywords = (CPropKeywordManager)read.PropKeywordManager;
			keywords.Load();
			Assert.Equal(new[] { "width013" }, ((CPropKeywordList)keywords.GetListByGroup("size")).Cast<CPropKeyword>().Select(k => k.Keyword));
		}

		private static void Local(string ASQL)
		{
			using (AccessDataAccess local = Part013World.Open(Part013World.LocalDB))
			{
				long affected;
				Assert.True(local.Execute(ASQL, out affected) > 0, ASQL);
			}
		}

		[Fact]
		public void OwnerBrandCommit_UploadsTheLocalCosts_AndPublishesTheBrand()
		{
			Part013World.Execute("insert into T_WorkingSort (m_brand_id, m_sort_id, m_code, m_name) values ('B13', '81', 'W8', 'Sawing')");
			Local("insert into T_WorkingSort (m_brand_id, m_sort_id, m_code, m_name) values ('B13', '81', 'W8', 'Local sawing')");
			CBrandPriceManager prices = Part013World.Manager("B13");
			prices.OpenBrand("B13");
			Assert.True(prices.IsEnableCommitPriceData());
			List<string> shown = new List<string>();
			Timer timer = Answer(DialogResult.Yes, shown);
			prices.CommitPriceData();
			timer.Dispose();
			// the costs are uploaded first, then the brand's prices are published (a price version)
			Assert.Equal(2, shown.Count);
			string server = Path.Combine(Part013World.Dir, "Server.db");
			Assert.Equal(new[] { "Local sawing" }, Part013World.Rows(server, "select m_name from T_WorkingSort where m_code = 'W8'", "m_name"));
			Assert.Equal(new[] { "1" }, Part013World.Rows(server, "select m_price_publish_version from T_Brand_Milestone where m_brand_id = 'B13'", "m_price_publish_version"));
			// published into the subscriber server, the server's own tables as they were
			Assert.Equal(new[] { "Local sawing" }, Part013World.Subscriber.Rows("select m_name from T_WorkingSort where m_code = 'W8'"));
			Assert.Equal(new[] { "B13,1" }, Part013World.Subscriber.Rows("select m_brand_id, m_price_publish_version from T_Brand_Milestone where m_brand_id = 'B13'"));
			using (AccessDataAccess data = Part013World.Open(server))
			{
				ExDataTable schema;
				Assert.True(data.GetSpecifyTableSchemaInfo("T_WorkingSort", out schema));
				Assert.Null(schema.Rows.Find("m_sync_id"));
			}
		}

		/// <summary>Runs AWork as the account ACode (the tool's users as its login leaves them).</summary>
		private static void AsAccount(string ACode, Action AWork)
		{
			Part013World.Start();
			try
			{
				Part013World.LocalUser.AccountCode = ACode;
				Part013World.Member.AccountCode = ACode;
				Part013World.PartMember.AccountCode = ACode;
				AWork();
			}
			finally
			{
				Part013World.LocalUser.AccountCode = "A013";
				Part013World.Member.AccountCode = "A013";
				Part013World.PartMember.AccountCode = "A013";
			}
		}

		/// <summary>
		/// A factory's brand (AOwner owns it): its prices saved through the brand's managers, at the
		/// server, by ASave; then, unless only saved, committed (both questions answered Yes): the
		/// costs uploaded and the brand's prices published.
		/// </summary>
		private static void Factory(string AOwner, string ABrandID, Action<CBrandPrice> ASave, bool ACommit = true)
		{
			AsAccount(AOwner, () =>
			{
				CBrandPriceManager prices = new CBrandPriceManager(ABrandID, Part013World.Member);
				ASave((CBrandPrice)prices.OpenBrand(ABrandID));
				if (ACommit)
				{
					List<string> shown = new List<string>();
					Timer timer = Answer(DialogResult.Yes, shown);
					prices.CommitPriceData();
					timer.Dispose();
					Assert.Equal(2, shown.Count);
					// published into the subscriber at the price version the server gave the brand
					string version = Part013World.Rows(Path.Combine(Part013World.Dir, "Server.db"), "select m_price_publish_version from T_Brand_Milestone where m_brand_id = '" + ABrandID + "'", "m_price_publish_version").Single();
					Assert.Equal(new[] { ABrandID + "," + version }, Part013World.Subscriber.Rows("select m_brand_id, m_price_publish_version from T_Brand_Milestone where m_brand_id = '" + ABrandID + "'"));
				}
			});
		}

		/// <summary>
		/// The brand info manager run as an init step under the init dialog (its button pressed once it
		/// may close), for the account the login reply licenses for ABrandID; the reply lists the
		/// account's own brand too, if it has one (the start saves the listed brands as the account's).
		/// </summary>
		private static void StartSync(string AAccount, string ABrandID, string AOwnBrandID = null)
		{
			ExDataSet reply = new ExDataSet();
			ExDataTable licensed = new ExDataTable("T_UserActivateBrands");
			foreach (string name in new[] { "m_account_code", "m_brand_id", "m_brand_name", "m_display_detail" })
			{
				licensed.Columns.Add(name, typeof(string));
			}
			licensed.Columns.Add("m_is_owner", typeof(bool));
			licensed.Columns.Add("m_is_calculatebylocal", typeof(bool));
			licensed.Rows.Add(AAccount, ABrandID, "", "", false, true);
			if (AOwnBrandID != null)
			{
				licensed.Rows.Add(AAccount, AOwnBrandID, "", "", true, true);
			}
			reply.Tables.Add(licensed);
			Part013World.PartMember.UserData = reply.Vdata;

			IPlatformInitManager init = (IPlatformInitManager)Part013World.App;
			init.InitProcRegister(new CBrandInfoManager(Reopened().SysConfigRole));
			Timer timer = Part017Tests.Drive<frmProgress>(form =>
			{
				Button next = (Button)Part017Tests.Find(form, "m_btnClose");
				if (!next.Enabled || next.Text == CCommonOperation.LanguageConvert("取消"))
				{
					return false;
				}
				next.PerformClick();
				return true;
			});
			init.BeginInit();
			timer.Dispose();
		}

		[Fact]
		public void StartSync_DownloadsTheLicensedBrandsPublishedPrices_AndKeepsTheirVersion()
		{
			// the factory F13 saves a working sort of its brand L13 through the price services and publishes it
			Factory("F13", "L13", brand =>
			{
				CWorkingSortManager workings = (CWorkingSortManager)brand.WorkingSortManager;
				CWorkingSort drilling = (CWorkingSort)workings.Create();
				drilling.Code = "W6";
				drilling.Name = "Drilling";
				Assert.True(workings.Add(drilling));
			});
			// a start of the tool for an account licensed for L13
			StartSync("A013", "L13", "B13");
			Assert.Equal(new[] { "Drilling" }, Part013World.Rows(Part013World.LocalDB, "select m_name from T_WorkingSort where m_brand_id = 'L13'", "m_name"));
			string version = Part013World.Rows(Path.Combine(Part013World.Dir, "Server.db"), "select m_price_publish_version from T_Brand_Milestone where m_brand_id = 'L13'", "m_price_publish_version").Single();
			Assert.Equal(new[] { version }, Part013World.Rows(Part013World.LocalDB, "select m_price_publish_version from T_Brand_Milestone where m_brand_id = 'L13'", "m_price_publish_version"));

			// the next start finds the brand at the published version: a row changed since is not fetched before the next publish
			Factory("F13", "L13", brand =>
			{
				CWorkingSortManager workings = (CWorkingSortManager)brand.WorkingSortManager;
				CWorkingSort drilling = (CWorkingSort)workings.QuerySortByCode("W6");
				drilling.Name = "Boring";
				Assert.True(workings.Save(drilling));
			}, false);
			StartSync("A013", "L13", "B13");
			Assert.Equal(new[] { "Drilling" }, Part013World.Rows(Part013World.LocalDB, "select m_name from T_WorkingSort where m_brand_id = 'L13'", "m_name"));
		}

		[Fact]
		public void LicensedBrandsPrices_EditedLocally_AreRevertedToThePublishedPrices()
		{
			// the factory G13 saves a component price of its brand N13 through the price services and publishes it
			long id = 0;
			Factory("G13", "N13", brand =>
			{
				CComponentSortManager sorts = (CComponentSortManager)brand.ComponentSortManager;
				CComponentSort doors = (CComponentSort)sorts.Create();
				doors.Code = "94";
				doors.Caption = "Doors";
				Assert.True(sorts.Add(null, doors));
				CComponentPrice panel = (CComponentPrice)doors.CreateComponent();
				panel.ComponentCode = "P94";
				panel.Name = "Panel";
				panel.PriceGrade_1 = 30;
				Assert.True(((CComponentPriceManager)brand.ComponentPriceManager).Add(panel));
				id = panel.ID;
			});
			// a dealer D13 (who owns no brand: the local price services) licensed for N13 starts the
			// tool, changes the panel's price in its local prices, and reverts them
			AsAccount("D13", () =>
			{
				StartSync("D13", "N13");
				CBrandPriceManager prices = new CBrandPriceManager("N13", Part013World.Member);
				prices.OpenBrand("N13");
				CComponentPriceManager components = (CComponentPriceManager)prices.ComponentPriceManager;
				components.Load();
				CComponentPrice panel = components.FindPriceObject(id);
				Assert.Equal(30, panel.PriceGrade_1);
				panel.PriceGrade_1 = 7;
				Assert.True(components.Save(panel));
				Assert.Equal(new[] { "7" }, Part013World.Rows(Part013World.LocalDB, "select m_pricegrade_1 from T_Price_ComponentPrice where m_brand_id = 'N13'", "m_pricegrade_1"));

				List<string> shown = new List<string>();
				Timer timer = Answer(DialogResult.Yes, shown);
				prices.RevertAllPrice();
				// the published price in the local database and on the open brand's component
				WaitFor(() => panel.PriceGrade_1 == 30);
				timer.Dispose();
				Assert.Single(shown);
				Assert.Equal(new[] { "30" }, Part013World.Rows(Part013World.LocalDB, "select m_pricegrade_1 from T_Price_ComponentPrice where m_brand_id = 'N13'", "m_pricegrade_1"));
			});
		}

		[Fact]
		public void LocalPrices_AreHandedToThePublisher_ForTheTablesItAsksFor()
		{
			Local("insert into T_WorkingSort (m_brand_id, m_sort_id, m_code, m_name) values ('H13', '51', 'W5', 'Planing')");
			CBrandPriceManager prices = Part013World.Manager("B13");
			ExDataTable enabled = new ExDataTable(TDataRequestTableField.TableName);
			enabled.Columns.Add(TDataRequestTableField.Name, typeof(string));
			enabled.Rows.Add("T_WorkingSort");
			enabled.Rows.Add("T_NoSuchTable");
			enabled.AcceptChanges();
			byte[] data;
			prices.OnGetPriceData("H13", enabled, out data);
			ExDataSet published = ExDataSet.SetData(data);
			Assert.Equal(new[] { "Planing" }, published.Tables["T_WorkingSort"].Rows.Cast<DataRow>().Select(r => r["m_name"].ToString()));
			Assert.False(published.Tables.Contains("T_NoSuchTable"));
		}

		[Fact]
		public void KeyMaterials_AreFoundByCodeThroughBothServices()
		{
			Part013World.Execute("insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_component_code, m_name, m_iskey) values ('B13', '41', 'K41', 'Hinge', 1)");
			Part013World.Execute("insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_component_code, m_name, m_iskey) values ('B13', '42', 'K42', 'Screw', 0)");
			ISysConfigRole role = Reopened().SysConfigRole;
			foreach (CComponentPriceService keys in new CComponentPriceService[] { new CKeyMaterialService(role, ""), new CRemoteKeyMaterialService(role, "") })
			{
				ExDataTable found = ExDataTable.SetData(keys.QueryMatchMaterials("B13", "K4"));
				Assert.Equal(new[] { "K41=Hinge" }, found.Rows.Cast<DataRow>().Select(r => r["m_component_code"] + "=" + r["m_name"]));
			}
		}

		[Fact]
		public void ServiceSet_IsShared_ForAnOwnerBrandOrAPersonalUserOfTheSharedAppType_ElseLocal()
		{
			ISysConfigRole role = Reopened().SysConfigRole;
			CClientAppRole app = (CClientAppRole)Part013World.App;
			IUserInfo user = Part013World.LocalUser;
			ELocalUserKind kind = user.LocalUserKind;
			try
			{
				// the account owns B13: the shared services, at the server
				CComponentPriceServiceFactory owner = CComponentPriceServiceFactory.GetServiceFactory(role);
				Assert.IsType<CPublicBrandPriceService>(owner);
				Assert.True(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(owner.FindCalculateModeQueryService()));
				// an account that owns no brand: the local services, in process
				user.AccountCode = "X13";
				CComponentPriceServiceFactory none = CComponentPriceServiceFactory.GetServiceFactory(role);
				Assert.IsType<CLocalBrandPriceService>(none);
				Assert.IsType<Albelia.PartPlatform.Services.CCalculateModeManager>(none.FindCalculateModeQueryService());
				// a personal user: local, unless the app is of the shared type, whatever it owns
				user.AccountCode = "A013";
				user.LocalUserKind = ELocalUserKind.PERSONAL;
				Assert.IsType<CLocalBrandPriceService>(CComponentPriceServiceFactory.GetServiceFactory(role));
				app.AppType = EAppType.AppC;
				Assert.IsType<CPublicBrandPriceService>(CComponentPriceServiceFactory.GetServiceFactory(role));
			}
			finally
			{
				app.AppType = EAppType.Client;
				user.AccountCode = "A013";
				user.LocalUserKind = kind;
			}
		}

		[Fact]
		public void Start_WithNoStoredAccount_ShowsTheLoginDialog_AWrongPasswordIsRefusedByTheSignIn_ARightOneAtTheTokenCheck()
		{
			Part013World.Start();
			Part017Tests.AddAccount(Part013World.Port, "user13", "secret13");
			// the tool's config in its folder (Config beside the start) and the business platform's
			// config as the start ships it there (Config\BizPlatform\sp), which the login dialog's
			// settings show; its login in an AppDomain of its own (the login keeps static state)
			string dir = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")).FullName;
			string config = Path.Combine(dir, "BrandPriceTool.ycf");
			File.Copy(Path.Combine(Part013World.Dir, "CommonConfig.ycf"), config, true);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/BizPlatform/sp/BizPlatform.spf"),
				Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "BizPlatform", "sp")).FullName, "BizPlatform.spf"), true);
			try
			{
				Assert.Equal("1|" + CLoginMessageKey.MsgFailLogin + "|2|" + CCommonOperation.LanguageConvert("登录名或密码错误"), ClientStartTests.Start("BrandPriceTool", "user13", "wrong13"));
				Assert.Equal("1|" + CLoginMessageKey.MsgFailLogin + "|1|", ClientStartTests.Start("BrandPriceTool", "user13", "secret13"));
			}
			finally
			{
				File.Delete(config);
				Directory.Delete(Path.Combine(dir, "BizPlatform"), true);
				File.Delete(Path.Combine(dir, "Data", "BrandPriceTool_UserData.dat"));
			}
		}

		[Fact]
		public void Rules_OnlyTheOwnersBrandIsEditableAndCommitted_AndADeclinedRevertChangesNothing()
		{
			Part013World.Execute("insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_component_code, m_name, m_pricegrade_1) values ('T13', '33', 'P33', 'Shelf', 9)");
			string sync = Part013World.Rows(Path.Combine(Part013World.Dir, "Server.db"), "select m_rid from T_Price_ComponentPrice where m_component_id = '33'", "m_rid").Single();
			Local("insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_component_code, m_name, m_pricegrade_1) values ('T13', '33', 'P33', 'Shelf', 3)");
			CBrandPriceManager prices = Part013World.Manager("B13");
			CBrandInfoManager brands = (CBrandInfoManager)CBrandInfoFactory.GetBrandInfoSvc(((CBrandPrice)prices.OpenBrand("B13")).SysConfigRole);
			// the owner's brand, once known, may be edited; a listed brand of another owner may not
			Assert.True(brands.IsOwnerBrand("B13"));
			Assert.False(brands.IsOwnerBrand("T13"));
			Assert.True(brands.CheckRights("B13"));
			Assert.False(brands.CheckRights("T13"));

			// a brand the account does not own is neither uploaded nor published
			prices.OpenBrand("T13");
			List<string> shown = new List<string>();
			Timer timer = Answer(DialogResult.No, shown);
			Exception refused = Assert.ThrowsAny<Exception>(() => prices.CommitPriceData());
			Assert.Contains(CCommonOperation.LanguageConvert("不能提交用户自定义厂牌！"), refused.Message);
			Assert.Empty(shown);

			// a revert the user declines leaves the local prices as they are
			prices.RevertAllPrice();
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			timer.Dispose();
			Assert.Single(shown);
			Assert.Equal(new[] { "3" }, Part013World.Rows(Part013World.LocalDB, "select m_pricegrade_1 from T_Price_ComponentPrice where m_component_id = '33'", "m_pricegrade_1"));
		}

		[Fact]
		public void BrandPrices_MadeFromTheToolsRole_LoadTheirBrandsOnFirstUse_EvenByTheCommitCheck()
		{
			Part013World.Start();
			// as the business platform makes them (the role only, the brands loaded on first use)
			CBrandPriceManager prices = new CBrandPriceManager(Part013World.Role, null);
			Assert.False(prices.IsEnableCommitPriceData());
			Assert.Equal(4, prices.Count);
		}

		[Fact]
		public void AdjustSizeMode_ListsItsStoredItems_WhenAnItemIsCreatedBeforeTheListIsRead()
		{
			CAdjustSizeManager sizes = (CAdjustSizeManager)Reopened().AdjustSizeManager;
			CAdjustSizeInfo narrow = (CAdjustSizeInfo)sizes.Create();
			narrow.Code = "M3";
			narrow.Name = "Narrow";
			((CAdjustSizeItem)narrow.CreateItem("300")).SizeValue = 0.6;
			Assert.True(sizes.BatchSave());
			// a new session adds a size to the stored mode, then reads the mode's sizes
			CAdjustSizeInfo read = (CAdjustSizeInfo)((CAdjustSizeManager)Reopened().AdjustSizeManager).FindAdjustSizeInfo(narrow.ID);
			read.CreateItem("400");
			Assert.Equal(new[] { 0.6 }, ((CAdjustSizeItemList)read.QueryItemBySpec("300")).Cast<CAdjustSizeItem>().Select(i => i.SizeValue));
		}

		[Fact]
		public void StatItem_AddedToAListedStatSort_IsListedOnce()
		{
			CStatSortManager stats = (CStatSortManager)Reopened().StatSortManager;
			CStatSort glass = (CStatSort)stats.Create();
			glass.Code = "S3";
			glass.Name = "Glass";
			Assert.True(stats.Add(glass));
			Assert.Equal(0, glass.Count);
			CStatItem pane = (CStatItem)glass.Create();
			pane.Name = "Pane";
			Assert.True(glass.Add(pane));
			Assert.Equal(1, glass.Count);
		}

		[Fact]
		public void ComponentSorts_FilteredByCalculatedPriceBeforeTheirFirstLoad_ListEachRootOnce()
		{
			Part013World.Execute("insert into T_ComponentSort (m_brand_id, m_sort_id, m_parentsort_id, m_code, m_caption) values ('B13', 'S95', '', '95', 'Drawers')");
			Part013World.Execute("insert into T_Price_ComponentPrice (m_brand_id, m_component_id, m_component_code, m_sort_id, m_name, m_is_calculate_price) values ('B13', '45', 'P45', 'S95', 'Drawer', 1)");
			int roots = ((CComponentSortManager)Reopened().ComponentSortManager).RootCount;
			CComponentSortManager sorts = (CComponentSortManager)Reopened().ComponentSortManager;
			sorts.FilterByCalculatePrice();
			Assert.Equal(roots, sorts.RootCount);
		}

		[Fact]
		public void Components_AddedUnderTwoSorts_AndBatchSavedByOne_AreListedUnderTheirOwnSortOnly()
		{
			CComponentSortManager sorts = (CComponentSortManager)Reopened().ComponentSortManager;
			CComponentSort hinges = (CComponentSort)sorts.Create();
			hinges.Code = "92";
			hinges.Caption = "Hinges";
			Assert.True(sorts.Add(null, hinges));
			CComponentSort handles = (CComponentSort)sorts.Create();
			handles.Code = "93";
			handles.Caption = "Handles";
			Assert.True(sorts.Add(null, handles));
			Assert.Equal(0, hinges.Count);
			((CComponentPrice)hinges.CreateComponent()).ComponentCode = "P92";
			((CComponentPrice)handles.CreateComponent()).ComponentCode = "P93";
			Assert.True(hinges.BatchSaveComponent());
			Assert.Equal(new[] { "P92" }, Enumerable.Range(0, hinges.Count).Select(i => hinges[i].ComponentCode));
		}

		[Fact]
		public void ComponentSorts_AChildAddedUnderAListedSort_IsListedOnce()
		{
			CComponentSortManager sorts = (CComponentSortManager)Reopened().ComponentSortManager;
			CComponentSort shelves = (CComponentSort)sorts.Create();
			shelves.Code = "96";
			shelves.Caption = "Shelves";
			Assert.True(sorts.Add(null, shelves));
			Assert.Equal(0, shelves.ChildSortCount());
			CComponentSort boards = (CComponentSort)shelves.CreateChildren();
			boards.Code = "961";
			boards.Caption = "Boards";
			Assert.True(shelves.AddChildren(boards));
			Assert.Equal(1, shelves.ChildSortCount());
		}

		[Fact]
		public void ColourGrades_EditedInOneSort_AreSaved_AfterAnotherSortsColoursAreRead()
		{
			Part013World.Execute("insert into T_Model_MaterialColorSort (m_brand_id, m_parentsort_id, m_sort_id, m_sort_code, m_minorIndex, m_caption) values ('T13', '', 'T02', '02', 2, 'Metals')");
			Part013World.Execute("insert into T_Model_MaterialColorSort (m_brand_id, m_parentsort_id, m_sort_id, m_sort_code, m_minorIndex, m_caption) values ('T13', '', 'T03', '03', 3, 'Stones')");
			Part013World.Execute("insert into T_Model_MaterialColor (m_brand_id, m_sort_id, m_materialcolor_id, m_code, m_name, m_pricegrade) values ('T13', 'T02', 'C2', 'C2', 'Steel', 1)");
			Part013World.Execute("insert into T_Model_MaterialColor (m_brand_id, m_sort_id, m_materialcolor_id, m_code, m_name, m_pricegrade) values ('T13', 'T03', 'C3', 'C3', 'Slate', 2)");
			ELocalUserKind kind = Part013World.LocalUser.LocalUserKind;
			Part013World.LocalUser.LocalUserKind = ELocalUserKind.Shared;
			try
			{
				CColorSortManager colourSorts = (CColorSortManager)((CBrandPrice)Part013World.Manager("B13").OpenBrand("T13")).ColorSortManager;
				List<CColorSort> listed = ((CColorSortList)colourSorts.GetList(null)).Cast<CColorSort>().ToList();
				CColorSort metals = listed.Single(s => s.Caption == "Metals");
				((CColorPrice)((CColorPriceList)metals.GetList())[0]).PriceGrade = 5;
				// the other sort's colours are read before the save
				Assert.Equal("Slate", ((CColorPrice)((CColorPriceList)listed.Single(s => s.Caption == "Stones").GetList())[0]).Name);
				Assert.True(metals.BatchSave());
				CColorSortManager read = (CColorSortManager)((CBrandPrice)Part013World.Manager("B13").OpenBrand("T13")).ColorSortManager;
				CColorSort readMetals = ((CColorSortList)read.GetList(null)).Cast<CColorSort>().Single(s => s.Caption == "Metals");
				Assert.Equal(5, ((CColorPrice)((CColorPriceList)readMetals.GetList())[0]).PriceGrade);
			}
			finally
			{
				Part013World.LocalUser.LocalUserKind = kind;
			}
		}
	}
}
