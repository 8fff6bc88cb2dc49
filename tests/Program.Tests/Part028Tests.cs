using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Server;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The part platform client as a passed login leaves it: a client role over the shipped client
	/// config (its server at APort), the local user, and the remote user logged in with the
	/// licences a login reply carries (its catalog folder, its activated brands); the platform is
	/// then made as the applications make it, from that user.
	/// </summary>
	public class Part028Client
	{
		public readonly ISysConfigRole Role;
		public readonly IUserInfo User;
		public readonly CPartPlatform Platform;
		public readonly string CatalogID = Guid.NewGuid().ToString().ToUpper();
		/// <summary>The port of the client's server (its config's server 1).</summary>
		public readonly int Port;

		/// <summary>The message boxes the client shows (closed as they open).</summary>
		public readonly Part028Dialogs Dialogs = new Part028Dialogs();

		/// <summary>The brand in the user's folder named ABrandID, opened through the platform.</summary>
		public IBrand Open(string ABrandID)
		{
			return Platform.Brands.Open(ABrandID);
		}

		/// <summary>Set in an AppDomain whose first client role is the one a Part028Client makes.</summary>
		public static bool OwnDomain;

		public Part028Client(int APort, string AAppName = "Part028", ELocalUserKind AKind = ELocalUserKind.SingleUser, params string[] AActivatedBrands)
			: this(null, APort, AAppName, AKind, AActivatedBrands)
		{
		}

		/// <summary>A client whose config names the subscriber server (its server 2) at ASubscriberPort.</summary>
		public Part028Client(int APort, int ASubscriberPort)
			: this(null, APort, "Part028", ELocalUserKind.SingleUser, new string[0], ASubscriberPort)
		{
		}

		/// <summary>
		/// A client whose config names the resource web site (appSettings WebResourceAddress), under an
		/// application of its own: a later config of an application already registered only merges its
		/// servers and objects into the one the process holds, so its appSettings would be lost.
		/// </summary>
		public static Part028Client WithResourceSite(int APort, string AWebResourceAddress)
		{
			return new Part028Client(AWebResourceAddress, APort, "Part028Resources", ELocalUserKind.SingleUser, new string[0]);
		}

		private Part028Client(string AWebResourceAddress, int APort, string AAppName, ELocalUserKind AKind, string[] AActivatedBrands, int ASubscriberPort = 8087)
		{
			Port = APort;
			string config = Path.Combine(Path.GetTempPath(), "part028_" + Guid.NewGuid().ToString("N") + ".ycf");
			string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
				.Replace("Port=\"8085\"", "Port=\"" + APort + "\"").Replace("Port=\"8087\"", "Port=\"" + ASubscriberPort + "\"");
			if (AWebResourceAddress != null)
			{
				text = text.Replace("<appSettings>", "<appSettings><add key=\"WebResourceAddress\" value=\"" + AWebResourceAddress + "\" />");
			}
			File.WriteAllText(config, text);
			// The process keeps one config path manager, made for its first client role (017's,
			// unless the client is made in a domain of its own: then its own).
			if (!OwnDomain)
			{
				Assert.NotNull(Part017Tests.App);
			}
			IAppRole app = new CClientAppRole(AAppName, EAppType.Client, new CHelperContainer());
			ISysConfigRole appConfig = CPublicConfingManager.RegisterPlatformConfig(app, EPlatformType.Application, config);
			Role = CPublicConfingManager.RegisterPlatformConfig(app, EPlatformType.PartPlatform, config);
			CPrivateUserManager users = (CPrivateUserManager)app.UserManager;
			// as the login leaves the user manager: with the application's role
			users.SysConfigRole = appConfig;
			string localLogin = "l" + Guid.NewGuid().ToString("N").Substring(0, 8);
			IUserInfo local = users.RegisterUser(localLogin, string.Empty, app, ESysUserType.Executive, EPlatformType.Application, Licences(localLogin, AActivatedBrands));
			// The single-user kind works on the brand files alone; the network kind (Login) also asks
			// the login server for passports.
			local.LocalUserKind = AKind;
			string login = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
			User = users.RegisterUser(login, string.Empty, app, ESysUserType.NormalUser, EPlatformType.PartPlatform, Licences(login, AActivatedBrands));
			User.IsLogined = true;
			Platform = new CPartPlatform(User);
		}

		/// <summary>The licences of a login reply: the user (its catalog) and its activated brands.</summary>
		private byte[] Licences(string ALogin, string[] ABrands)
		{
			ExDataSet data = new ExDataSet();
			ExDataTable user = new ExDataTable("T_UserInfo");
			foreach (string column in new[] { "m_userid", "m_password", "m_accountcode", "m_appid", "m_loginname", "m_machineid", "m_role", "m_username_cn", "m_username_en", "m_catalog_id", "m_verify_code" })
			{
				user.Columns.Add(column, typeof(string));
			}
			user.Rows.Add("1", "", "A1", "Part028", ALogin, "", "", ALogin, ALogin, CatalogID, "");
			data.Tables.Add(user);
			ExDataTable brands = new ExDataTable("T_UserActivateBrands");
			brands.Columns.Add("m_brand_id", typeof(string));
			brands.Columns.Add("m_brand_name", typeof(string));
			foreach (string brand in ABrands)
			{
				brands.Rows.Add(brand, brand);
			}
			data.Tables.Add(brands);
			return data.Vdata;
		}

		/// <summary>
		/// A brand in the user's folder as the download brings it: the brand at the server (PublishBrand),
		/// published and downloaded by the platform's init; its file then given the other brand tables and the
		/// rows ASql inserts (BrandFile).
		/// </summary>
		public AccessDataAccess AddBrand(IDataAccess AServer, string ABrandID, string AName, params string[] ASql)
		{
			Part028Tests.PublishBrand(AServer, ABrandID, AName);
			Part028Tests.Download(Port, Platform, User, ABrandID);
			return BrandFile(BrandDir, ABrandID, ASql);
		}

		/// <summary>The same from a server start of its own at the client's port.</summary>
		public AccessDataAccess AddBrand(string ABrandID, string AName, params string[] ASql)
		{
			AccessDataAccess result = null;
			Part028Tests.WithServer((port, server) => result = AddBrand(server, ABrandID, AName, ASql), APort: Port);
			return result;
		}

		/// <summary>
		/// The brand file ABrandID in the brand folder ADir, given the brand tables that the download's publish
		/// list leaves out (start/Server/schema.sql; those it made stay) and the rows ASql inserts.
		/// </summary>
		public static AccessDataAccess BrandFile(string ADir, string ABrandID, params string[] ASql)
		{
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = Path.Combine(ADir, ABrandID + ".dat");
			AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer());
			long affected;
			Assert.Equal(1, data.Execute(File.ReadAllText(Part028Tests.Schema), out affected));
			foreach (string sql in ASql)
			{
				Assert.Equal(1, data.Execute(sql, out affected));
			}
			return data;
		}

		/// <summary>The folder of the user's brand files (&lt;CommonApplicationData&gt;\{catalog}).</summary>
		public string BrandDir
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "{" + CatalogID + "}"); }
		}
	}

	/// <summary>
	/// Closes the modal windows (message boxes, progress dialogs) that open while it is kept,
	/// keeping what they said: the client reports its errors in message boxes.
	/// </summary>
	public class Part028Dialogs : IDisposable
	{
		public readonly List<string> Shown = new List<string>();
		/// <summary>The progress dialogs whose task ended (their titles at the end).</summary>
		/// (Any kept instance may close a dialog; the list is the process's.)
		public static readonly List<string> Progress = new List<string>();
		private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();

		public Part028Dialogs()
		{
			m_Timer.Interval = 200;
			m_Timer.Tick += delegate
			{
				foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
				{
					if (form is IViewNotify)
					{
						// a progress dialog: its task runs; Next is pressed once the task has ended, once a showing
						// (a service shows its dialog again for its next task; the mark goes as it hides)
						System.Windows.Forms.Control next = form.Controls["m_btnClose"];
						if (form.Visible && form.Tag == null && next != null && next.Enabled && next.Text == CCommonOperation.LanguageConvert("下一步"))
						{
							form.Tag = Progress;
							form.VisibleChanged += delegate { form.Tag = null; };
							Progress.Add(form.Text);
							((System.Windows.Forms.Button)next).PerformClick();
						}
					}
					else if (form.Modal)
					{
						Shown.Add(form.Text + ": " + string.Join(" ", form.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.Text)));
						form.Close();
					}
				}
			};
			m_Timer.Start();
		}

		public void Dispose()
		{
			m_Timer.Dispose();
		}
	}

	/// <summary>
	/// A part platform client in an AppDomain of its own, whose first client role is its own (so its
	/// login services are those of its config, Config/&lt;app&gt;.ycf, as in the client start).
	/// </summary>
	public class Part028Domain : MarshalByRefObject
	{
		/// <summary>The designers' partition (PartPartitionV3) of ADesign; what came back.</summary>
		public byte[] PartPartitionV3(int APort, string AAppName, byte[] ADesign)
		{
			Part028Client.OwnDomain = true;
			Part028Client client = new Part028Client(APort, AAppName);
			byte[] data = ADesign;
			client.Platform.PartPartitionV3(ref data, null);
			client.Dialogs.Dispose();
			if (data == null) throw new Exception(string.Join(";", client.Dialogs.Shown));
			return data;
		}

		/// <summary>
		/// ProductShow's catalog loads (CLoadGALSADEXProductCatalogService): ALoaded's, logged in at the server,
		/// then those of AOffline with the local user working offline; what each load returned.
		/// </summary>
		public bool[] ProductShowCatalogs(int APort, string ALoaded, params string[] AOffline)
		{
			Part028Client.OwnDomain = true;
			Part028Client show = new Part028Client(APort, "ProductShow", ELocalUserKind.LoginUser);
			bool online = new CLoadGALSADEXProductCatalogService(show.Role).GetProductCatalogDataSet(ALoaded);
			show.Role.UserAccountsManager.FindLocalUserInfo(show.Role.AppName).LocalUserKind = ELocalUserKind.SingleUser;
			show.Dialogs.Dispose();
			return new[] { online }.Concat(AOffline.Select(id => new CLoadGALSADEXProductCatalogService(show.Role).GetProductCatalogDataSet(id))).ToArray();
		}

		/// <summary>Runs AJob in a new AppDomain, its app config Config/AAppName.ycf the shipped client config at APort.</summary>
		public static T Run<T>(int APort, string AAppName, Func<Part028Domain, T> AJob)
		{
			string config = Path.Combine(Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")).FullName, AAppName + ".ycf");
			File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
				.Replace("Port=\"8085\"", "Port=\"" + APort + "\""));
			AppDomain domain = AppDomain.CreateDomain(AAppName, null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				return AJob((Part028Domain)domain.CreateInstanceAndUnwrap(typeof(Part028Domain).Assembly.FullName, typeof(Part028Domain).FullName));
			}
			finally
			{
				AppDomain.Unload(domain);
				File.Delete(config);
			}
		}
	}

	/// <summary>
	/// The 028 tests' collection, which CollectionOrder runs last: their clients register application
	/// roles and platform configs the process keeps, which the 013, 017 and 026 tests would otherwise meet.
	/// </summary>
	[CollectionDefinition("Part028")]
	public class Part028Collection
	{
	}

	[Collection("Part028")]
	public class Part028Tests
	{
		internal static string Schema
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "start/Server/schema.sql")))
				{
					dir = Path.GetDirectoryName(dir.TrimEnd('/'));
				}
				return Path.Combine(dir, "start/Server/schema.sql");
			}
		}

		/// <summary>
		/// A server start of its own at APort (a free one when 0); its subscriber server (server 2 of its config)
		/// at ASubscriberPort.
		/// </summary>
		internal static void WithServer(Action<int, IDataAccess> AJob, int ASubscriberPort = 8087, int APort = 0)
		{
			string dir = Path.Combine(Path.GetTempPath(), "part028_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "Server.config");
			File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"))
				.Replace("Port=\"8087\"", "Port=\"" + ASubscriberPort + "\""));
			int port = APort > 0 ? APort : ServerStartTests.FreePort();
			CServerHost host = new CServerHost();
			host.Start(config, port);
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = Path.Combine(dir, "Server.db");
			AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer());
			try
			{
				AJob(port, data);
			}
			finally
			{
				data.Dispose();
				host.Stop();
				Directory.Delete(dir, true);
			}
		}

		internal static void Sql(IDataAccess AData, string ASql)
		{
			long affected;
			Assert.Equal(1, AData.Execute(ASql, out affected));
		}

		/// <summary>
		/// The part platform's folder (HKLM\SoftWare\PridaLin\PartPlatform Path) named as the client start names
		/// it when no installation has: the shipped Config\PartPlatform (here the client config beside the tests).
		/// </summary>
		internal static void ClientStartKey()
		{
			string name;
			Microsoft.Win32.Registry.SetValue(new CRegKeyHelper().GetPartPlatKeyPath(out name), name, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client", "Config", "PartPlatform"));
		}

		/// <summary>
		/// The brands ABrandIDs, published at the server at APort, downloaded into the user's brand files by
		/// APlatform's init as 026 runs it (RegisterInitProc + BeginInit), AUser's login reply activating them.
		/// </summary>
		internal static void Download(int APort, IPartPlatform APlatform, IUserInfo AUser, params string[] ABrandIDs)
		{
			// a client here stands for a client process of its own: the process keeps one brand file per brand
			// ID, its first user's (028 CBasePartServer)
			typeof(CBasePartServer).GetField("m_BrandDBInfoList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Collections.Hashtable());
			ExDataSet reply = new ExDataSet();
			ExDataTable activated = new ExDataTable("T_UserActivateBrands");
			activated.Columns.Add("m_brand_id", typeof(string));
			activated.Columns.Add("m_brand_name", typeof(string));
			foreach (string brand in ABrandIDs)
			{
				byte[] sys = null;
				byte[] version;
				Assert.True(new ServerStartTests.Client(APort).Lookup<IBrandManagerService>().BrandPublish(brand, out version, ref sys));
				activated.Rows.Add(brand, brand);
			}
			reply.Tables.Add(activated);
			AUser.UserData = reply.Vdata;
			IPlatformInitManager init = (IPlatformInitManager)AUser.AppRole;
			APlatform.RegisterInitProc(init);
			// a download that stalls has its dialog closed after a minute
			using (System.Windows.Forms.Timer stall = new System.Windows.Forms.Timer { Interval = 60000 })
			{
				stall.Tick += delegate { System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f is IViewNotify).ToList().ForEach(f => f.Close()); };
				stall.Start();
				Assert.True(init.BeginInit());
			}
		}

		[Fact]
		public void Brands_Downloaded_AreListedByANewPlatform_AndOpenedWithTheirPartBrand()
		{
			WithServer((port, server) =>
			{
				PublishBrand(server);
				Sql(server, "insert into T_BrandList (m_brand_id, m_name_en, m_brand_name) values ('B2', 'Pine', 'Pine')");
				Part028Client client = new Part028Client(port);
				Download(port, client.Platform, client.User, "B1", "B2");
				// a new platform over the user's brand files: each lists the brand's row the download brought
				IBrandManager brands = new CPartPlatform(client.User).Brands;
				Assert.Equal(2, brands.Count);
				IBrand oak = brands.Open("b1");
				Assert.Equal("Oak", oak.Name);
				Assert.Same(oak, brands.OpenByName("OAK"));
				Assert.Equal("Pine", brands.GetNameByID("B2"));
				Assert.Null(brands.Open("B9"));
			});
		}

		[Fact]
		public void Brands_FromSeveralBrandFiles_EachKeepTheirPublishedVersion()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			foreach (string[] brand in new[] { new[] { "V1", "3" }, new[] { "V2", "4" }, new[] { "V3", "5" } })
			{
				new CBrandManagerService(client.Role).CreateUserBrandDB(brand[0]);
				Part028Client.BrandFile(client.BrandDir, brand[0],
					"insert into T_BrandList (m_brand_id, m_name_en, m_brand_name) values ('" + brand[0] + "', 'Oak', 'Oak')",
					"insert into T_Brand_Milestone (m_brand_id, m_publish_version) values ('" + brand[0] + "', " + brand[1] + ")").Dispose();
			}
			// the brand list merges the files' rows: each brand has the version its own file published
			IBrandManager brands = client.Platform.Brands;
			Assert.Equal(new long[] { 3, 4, 5 }, new[] { "V1", "V2", "V3" }.Select(id => ((CBrand)brands.Open(id)).PublishVersion).ToArray());
		}

		[Fact]
		public void Brands_AddedAndSaved_ReachTheServersBrandList()
		{
			WithServer((port, server) =>
			{
				PublishBrand(server);
				ClientStartKey();
				Part028Client client = new Part028Client(port);
				Download(port, client.Platform, client.User, "B1");
				IBrandManager brands = client.Platform.Brands;
				// an opened brand, renamed
				IBrand oak = brands.Open("B1");
				oak.Name = "Old Oak";
				Assert.True(brands.Save(oak));
				IBrand pine = brands.Add("PINE", "Pine Works");
				IBrand ash = brands.Add("ASH", "Ash");
				pine.Name = "Pine";
				Assert.True(brands.Save(pine));
				Assert.True(brands.Save(ash));
				DataTable rows = null;
				server.GetDataTable("select m_brand_id, m_name_en, m_brand_name from T_BrandList", ref rows);
				Assert.Equal(new[] { ash.BrandID + " ASH Ash", "B1 Oak Old Oak", pine.BrandID + " PINE Pine" },
					rows.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)).OrderBy(r => r.Substring(r.IndexOf(' '))).ToArray());
				Assert.Empty(client.Dialogs.Shown);
			});
		}

		[Fact]
		public void Parts_AreBuiltFromTheirDefinesStructure_TheirSizesByFormulas()
		{
			WithServer((port, server) =>
			{
				// a parameter of the brand at the server (a number): the edge
				Sql(server, "insert into T_Brand_Partition_Parameter (m_brand_id, m_name, m_display_name, m_default_value, m_type) values ('B1', 'edge', 'Edge', '2', 0)");
				Part028Client client = new Part028Client(port);
				client.AddBrand(server, "B1", "Oak").Dispose();
				IBrand brand = client.Open("B1");
				IPartDefineSortNode cabinets = brand.PartDefineSortTree.Add("01", "Cabinets", null);
				Albelia.PartPlatform.Common.PartModel.CPartDefine cabinet = (Albelia.PartPlatform.Common.PartModel.CPartDefine)cabinets.CreatePartDefine();
				cabinet.Code = "C1";
				cabinet.Name = "Cabinet";
				cabinet.AddNumberPropDefine("x_len", "Width", "", 600, true);
				((Albelia.PartPlatform.Common.PartModel.CPropertyDefine)cabinet.AddNumberPropDefine("y_len", "Depth", "", 0, true)).Formula = "x_len / 2 + 18";
				Assert.True(cabinets.AddPartDefine(cabinet));
				Albelia.PartPlatform.Common.PartModel.CPartDefine shelf = (Albelia.PartPlatform.Common.PartModel.CPartDefine)cabinets.CreatePartDefine();
				shelf.Code = "S1";
				shelf.Name = "Shelf";
				shelf.AddNumberPropDefine("x_len", "Width", "", 0, true);
				Assert.True(cabinets.AddPartDefine(shelf));
				Albelia.PartPlatform.Common.PartModel.IPartStructItem item = brand.PartStructManager.Add("B1", "shelf", "Shelf", "", cabinet, shelf);
				item.AddPropExpression("x_len").Add("1", "P.x_len - 2 * edge");
				Assert.True(brand.PartStructManager.SaveStructItem(item));

				CPartPlatform platform = new CPartPlatform(client.User);
				Albelia.PartPlatform.Common.PartModel.IPart part = platform.Brands.Open("B1").GetPartDefineByCode("C1").CreatePart();
				platform.BuildPartStruct(part, false);
				Assert.Equal(318.0, part.Properties["y_len"]);
				Assert.Equal(1, part.ElementCount);
				Assert.Equal(596.0, part.Elements(0).Properties["x_len"]);
				Assert.Empty(client.Dialogs.Shown);
			});
		}

		[Fact]
		public void BrandParameters_TakeANewValue()
		{
			WithServer((port, server) =>
			{
				Sql(server, "insert into T_Brand_Partition_Parameter (m_brand_id, m_name, m_display_name, m_default_value, m_type) values ('B1', 'edge', 'Edge', '2', 0)");
				Part028Client client = new Part028Client(port);
				client.AddBrand(server, "B1", "Oak").Dispose();
				Albelia.PartPlatform.Common.PartModel.CBrandPartitionParamManager parameters = (Albelia.PartPlatform.Common.PartModel.CBrandPartitionParamManager)client.Open("B1").BrandParamManager;
				parameters.SetPropValue("edge", 3.0);
				DataTable rows = null;
				server.GetDataTable("select m_default_value from T_Brand_Partition_Parameter where m_name = 'edge'", ref rows);
				Assert.Equal("3", rows.Rows.Cast<DataRow>().Single()[0].ToString());
			});
		}

		[Fact]
		public void PartDefines_AddedUnderASort_AreLoadedFromTheBrandByCodeAndID()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IBrand brand = client.Open("B1");
			IPartDefineSortNode doors = brand.PartDefineSortTree.Add("01", "Doors", null);
			Albelia.PartPlatform.Common.PartModel.CPartDefine door = (Albelia.PartPlatform.Common.PartModel.CPartDefine)doors.CreatePartDefine();
			door.Code = "D1";
			door.Name = "Door";
			door.AddNumberPropDefine("W", "Width", "", 600, true);
			Assert.True(doors.AddPartDefine(door));

			// A new platform reads them from the brand file.
			IBrand again = new CPartPlatform(client.User).Brands.Open("B1");
			Albelia.PartPlatform.Common.PartModel.IPartDefine read = again.GetPartDefineByCode("D1");
			Assert.Equal("Door", read.Name);
			Assert.Equal("Door", again.GetPartDefineByID(read.ID).Name);
			Assert.True(again.PartDefineSortTree.Load(null));
			Assert.Equal(1, again.PartDefineSortTree.RootCount);
			Assert.True(again.PartDefineSortTree.RootItems(0).LoadPartDefine());
			Assert.Equal("D1", again.PartDefineSortTree.RootItems(0).PartDefines(0).Code);
			Assert.Null(again.GetPartDefineByCode("D9"));
		}

		[Fact]
		public void PartDefineSorts_AreAddedMovedAndReadBack()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IPartDefineSort sorts = client.Open("B1").PartDefineSortTree;
			IPartDefineSortNode doors = sorts.Add("01", "Doors", null);
			sorts.Add("02", "Shelves", null);
			IPartDefineSortNode glass = doors.AddChild("0101", "Glass doors", 0);
			Assert.Equal("Glass doors", glass.Caption);
			Assert.True(sorts.RootItems(1).MoveUp());

			IPartDefineSort read = new CPartPlatform(client.User).Brands.Open("B1").PartDefineSortTree;
			Assert.True(read.Load(null));
			Assert.Equal(new[] { "Shelves", "Doors" }, new[] { read.RootItems(0).Caption, read.RootItems(1).Caption });
			Assert.True(read.RootItems(1).LoadChildren());
			Assert.Equal("0101", read.RootItems(1).Children(0).Code);
		}

		[Fact]
		public void MaterialColours_AndTheirMaterials_AreAddedAndFoundByCode()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IBrand brand = client.Open("B1");
			IMaterialSortNode woods = brand.MaterialColorSortTree.Add("01", "Woods", null);
			CMaterialColor oak = woods.CreateMaterialColor();
			oak.Code = "W1";
			oak.Name = "Oak";
			Assert.True(woods.AddColor(oak));
			IMaterial board = oak.AddMaterial("M1", 18);
			Assert.NotNull(board);

			IBrand again = new CPartPlatform(client.User).Brands.Open("B1");
			IMaterialColor read = again.GetMaterialColorByCode("W1");
			Assert.Equal("Oak", read.Name);
			Assert.Equal(18.0, again.GetMaterialByCode("M1").Thick);
			Assert.Null(again.GetMaterialColorByCode("W9"));
		}

		/// <summary>The expert tables of a brand: doors of 600 are D1, glass doors are TP-GLASS.</summary>
		private static readonly string[] Rules = {
			"insert into T_Expert_Fact (m_id, m_brand_id, m_name, m_arg) values (1, 'B1', 'kind', 'door')",
			"insert into T_Expert_Fact (m_id, m_brand_id, m_name, m_arg) values (2, 'B1', 'w', '600')",
			"insert into T_Expert_Fact (m_id, m_brand_id, m_name, m_arg) values (3, 'B1', 'glass', 'yes')",
			"insert into T_Expert_Rule (m_id, m_brand_id, m_rule_name, m_partDefine_id, m_bind_object_type) values (10, 'B1', 'doors', 'D1', 'T_Model_PartDefine')",
			"insert into T_Expert_Rule (m_id, m_brand_id, m_rule_name, m_partDefine_id, m_bind_object_type) values (11, 'B1', 'glass', 'TP-GLASS', 'T_Model_PartTemplete')",
			"insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (100, 10, 1, 'B1')",
			"insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (101, 10, 2, 'B1')",
			"insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (102, 11, 1, 'B1')",
			"insert into T_Expert_RuleFact (m_id, m_rule_id, m_fact_id, m_brand_id) values (103, 11, 3, 'B1')",
			"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_code, m_name) values ('B1', 'D1', 'DOOR', 'Door')" };

		[Fact]
		public void Rules_AreMatchedOnTheBrandFile_AndByTheServersNavigator()
		{
			WithServer((port, server) =>
			{
				foreach (string sql in Rules)
				{
					Sql(server, sql);
				}
				Part028Client client = new Part028Client(port);
				// the define comes with the download, the expert tables into the brand file
				client.AddBrand(server, "B1", "Oak", Rules.Where(r => r.Contains("T_Expert")).ToArray()).Dispose();
				CBrand brand = (CBrand)client.Open("B1");
				ExDataTable bound;
				Albelia.PartPlatform.Client.ExpertSystem.CRuleTag rule = brand.MatchRule(null, "kind=door;w=600", out bound, false);
				Assert.Equal(new List<string> { "D1" }, rule.BindIDList);
				Assert.Equal("Door", bound.Rows[0]["Name"]);

				// The server's navigator answers the facts the matched rules still ask for.
				ExDataTable spare;
				ExDataTable defines = null;
				brand.RemoteExpertNavigator.MatchRuleV1("kind=door", out spare, ref defines, false);
				Assert.Equal(new[] { "glass", "w" }, spare.Rows.Cast<DataRow>().Select(r => r["m_name"].ToString()).OrderBy(n => n).ToArray());
				brand.RemoteExpertNavigator.MatchRuleRangeV1(new List<string> { "TP-GLASS" }, "kind=door", out spare, ref defines, false);
				Assert.Equal(new[] { "glass" }, spare.Rows.Cast<DataRow>().Select(r => r["m_name"].ToString()).ToArray());
			});
		}

		[Fact]
		public void Catalogs_AndTheirSearchEngines_AreKeptInTheBrandFile()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IProductCatalogManager catalogs = client.Open("B1").ProductCatalogs;
			IProductCatalog kitchen = catalogs.Add("Kitchen");
			kitchen.Code = "K1";
			Assert.True(catalogs.Save(kitchen));
			Albelia.PartPlatform.Common.PartModel.CProgramMetaInfo engine = new Albelia.PartPlatform.Common.PartModel.CProgramMetaInfo();
			engine.PluginID = "S1";
			engine.Name = "By width";
			engine.ProgramName = "se.dll@S1";
			Assert.NotNull(kitchen.AddSearchEngine(engine));

			IProductCatalogManager read = new CPartPlatform(client.User).Brands.Open("B1").ProductCatalogs;
			Assert.Equal(1, read.Count);
			IProductCatalog catalog = read.QueryCatalogByCode("K1");
			Assert.Equal("Kitchen", catalog.Name);
			Assert.Equal(1, catalog.SearchEngineCount);
			Assert.Equal("se.dll@S1", catalog.GetSearchEngine(0).ProgramName);
			Assert.Empty(client.Dialogs.Shown);
		}

		[Fact]
		public void Designers_TheirSectorsAndParameters_TakeTheValuesOfTheirPropertyEditors()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IBrand brand = client.Open("B1");
			IPropEditor finish = brand.PropEditors.Add("FINISH");
			finish.AddValueItem("oak", "Oak");
			finish.AddValueItem("ash", "Ash");
			CDesignerMetaInfo meta = new CDesignerMetaInfo();
			((Albelia.PartPlatform.Common.PartModel.CProgramMetaInfo)meta.ProgramInfo).PluginID = "G1";
			((Albelia.PartPlatform.Common.PartModel.CProgramMetaInfo)meta.ProgramInfo).Name = "Wall unit";
			((Albelia.PartPlatform.Common.PartModel.CProgramMetaInfo)meta.ProgramInfo).ProgramName = "wall.dll@G1";
			meta.AddSector(new CDesignerSectorMetaInfo { Name = "Top", Description = "Top" });
			meta.AddParam(new CDesignerParamMetaInfo { Name = "Finish", Description = "Finish" });
			IDesignerDefine wall = brand.DesingerDefines.Add(meta);
			IDesignerParamDefine param = wall.GetParam(0);
			param.EditorID = finish.EditorID;
			param.DefaultValue = "oak";
			Assert.True(wall.SaveParam(param));

			IBrand again = new CPartPlatform(client.User).Brands.Open("B1");
			IDesignerDefine read = again.DesingerDefines.QueryDesignerByID(wall.ID);
			Assert.Equal("Wall unit", read.Name);
			Assert.Equal("Top", read.GetSector(0).Name);
			IDesignerParamObject values = read.CreateParamObject();
			Assert.Equal("Finish", values[0].Name);
			Assert.Equal(new[] { "Ash", "Oak" }, Enumerable.Range(0, values[0].Count).Select(v => values[0][v].DisplayName).OrderBy(n => n).ToArray());
			Assert.Equal(2, again.PropEditors.GetPropEditorByCode("FINISH").ItemCount);
			// a designer copied through its string form keeps its parameters
			IDesignerDefine copy = again.DesingerDefines.UnserialDesignerDefine(again.DesingerDefines.SerialDesignerDefine(read));
			Assert.Equal(finish.EditorID, copy.FindParam("Finish").EditorID);
		}

		[Fact]
		public void Parts_ArePriced_ThroughThePartitionService()
		{
			WithServer((port, server) =>
			{
				Sql(server, "insert into T_Price_ComponentPrice (m_brand_id, m_component_code, m_calculate_mode_id, m_ischecksize, m_pricegrade_1) values ('B1', 'SHELF', 6, 0, 30)");
				Sql(server, "insert into T_Price_CalculateMode (m_brand_id, m_calculate_mode_id, m_minamount, m_computunit, m_calculate_1, m_expressions, m_pricecarry) values ('B1', 6, 0, 'm', 'D2', '0.001', 0)");
				Part028Client client = new Part028Client(port);
				Albelia.PartPlatform.Common.PartModel.CPartDefine shelf = (Albelia.PartPlatform.Common.PartModel.CPartDefine)new Albelia.PartPlatform.Common.PartModel.CPartDefineManager(null, null, null, "B1", null).CreatePartDefine();
				shelf.ID = "P1";
				shelf.Code = "SHELF";
				shelf.AddNumberPropDefine("D2", "", "", 720, true);
				ExDataTable properties;
				Albelia.PartPlatform.Common.CPartCommonHelper.ConvertPartPropToDataRow(shelf.CreatePart().Properties, out properties);
				ExDataTable parts = new ExDataTable("T_Part");
				parts.Columns.Add("m_brand_id", typeof(string));
				parts.Columns.Add("m_partdefine_id", typeof(string));
				parts.Columns.Add("m_properties", typeof(byte[]));
				parts.Rows.Add("B1", "P1", properties.Vdata);
				ExDataSet design = new ExDataSet();
				design.Tables.Add(parts);
				DataRow priced = ExDataSet.SetData(client.Platform.PartPartitionV2(design.Vdata)).Tables["T_Part"].Rows[0];
				// 0.72 m at 30 a metre
				Assert.Equal(21.6, Convert.ToDouble(priced["m_price"]), 6);
				Assert.Equal("m", priced["m_priceunit"]);
				// as the designers ask (PartPartitionV3: the same service, the part data given back,
				// then the login service's passport freed), in a client whose login config is its own
				// (V3 takes the T_Part table alone, as 026's CWorkThread hands it)
				ExDataTable single = new ExDataTable("T_Part");
				single.Merge(parts);
				byte[] data = Part028Domain.Run(port, "Part028V3", domain => domain.PartPartitionV3(port, "Part028V3", single.Vdata));
				Assert.Equal(21.6, Convert.ToDouble(ExDataTable.SetData(data).Rows[0]["m_price"]), 6);
			});
		}

		/// <summary>
		/// A server brand B1 (Oak) with a door define; the publish list names its row in the brand list and the
		/// part defines.
		/// </summary>
		internal static void PublishBrand(IDataAccess AServer, string ABrandID = "B1", string AName = "Oak")
		{
			foreach (string sql in new[] {
				"insert into T_BrandList (m_brand_id, m_name_en, m_brand_name) values ('" + ABrandID + "', '" + AName + "', '" + AName + "')",
				"insert into T_Partition_PublishTable (m_tablename, m_is_publish) values ('T_BrandList', 1)",
				"insert into T_Partition_PublishTable (m_tablename, m_is_publish) values ('T_Model_PartDefine', 1)",
				"insert into T_Price_PublishTable (m_tablename, m_is_publish) values ('T_Price_ComponentPrice', 1)",
				"insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_code, m_name) values ('" + ABrandID + "', 'P1', 'DOOR', 'Door')" })
			{
				Sql(AServer, sql);
			}
		}

		[Fact]
		public void BrandTool_EditsAndPublishesABrand_AndReadsItsVersions()
		{
			// the brand is published into the subscriber server (the server start with Subscriber.config)
			using (Part010Server subscriber = new Part010Server(true, "Subscriber.config"))
			{
				WithServer((port, server) =>
				{
					PublishBrand(server);
					Part028Dialogs.Progress.Clear();
					Part028Client client = new Part028Client(port, subscriber.Port);
					// as CBrandConfigToolApplication.Login makes it
					IBrandAppProvider brands = new CBrandAppProvider(client.Role.AppRole);
					Assert.Null(brands.FindBrandVersion("B1"));
					Assert.True(brands.EditBrand("B1"));
					Assert.True(brands.IsEnableEdit("B1"));
					Assert.True(brands.BrandPublish("B1"));
					IBrandVersion version = brands.FindBrandVersion("B1");
					Assert.Equal(version.InnerVersion, version.PublishVersion);
					Assert.True(version.PublishVersion > 0);
					// published behind its progress dialog, which the task's steps found again
					Assert.Equal(new[] { CCommonOperation.LanguageConvert("厂牌发布完成") }, Part028Dialogs.Progress);
					Assert.False(brands.BrandPublish("B1"));

					// edited and published a second time: a new provider still reads the brand's one version,
					// and the brand download still finds the brand
					Assert.True(brands.EditBrand("B1"));
					Sql(server, "update T_Model_PartDefine set m_name = 'Tall door' where m_partdefine_id = 'P1'");
					Assert.True(brands.BrandPublish("B1"));
					Assert.Equal(version.PublishVersion + 1, new CBrandAppProvider(client.Role.AppRole).FindBrandVersion("B1").PublishVersion);
					ExDataTable mine = new ExDataTable("T_Brand_Milestone");
					mine.Columns.Add("m_brand_id", typeof(string));
					mine.Columns.Add("m_publish_version", typeof(string));
					mine.Rows.Add("B1", "0");
					ExDataSet versions = new ExDataSet();
					versions.Tables.Add(mine);
					byte[] request = versions.Vdata;
					byte[] sys = null;
					Assert.True(new ServerStartTests.Client(port).Lookup<IBrandDownloadService>().GetUpdateAmount(ref request, ref sys));
					// the subscriber holds the brand once, at that version, with its define as edited
					Assert.Equal(new[] { (version.PublishVersion + 1).ToString() }, subscriber.Rows("select m_publish_version from T_Brand_Milestone where m_brand_id = 'B1'"));
					Assert.Equal(new[] { "Tall door" }, subscriber.Rows("select m_name from T_Model_PartDefine where m_brand_id = 'B1'"));
				}, subscriber.Port);
			}
		}

		[Fact]
		public void BrandTool_PublishesTwoBrandsInTurn_EachWithItsRows()
		{
			using (Part010Server subscriber = new Part010Server(true, "Subscriber.config"))
			{
				WithServer((port, server) =>
				{
					PublishBrand(server);
					Sql(server, "insert into T_BrandList (m_brand_id, m_name_en, m_brand_name) values ('B2', 'Pine', 'Pine')");
					Sql(server, "insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_code, m_name) values ('B2', 'P2', 'SHELF', 'Shelf')");
					// the one provider the BrandTool keeps (CBrandConfigToolApplication.Login)
					IBrandAppProvider brands = new CBrandAppProvider(new Part028Client(port, subscriber.Port).Role.AppRole);
					foreach (string brand in new[] { "B1", "B2" })
					{
						// its versions read first, as in the tool's list
						brands.FindBrandVersion(brand);
						Assert.True(brands.EditBrand(brand));
						Assert.True(brands.BrandPublish(brand));
					}
					Assert.Equal(new[] { "B1,Door", "B2,Shelf" }, subscriber.Rows("select m_brand_id, m_name from T_Model_PartDefine order by m_brand_id"));
				}, subscriber.Port);
			}
		}

		[Fact]
		public void BrandTool_PublishesABrand_WhoseVersionsItHadNotRead()
		{
			using (Part010Server subscriber = new Part010Server(true, "Subscriber.config"))
			{
				WithServer((port, server) =>
				{
					PublishBrand(server);
					// a new provider: the brand is edited and published before any version is read
					IBrandAppProvider brands = new CBrandAppProvider(new Part028Client(port, subscriber.Port).Role.AppRole);
					Assert.True(brands.EditBrand("B1"));
					Assert.True(brands.BrandPublish("B1"));
					Assert.Equal(new[] { "B1,Door" }, subscriber.Rows("select m_brand_id, m_name from T_Model_PartDefine"));
				}, subscriber.Port);
			}
		}

		[Fact]
		public void Menus_AndTheCatalogList_ComeFromTheServersCatalogInfo()
		{
			WithServer((port, server) =>
			{
				Sql(server, "insert into T_ProductCatalog (m_brand_id, m_catalog_id, m_code, m_name, m_index, m_visible) values ('B1', 'C2', 'K2', 'Bath', 2, 1)");
				Sql(server, "insert into T_ProductCatalog (m_brand_id, m_catalog_id, m_code, m_name, m_index, m_visible) values ('B1', 'C1', 'K1', 'Kitchen', 1, 1)");
				Sql(server, "insert into T_ProductCatalog (m_brand_id, m_catalog_id, m_code, m_name, m_index, m_visible) values ('B1', 'C3', 'K3', 'Hidden', 3, 0)");
				Part028Client client = new Part028Client(port);
				ExDataTable menus = new CDyncMenuManager(client.Role.AppRole).QueryProductCatalogForBelrevia("B1");
				Assert.Equal(new[] { "Kitchen", "Bath" }, menus.Rows.Cast<DataRow>().Select(r => r["m_name"].ToString()).ToArray());
				ExDataTable catalogs = new CLoadProductCatalogServiceV2(client.Role).QueryProductCatalog("B1");
				Assert.Equal(3, catalogs.Rows.Count);
				Assert.Equal(32, new CLoadProductCatalogServiceV2(client.Role).AESEByte().Length);
			});
		}

		[Fact]
		public void Styles_AreSavedAtTheServer_AndFoundBySize()
		{
			WithServer((port, server) =>
			{
				Part028Client client = new Part028Client(port);
				client.AddBrand(server, "B1", "Oak").Dispose();
				IProductStyleManager styles = client.Open("B1").ProductStyles;
				IProductStyle glass = styles.CreateStyle();
				glass.BrandID = "B1";
				glass.CatalogID = "C1";
				glass.DesignerID = "G1";
				glass.Code = "Y1";
				glass.Name = "Glass";
				glass.MinWidth = 300;
				glass.MaxWidth = 900;
				glass.MinHeight = 300;
				glass.MaxHeight = 900;
				Assert.True(styles.Add(glass));
				Assert.Equal(1, styles.QueryStyle("B1", "C1", "G1").Count);
				Assert.Equal(1, styles.QueryStyle("B1", "C1", "G1", 600, 600).Count);
				Assert.Equal("Glass", styles.QueryStyle("B1", "C1", "G1", 600, 600)[0].Name);
				Assert.Equal(0, styles.QueryStyle("B1", "C1", "G1", 1600, 600).Count);
				Assert.Empty(client.Dialogs.Shown);
			});
		}

		[Fact]
		public void PartPrices_GradesAndSizeAdjustments_AreKeptAtTheServer()
		{
			WithServer((port, server) =>
			{
				Part028Client client = new Part028Client(port);
				CPartPriceService prices = new CPartPriceService(client.Role, "B1", null);
				CErrorMsg error = new CErrorMsg();
				ExDataTable grades = new ExDataTable(PartPriceGradeFieldDefine.TableName);
				grades.Columns.Add("m_brand_id", typeof(string));
				grades.Columns.Add("m_pricepart_id", typeof(string));
				grades.Columns.Add("m_grade", typeof(int));
				grades.Columns.Add("m_price", typeof(double));
				grades.Rows.Add("B1", "PP1", 1, 30.0);
				grades.Rows.Add("B1", "PP1", 2, 45.0);
				byte[] data = grades.Vdata;
				Assert.True(prices.AddPriceGrade(ref data, null, ref error));
				Assert.True(ExDataTable.SetData(data).Rows.Cast<DataRow>().All(r => Convert.ToInt64(r["m_rid"]) > 0));
				Assert.Equal(new[] { 30.0, 45.0 }, ExDataTable.SetData(prices.QueryPriceGrade("B1", "PP1", null, ref error)).Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["m_price"])).ToArray());
				Assert.True(prices.DeletePriceGrade("B1", "PP1", 1, null, ref error));
				Assert.Single(ExDataTable.SetData(prices.QueryPriceGrade("B1", "PP1", null, ref error)).Rows);
				Assert.True(error.IsOK);
			});
		}

		[Fact]
		public void UserMaterialColours_AreSyncedIntoTheUserBrand()
		{
			WithServer((port, server) =>
			{
				Part028Client client = new Part028Client(port);
				ExDataTable colours = new ExDataTable("T_User_MaterialColor");
				foreach (string name in new[] { "m_account_code", "m_brand_id", "m_color_id", "m_color_code" })
				{
					colours.Columns.Add(name, typeof(string));
				}
				colours.Rows.Add("A1", "B1", "W1", "12");
				Sql(server, "insert into T_Model_MaterialColor (m_brand_id, m_code, m_name) values ('B1', 'W1', 'Oak')");
				byte[] passport = null;
				byte[] error;
				Assert.True(new ServerStartTests.Client(port).Lookup<quaveTia.Common.Interfaces.IUserMaterialColorService>().Add(ref passport, colours.Vdata, out error));
				CUserBrandService users = new CUserBrandService("CustomerBrand", client.Role);
				Assert.True(users.SyncMaterialColor());
				Assert.Equal("Oak", ExDataTable.SetData(users.GetMaterialColorList()).Rows[0]["m_name"]);
				DataTable kept = null;
				server.GetDataTable("select m_color_code from T_User_MaterialColor where m_color_id = 'W1'", ref kept);
				Assert.Equal("12", kept.Rows[0][0].ToString());
			});
		}

		[Fact]
		public void ResourcePackages_OfAPartDefine_ComeOnlyToAnOlderCopy()
		{
			WithServer((port, server) =>
			{
				PublishBrand(server);
				Sql(server, "insert into T_Model_PartStruct (m_brand_id, m_parentdefine_id, m_name, m_elementdefine_id) values ('B1', 'P1', 'knob', 'K1')");
				// the define's row version, which the server gave it
				DataTable define = null;
				server.GetDataTable("select (m_time + 0) as m_row_version from T_Model_PartDefine where m_partdefine_id = 'P1'", ref define);
				long version = Convert.ToInt64(define.Rows[0]["m_row_version"]);
				Part028Client client = new Part028Client(port);
				CBrandResourceService resources = new CBrandResourceService(client.Role, "B1");
				byte[] package;
				Assert.Equal("Old", resources.PackByPartDefineInfoV1("P1", "B1", 0, out package));
				Assert.Equal("knob", ExDataSet.SetData(package).Tables["T_Model_PartStruct"].Rows[0]["m_name"]);
				Assert.Equal("ClientIsNewest", resources.PackByPartDefineInfoV1("P1", "B1", version, out package));
				Assert.Null(package);
				Assert.Equal("NotFound", resources.PackByPartDefineInfoV1("P9", "B1", 0, out package));
			});
		}

		[Fact]
		public void BrandDownload_ReadsEachBrandsVersionInItsOwnFile()
		{
			WithServer((port, server) =>
			{
				// two brands published once (version 1), which the user has downloaded at that version
				PublishBrand(server, "B7");
				Sql(server, "insert into T_BrandList (m_brand_id, m_name_en, m_brand_name) values ('B8', 'Pine', 'Pine')");
				Sql(server, "insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_code, m_name) values ('B8', 'P2', 'SHELF', 'Shelf')");
				Part028Client client = new Part028Client(port);
				Download(port, client.Platform, client.User, "B7", "B8");
				System.Collections.Hashtable brands = new System.Collections.Hashtable();
				brands.Add("B7", new SBrandInfo { BrandID = "B7", BrandName_CN = "Oak" });
				brands.Add("B8", new SBrandInfo { BrandID = "B8", BrandName_CN = "Pine" });
				// as the brand manager's init asks (its download service under the manager's empty brand ID)
				ExDataSet answer = new CBrandDownLoadServiceV2(client.Role, "").GetUpdateList(ref brands);
				// each brand's version read in its own file: neither is fetched again
				Assert.Equal(new[] { "T_Brand_Milestone 0" }, answer.Tables.Cast<DataTable>().Select(t => t.TableName + " " + t.Rows.Count).ToArray());
			});
		}

		[Fact]
		public void BrandDownload_ByThePlatformsInit_FillsTheUsersBrandFiles()
		{
			WithServer((port, server) =>
			{
				// two brands at the server
				PublishBrand(server, "I26A");
				Sql(server, "insert into T_BrandList (m_brand_id, m_name_en, m_brand_name) values ('I26B', 'Pine', 'Pine')");
				Sql(server, "insert into T_Model_PartDefine (m_brand_id, m_partdefine_id, m_code, m_name) values ('I26B', 'P2', 'SHELF', 'Shelf')");
				Part028Dialogs.Progress.Clear();
				// on a machine where the client start has run
				ClientStartKey();
				Part028Client client = new Part028Client(port);
				Download(port, client.Platform, client.User, "I26A", "I26B");
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("初始化已完成") }, Part028Dialogs.Progress);
				// each brand's file holds its define, and the Local brand data service reads its published version there
				foreach (string[] brand in new[] { new[] { "I26A", "Door" }, new[] { "I26B", "Shelf" } })
				{
					DataTable published = null;
					server.GetDataTable("select m_publish_version from T_Brand_Milestone where m_brand_id = '" + brand[0] + "'", ref published);
					Assert.Equal(Convert.ToInt64(published.Rows[0][0]), new CBrandDataManagerService(client.Role, brand[0]).GetBrandVersion(brand[0]));
					CDBInfo info = new CDBInfo();
					info.DBMSID = EDatabaseName.MSACCESS;
					info.FileName = Path.Combine(client.BrandDir, brand[0] + ".dat");
					using (AccessDataAccess local = new AccessDataAccess(info, new CHelperContainer()))
					{
						DataTable read = null;
						local.GetDataTable("select m_name from T_Model_PartDefine where m_brand_id = '" + brand[0] + "'", ref read);
						Assert.Equal(brand[1], read.Rows[0]["m_name"]);
					}
				}
				Assert.Empty(client.Dialogs.Shown);
			});
		}

		[Fact]
		public void BrandDownload_AsksTheServerForTheBrandsThatChanged()
		{
			WithServer((port, server) =>
			{
				// a brand no other test's client opened: the process keeps one file per brand ID (its first user's)
				PublishBrand(server, "B5");
				byte[] sys = null;
				byte[] version;
				Assert.True(new ServerStartTests.Client(port).Lookup<IBrandManagerService>().BrandPublish("B5", out version, ref sys));
				Part028Client client = new Part028Client(port);
				CBrandDownLoadServiceV2 download = new CBrandDownLoadServiceV2(client.Role, "B5");
				System.Collections.Hashtable brands = new System.Collections.Hashtable();
				brands.Add("B5", new SBrandInfo { BrandID = "B5", BrandName_CN = "Oak" });
				ExDataSet answer = download.GetUpdateList(ref brands);
				// the brand's file is made with its milestone table, and the server lists what it publishes
				Assert.True(File.Exists(Path.Combine(client.BrandDir, "B5.dat")));
				Assert.Equal(new[] { "T_BrandList", "T_Model_PartDefine" }, answer.Tables["B5"].Rows.Cast<DataRow>().Select(r => r[TDataRequestTableField.Name].ToString()).ToArray());

				// as CBrandManager.DoExecute goes on: the brand's tables made, then its rows paged in
				download.SyncDBSchema("B5", ((ExDataTable)answer.Tables["T_Brand_Milestone"]).GetDataPropertyValue("SchemaInfo"));
				System.Threading.ManualResetEvent done = new System.Threading.ManualResetEvent(false);
				ExDataTable tables = (ExDataTable)answer.Tables["B5"];
				download.DownloadBrandData(id => done.Set(), (SBrandInfo)brands["B5"], ref tables);
				Assert.True(done.WaitOne(60000));
				CDBInfo info = new CDBInfo();
				info.DBMSID = EDatabaseName.MSACCESS;
				info.FileName = Path.Combine(client.BrandDir, "B5.dat");
				using (AccessDataAccess local = new AccessDataAccess(info, new CHelperContainer()))
				{
					DataTable read = null;
					local.GetDataTable("select m_name from T_Model_PartDefine where m_brand_id = 'B5'", ref read);
					Assert.Equal("Door", read.Rows[0]["m_name"]);
				}
			});
		}
	

		/// <summary>A search engine plugin as one comes from outside: its own assembly, over Program.dll.</summary>
		private static void BuildPlugin(string AFile)
		{
			BuildPlugin(AFile, @"
using System.Collections.Generic;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.Attribute;
[CProgramInfo(""S1"", ""By width"", ""1.0"", ""Part028Tests"", ""2024-01-01"", ""Finds products by width"")]
public class WidthEngine : ISearchEnginePlugin
{
	public IPartPlatform PartPlatform { get; set; }
	public IProductCatalog ProductCatalog { get; set; }
	public IBrand CurBrand { get; set; }
	public IDesignerDefine DefParamsSettingInfo { get; set; }
	public ISeachEngineDefine SearchEngineDefine { get; set; }
	public List<IDesignerDefine> DesignerDefineList { get { return new List<IDesignerDefine>(); } }
	public IDesignerPlugin DesignerPlugIn { get { return null; } }
	public void SetPoint(int AScreenX, int AScreenY) { }
	public void SetProductList(IPartAdder APartAdder) { }
	public int ShowSearchEngine() { return 7; }
}");
		}

		private static void BuildPlugin(string AFile, string source)
		{
			System.CodeDom.Compiler.CompilerParameters options = new System.CodeDom.Compiler.CompilerParameters();
			options.OutputAssembly = AFile;
			options.ReferencedAssemblies.Add("System.dll");
			options.ReferencedAssemblies.Add(typeof(CPartPlatform).Assembly.Location);
			System.CodeDom.Compiler.CompilerResults built = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, source);
			Assert.Empty(built.Errors.Cast<System.CodeDom.Compiler.CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));
		}

		/// <summary>
		/// A new plugin folder made the installed Bin path (HKLM\SoftWare\PridaLin\Bin, its active
		/// version) until disposed: the plugin managers read it when made. (A client config read
		/// meanwhile would look for Program.dll there too, as an install keeps it in Bin; the
		/// tests' configs are read without it, from the test's own folder.)
		/// </summary>
		private sealed class BinFolder : IDisposable
		{
			public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "part028_bin_" + Guid.NewGuid().ToString("N"));

			public BinFolder()
			{
				Directory.CreateDirectory(Path);
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SoftWare\PridaLin\Bin");
				key.SetValue("Version", "28");
				key.CreateSubKey("Bin28").SetValue("Path", Path);
				key.Close();
			}

			public void Dispose()
			{
				Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SoftWare\PridaLin\Bin", false);
			}
		}

		[Fact]
		public void Plugins_AreLoadedByFileAndPluginID_FromTheBinFolder()
		{
			string plugin = "p" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".dll";
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			CPartPlatform platform;
			using (BinFolder bin = new BinFolder())
			{
				BuildPlugin(Path.Combine(bin.Path, plugin));
				platform = new CPartPlatform(client.User);
			}
			IProgramMetaInfoList infos = platform.GetPlugInMetaInfos(plugin);
			Assert.Equal(1, infos.Count);
			Assert.Equal(plugin + "@S1", infos[0].ProgramName);
			Assert.Equal("By width", infos[0].Name);

			ISearchEnginePlugin engine = platform.LoadSearchEnginePlugIn(plugin + "@S1");
			Assert.Equal("WidthEngine", engine.GetType().Name);
			Assert.Equal(7, engine.ShowSearchEngine());
			// the ID is matched without regard to case
			Assert.NotNull(platform.LoadSearchEnginePlugIn(plugin + "@s1"));

			// an ID the file does not have, and a file the folder does not have, are refused
			Assert.Contains("GetPluginInfo fail", Assert.Throws<Exception>(() => platform.LoadSearchEnginePlugIn(plugin + "@S9")).Message);
			Assert.Throws<Exception>(() => platform.LoadSearchEnginePlugIn("missing.dll@S1"));
			// and a refusal does not stay with the platform
			Assert.NotNull(platform.LoadSearchEnginePlugIn(plugin + "@S1"));
		}
	
		private class ResourceSink : IResourceEventSink
		{
			public readonly List<string> Changes = new List<string>();

			public void ResourceChange(int AHandle, string AResID, string AResPath)
			{
				Changes.Add(AHandle + " " + AResID + " " + File.ReadAllText(AResPath));
			}
		}

		[Fact]
		public void Resources_MissingLocally_AreDownloadedFromTheResourceSite()
		{
			// the resource site (outside the program): files under /res/
			int webPort = ServerStartTests.FreePort();
			System.Net.HttpListener site = new System.Net.HttpListener();
			site.Prefixes.Add("http://127.0.0.1:" + webPort + "/res/");
			site.Start();
			List<string> asked = new List<string>();
			System.Threading.Thread serve = new System.Threading.Thread(() =>
			{
				try
				{
					while (true)
					{
						System.Net.HttpListenerContext call = site.GetContext();
						string name = call.Request.Url.AbsolutePath.Substring("/res/".Length);
						lock (asked) { asked.Add(name); }
						byte[] body = System.Text.Encoding.UTF8.GetBytes("content of " + name);
						call.Response.StatusCode = name.StartsWith("missing") ? 404 : 200;
						call.Response.OutputStream.Write(body, 0, body.Length);
						call.Response.Close();
					}
				}
				catch (Exception)
				{
					// the site stopped
				}
			});
			serve.IsBackground = true;
			serve.Start();
			// the resources sit in <PartPlatform path>\Resource
			string platformDir = Path.Combine(Path.GetTempPath(), "part028_pp_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(platformDir);
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SoftWare\PridaLin\PartPlatform");
			key.SetValue("Path", platformDir);
			try
			{
				Part028Client client = Part028Client.WithResourceSite(ServerStartTests.FreePort(), "http://127.0.0.1:" + webPort + "/res/");
				key.DeleteValue("Path");
				IResourceManager resources = client.Platform.Resources;
				ResourceSink sink = new ResourceSink();
				resources.SinkResourceEvent(sink);
				string file;
				// not there yet: asked for, and the listeners told when it has come
				Assert.False(resources.GetResourceFile(5, "door.jpg", out file));
				Assert.Equal(string.Empty, file);
				Wait(() => sink.Changes.Count > 0);
				Assert.Equal(new[] { "5 door.jpg content of door.jpg" }, sink.Changes);
				Assert.True(resources.GetResourceFile(6, "door.jpg", out file));
				Assert.Equal(Path.Combine(platformDir, "Resource", "jpg", "door.jpg"), file);
				// other kinds come packed (.rar) and are kept under their own kind
				Assert.False(resources.GetResourceFile(7, "cab.xml", out file));
				Wait(() => sink.Changes.Count > 1);
				Assert.Equal("7 cab.xml content of cab.xml.rar", sink.Changes[1]);
				Assert.True(File.Exists(Path.Combine(platformDir, "Resource", "xml", "cab.xml")));

				// the site does not have it: nothing comes, no listener is told
				Assert.False(resources.GetResourceFile(8, "missing.png", out file));
				Wait(() => { lock (asked) { return asked.Contains("missing.png"); } });
				System.Threading.Thread.Sleep(500);
				System.Windows.Forms.Application.DoEvents();
				Assert.Equal(2, sink.Changes.Count);
				Assert.False(File.Exists(Path.Combine(platformDir, "Resource", "png", "missing.png")));
				// a name that leads out of the Resource folder is not asked for
				Assert.False(resources.GetResourceFile(9, "../../outside.jpg", out file));
				Assert.Equal(string.Empty, file);
				lock (asked) { Assert.DoesNotContain(asked, n => n.Contains("outside")); }
				Assert.Empty(client.Dialogs.Shown);
			}
			finally
			{
				site.Stop();
				Directory.Delete(platformDir, true);
			}
		}

		/// <summary>Pumps the client's window messages until ADone holds (the downloads end on the window's thread).</summary>
		private static void Wait(Func<bool> ADone)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!ADone())
			{
				Assert.True(DateTime.Now < end, "timed out");
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}
	
		[Fact]
		public void Brands_AreCopiedAtTheServer_BehindAProgressDialog()
		{
			WithServer((port, server) =>
			{
				PublishBrand(server);
				Part028Dialogs.Progress.Clear();
				Part028Client client = new Part028Client(port);
				// a table marked for copying that the server lacks: the copy fails, its dialog closes at once
				Sql(server, "insert into T_BrandCopyTable (m_name, m_iscopy) values ('T_NoSuchTable', 1)");
				Assert.False(client.Platform.Brands.CopyBrand("B1", "B2"));
				Assert.Empty(Part028Dialogs.Progress);

				Sql(server, "update T_BrandCopyTable set m_name = 'T_Model_PartDefine'");
				Assert.True(client.Platform.Brands.CopyBrand("B1", "B2"));
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("复制完成") }, Part028Dialogs.Progress);
				DataTable copied = null;
				server.GetDataTable("select m_name from T_Model_PartDefine where m_brand_id = 'B2'", ref copied);
				Assert.Equal("Door", copied.Rows[0]["m_name"]);
				// the server's copy service serves the next copy too
				Assert.True(client.Platform.Brands.CopyBrand("B1", "B3"));
				server.GetDataTable("select m_brand_id from T_BrandList order by m_brand_id", ref copied);
				Assert.Equal(new[] { "B1", "B2", "B3" }, copied.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());
				Assert.Empty(client.Dialogs.Shown);
			});
		}

		[Fact]
		public void BrandCopy_CancelledWhileTheServerWorks_AbortsTheCopyAndReportsTheCancel()
		{
			// a server that takes the copy call and has not answered yet
			System.Net.Sockets.TcpListener server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			server.Start();
			System.Net.Sockets.Socket call = null;
			try
			{
				Part028Client client = new Part028Client(((System.Net.IPEndPoint)server.LocalEndpoint).Port);
				Type type = typeof(CBrandManagerService).Assembly.GetType("Albelia.PartPlatform.Client.PartService.CBrandCopyWorkThread");
				System.Reflection.BindingFlags inner = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				object copy = Activator.CreateInstance(type, inner, null, new object[] { client.Role }, null);
				System.Threading.ManualResetEvent ended = new System.Threading.ManualResetEvent(false);
				bool ok = true;
				type.GetMethod("BeginBrandCopy", inner).Invoke(copy, new object[] { "B1", "B2", new BrandCopyCompletedCallBack((AIsOk, AMsg, AThreadID) => { ok = AIsOk; ended.Set(); }) });
				Assert.True(server.Server.Poll(20000000, System.Net.Sockets.SelectMode.SelectRead));
				call = server.AcceptSocket();
				Assert.True(call.Poll(20000000, System.Net.Sockets.SelectMode.SelectRead));
				// the user cancels: the copy's thread is told, the copy ends as not done
				int cancelled = 0;
				type.GetMethod("Cancel").Invoke(copy, new object[] { new CancelBrandCopyEvent(AThreadID => cancelled = AThreadID) });
				Assert.Equal(type.GetMethod("GetThreadID", inner).Invoke(copy, null), cancelled);
				Assert.True(ended.WaitOne(20000));
				Assert.False(ok);
			}
			finally
			{
				if (call != null) call.Close();
				server.Stop();
			}
		}
	
		[Fact]
		public void Shapes_OfAPartDefine_AreBuiltForItsPartsFromTheirFormulas()
		{
			// a shape plugin names its parameters
			string plugin = "s" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".dll";
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			IPartShapePlugInManager shapePlugins;
			using (BinFolder bin = new BinFolder())
			{
				BuildPlugin(Path.Combine(bin.Path, plugin), @"
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.Attribute;
[CProgramInfo(""R1"", ""Rectangle"", ""1.0"", ""Part028Tests"", ""2024-01-01"", ""A rectangle"")]
[CCommParam(""Width"", ""Width"", ""across"")]
[CCommParam(""Height"", ""Height"", ""up"")]
public class Rectangle : IPartShapePlugin
{
}");
				shapePlugins = client.Platform.ShapePlugInManager;
			}
			client.AddBrand("B1", "Oak").Dispose();
			IPartDefineSortNode doors = client.Open("B1").PartDefineSortTree.Add("01", "Doors", null);
			Albelia.PartPlatform.Common.PartModel.CPartDefine door = (Albelia.PartPlatform.Common.PartModel.CPartDefine)doors.CreatePartDefine();
			door.Code = "D1";
			door.Name = "Door";
			door.AddNumberPropDefine("W", "Width", "", 600, true);
			door.AddNumberPropDefine("H", "Height", "", 2000, true);
			Assert.True(doors.AddPartDefine(door));

			IPartShapeMetaInfoList shapes = shapePlugins.GetShapeMetaInfo(plugin);
			Assert.Equal(1, shapes.Count);
			Assert.Equal(plugin + "@R1", shapes[0].ProgramInfo.ProgramName);
			Assert.Equal(new[] { "Width", "Height" }, Enumerable.Range(0, shapes[0].ParamCount).Select(i => shapes[0][i].Name).OrderBy(n => n == "Height").ToArray());
			Assert.Equal("Rectangle", shapePlugins.LoadPlugIn(plugin + "@R1").GetType().Name);
			Assert.Null(shapePlugins.LoadPlugIn(plugin + "@R9"));

			// the define's shape: its parameters as formulas over the part's properties; and its path's points
			Albelia.PartPlatform.Common.PartModel.IPartShapeDefine rectangle = door.ShapeDefines.AddShapeDefine(shapes[0]);
			for (int i = 0; i < rectangle.ParamDefineCount; i++)
			{
				rectangle.ParamDefines(i).Formula = rectangle.ParamDefines(i).Name == "Width" ? "W / 2" : "H";
				Assert.True(door.ShapeDefines.SaveShapeParamDefine(rectangle.ParamDefines(i)));
			}
			Assert.True(door.ShapeDefines.AddShapePathPoint("0", "0", "0"));
			Assert.True(door.ShapeDefines.AddShapePathPoint("W", "H", "10"));

			// a part of the define, read from the brand file by a new platform
			Albelia.PartPlatform.Common.PartModel.IPart part = new CPartPlatform(client.User).Brands.Open("B1").GetPartDefineByCode("D1").CreatePart();
			client.Platform.BuildPartShapes(part);
			Assert.Equal(1, part.Shapes.Count);
			Albelia.PartPlatform.Common.PartModel.CPartShape shape = (Albelia.PartPlatform.Common.PartModel.CPartShape)part.Shapes[0];
			Assert.Equal(plugin + "@R1", shape.ProgramName);
			Albelia.PartPlatform.Common.PartModel.IPartShapeParamList values = shape.Params;
			Assert.Equal(new[] { "Height 2000", "Width 300" }, Enumerable.Range(0, values.ParamCount).Select(i => values[i].Name + " " + values[i].Value).OrderBy(v => v).ToArray());
			// the path's points, as the point shapes take them
			Albelia.PartPlatform.Common.PartModel.IPartShapeParamList path = ((Albelia.PartPlatform.Common.PartModel.CPartShape)part.Shapes.Path).Params;
			Assert.Equal(6, path.ParamCount);
			CPointShape outline = new CPointShape();
			for (int i = 0; i < path.ParamCount; i += 3)
			{
				outline.AddPoint(path[i].Value, path[i + 1].Value, path[i + 2].Value);
			}
			Assert.Equal(2, outline.Count);
			Assert.Equal(600, outline.GetPoints(1).X);
			Assert.Equal(2000, outline.GetPoints(1).Y);
			Assert.Equal(10, outline.GetPoints(1).Z);
			// rebuilt, the shapes are replaced, not added to
			client.Platform.BuildPartShapes(part);
			Assert.Equal(1, part.Shapes.Count);
			Assert.Empty(client.Dialogs.Shown);
		}
	
		[Fact]
		public void Catalogs_AndSearchEngines_AreQueriedOffline_ByTheProductShowClient()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IProductCatalog kitchen = client.Open("B1").ProductCatalogs.Add("Kitchen");
			kitchen.Code = "K1";
			Assert.True(client.Open("B1").ProductCatalogs.Save(kitchen));
			Albelia.PartPlatform.Common.PartModel.CProgramMetaInfo engine = new Albelia.PartPlatform.Common.PartModel.CProgramMetaInfo();
			engine.PluginID = "S1";
			engine.ProgramName = "se.dll@S1";
			Assert.NotNull(kitchen.AddSearchEngine(engine));

			// ProductShow (its brand manager CPSBrandManager, its search engines read on the brand file
			// by a local CSearchEngineDBManager), over the same user's brand files
			Part028Client show = new Part028Client(ServerStartTests.FreePort(), "ProductShow");
			Directory.CreateDirectory(show.BrandDir);
			File.Copy(Path.Combine(client.BrandDir, "B1.dat"), Path.Combine(show.BrandDir, "B1.dat"));
			Assert.IsType<CPSBrandManager>(show.Platform.Brands);
			IBrand brand = show.Platform.Brands.Open("B1");
			Assert.Equal("Oak", brand.Name);
			IProductCatalog catalog = brand.ProductCatalogs.QueryCatalogByCode("K1");
			Assert.Equal("Kitchen", catalog.Name);
			Assert.Equal(1, catalog.SearchEngineCount);
			Assert.Equal("se.dll@S1", catalog.GetSearchEngine(0).ProgramName);
			// a brand it does not have
			Assert.Null(show.Platform.Brands.Open("B9"));
			Assert.Empty(show.Dialogs.Shown);
		}

		[Fact]
		public void ProductShow_OfflineCatalogLoad_ReadsOnlyTheCatalogItsBrandLoadedOnline()
		{
			WithServer((port, server) =>
			{
				string loaded = "B" + Guid.NewGuid().ToString("N"), other = "B" + Guid.NewGuid().ToString("N");
				Sql(server, "insert into T_ProductCatalog (m_brand_id, m_catalog_id, m_code, m_name, m_index, m_visible) values ('" + loaded + "', 'C1', 'K1', 'Kitchen', 1, 1)");
				// ProductShow logged in at the server loads one brand's catalogs, then works offline: the brand
				// loaded online is found again, a brand never loaded online has no saved catalog
				Assert.Equal(new[] { true, true, false }, Part028Domain.Run(port, "ProductShow", domain => domain.ProductShowCatalogs(port, loaded, loaded, other)));
			});
		}

		[Fact]
		public void PartDefineSorts_AddedUnderAParent_AreReadBackInTheirPlaces()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IPartDefineSortNode doors = client.Open("B1").PartDefineSortTree.Add("01", "Doors", null);
			IPartDefineSortNode a = doors.AddChild("0101", "A", -1);
			doors.AddChild("0102", "B", -1);
			doors.AddChild("0103", "C", -1);
			Assert.True(a.MoveDown());

			IPartDefineSort read = new CPartPlatform(client.User).Brands.Open("B1").PartDefineSortTree;
			Assert.True(read.Load(null));
			Assert.True(read.RootItems(0).LoadChildren());
			Assert.Equal(new[] { "B", "A", "C" }, Enumerable.Range(0, read.RootItems(0).ChildCount).Select(i => read.RootItems(0).Children(i).Caption).ToArray());
		}

		[Fact]
		public void PartDefineSortTree_IsWalkedThroughEveryNode()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IPartDefineSort sorts = client.Open("B1").PartDefineSortTree;
			IPartDefineSortNode doors = sorts.Add("01", "Doors", null);
			sorts.Add("02", "Shelves", null);
			doors.AddChild("0101", "Glass", -1).AddChild("010101", "Clear", -1);

			List<string> walked = new List<string>();
			foreach (IPartDefineSortNode node in (System.Collections.IEnumerable)sorts)
			{
				walked.Add(node.Caption);
			}
			Assert.Equal(new[] { "Doors", "Glass", "Clear", "Shelves" }, walked.ToArray());
		}

		[Fact]
		public void PropEditors_AddedBeforeTheListIsRead_AreListedOnce()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IPropEditorManager editors = new CPartPlatform(client.User).Brands.Open("B1").PropEditors;
			Assert.NotNull(editors.Add("FINISH"));
			Assert.Equal(1, editors.Count);
		}

		[Fact]
		public void TreeNode_MovedUpALevel_TakesAllItsFollowingSiblings_AndTheLastChildMovesUpToo()
		{
			BaseTree tree = new BaseTree();
			Albelia.PartPlatform.Client.BaseTreeNode top = tree.Add(null, 0);
			Albelia.PartPlatform.Client.BaseTreeNode first = top.AddChild();
			top.AddChild();
			top.AddChild();
			Albelia.PartPlatform.Client.BaseTreeNode last = top.AddChild();
			Assert.True(last.UpLevel());
			Assert.Equal(2, tree.VirtualRoot.ChildCount);
			Assert.True(first.UpLevel());
			Assert.Equal(2, first.ChildCount);
			Assert.Equal(0, top.ChildCount);
		}

		[Fact]
		public void ProductShow_OpensASecondBrand_AfterTheFirst()
		{
			Part028Client client = null;
			WithServer((port, server) =>
			{
				PublishBrand(server);
				Sql(server, "insert into T_BrandList (m_brand_id, m_name_en, m_brand_name) values ('B2', 'Pine', 'Pine')");
				client = new Part028Client(port);
				Download(port, client.Platform, client.User, "B1", "B2");
			});
			Part028Client show = new Part028Client(ServerStartTests.FreePort(), "ProductShow");
			Directory.CreateDirectory(show.BrandDir);
			File.Copy(Path.Combine(client.BrandDir, "B1.dat"), Path.Combine(show.BrandDir, "B1.dat"));
			File.Copy(Path.Combine(client.BrandDir, "B2.dat"), Path.Combine(show.BrandDir, "B2.dat"));
			Assert.Equal("Oak", show.Platform.Brands.Open("B1").Name);
			Assert.Equal("Pine", show.Platform.Brands.Open("B2").Name);
		}

		[Fact]
		public void ColourMaterials_AreAllLoaded_WhenOneOfThemWasReadBefore_AndASortIsRemoved()
		{
			Part028Client client = new Part028Client(ServerStartTests.FreePort());
			client.AddBrand("B1", "Oak").Dispose();
			IBrand brand = client.Open("B1");
			IMaterialSortNode woods = brand.MaterialColorSortTree.Add("01", "Woods", null);
			CMaterialColor oak = woods.CreateMaterialColor();
			oak.Code = "W1";
			oak.Name = "Oak";
			Assert.True(woods.AddColor(oak));
			Assert.NotNull(oak.AddMaterial("M1", 18));
			Assert.NotNull(oak.AddMaterial("M2", 25));
			Assert.True(brand.MaterialColorSortTree.Remove(brand.MaterialColorSortTree.Add("02", "Metals", null)));

			IBrand again = new CPartPlatform(client.User).Brands.Open("B1");
			Assert.NotNull(again.GetMaterialByCode("M1"));
			IMaterialColor read = again.GetMaterialColorByCode("W1");
			Assert.True(read.LoadMaterialList());
			Assert.Equal(2, read.MaterialCount);
		}
	}
}
