using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Albelia.BizPlatform.Client;
using Albelia.PartPlatform.Client;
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

		public Part022App(int APort, params string[] AActivatedBrands)
		{
			Client = new Part026Client(APort, AAppName: "Belrevia");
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

		[Fact]
		public void PartsMaterialsAndIO_AreEmptyAsWritten_AndResourcesLieUnderThePartPlatform()
		{
			Part028Tests.WithServer((port, server) =>
			{
				IDNToYDSInterface design = Design(new Part022App(port, "B1"));
				// the part side's bodies are empty in the first commit: no part is found for a part define
				Assert.Equal(string.Empty, design.GetPartPropValue("P1", "x_len"));
				Assert.Equal(string.Empty, design.GetPartPropValue("-1", "x_len"));
				Assert.Null(design.IOInfos("P1"));
				Assert.Null(design.IOInfos("-1"));
				Assert.Equal("<XML><Part><Version>1</Version>", design.ObjectInfos(string.Empty, "K1", "T9"));
				Assert.False(design.HasSearchObject("K1"));
				IYDSMaterial material = design.GetMaterialInfo("M1");
				Assert.Equal(new[] { "", "", "", "" }, new[] { material.Code, material.Name, material.TextureBitmap, material.MatParam });
				Assert.False(design.SearchMaterial(ref material));
				Assert.Equal(new Albelia.Common.AppServices.DranoMexPathConfigHelper().GetPartPlatformPath() + "\\Resource\\", design.ResourcePath());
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
