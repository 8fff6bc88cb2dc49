using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Albelia.Common;
using Albelia.Common.Client;
using Albelia.Common.Client.View;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Server;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The account manager tool as a passed login leaves it: the tool's role over the shipped client
	/// config, its local user, the login's user (logged in) and the platform the login creates. It
	/// carries no CApplication attribute of its own, so the base's Init finds no role and sets nothing
	/// up; the platform is handed in where Login would have stored it.
	/// </summary>
	public class Part007App : CToolApplication
	{
		public readonly ISysConfigRole Role;

		public Part007App(int APort)
		{
			// the shipped client config, its server setting pointed at APort
			string config = Path.Combine(Path.GetTempPath(), "part007_" + Guid.NewGuid().ToString("N") + ".ycf");
			File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
				.Replace("Port=\"8085\"", "Port=\"" + APort + "\""));
			// The process keeps one config path manager, made for its first client role
			// (CConfigPathFactory); the 017 tests' application, which finds its config through it,
			// is made first.
			Assert.NotNull(Part017Tests.App);
			IAppRole app = new CClientAppRole("AccountManagerTool", EAppType.Client, new CHelperContainer());
			Role = CPublicConfingManager.RegisterPlatformConfig(app, EPlatformType.Application, config);
			IClientUserManager users = (IClientUserManager)app.UserManager;
			users.RegisterUser(string.Empty, string.Empty, app, ESysUserType.Executive, EPlatformType.Application, string.Empty);
			m_UserInfo = users.RegisterUser("admin007", string.Empty, app, ESysUserType.NormalUser, EPlatformType.Application, string.Empty);
			m_UserInfo.IsLogined = true;
			m_SysConfigRole = Role;
			typeof(CToolApplication).GetField("m_ManagerPlatform", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(this, new CAccountManagerPlatform(Role));
		}
	}

	[Collection("WinForms")]
	public class Part007Tests
	{
		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static readonly object m_Lock = new object();
		private static Part007App m_Offline;

		/// <summary>
		/// The tool with no server running: every service call fails
		/// </summary>
		private static Part007App Offline
		{
			get
			{
				lock (m_Lock)
				{
					if (m_Offline == null)
					{
						m_Offline = new Part007App(FreePort());
					}
					return m_Offline;
				}
			}
		}

		/// <summary>
		/// Runs AJob against the server start (shipped Server.config, a temp folder, a free port)
		/// </summary>
		private static void WithServer(Action<int> AJob)
		{
			string dir = Path.Combine(Path.GetTempPath(), "part007_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "Server.config");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			int port = FreePort();
			CServerHost host = new CServerHost();
			host.Start(config, port);
			try
			{
				AJob(port);
			}
			finally
			{
				host.Stop();
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Products_AreSavedWithTheirModules_AndReadBackByANewSession()
		{
			WithServer(port =>
			{
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				CAppDefine app = apps.Create();
				app.NameCN = "工具007";
				app.NameEN = "Tool007";
				app.Hasmodule = true;
				CAppModule module = app.CreateModule();
				module.NameEN = "Print";
				module.NameCN = "打印";
				module.IsAuthorize = true;
				Assert.True(apps.BatchSave());

				CAppDefineManager read = new Part007App(port).ManagerPlatform.AppDefineManager;
				CAppDefineList list = read.Load();
				Assert.Equal(1, list.Count);
				Assert.Equal("Tool007", list[0].NameEN);
				Assert.Same(list[0], read.QueryAppProduct(list[0].AppID));
				CAppModuleList modules = list[0].GetList();
				Assert.Equal(1, modules.Count);
				Assert.Equal("Print", modules[0].NameEN);
				Assert.True(modules[0].IsAuthorize);

				// a certificate policy saved on the product, as frmSystemManager's certificate editor does
				list[0].CertificatePolicy = new byte[] { 7, 0, 7 };
				Assert.True(read.BatchSave());
				Assert.Equal(new byte[] { 7, 0, 7 }, new Part007App(port).ManagerPlatform.AppDefineManager.Load()[0].CertificatePolicy);
			});
		}
			/// <summary>
		/// Shows a view the way its ShowView implies (its work area in a host window's panel), then
		/// closes it
		/// </summary>
		private static void Open(TalbeRex.CBaseView AView)
		{
			using (Form host = new Form())
			{
				Panel area = new Panel();
				host.Controls.Add(area);
				AView.ShowView(area);
				host.Show();
				Application.DoEvents();
				AView.CloseView(area);
			}
			AView.Dispose();
		}

		private static void Open(Form ADialog)
		{
			ADialog.Show();
			Application.DoEvents();
			ADialog.Close();
			ADialog.Dispose();
		}

		[Fact]
		public void Views_OpenOverThePlatform_AsTheirConstructorsImply()
		{
			Part007App app = Offline;
			CAccountManagerPlatform platform = app.ManagerPlatform;
			CAppHelper helper = new CAppHelper();
			Open(new frmAccountManager(app));
			Open(new frmAreaManager(app));
			Open(new frmAssociatorGrade(app));
			Open(new frmNewServerDefine(app));
			Open(new frmRemoteService(app, helper));
			Open(new frmRuleDefine(app));
			Open(new frmSystemManager(app));
			Open(new frmAccountGroupPolicy());
			CAccountApp product = platform.AccountManager.Create().AddUserApp();
			foreach (IGroupPolicyEditor editor in new IGroupPolicyEditor[] { new frmLoginGroupPolicy(), new frmCertificateManager(), new frmBrandManager(helper, product) })
			{
				editor.Initialize(app, null, delegate { });
				Open((TalbeRex.CBaseView)editor);
			}
			Open(new frmChildAccount(helper, platform, new CHelperContainer()));
			Open(new frmRemoteBrandManager(platform.AccountBrandManager));
			Open(new frmServerSelect(platform.ServerManager));
			Open(new frmPassword());
			Open(new frmSystemOptional());
			Open(new frmSystemOptionalEdit());
			Open(new frmEditGroupPolicyVersion());
			Open(new frmColligateQuery());
			Open(new frmBindMacManager());
			Open(new frmAppProperty(app, helper, product));
			Open(new AccountQueryDlg());
			platform.AccountManager.CancelEdit();
		}
			[Fact]
		public void Accounts_NewAccountDefaults_LoginNameLookup_AndTheMissingServiceOnSave()
		{
			CAccountManagerPlatform platform = new Part007App(FreePort()).ManagerPlatform;
			CAssociatorGrade grade = platform.AssociatorGradeManager.Create();
			CAccountDefine account = platform.AccountManager.Create();
			Assert.Equal(account.RID.ToString(), account.AccountCode);
			Assert.Equal(grade.GradeID, account.GradID);
			// every password path encodes as the server decodes (023 CUserDBManager: UTF8Code)
			Assert.Equal(new CHelperContainer().SecurityManager.EncryStringByMD5(DefaultPassword.Value, EncodeMode.UTF8Code), account.Password);
			account.LoginName = "shop'007";
			Assert.True(platform.AccountManager.IsExistsLoginName("shop'007"));
			Assert.Same(account, platform.AccountManager.GetAccountDefineByLoginName("shop'007"));
			Assert.False(platform.AccountManager.IsExistsLoginName("shop"));

			// the accounts service is missing: the child is not created and the new account stays pending
			Assert.Null(account.AddChildAccount());
			Assert.Empty(account.GetChildAccount());
			platform.AccountManager.BatchSave();
			Assert.Equal(DataRowState.Added, account.Row.RowState);
		}

		[Fact]
		public void AreasAndCities_CitiesAreListedUnderTheirArea_AndServersJoinAnArea()
		{
			CAccountManagerPlatform platform = new Part007App(FreePort()).ManagerPlatform;
			CAreaDefine north = platform.AreaManager.Create();
			CAreaDefine south = platform.AreaManager.Create();
			Assert.NotEqual(north.AreaID, south.AreaID);
			CCityDefine city = north.AddCity();
			Assert.Equal(north.AreaID, city.AreaID);
			south.AddCity();
			Assert.Equal(new[] { city }, north.GetCityList().Cast<CCityDefine>());
			Assert.Same(north, platform.AreaManager.GetAreaByAreaID(north.AreaID));
			CServerDefine server = platform.ServerManager.Create();
			CAreaServerRelationDefine link = north.AddAreaServer(server);
			Assert.Equal(north.AreaID, link.AreaID);
			Assert.Equal(server.ServeID, link.ServeID);
			Assert.Equal(new[] { link }, north.GetServerList().Cast<CAreaServerRelationDefine>());
			Assert.Empty(south.GetServerList().Cast<CAreaServerRelationDefine>());
		}

		[Fact]
		public void Servers_LoginServersAreListed_AndEachServerKeepsItsOwnBusinessTypes()
		{
			CAccountManagerPlatform platform = new Part007App(FreePort()).ManagerPlatform;
			CServerDefine login = platform.ServerManager.Create();
			login.IsLoginServer = true;
			CServerDefine other = platform.ServerManager.Create();
			Assert.Equal(new[] { login }, platform.ServerManager.QueryLoginServer().Cast<CServerDefine>());
			Assert.Same(other, platform.ServerManager.QueryServerDefine(other.ServeID));
			CBizTypeDefine biz = platform.BizTypeManager.Create();
			CServerBiztypeRelationDefine relation = login.CreateServerType(biz);
			Assert.Equal(login.ServeID, relation.ServeID);
			Assert.Equal(biz.BizTypeID, relation.BizTypeID);
			Assert.Equal(new[] { relation }, login.QueryBizTypeList().Cast<CServerBiztypeRelationDefine>());
			Assert.Empty(other.QueryBizTypeList().Cast<CServerBiztypeRelationDefine>());
			Assert.NotEqual(login.ServeID, other.ServeID);
			Assert.Equal(new[] { relation }, biz.QueryServerList().Cast<CServerBiztypeRelationDefine>());
		}

		[Fact]
		public void RemoteServices_AreListedByUserTypePlatformAndProduct()
		{
			CRemoteServiceManager services = new Part007App(FreePort()).ManagerPlatform.RemoteServiceManager;
			CRemoteServiceDefine common = services.CreateRemoteService();
			common.UserType = ESysUserType.LocalUser;
			common.PlatformType = (int)EPlatformType.Application;
			CRemoteServiceDefine product = services.CreateRemoteService();
			product.UserType = ESysUserType.LocalUser;
			product.PlatformType = (int)EPlatformType.Application;
			product.AppID = "app'7";
			CRemoteServiceDefine remote = services.CreateRemoteService();
			remote.UserType = ESysUserType.Associator;
			remote.PlatformType = (int)EPlatformType.Application;
			Assert.Equal(common.RID, common.ServiceID);
			CRemoteServiceList list = null;
			services.QueryRemoteServcieByPlatform((int)ESysUserType.LocalUser, 0, string.Empty, ref list);
			Assert.Equal(new[] { common }, list.Cast<CRemoteServiceDefine>());
			services.QueryRemoteServcieByPlatform((int)ESysUserType.LocalUser, 0, "app'7", ref list);
			Assert.Equal(new[] { product }, list.Cast<CRemoteServiceDefine>());
			services.QueryRemoteServcieByPlatform((int)ESysUserType.Associator, 0, string.Empty, ref list);
			Assert.Equal(new[] { remote }, list.Cast<CRemoteServiceDefine>());
		}

		[Fact]
		public void MemberGrades_ModulesBelongToTheirGrade_AndAFailedSaveKeepsThemPending()
		{
			CAssociatorGradeManager grades = new Part007App(FreePort()).ManagerPlatform.AssociatorGradeManager;
			grades.Load();
			CAssociatorGrade gold = grades.Create();
			CAssociatorGrade silver = grades.Create();
			Assert.Equal(gold.RID.ToString(), gold.GradeID);
			CGradeModule module = gold.CreateGradeModule();
			Assert.Equal(gold.GradeID, module.GradeID);
			Assert.Same(module, gold[0]);
			Assert.Empty(silver.GetModuleList().Cast<CGradeModule>());
			Assert.Same(gold, grades.QueryAssGrade(gold.GradeID));
			// no grade service: nothing is saved and the edits stay pending
			grades.BatchSave();
			Assert.True(grades.IsModified);
			Assert.Equal(DataRowState.Added, module.Row.RowState);
			// a cancelled edit drops the new module
			gold.CancelEdit();
			Assert.Equal(0, gold.Count);
		}

		[Fact]
		public void Rules_VersionsBelongToTheirOption_AndPoliciesToTheirVersion()
		{
			CSystemOptionalManager options = new Part007App(FreePort()).ManagerPlatform.SystemOptionalManager;
			CSystemOptionalDefine login = options.Create();
			login.Code = 1;
			CSystemOptionalDefine brand = options.Create();
			brand.Code = 2;
			CAccountGPVersionDefine version = login.CreateGPVersionDefine();
			Assert.Equal(1, version.GroupCode);
			Assert.Equal(new[] { version }, login.GetList().Cast<CAccountGPVersionDefine>());
			Assert.Empty(brand.GetList().Cast<CAccountGPVersionDefine>());
			version.VersionCode = 3;
			CAccountGPDefine policy = version.CreateGPDefine();
			Assert.Equal(3, policy.VersionCode);
			policy.Code = 9;
			Assert.Same(policy, version.GetGPDefine(9));
			Assert.Same(login, options.GetOptionalDefine(1));
			// no rule service: the option is not added
			Assert.False(options.Add(brand));
		}

		[Fact]
		public void Brands_ActivatedBrandsAreKeptPerAccount_AndTheBrandListIsEmptyWithoutItsService()
		{
			CAccountManagerPlatform platform = new Part007App(FreePort()).ManagerPlatform;
			DataTable brands = platform.AccountBrandManager.GetBrandList();
			Assert.Empty(brands.Rows);
			Assert.True(brands.Columns.Contains("m_brand_name"));
			Assert.Null(platform.AccountBrandManager.GetBrandDataRow(0));
			CAccountDefine shop = platform.AccountManager.Create();
			CAccountDefine other = platform.AccountManager.Create();
			CAccountBrandDefine activated = shop.AddUserBrand(shop.AccountCode, "B007");
			Assert.Equal("B007", activated.BrandID);
			Assert.Equal(new[] { activated }, shop.GetUserBrandList().Cast<CAccountBrandDefine>());
			Assert.Empty(other.GetUserBrandList().Cast<CAccountBrandDefine>());
			Assert.True(CAccountBrandManager.ConstructUserBrandTable().Columns.Contains("m_is_activate"));
		}

		/// <summary>
		/// The account service as a client window holds it: what it reports is shown
		/// </summary>
		private class Part007AccountService : CAccountManagerService
		{
			public readonly List<string> Shown = new List<string>();

			public Part007AccountService(ISysConfigRole ARole) : base(ARole)
			{
			}

			protected override void ShowErrorMessage(string AErrorMessage)
			{
				Shown.Add(AErrorMessage);
			}

			protected override void ShowErrorMessage(IErrorMsg AErrorObj)
			{
				Shown.Add(ErrorManager.GetErrorInfo(AErrorObj));
			}
		}

		[Fact]
		public void MissingService_IsReportedAsNotFound_AndItsCallsThroughIErrorMsg()
		{
			Part007AccountService service = new Part007AccountService(new Part007App(FreePort()).Role);
			Assert.Contains(service.Shown, m => m.Contains("IAccountsManager"));
			Assert.Contains(service.Shown, m => m.Contains("IAccountsQuery"));
			service.Shown.Clear();
			Assert.Null(service.Load());
			Assert.NotEmpty(service.Shown);
		}
	}
}
