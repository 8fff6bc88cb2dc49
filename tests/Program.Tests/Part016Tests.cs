using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Albelia.BizPlatform.Client;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common.PartModel;
using DesignHostExample;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Server;
using TalbeRex;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The design program's host example (start/DesignHostExample) in the AppDomain it is made in,
	/// the login dialog given a name and password (then cancelled when it comes again), message
	/// boxes recorded and closed, the login's progress dialog closed once its work ended.
	/// </summary>
	public class DesignHostDriver : MarshalByRefObject
	{
		public string Run(string ALoginName, string APassword)
		{
			List<string> shown = new List<string>();
			int[] dialogs = new int[1];
			Timer timer = ClientStartDriver.DriveLogin(ALoginName, APassword, shown, dialogs);
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			int code = CDesignHost.Run(string.Empty);
			timer.Dispose();
			return string.Join("|", code, output.ToString().Trim(), dialogs[0], string.Join(";", shown));
		}
	}

	/// <summary>
	/// Belrevia (022) as its login leaves it past the token check (CBelreviaApplicationV2.Login): the
	/// application's role over the shipped client config (server at APort), the logged-in user with
	/// the login reply's activated brands, the business platform made from that user (Part026Client),
	/// and the menus of the default brand (the one the code picks for the config's language) read.
	/// The base constructor's Init finds no CApplication attribute on this subclass and sets nothing.
	/// </summary>
	public class Part022App : CBelreviaApplicationV2
	{
		/// <summary>The brand whose catalog the login reads for simplified Chinese, the shipped config's language.</summary>
		public const string DefaultBrand = "b1dbd956-8b84-4215-ae87-23d86a14f11a";
		public readonly Part026Client Client;

		public Part022App(int APort, params string[] AActivatedBrands) : this(APort, ELocalUserKind.Kind_Client, AActivatedBrands)
		{
		}

		/// <summary>AKind: the local user's kind (the login's network user by default).</summary>
		public Part022App(int APort, ELocalUserKind AKind, params string[] AActivatedBrands)
		{
			Client = new Part026Client(APort, AKind, AAppName: "Belrevia");
			m_SysConfigRole = CPublicConfingManager.QueryConfigRole(Client.App, EPlatformType.Application);
			m_UserInfo = Client.User;
			// the login reply the user manager keeps: the activated brands
			ExDataSet reply = new ExDataSet();
			ExDataTable activated = new ExDataTable("T_UserActivateBrands");
			activated.Columns.Add("m_brand_id", typeof(string));
			activated.Columns.Add("m_brand_name", typeof(string));
			foreach (string brand in AActivatedBrands)
			{
				activated.Rows.Add(brand, brand);
			}
			reply.Tables.Add(activated);
			m_UserInfo.UserData = reply.Vdata;
			Set("m_BizPlatform", Client.Start());
			Set("m_UserActivateBrand", activated);
			if (activated.Rows.Count > 0)
			{
				typeof(CBelreviaApplicationV2).GetMethod("TransactProductCatalog", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, new object[] { DefaultBrand });
			}
			Set("m_IsLogin", true);
		}

		private void Set(string AField, object AValue)
		{
			typeof(CBelreviaApplicationV2).GetField(AField, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, AValue);
		}
	}

	/// <summary>016: the design program's interface (CDNToYDSInterface) and its host example.</summary>
	[Collection("WinForms")]
	public class Part016Tests
	{
		[Fact]
		public void DesignHost_InitCreatesBelrevia_AndItsLoginStopsAtTheTokenCheck()
		{
			Part028Tests.WithServer((port, server) =>
			{
				// Belrevia's own config in its folder, which the example names: Config beside it
				string config = Path.Combine(Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")).FullName, "Belrevia.ycf");
				File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
					.Replace("Port=\"8085\"", "Port=\"" + port + "\""));
				AppDomain domain = AppDomain.CreateDomain("DesignHost", null, AppDomain.CurrentDomain.SetupInformation);
				try
				{
					Part017Tests.AddAccount(port, "user16", "secret16");
					DesignHostDriver driver = (DesignHostDriver)domain.CreateInstanceAndUnwrap(typeof(DesignHostDriver).Assembly.FullName, typeof(DesignHostDriver).FullName);
					// the sign-in server accepts the account; the token check refuses: no message, one dialog
					Assert.Equal("1|" + CLoginMessageKey.MsgFailLogin + "|1|", driver.Run("user16", "secret16"));
				}
				finally
				{
					AppDomain.Unload(domain);
					File.Delete(config);
					File.Delete(Path.Combine(Path.GetDirectoryName(config), "Data", "Belrevia_UserData.dat"));
				}
			});
		}

		private static IDNToYDSInterface Design(Part022App AApp)
		{
			IDNToYDSInterface design = new CDNToYDSInterface();
			design.Init(AApp);
			return design;
		}

		[Fact]
		public void Brands_AreTheLoginsActivatedBrands_AndTheAccountsServerGetsTheDailyToken()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part022App app = new Part022App(port, "B1", "B2");
				IDNToYDSInterface design = Design(app);
				Assert.Equal(2, design.BrandCount);
				Assert.Equal("B1", app.GetBrandID(ExDataSet.SetData(app.Client.User.UserData).Tables["T_UserActivateBrands"]));
				Assert.Equal(app.Client.User.LoginName + ";" + new CHelperContainer().SecurityManager.Get_MD5_Method2(DateTime.Now.ToString("yyyy-MM-dd")), design.AccountsServerInfo);
				Assert.Same(app.BizPlatform, design.BizPlatform);
				// a passed login is kept: no dialog, no second check
				using (new Part028Dialogs())
				{
					Assert.True(design.Login(string.Empty));
				}
				Assert.NotNull(design.BizPlatform.PartPlatform);
			});
		}

		[Fact]
		public void MenuXML_HoldsTheDefaultBrandsVisibleCatalogs_AndMapsTheirKeysToTypeIDs()
		{
			Part028Tests.WithServer((port, server) =>
			{
				string insert = "insert into T_ProductCatalog (m_brand_id, m_catalog_id, m_index, m_name, m_key, m_catalog_path, m_isshortcut, m_visible) values ('" + Part022App.DefaultBrand + "', ";
				Part028Tests.Sql(server, insert + "'C2', 2, 'Wall', 'K2', '', 0, 1)");
				Part028Tests.Sql(server, insert + "'C1', 1, 'Base', 'K1(;)T9', 'Kitchen', 1, 1)");
				Part028Tests.Sql(server, insert + "'C3', 3, 'Hidden', 'K3(;)T3', '', 0, 0)");
				Part028Tests.Sql(server, insert + "'C4', 4, 'Tall', 'K1(;)T8', '', 0, 1)");
				Part028Tests.Sql(server, "insert into T_ProductCatalog (m_brand_id, m_catalog_id, m_index, m_name, m_key, m_visible) values ('B1', 'C5', 1, 'Other', 'K5(;)T5', 1)");
				IDNToYDSInterface design = Design(new Part022App(port, "B1"));
				string type = "x";
				// the keys are known once the menus were read
				Assert.False(design.SearchObject("K1", ref type));
				Assert.Equal(string.Empty, type);
				Assert.Equal("<XML><Version>1</Version>"
					+ "<Menu><Caption>Kitchen\\Base</Caption><Key>K1</Key><ShowInBar>1</ShowInBar></Menu>"
					+ "<Menu><Caption>Wall</Caption><Key>K2</Key><ShowInBar>0</ShowInBar></Menu>"
					+ "<Menu><Caption>Tall</Caption><Key>K1</Key><ShowInBar>0</ShowInBar></Menu></XML>", design.GetMenuInfo());
				// the first catalog of a key gives its type
				Assert.True(design.SearchObject("K1", ref type));
				Assert.Equal("T9", type);
				Assert.False(design.SearchObject("K2", ref type));
				Assert.False(design.SearchObject("K3", ref type));
				Assert.False(design.SearchObject("K5", ref type));
			});
		}

		/// <summary>
		/// AJob over Belrevia whose user has one brand, B30: published at the server and downloaded into the
		/// user's folder (gone afterwards). The user works on its brand files alone (a network user's brand, as
		/// it opens, asks the login server for a passport, which no login here gave).
		/// </summary>
		private static void WithBrand(int APort, IDataAccess AServer, Action<Part022App, IBrand> AJob)
		{
			Part022App app = new Part022App(APort, ELocalUserKind.SingleUser, "B30");
			string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "{" + CUserLicensesManager.GetUserCatalogID(app.Client.Local.LoginName) + "}");
			Part028Tests.PublishBrand(AServer, "B30");
			using (new Part028Dialogs())
			{
				Part028Tests.Download(APort, app.BizPlatform.PartPlatform, app.Client.User, "B30");
			}
			Part028Client.BrandFile(dir, "B30").Dispose();
			try
			{
				AJob(app, app.BizPlatform.PartPlatform.Brands.Brands(0));
			}
			finally
			{
				File.Delete(Path.Combine(dir, "B30.dat"));
			}
		}

		[Fact]
		public void Parts_AreTheBrandsResourceOfAKey_TheProductOfAStyle_AndThePartOfADefine()
		{
			Part028Tests.WithServer((port, server) =>
			{
				// a resource of the brand priced by its sizes
				Part028Tests.Sql(server, "insert into T_Brand_Res (m_brand_id, m_calculate_mode_id, m_code, m_name) values ('B30', 7, 'K1', 'Sink')");
				Part028Tests.Sql(server, "insert into T_Brand_CalculateMode (m_brand_id, m_calculate_mode_id, m_calculate_1, m_calculate_2, m_calculate_3) values ('B30', 7, 'x_len', 'y_len', 'z_len')");
				WithBrand(port, server, (app, brand) =>
				{
					IPartDefineSortNode doors = brand.PartDefineSortTree.Add("01", "Doors", null);
					CPartDefine door = (CPartDefine)doors.CreatePartDefine();
					door.Name = "Door";
					door.AddNumberPropDefine("x_len", "Width", "", 600, true);
					door.AddNumberPropDefine("y_len", "Depth", "", 20, true);
					door.AddNumberPropDefine("z_len", "Height", "", 700, true);
					Assert.True(doors.AddPartDefine(door));
					// a style of the brand: a door as a designer saved it
					IPart saved = door.CreatePart();
					((IPartPersistent)saved).Name = "Door 600";
					string data = BitConverter.ToString(Encoding.UTF8.GetBytes(app.BizPlatform.PartPlatform.CheckPersistentStyle(saved))).Replace("-", "");
					Part028Tests.Sql(server, "insert into T_ProductStyle (m_brand_id, m_style_id, m_name, m_data) values ('B30', 'S1', 'Door', X'" + data + "')");
					IDNToYDSInterface design = Design(app);
					string resource = design.ResourcePath();
					Assert.Equal(new Albelia.Common.AppServices.DranoMexPathConfigHelper().GetPartPlatformPath() + "\\Resource\\", resource);
					string files = "<BOK>" + resource + "</BOK><BOK2D>" + resource + "</BOK2D></Part></XML>";
					string product = design.ObjectInfos("S1", "K2", string.Empty);
					Assert.Equal("<XML><Part><Version>1</Version><ID>" + Regex.Match(product, "<ID>(.*)</ID>").Groups[1].Value + "</ID><Name>Door 600</Name>"
						+ "<Width>600</Width><Height>700</Height><Depth>20</Depth>" + files, product);
					// the part made for a key is kept
					Assert.Equal(product, design.ObjectInfos(string.Empty, "K2", string.Empty));
					// the resource of a key: the sizes its price reads (its name is its property "name", not the part's name)
					string sink = design.ObjectInfos(string.Empty, "K1", string.Empty);
					Assert.Equal("<XML><Part><Version>1</Version><ID>" + Regex.Match(sink, "<ID>(.+)</ID>").Groups[1].Value + "</ID><Name></Name>"
						+ "<Width>0</Width><Height>0</Height><Depth>0</Depth>" + files, sink);
					// no such resource or style: no part, and the XML still closes
					Assert.Equal("<XML><Part><Version>1</Version></Part></XML>", design.ObjectInfos(string.Empty, "K9", string.Empty));
					Assert.Equal("<XML><Part><Version>1</Version></Part></XML>", design.ObjectInfos("S9", "K3", string.Empty));
					// the part of a define
					Assert.Equal("600", design.GetPartPropValue(door.ID, "x_len"));
					IYDSIO io = design.IOInfos(door.ID);
					Assert.Equal(new[] { "600", "700", "20", resource }, new[] { io.Width, io.Height, io.Depth, io.Path });
					Assert.Equal(string.Empty, design.GetPartPropValue("-1", "x_len"));
					Assert.Null(design.IOInfos("-1"));
					Assert.False(design.HasSearchObject("K1"));
				});
			});
		}

		[Fact]
		public void MaterialInfo_IsTheBrandsMaterialColourOfTheCode()
		{
			Part028Tests.WithServer((port, server) =>
			{
				WithBrand(port, server, (app, brand) =>
				{
					IMaterialSortNode woods = brand.MaterialColorSortTree.Add("01", "Woods", null);
					foreach (string[] colour in new[] { new[] { "W1", "Oak", "wood", "oak.jpg" }, new[] { "W2", "Ash", "ash", "ash.jpg" } })
					{
						CMaterialColor item = woods.CreateMaterialColor();
						item.Code = colour[0];
						item.Name = colour[1];
						item.StdMatParamsName = colour[2];
						item.TextureBitmap = colour[3];
						Assert.True(woods.AddColor(item));
					}
					IDNToYDSInterface design = Design(app);
					Func<string, string[]> read = code =>
					{
						IYDSMaterial found = design.GetMaterialInfo(code);
						return new[] { found.Code, found.Name, found.MatParam, found.TextureBitmap };
					};
					Assert.Equal(new[] { "W1", "Oak", "wood", "oak.jpg" }, read("W1"));
					Assert.Equal(new[] { "W2", "Ash", "ash", "ash.jpg" }, read("W2"));
					Assert.Equal(new[] { "", "", "", "" }, read("W9"));
					IYDSMaterial material = design.GetMaterialInfo("W1");
					Assert.False(design.SearchMaterial(ref material));
				});
			});
		}

		[Fact]
		public void AdPages_AndTheMachineID_ComeFromTheApplication()
		{
			Part028Tests.WithServer((port, server) =>
			{
				Part022App app = new Part022App(port);
				IDNToYDSInterface design = Design(app);
				// no web catalog entry for ads: the page's own query alone
				Assert.Equal("&type=search&key=%e6%9f%9c+a&app=belrevia", design.GetIOSearchDlgADURl("柜 A"));
				Assert.Equal("&type=login&app=belrevia", design.GetLoginADURL());
				Assert.Equal(CCommonOperation.GetMachineID32() + "888", app.GetMachineID());
				// no activated brand: no catalog read, no brand
				Assert.Equal(0, design.BrandCount);
				Assert.Equal(0, app.ProductCatalogCount);
				Assert.Null(app.ProductCatalogItem(0));
				Assert.Equal("<XML><Version>1</Version></XML>", design.GetMenuInfo());
			});
		}
	}
}
