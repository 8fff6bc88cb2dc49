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

		public Part028Client(int APort, string AAppName = "Part028", ELocalUserKind AKind = ELocalUserKind.SingleUser, params string[] AActivatedBrands)
		{
			string config = Path.Combine(Path.GetTempPath(), "part028_" + Guid.NewGuid().ToString("N") + ".ycf");
			File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
				.Replace("Port=\"8085\"", "Port=\"" + APort + "\""));
			// The process keeps one config path manager, made for its first client role.
			Assert.NotNull(Part017Tests.App);
			IAppRole app = new CClientAppRole(AAppName, EAppType.Client, new CHelperContainer());
			Role = CPublicConfingManager.RegisterPlatformConfig(app, EPlatformType.PartPlatform, config);
			CPrivateUserManager users = (CPrivateUserManager)app.UserManager;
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
		/// A brand file in the user's folder as a download leaves it: the brand tables
		/// (start/Server/schema.sql), the brand's row and its version, and the rows ASql inserts.
		/// </summary>
		public AccessDataAccess AddBrand(string ABrandID, string AName, params string[] ASql)
		{
			Directory.CreateDirectory(BrandDir);
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = Path.Combine(BrandDir, ABrandID + ".dat");
			AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer());
			Assert.True(data.CreateDataBase(info.FileName));
			long affected;
			Assert.Equal(1, data.Execute(File.ReadAllText(Part028Tests.Schema), out affected));
			foreach (string sql in new[] {
				string.Format("insert into T_BrandList (m_brand_id, m_name_en, m_brand_name, m_order) values ('{0}', '{1}', '{1}', 1)", ABrandID, AName),
				string.Format("insert into T_Brand_Milestone (m_brand_id, m_publish_version) values ('{0}', 1)", ABrandID) }.Concat(ASql))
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

	[Collection("WinForms")]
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

		private static void WithServer(Action<int, IDataAccess> AJob)
		{
			string dir = Path.Combine(Path.GetTempPath(), "part028_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "Server.config");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			int port = ServerStartTests.FreePort();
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

		private static void Sql(IDataAccess AData, string ASql)
		{
			long affected;
			Assert.Equal(1, AData.Execute(ASql, out affected));
		}

		[Fact]
		public void Brands_AreListedFromTheUsersBrandFiles_AndOpenedWithTheirPartBrand()
		{
			WithServer((port, server) =>
			{
				Part028Client client = new Part028Client(port);
				client.AddBrand("B1", "Oak").Dispose();
				client.AddBrand("B2", "Pine").Dispose();
				IBrandManager brands = client.Platform.Brands;
				Assert.Equal(2, brands.Count);
				IBrand oak = brands.Open("b1");
				Assert.Equal("Oak", oak.Name);
				Assert.Same(oak, brands.OpenByName("OAK"));
				Assert.Equal("Pine", brands.GetNameByID("B2"));
				Assert.Null(brands.Open("B9"));
			});
		}
	}
}
