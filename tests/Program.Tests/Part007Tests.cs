/*
 * Integration tests that start a real server host in a temp folder and drive the account manager
 * tool's data managers and WinForms views against it. Part007App builds a logged-in tool
 * application whose platform talks to a given port through a copy of the shipped client config.
 * WithServer owns the server's lifetime and folder, stopping the host and deleting the folder
 * after the job even when the job throws. Most tests write through one Part007App or Session and
 * then read back through a fresh one, so the assertions see only what reached the server. View
 * tests open forms or the tool shell, answer dialogs with timer-driven callbacks, and then check
 * the stored data through a new session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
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
		/// <summary>
		/// The config role registered for this tool. It is public so that a service can be built
		/// straight over it, as the missing-service test does with Part007AccountService, without
		/// going through the platform.
		/// </summary>
		public readonly ISysConfigRole Role;

		/// <summary>
		/// Builds the full shipped config under the default tool name, with no services removed.
		/// </summary>
		public Part007App(int APort)
			: this(APort, "AccountManagerTool")
		{
		}

		/// <param name="AAppName">the tool's name (the process merges the services of each config
		/// it registers under one name)</param>
		/// <param name="AMissing">services left out of the config</param>
		public Part007App(int APort, string AAppName, params string[] AMissing)
		{
			// the shipped client config, its server setting pointed at APort
			string config = Path.Combine(Path.GetTempPath(), "part007_" + Guid.NewGuid().ToString("N") + ".ycf");
			// Each instance writes its own temp copy, so one instance's port and removed services
			// never reach another. Only the exact text Port="8085" is replaced; any other spelling
			// would leave the shipped port in place.
			string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
				.Replace("Port=\"8085\"", "Port=\"" + APort + "\"");
			// Each listed name removes the matching Object element's opening tag from the text.
			// With no names, the config differs from the shipped one only in its port.
			foreach (string name in AMissing)
			{
				text = System.Text.RegularExpressions.Regex.Replace(text, "<Object Name=\"" + name + "\"[^>]*>", string.Empty);
			}
			File.WriteAllText(config, text);
			// The process keeps one config path manager, made for its first client role
			// (CConfigPathFactory); the 017 tests' application, which finds its config through it,
			// is made first.
			Assert.NotNull(Part017Tests.App);
			// The role is made under AAppName. Because configs registered under one name merge
			// their services, the missing-service test passes a name of its own so that the full
			// configs of the other tests do not supply the removed services.
			IAppRole app = new CClientAppRole(AAppName, EAppType.Client, new CHelperContainer());
			Role = CPublicConfingManager.RegisterPlatformConfig(app, EPlatformType.Application, config);
			IClientUserManager users = (IClientUserManager)app.UserManager;
			// The order matters: the executive local user with empty name is registered first,
			// then admin007 as the normal user. m_UserInfo keeps the second, and it is the one
			// marked logged in.
			users.RegisterUser(string.Empty, string.Empty, app, ESysUserType.Executive, EPlatformType.Application, string.Empty);
			m_UserInfo = users.RegisterUser("admin007", string.Empty, app, ESysUserType.NormalUser, EPlatformType.Application, string.Empty);
			// No login call is made, so the logged-in flag is set by hand.
			m_UserInfo.IsLogined = true;
			m_SysConfigRole = Role;
			// The private field is set through reflection because no setter is used here. If the
			// field were renamed, GetField would return null and SetValue would throw a
			// NullReferenceException. ManagerPlatform, which every test reads, returns this
			// platform.
			typeof(CToolApplication).GetField("m_ManagerPlatform", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(this, new CAccountManagerPlatform(Role));
		}
	}

	/// <summary>
	/// xUnit does not run tests of one collection in parallel with each other, so these
	/// form-creating tests take turns with the other tests marked WinForms.
	/// </summary>
	[Collection("WinForms")]
	public class Part007Tests
	{
		/// <summary>
		/// Overload for jobs that need only the port; the server folder is dropped.
		/// </summary>
		internal static void WithServer(Action<int> AJob)
		{
			WithServer((port, dir) => AJob(port));
		}

		/// <summary>
		/// Runs AJob against the server start (shipped Server.config, a temp folder, a free port)
		/// </summary>
		private static void WithServer(Action<int, string> AJob)
		{
			// A free port is picked here and passed to the port-taking overload, which starts the
			// host on it; the job then gets both the port and the folder.
			int port = ServerStartTests.FreePort();
			WithServer(port, dir => AJob(port, dir));
		}

		/// <summary>
		/// Runs AJob against the server start at APort (AJob gets its folder)
		/// </summary>
		private static void WithServer(int APort, Action<string> AJob)
		{
			// The "N" format gives 32 hex digits without hyphens, so each run gets a distinct
			// folder name and concurrent or leftover folders never clash.
			string dir = Path.Combine(Path.GetTempPath(), "part007_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string config = Path.Combine(dir, "Server.config");
			// The server runs from a copy of Server.config inside the run folder. Seed later opens
			// Server.db in this same folder, so rows seeded there are what this host serves.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			CServerHost host = new CServerHost();
			// The host is started on APort with the copied config before the job runs. Part007App
			// instances built with the same port connect to it.
			host.Start(config, APort);
			try
			{
				AJob(dir);
			}
			finally
			{
				// The host is stopped before the folder is removed, so the recursive delete runs
				// only after the server run has ended. Both steps are in finally, so a failing
				// assertion still cleans up.
				host.Stop();
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Products_AreSavedWithTheirModules_AndReadBackByANewSession()
		{
			WithServer(port =>
			{
				// Each new Part007App is a separate session with its own managers. Saving through
				// this one and loading through the next proves the data made it to the server.
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				CAppDefine app = apps.Create();
				app.NameCN = "工具007";
				app.NameEN = "Tool007";
				app.Hasmodule = true;
				CAppModule module = app.CreateModule();
				module.NameEN = "Print";
				module.NameCN = "打印";
				module.IsAuthorize = true;
				// BatchSave reports success as true; the assertion makes a failed write fail the
				// test here instead of at the read.
				Assert.True(apps.BatchSave());

				// The second session starts empty and gets its data only from the server.
				CAppDefineManager read = new Part007App(port).ManagerPlatform.AppDefineManager;
				CAppDefineList list = read.Load();
				Assert.Equal(1, list.Count);
				Assert.Equal("Tool007", list[0].NameEN);
				// The lookup by AppID must return the very instance held in the loaded list, not a
				// copy read again.
				Assert.Same(list[0], read.QueryAppProduct(list[0].AppID));
				// The module list is read per product and compared against the single module
				// created above, including its authorize flag.
				CAppModuleList modules = list[0].GetList();
				Assert.Equal(1, modules.Count);
				Assert.Equal("Print", modules[0].NameEN);
				Assert.True(modules[0].IsAuthorize);

				// a certificate policy saved on the product, as frmSystemManager's certificate editor does
				list[0].CertificatePolicy = new byte[] { 7, 0, 7 };
				Assert.True(read.BatchSave());
				// A third session reloads the product. xUnit compares the arrays element by
				// element, so the policy must come back byte for byte.
				Assert.Equal(new byte[] { 7, 0, 7 }, new Part007App(port).ManagerPlatform.AppDefineManager.Load()[0].CertificatePolicy);
			});
		}

		[Fact]
		public void Products_AModuleEditOfOneProduct_IsSavedAfterAnotherProductsModulesAreLoaded()
		{
			WithServer(port =>
			{
				// Two products, each with one module named after it (PrintOne and PrintTwo), are
				// saved in one batch.
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				foreach (string name in new[] { "One", "Two" })
				{
					CAppDefine app = apps.Create();
					app.NameEN = name;
					app.CreateModule().NameEN = "Print" + name;
				}
				Assert.True(apps.BatchSave());

				CAppDefineManager read = new Part007App(port).ManagerPlatform.AppDefineManager;
				CAppDefineList list = read.Load();
				// The module of product One is renamed in memory only; the rename stays pending
				// until the BatchSave below.
				list.Cast<CAppDefine>().Single(a => a.NameEN == "One").GetList()[0].NameEN = "Preview";
				// the other product's modules come from the server while the edit is pending
				Assert.Equal("PrintTwo", list.Cast<CAppDefine>().Single(a => a.NameEN == "Two").GetList()[0].NameEN);
				// The save must still carry One's pending rename after Two's modules were fetched
				// in between.
				Assert.True(read.BatchSave());

				CAppDefineList again = new Part007App(port).ManagerPlatform.AppDefineManager.Load();
				// A fresh session checks that the rename, and not the original PrintOne, was
				// stored.
				Assert.Equal("Preview", again.Cast<CAppDefine>().Single(a => a.NameEN == "One").GetList()[0].NameEN);
			});
		}

		[Fact]
		public void Products_AModulesCheckFlag_IsReadBackByANewSession()
		{
			WithServer(port =>
			{
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				CAppDefine app = apps.Create();
				app.NameEN = "Tool007";
				app.Hasmodule = true;
				// Only the check flag is set on the module; the assertion reads it back in a fresh
				// session.
				app.CreateModule().Hascheck = true;
				Assert.True(apps.BatchSave());
				Assert.True(new Part007App(port).ManagerPlatform.AppDefineManager.Load()[0].GetList()[0].Hascheck);
			});
		}

		[Fact]
		public void Products_AFailedSave_KeepsThemPendingForTheNextSave()
		{
			// The port is chosen before any server exists, and WithServer later starts the host on
			// this same port, so the same manager can retry against it.
			int port = ServerStartTests.FreePort();
			CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
			apps.Create().NameEN = "Tool007";
			// the server is not up yet
			Assert.False(apps.BatchSave());
			WithServer(port, dir =>
			{
				// The same manager, unchanged, now saves the pending product.
				Assert.True(apps.BatchSave());
				// Single requires exactly one stored product, so the failed attempt left nothing
				// extra behind.
				Assert.Equal("Tool007", new Part007App(port).ManagerPlatform.AppDefineManager.Load().Cast<CAppDefine>().Single().NameEN);
			});
		}

		[Fact]
		public void ProductsView_ShowsTheFirstProductsModules()
		{
			WithServer(port =>
			{
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				CAppDefine app = apps.Create();
				app.NameEN = "Tool007";
				app.Hasmodule = true;
				app.CreateModule().NameEN = "Print";
				Assert.True(apps.BatchSave());

				// The system manager view is built over a fresh session, so its grid can only show
				// what the server returned.
				frmSystemManager view = new frmSystemManager(new Part007App(port));
				// The private module grid is read through the Part004Tests.Field helper.
				FlexCell.Grid modules = Part004Tests.Field<FlexCell.Grid>(view, "m_dgvModuleDefine");
				// The check runs through Part004Tests.Open while the view is open: the saved
				// module's English name must appear at row 1, column 16.
				Part004Tests.Open(view, () => Assert.Equal("Print", modules.Cell(1, 16).Text));
			});
		}

		[Fact]
		public void Certificates_EachProductsPolicy_IsShownAndSavedOnItsOwnRow()
		{
			WithServer(port =>
			{
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				apps.Create().NameEN = "One";
				apps.Create().NameEN = "Two";
				Assert.True(apps.BatchSave());
				// The whole tool shell is shown, and its menu item opens the page the product grid
				// lives on.
				using (Client.CToolShell shell = new Client.CToolShell(new Part007App(port)))
				{
					shell.Show();
					shell.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "系统管理").PerformClick();
					// Controls are found by name inside the shell, so a renamed designer field
					// breaks these lookups.
					FlexCell.Grid products = (FlexCell.Grid)Part017Tests.Find(shell, "m_dgvAppDefine");
					// the product rows in the order the server lists them (English name in column 6)
					Func<string, FlexCell.Cell> product = AName => products.Cell(products.Cell(1, 6).Text == AName ? 1 : 2, 1);
					// the certificate tab opened on the empty row below the products shows no policy
					products.Cell(3, 1).SetFocus();
					((TabControl)Part017Tests.Find(shell, "m_tpAppProperty")).SelectedIndex = 2;
					Control certificates = Part017Tests.Find(shell, "m_CertificateWorkArea");
					CheckBox byRegistration = (CheckBox)Part017Tests.Find(certificates, "m_A_AutoCreatByReg");
					ToolStripItem save = ((ToolStrip)Part017Tests.Find(certificates, "toolStrip1")).Items["m_tbSave"];
					Assert.False(byRegistration.Checked);
					// product One: certificates made at registration; product Two shows and saves its own policy
					product("One").SetFocus();
					// Product One is ticked for certificates made at registration and saved on its
					// own row.
					byRegistration.Checked = true;
					save.PerformClick();
					product("Two").SetFocus();
					// Moving to Two must show Two's own policy, which is still unticked, rather
					// than keep One's tick.
					Assert.False(byRegistration.Checked);
					save.PerformClick();
					product("One").SetFocus();
					// Back on One, the tick must be restored from One's saved policy.
					Assert.True(byRegistration.Checked);
				}

				CAppDefineList read = new Part007App(port).ManagerPlatform.AppDefineManager.Load();
				// CDataWrapHelper decodes the stored policy bytes when they are assigned to
				// UserData, and ToBoolean reads a single named property from them.
				CDataWrapHelper policy = new CDataWrapHelper();
				policy.UserData = read.Cast<CAppDefine>().Single(a => a.NameEN == "One").CertificatePolicy;
				// The tick made in the view must have been stored in One's policy.
				Assert.True(policy.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoRegistCertificate));
				policy.UserData = read.Cast<CAppDefine>().Single(a => a.NameEN == "Two").CertificatePolicy;
				// Two's policy was saved unticked and must not have picked up One's value.
				Assert.False(policy.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoRegistCertificate));
			});
		}

		[Fact]
		public void ProductsView_SaveOnTheEmptyRowBelowTheProducts_WritesThePendingEdits()
		{
			WithServer(port =>
			{
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				apps.Create().NameEN = "Tool007";
				Assert.True(apps.BatchSave());

				Part007App app = new Part007App(port);
				using (Client.CToolShell shell = new Client.CToolShell(app))
				{
					shell.Show();
					shell.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "系统管理").PerformClick();
					// The rename goes straight through the platform the shell was built over, so
					// it is pending in the same manager the view's save button writes.
					app.ManagerPlatform.AppDefineManager[0].NameEN = "Renamed";
					// the row under the only product has no product behind it
					((FlexCell.Grid)Part017Tests.Find(shell, "m_dgvAppDefine")).Cell(2, 1).SetFocus();
					((ToolStrip)Part017Tests.Find(shell, "toolStrip2")).Items["m_btnSaveApp"].PerformClick();
				}
				// Single also proves that the save on the empty row added no extra product.
				Assert.Equal("Renamed", new Part007App(port).ManagerPlatform.AppDefineManager.Load().Cast<CAppDefine>().Single().NameEN);
			});
		}

		[Fact]
		public void Products_WithNoStoredGroupPolicy_GiveAnEmptyTableOfThePolicysColumns()
		{
			WithServer(port =>
			{
				CAccountManagerPlatform platform = Session(port);
				// An account and a product under it are created in memory only; neither is saved.
				CAccountApp product = platform.AccountManager.Create().AddUserApp();
				// The product has no stored group policy yet, so this table is taken before any
				// policy is set.
				ExDataTable none = product.GetGroupPolicy();
				// the bytes a group policy editor hands back for saving
				CDataWrapHelper policy = new CDataWrapHelper();
				// Only one property is written; the column set is compared, not the values.
				policy.Add(CChildAccountLoginGroupPolicyPropertyName.AutoBindMachine, true);
				product.GroupPolicy = policy.UserData;
				// Helper that turns a table into the ordered names of its columns, so two tables
				// can be compared by shape.
				Func<DataTable, string[]> columns = ATable => ATable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
				// The table read back from stored bytes must have the same columns, in the same
				// order, as the empty-policy table.
				Assert.Equal(columns(product.GetGroupPolicy()), columns(none));
				Assert.Empty(none.Rows);
				// Discards the unsaved account and product, so nothing from this test is left
				// pending in the manager.
				platform.AccountManager.CancelEdit();
			});
		}

		[Fact]
		public void Views_OpenOverThePlatform_AsTheirConstructorsImply()
		{
			// Smoke test: it passes if every view in OpenViews can be constructed and opened over
			// a live platform.
			WithServer(port => OpenViews(new Part007App(port)));
		}

		private static void OpenViews(Part007App app)
		{
			// All views share this one platform and helper, as they would inside the tool.
			CAccountManagerPlatform platform = app.ManagerPlatform;
			CAppHelper helper = new CAppHelper();
			Part004Tests.Open(new frmAccountManager(app));
			Part004Tests.Open(new frmAreaManager(app));
			Part004Tests.Open(new frmAssociatorGrade(app));
			Part004Tests.Open(new frmNewServerDefine(app));
			Part004Tests.Open(new frmRemoteService(app, helper));
			Part004Tests.Open(new frmRuleDefine(app));
			Part004Tests.Open(new frmSystemManager(app));
			Part004Tests.Open(new frmAccountGroupPolicy());
			// The brand editor and frmAppProperty are given a product; it is made in memory and
			// never saved.
			CAccountApp product = platform.AccountManager.Create().AddUserApp();
			foreach (IGroupPolicyEditor editor in new IGroupPolicyEditor[] { new frmLoginGroupPolicy(), new frmCertificateManager(), new frmBrandManager(helper, product) })
			{
				// Each editor is initialized over the app with a null second argument and an empty
				// callback, and only then opened. The cast below requires every editor in the
				// array to derive from TalbeRex.CBaseView, or it throws InvalidCastException.
				editor.Initialize(app, null, delegate { });
				Part004Tests.Open((TalbeRex.CBaseView)editor);
			}
			Part004Tests.Open(new frmChildAccount(helper, platform, new CHelperContainer()));
			Part004Tests.Open(new frmRemoteBrandManager(platform.AccountBrandManager));
			Part004Tests.Open(new frmServerSelect(platform.ServerManager));
			Part004Tests.Open(new frmPassword());
			Part004Tests.Open(new frmSystemOptional());
			Part004Tests.Open(new frmSystemOptionalEdit());
			Part004Tests.Open(new frmEditGroupPolicyVersion());
			Part004Tests.Open(new frmColligateQuery());
			Part004Tests.Open(new frmBindMacManager());
			Part004Tests.Open(new frmAppProperty(app, helper, product));
			Part004Tests.Open(new AccountQueryDlg());
			// Discards the in-memory account made for the product-taking views.
			platform.AccountManager.CancelEdit();
		}
		/// <summary>
		/// The platform of a new session at APort, as FrmAccountManager holds it (its new-account
		/// callback set)
		/// </summary>
		private static CAccountManagerPlatform Session(int APort)
		{
			// Each call makes a new Part007App and so a new session, with its own managers and
			// nothing cached.
			CAccountManagerPlatform platform = new Part007App(APort).ManagerPlatform;
			// An empty delegate is registered as the new-account callback, as the summary says
			// FrmAccountManager does, so account creation has a callback to call.
			platform.AccountManager.SetCallbackEvent(delegate { });
			return platform;
		}

		/// <summary>Rows written straight into the server's database (data no client of 007 writes)</summary>
		private static void Seed(string ADir, string ASQL)
		{
			// The server's Access database file, Server.db, is opened directly in the folder
			// WithServer created.
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = Path.Combine(ADir, "Server.db");
			using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
			{
				long affected;
				// The assertion requires Execute to return 1; the affected count in the out
				// parameter is not checked.
				Assert.Equal(1, data.Execute(ASQL, out affected));
			}
		}

		private static CAccountList Query(CAccountManager AAccounts, SQueryInfo AQuery)
		{
			// The paging load's result must be 1, and only page 0 is returned, so a query whose
			// results spread over more pages would yield just the first of them.
			Assert.Equal(1, AAccounts.LoadColligateQueryPaging(AQuery));
			return AAccounts.Page(0);
		}

		[Fact]
		public void Accounts_AreSavedWithTheirProducts_AndFoundByTheColligateQuery()
		{
			WithServer(port =>
			{
				CAccountManager accounts = Session(port).AccountManager;
				CAccountDefine east = accounts.Create();
				// every password path encodes as the server decodes (023 CUserDBManager: UTF8Code)
				Assert.Equal(new CHelperContainer().SecurityManager.EncryStringByMD5(DefaultPassword.Value, EncodeMode.UTF8Code), east.Password);
				east.LoginName = "east";
				east.NameCN = "东方门店";
				east.IsActivate = true;
				CAccountApp product = east.AddUserApp();
				product.AppID = "app7";
				CAccountDefine west = accounts.Create();
				west.LoginName = "west";
				west.NameCN = "西部";
				// One batch saves both accounts and east's product.
				accounts.BatchSave();
				// Unchanged after the save means the added row was accepted.
				Assert.Equal(DataRowState.Unchanged, east.Row.RowState);
				// Account codes are assigned at creation or save and differ between accounts, and
				// the product takes its owner's code.
				Assert.NotEqual(east.AccountCode, west.AccountCode);
				Assert.Equal(east.AccountCode, product.AccountCode);

				CAccountManager read = Session(port).AccountManager;
				// "东方" is part of east's Chinese name and not of west's, so only east matches.
				CAccountList found = Query(read, new SQueryInfo { CustomerName = "东方" });
				Assert.Equal(new[] { "east" }, found.Cast<CAccountDefine>().Select(a => a.LoginName));
				Assert.Equal("app7", found[0].GetAppList()[0].AppID);
				// West was never activated, so the disabled-account query finds only west.
				Assert.Equal(new[] { "west" }, Query(read, new SQueryInfo { IsDisableAccount = true }).Cast<CAccountDefine>().Select(a => a.LoginName));
				// With IsAll set, the name filter no longer narrows the result: both accounts come
				// back.
				Assert.Equal(2, Query(read, new SQueryInfo { CustomerName = "东方", IsAll = true }).Count);
			});
		}

		[Fact]
		public void ChildAccounts_AreAddedUnderTheirAccount_AndLogInWithTheirCode()
		{
			WithServer(port =>
			{
				CAccountManager accounts = Session(port).AccountManager;
				CAccountDefine corp = accounts.Create();
				corp.LoginName = "corp";
				accounts.BatchSave();
				// The parent is saved before its child is added. No save call follows
				// AddChildAccount, yet the next session reads the child, so adding it writes it.
				CAccountDefine child = corp.AddChildAccount();
				// A new child's login name defaults to its own account code.
				Assert.Equal(child.AccountCode, child.LoginName);

				CAccountManager read = Session(port).AccountManager;
				read.Load();
				// The child is not among the loaded top-level accounts; it is reached only through
				// its parent.
				Assert.Null(read.GetAccountDefineByCode(child.AccountCode));
				CAccountDefine readChild = read.GetAccountDefineByCode(corp.AccountCode).GetChildAccount()[0];
				Assert.Equal(child.AccountCode, readChild.AccountCode);
				Assert.Equal(child.AccountCode, readChild.LoginName);
				Assert.Equal(corp.AccountCode, readChild.ParentAccountCode);
			});
		}

		[Fact]
		public void Accounts_ALoginNameInUse_IsRefused_AndTheNewAccountStaysPending()
		{
			WithServer(port =>
			{
				CAccountManager accounts = Session(port).AccountManager;
				accounts.Create().LoginName = "shop";
				accounts.BatchSave();

				CAccountManager other = Session(port).AccountManager;
				CAccountDefine again = other.Create();
				again.LoginName = "shop";
				// The second session tries to save an account under a login name the server
				// already holds.
				other.BatchSave();
				// Still Added means the save was refused and the account stays pending in that
				// session.
				Assert.Equal(DataRowState.Added, again.Row.RowState);
				CAccountManager read = Session(port).AccountManager;
				read.Load();
				// Only the first "shop" account was stored.
				Assert.Equal(1, read.Count);
			});
		}

		[Fact]
		public void ChildAccounts_ARenameToALoginNameInUse_IsRefused_AndUndoneByCancel()
		{
			WithServer(port =>
			{
				CAccountManager accounts = Session(port).AccountManager;
				accounts.Create().LoginName = "shop";
				CAccountDefine corp = accounts.Create();
				corp.LoginName = "corp";
				accounts.BatchSave();
				CAccountDefine child = corp.AddChildAccount();
				// The child is renamed to the login name already used by the first account.
				child.LoginName = "shop";
				corp.SaveChild();
				// Modified means the refused rename is still pending on the child.
				Assert.Equal(DataRowState.Modified, child.Row.RowState);
				// frmChildAccount's 取消 (and 否 at its close prompt) undoes the refused rename
				corp.CancelEdit();
				Assert.Equal(DataRowState.Unchanged, child.Row.RowState);
				// The cancel restores the default name, which is the child's own code.
				Assert.Equal(child.AccountCode, child.LoginName);
				// a name no other account has is saved
				child.LoginName = "branch";
				// This rename does not clash with any stored name, so it is written.
				corp.SaveChild();

				CAccountManager read = Session(port).AccountManager;
				read.Load();
				Assert.Equal("branch", read.GetAccountDefineByCode(corp.AccountCode).GetChildAccount()[0].LoginName);
			});
		}

		[Fact]
		public void ChildAccountsView_AProductTickedAsActivatedForAChild_IsAddedToItAndSaved()
		{
			WithServer(port =>
			{
				CAppDefineManager apps = new Part007App(port).ManagerPlatform.AppDefineManager;
				apps.Create().NameEN = "Tool007";
				Assert.True(apps.BatchSave());
				CAccountManagerPlatform platform = Session(port);
				// The product saved through the first session is loaded here, so its AppID is the
				// one the server assigned.
				CAppDefine tool = platform.AppDefineManager.Load()[0];
				CAccountDefine corp = platform.AccountManager.Create();
				corp.LoginName = "corp";
				corp.AddUserApp().AppID = tool.AppID;
				platform.AccountManager.BatchSave();
				// The child is added after the parent's save; the view below edits its products.
				corp.AddChildAccount();

				// the child's row of the product ticked and saved; the prompt at close is answered No
				Timer driver = Part017Tests.Drive<Form>(form =>
				{
					// Tag marks a form as handled, so later timer ticks skip it; the callback
					// returns false for every form here.
					if (form is frmChildAccount && form.Tag == null)
					{
						form.Tag = true;
						FlexCell.Grid products = Part004Tests.Field<FlexCell.Grid>(form, "m_dgvAccountApp");
						// Focus goes to the cell first, so that the text set next is taken as an
						// edit of that cell.
						products.Cell(1, 8).SetFocus();
						products.Cell(1, 8).Text = "True";
						Part004Tests.Field<ToolStripButton>(form, "m_tbAppSave").PerformClick();
						// BeginInvoke queues the close to run after the current handler returns,
						// rather than closing the form from inside it.
						form.BeginInvoke(new MethodInvoker(form.Close));
					}
					else if (form.GetType().Name == "MessageBoxForm" && form.Tag == null)
					{
						form.Tag = true;
						// Setting DialogResult on a modal form closes it; No answers the save
						// prompt at close.
						form.BeginInvoke(new MethodInvoker(() => form.DialogResult = DialogResult.No));
					}
					return false;
				});
				new frmChildAccount(new CAppHelper(), platform, new CHelperContainer()).ShowView(corp);
				// The driver is disposed once the view is done, so it does not touch forms opened
				// by later tests.
				driver.Dispose();

				CAccountManager read = Session(port).AccountManager;
				read.Load();
				// Single asserts that the child has exactly the one product that was ticked.
				CAccountApp product = read.GetAccountDefineByCode(corp.AccountCode).GetChildAccount()[0].GetAppList().Cast<CAccountApp>().Single();
				Assert.Equal(tool.AppID, product.AppID);
				// The product must be stored as activated, as the ticked cell asked.
				Assert.True(product.IsActivate);
			});
		}

		[Fact]
		public void Machines_BoundToAnAccount_AreFoundByTheirProductAndCode()
		{
			WithServer(port =>
			{
				CAccountManager accounts = Session(port).AccountManager;
				CAccountDefine shop = accounts.Create();
				shop.LoginName = "shop";
				CAccountApp product = shop.AddUserApp();
				product.AppID = "app7";
				// The account and its product are saved first; the machine is then added and bound
				// in a second batch.
				accounts.BatchSave();
				CAccountMac machine = shop.CreateMachine();
				machine.MachineCode = "PC-007";
				Assert.True(shop.AddMachine(machine));
				product.IsBindMc = true;
				// The product is bound by the machine's ID, while the lookups below use its
				// machine code.
				product.MachineID = machine.MachineID;
				accounts.BatchSave();

				CAccountManager read = Session(port).AccountManager;
				// FindBindMac finds accounts by product and machine code, and gives the account
				// code in the m_account_code column.
				Assert.Equal(new[] { shop.AccountCode }, read.FindBindMac("app7", "PC-007").Rows.Cast<DataRow>().Select(r => r["m_account_code"].ToString()));
				// The same machine under another product finds nothing.
				Assert.Empty(read.FindBindMac("app8", "PC-007").Rows);
				read.Load();
				CAccountDefine readShop = read.GetAccountDefineByCode(shop.AccountCode);
				Assert.Equal("PC-007", readShop.GetMacList()[0].MachineCode);
				// The product exposes the code of the machine it is bound to.
				Assert.Equal("PC-007", readShop.GetAppList()[0].MachineCode);
			});
		}

		[Fact]
		public void Machines_ADeleteOfOneAccount_IsSavedAfterAnotherAccountsMachinesAreLoaded()
		{
			WithServer(port =>
			{
				CAccountManager accounts = Session(port).AccountManager;
				CAccountDefine shop = accounts.Create();
				shop.LoginName = "shop";
				shop.CreateMachine().MachineCode = "PC-1";
				CAccountDefine other = accounts.Create();
				other.LoginName = "other";
				other.CreateMachine().MachineCode = "PC-2";
				accounts.BatchSave();

				CAccountManager read = Session(port).AccountManager;
				read.Load();
				CAccountDefine readShop = read.GetAccountDefineByCode(shop.AccountCode);
				// DeleteMachine returns true while the delete is still pending until BatchSave.
				Assert.True(readShop.DeleteMachine(readShop.GetMacList()[0]));
				// the other account's machines come from the server while the delete is pending
				Assert.Equal("PC-2", read.GetAccountDefineByCode(other.AccountCode).GetMacList()[0].MachineCode);
				read.BatchSave();

				CAccountManager again = Session(port).AccountManager;
				again.Load();
				// A fresh session confirms that shop's only machine is gone.
				Assert.Empty(again.GetAccountDefineByCode(shop.AccountCode).GetMacList());
			});
		}

		[Fact]
		public void AreasAndCities_AreSavedTogether_AndCitiesAreReadUnderTheirArea()
		{
			WithServer(port =>
			{
				CAreaManager areas = Session(port).AreaManager;
				CAreaDefine north = areas.Create();
				north.Name = "North";
				CCityDefine harbour = north.AddCity();
				harbour.Name = "Harbour";
				CAreaDefine south = areas.Create();
				south.Name = "South";
				south.AddCity().Name = "Bay";
				// One batch saves both areas and their cities.
				areas.BatchSave();
				// Area IDs are assigned by the save, and each city takes its area's ID.
				Assert.True(north.AreaID > 0);
				Assert.Equal(north.AreaID, harbour.AreaID);

				CAreaManager read = Session(port).AreaManager;
				// No Load call comes before Count, so the area manager has its list right after
				// construction.
				Assert.Equal(2, read.Count);
				Assert.Equal(new[] { "Harbour" }, read.GetAreaByAreaID(north.AreaID).GetCityList().Cast<CCityDefine>().Select(c => c.Name));
				Assert.Equal(new[] { "Bay" }, read.GetAreaByAreaID(south.AreaID).GetCityList().Cast<CCityDefine>().Select(c => c.Name));
			});
		}

		[Fact]
		public void Servers_AreSavedWithTheirAreasAndBusinessTypes()
		{
			WithServer(port =>
			{
				CAccountManagerPlatform platform = Session(port);
				CAreaDefine north = platform.AreaManager.Create();
				north.Name = "North";
				// The area and the business type are saved before the server that links to them.
				platform.AreaManager.BatchSave();
				CBizTypeDefine biz = platform.BizTypeManager.Create();
				biz.Key = "LOGIN";
				biz.Name = "Login";
				platform.BizTypeManager.BatchSave();
				CServerDefine login = platform.ServerManager.Create();
				login.ServerKey = "S1";
				login.IsLoginServer = true;
				login.CreateServerType(biz);
				north.AddAreaServer(login);
				// S2 is not marked as a login server, so QueryLoginServer must return S1 alone.
				platform.ServerManager.Create().ServerKey = "S2";
				platform.ServerManager.BatchSave();
				Assert.True(login.ServeID > 0);

				CAccountManagerPlatform read = Session(port);
				CServerDefine readLogin = read.ServerManager.QueryLoginServer().Cast<CServerDefine>().Single();
				Assert.Equal("S1", readLogin.ServerKey);
				CServerBiztypeRelationDefine relation = readLogin.QueryBizTypeList().Cast<CServerBiztypeRelationDefine>().Single();
				// The server's business-type link keeps both the type's ID and its key.
				Assert.Equal(biz.BizTypeID, relation.BizTypeID);
				Assert.Equal("LOGIN", relation.Key);
				read.AreaManager.Load();
				// The area lists the server linked to it, by key.
				Assert.Equal(new[] { "S1" }, read.AreaManager.GetAreaByAreaID(north.AreaID).GetServerList().Cast<CAreaServerRelationDefine>().Select(s => s.ServerKey));
			});
		}

		[Fact]
		public void Servers_TheirSavesReportSuccess_AndADeletedLinkLeavesTheLoadedLinks()
		{
			WithServer(port =>
			{
				CAccountManagerPlatform platform = Session(port);
				CAreaDefine north = platform.AreaManager.Create();
				north.Name = "North";
				// Each manager's BatchSave here must report success.
				Assert.True(platform.AreaManager.BatchSave());
				CBizTypeDefine biz = platform.BizTypeManager.Create();
				biz.Key = "LOGIN";
				Assert.True(platform.BizTypeManager.BatchSave());
				CServerDefine login = platform.ServerManager.Create();
				login.ServerKey = "S1";
				login.CreateServerType(biz);
				north.AddAreaServer(login);
				Assert.True(platform.ServerManager.BatchSave());

				CAccountManagerPlatform read = Session(port);
				read.AreaManager.Load();
				CAreaDefine readNorth = read.AreaManager.GetAreaByAreaID(north.AreaID);
				// Deleting the area's only server link returns true and empties the list at once.
				Assert.True(readNorth.DeleteServer(readNorth.GetServerList()[0]));
				Assert.Empty(readNorth.GetServerList());
				// The server manager is loaded before the lookup by ID below.
				read.ServerManager.Load();
				CServerDefine readLogin = read.ServerManager.QueryServerDefine(login.ServeID);
				// Removing the business-type link likewise returns true and leaves the list empty.
				Assert.True(readLogin.DeleteBizType(readLogin.QueryBizTypeList()[0]));
				Assert.Empty(readLogin.QueryBizTypeList());
			});
		}

		[Fact]
		public void ServersView_ABusinessTypePickedAfterTheTypesAreReloaded_IsTheOnePicked()
		{
			WithServer(port =>
			{
				CAccountManagerPlatform platform = Session(port);
				// Three business types A, B and C are made and saved, then the server is linked to
				// C.
				CBizTypeDefine[] types = new[] { "A", "B", "C" }.Select(n => { CBizTypeDefine t = platform.BizTypeManager.Create(); t.Name = n; return t; }).ToArray();
				Assert.True(platform.BizTypeManager.BatchSave());
				CServerDefine server = platform.ServerManager.Create();
				server.ServerKey = "S1";
				server.CreateServerType(types[2]);
				Assert.True(platform.ServerManager.BatchSave());

				Part007App app = new Part007App(port);
				using (Client.CToolShell shell = new Client.CToolShell(app))
				{
					shell.Show();
					shell.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "服务器定义").PerformClick();
					TabControl tabs = (TabControl)Part017Tests.Find(shell, "tabControl1");
					// another session deletes type A; the business type tab reloads the types
					CBizTypeManager other = Session(port).BizTypeManager;
					// other[0] is the first type in the other session, A according to the comment
					// above.
					Assert.True(other.Delete(other[0]));
					Assert.True(other.BatchSave());
					// Switching to the business-type tab and refreshing reloads the types, and the
					// server tab is then shown again.
					tabs.SelectedTab = (TabPage)Part017Tests.Find(shell, "tpBizTypeDefine");
					((ToolStrip)Part017Tests.Find(shell, "toolStrip6")).Items["m_btnRefreshByBizType"].PerformClick();
					tabs.SelectedTab = (TabPage)Part017Tests.Find(shell, "tpServerDefine");
					// B is picked for the server's business type
					FlexCell.Grid grid = (FlexCell.Grid)Part017Tests.Find(shell, "m_dgvActivateBizType");
					// The FlexCell grid's first child control is the DataGridView that does the
					// editing.
					DataGridView view = (DataGridView)grid.Controls[0];
					// The column index is the enum value of Name minus one.
					view.CurrentCell = view.Rows[0].Cells[(int)EBizTypeColName.Name - 1];
					view.BeginEdit(true);
					ComboBox list = grid.Controls.OfType<ComboBox>().Single(c => c.Visible);
					// After the reload the list reads B, C. For example, B is now at index 0 where
					// it was at index 1 before, so the binding has to use the reloaded list, not
					// the old positions.
					list.SelectedIndex = list.Items.IndexOf("B");
					// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
					// the protected raiser is called through reflection to commit the pick as a
					// user would.
					typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
					CServerDefine shown = app.ManagerPlatform.ServerManager.QueryServerDefine(server.ServeID);
					// The server must now hold B's ID.
					Assert.Equal(types[1].BizTypeID, shown.QueryBizTypeList()[0].BizTypeID);
				}
			});
		}

		[Fact]
		public void RemoteServices_AreListedByUserTypePlatformAndProduct()
		{
			WithServer(port =>
			{
				CRemoteServiceManager services = Session(port).RemoteServiceManager;
				// Two local-user services are made: one with no product and one whose name carries
				// the product "app'7", which contains an apostrophe.
				foreach (string app in new[] { "", "app'7" })
				{
					CRemoteServiceDefine service = services.CreateRemoteService();
					service.UserType = ESysUserType.LocalUser;
					service.PlatformType = (int)EPlatformType.Application;
					service.ServiceName = "I" + app;
				}
				CRemoteServiceDefine remote = services.CreateRemoteService();
				remote.UserType = ESysUserType.Associator;
				remote.PlatformType = (int)EPlatformType.Application;
				remote.ServiceName = "IRemote";
				// services[1] is the second service created, "Iapp'7", and gets the product with
				// the apostrophe.
				services[1].AppID = "app'7";
				Assert.True(services.BatchSave());

				CRemoteServiceManager read = Session(port).RemoteServiceManager;
				CRemoteServiceList list = null;
				// The list is passed by ref and filled by the query; the query with an empty
				// product returns only the service that has none.
				read.QueryRemoteServcieByPlatform((int)ESysUserType.LocalUser, 0, string.Empty, ref list);
				Assert.Equal(new[] { "I" }, list.Cast<CRemoteServiceDefine>().Select(s => s.ServiceName));
				// The product value with an apostrophe must still match its one service.
				read.QueryRemoteServcieByPlatform((int)ESysUserType.LocalUser, 0, "app'7", ref list);
				Assert.Equal(new[] { "Iapp'7" }, list.Cast<CRemoteServiceDefine>().Select(s => s.ServiceName));
				// A fresh session queries associator services and finds only IRemote.
				Session(port).RemoteServiceManager.QueryRemoteServcieByPlatform((int)ESysUserType.Associator, 0, string.Empty, ref list);
				Assert.Equal(new[] { "IRemote" }, list.Cast<CRemoteServiceDefine>().Select(s => s.ServiceName));
			});
		}

		[Fact]
		public void MemberGrades_AreSavedWithTheirModules()
		{
			WithServer(port =>
			{
				CAssociatorGradeManager grades = Session(port).AssociatorGradeManager;
				// Existing grades are loaded before new ones are added.
				grades.Load();
				CAssociatorGrade gold = grades.Create();
				gold.Name = "Gold";
				CGradeModule module = gold.CreateGradeModule();
				module.AppID = "app7";
				module.ModuleID = "print";
				grades.Create().Name = "Silver";
				grades.BatchSave();
				// After the save the manager reports no pending changes.
				Assert.False(grades.IsModified);
				// The module takes the ID its grade got on save.
				Assert.Equal(gold.GradeID, module.GradeID);

				CAssociatorGradeManager read = Session(port).AssociatorGradeManager;
				Assert.Equal(new[] { "print" }, read.QueryAssGrade(gold.GradeID).GetModuleList().Cast<CGradeModule>().Select(m => m.ModuleID));
				// Load returns both saved grades.
				Assert.Equal(2, read.Load().Count);
			});
		}

		[Fact]
		public void Rules_AnOptionWithAPolicyVersionAndItsPolicies_AreReadBack()
		{
			WithServer(port =>
			{
				CSystemOptionalManager options = Session(port).SystemOptionalManager;
				CSystemOptionalDefine login = options.Create();
				login.Key = "Login";
				login.IsGroupPolicy = true;
				// Add, AddGPVersionDefine and AddGPDefine each return true, and the next session
				// reads their data without any batch save.
				Assert.True(options.Add(login));
				CAccountGPVersionDefine version = login.CreateGPVersionDefine();
				version.Name = "v1";
				Assert.True(login.AddGPVersionDefine(version));
				CAccountGPDefine policy = version.CreateGPDefine();
				policy.Code = 9;
				policy.Name = "machines";
				Assert.True(version.AddGPDefine(policy));

				CSystemOptionalManager read = Session(port).SystemOptionalManager;
				read.Load();
				Assert.True(read.IsGroupPolicy("Login"));
				Assert.False(read.IsGroupPolicy("Brand"));
				// The option is found by the code it got when added, and its version by its
				// version code.
				CAccountGPVersionDefine readVersion = read.GetOptionalDefine(login.Code).GetVersionDefine(version.VersionCode);
				Assert.Equal("v1", readVersion.Name);
				// GetList is called first with its result unused; GetGPDefine then finds the
				// policy by code 9.
				readVersion.GetList();
				Assert.Equal("machines", readVersion.GetGPDefine(9).Name);
			});
		}

		[Fact]
		public void Rules_AnOptionDeletedByAnotherSession_IsAMissingRow()
		{
			WithServer(port =>
			{
				CSystemOptionalManager options = Session(port).SystemOptionalManager;
				CSystemOptionalDefine option = options.Create();
				option.Key = "Brand";
				Assert.True(options.Add(option));
				CSystemOptionalManager other = Session(port).SystemOptionalManager;
				other.Load();
				// The second session deletes the option that the first session still holds.
				Assert.True(other.Delete(other.GetOptionalDefine(option.Code)));

				option.DisplayName = "brands";
				// Saving or deleting the stale option returns false, because its row no longer
				// exists.
				Assert.False(options.Save(option));
				Assert.False(options.Delete(option));
			});
		}

		[Fact]
		public void Brands_ARemoteServersBrandList_IsSaved_AndItsBrandActivatedForAnAccount()
		{
			WithServer((port, dir) =>
			{
				// The brand row is written straight into the database, since no client call in
				// these tests writes the brand list.
				Seed(dir, "insert into T_BrandList (m_brand_id, m_brand_name) values ('B007', 'Brand007')");
				CAccountManagerPlatform platform = Session(port);
				// this server as the remote brand server a CRemoteServerInfo names
				CRemoteServerInfo remote = new CRemoteServerInfo();
				// The remote info points at this same server over TCP on loopback, at the test's
				// port.
				remote.Protocol = "tcp";
				remote.IP = "127.0.0.1";
				remote.Port = port.ToString();
				// The server answers the connection test, and its brand list holds just the seeded
				// brand.
				Assert.True(platform.LocalBrandManager.TestServer(remote));
				Assert.Equal(new[] { "B007" }, platform.LocalBrandManager.GetRemoteBrandList(remote).Rows.Cast<DataRow>().Select(r => r["m_brand_id"].ToString()));
				CAccountDefine shop = platform.AccountManager.Create();
				shop.LoginName = "shop";
				// The brand name comes from the brand list when the brand is added to the account.
				CAccountBrandDefine activated = shop.AddUserBrand(shop.AccountCode, "B007");
				Assert.Equal("Brand007", activated.BrandName);
				platform.AccountManager.BatchSave();
				// After the save, the activation carries the account's code.
				Assert.Equal(shop.AccountCode, activated.AccountCode);

				CAccountManager read = Session(port).AccountManager;
				read.Load();
				CAccountBrandDefine brand = read.GetAccountDefineByCode(shop.AccountCode).GetUserBrandList().Cast<CAccountBrandDefine>().Single();
				Assert.Equal("B007", brand.BrandID);
			});
		}
		[Fact]
		public void AccountsView_AnAccountWithAnActivatedBrand_IsShownWithItsBrand()
		{
			WithServer((port, dir) =>
			{
				Seed(dir, "insert into T_BrandList (m_brand_id, m_brand_name) values ('B007', 'Brand007')");
				CAccountManagerPlatform platform = Session(port);
				CAccountDefine shop = platform.AccountManager.Create();
				shop.LoginName = "shop";
				// Only shop gets the brand, with local calculation ticked; the other account has
				// none.
				shop.AddUserBrand(shop.AccountCode, "B007").IsLocalCalculate = true;
				platform.AccountManager.Create().LoginName = "other";
				platform.AccountManager.BatchSave();

				frmAccountManager view = new frmAccountManager(new Part007App(port));
				FlexCell.Grid accounts = Part004Tests.Field<FlexCell.Grid>(view, "GridAccount");
				FlexCell.Grid brands = Part004Tests.Field<FlexCell.Grid>(view, "GridAccountDefBrands");
				Part004Tests.Open(view, () =>
				{
					view.UpdateView();
					// Two accounts were saved and the grid reports three rows; the loop below
					// walks rows 1 and 2.
					Assert.Equal(3, accounts.Rows);
					// each account's row entered shows its own brand flags
					for (int row = 1; row < accounts.Rows; row++)
					{
						accounts.Cell(row, 4).SetFocus();
						// Column 3 holds the account's RID, which tells whether this row is
						// shop's.
						bool isShop = accounts.Cell(row, 3).Text == shop.RID.ToString();
						// Row 1 of the brand grid lists B007 for either account.
						Assert.Equal("B007", brands.Cell(1, 7).Text);
						// Columns 3 and 4 read "True" only for shop, the account that activated
						// the brand with local calculation.
						Assert.Equal(isShop.ToString(), brands.Cell(1, 3).Text);
						Assert.Equal(isShop.ToString(), brands.Cell(1, 4).Text);
					}
				});
			});
		}

		[Fact]
		public void AccountsView_ANewAccountAddedWhileAnAccountWithABrandIsSelected_ShowsNoBrand()
		{
			WithServer((port, dir) =>
			{
				Seed(dir, "insert into T_BrandList (m_brand_id, m_brand_name) values ('B007', 'Brand007')");
				CAccountManagerPlatform platform = Session(port);
				CAccountDefine shop = platform.AccountManager.Create();
				shop.LoginName = "shop";
				shop.AddUserBrand(shop.AccountCode, "B007").IsLocalCalculate = true;
				platform.AccountManager.BatchSave();

				frmAccountManager view = new frmAccountManager(new Part007App(port));
				FlexCell.Grid brands = Part004Tests.Field<FlexCell.Grid>(view, "GridAccountDefBrands");
				Part004Tests.Open(view, () =>
				{
					view.UpdateView();
					Assert.Equal("True", brands.Cell(1, 3).Text);
					// Adding an account while shop is selected must clear the brand flags instead
					// of showing shop's.
					Part004Tests.Field<ToolStripMenuItem>(view, "m_btnAddAccount").PerformClick();
					Assert.Equal("False", brands.Cell(1, 3).Text);
					Assert.Equal("False", brands.Cell(1, 4).Text);
				});
			});
		}

		[Fact]
		public void AccountsView_ABrandNoAccountActivated_IsTickedAndSaved_AndShownAfterTheBrandDialogCloses()
		{
			WithServer((port, dir) =>
			{
				Seed(dir, "insert into T_BrandList (m_brand_id, m_brand_name) values ('B007', 'Brand007')");
				CAccountManagerPlatform platform = Session(port);
				CAccountDefine shop = platform.AccountManager.Create();
				shop.LoginName = "shop";
				platform.AccountManager.BatchSave();

				frmAccountManager view = new frmAccountManager(new Part007App(port));
				FlexCell.Grid brands = Part004Tests.Field<FlexCell.Grid>(view, "GridAccountDefBrands");
				Part004Tests.Open(view, () =>
				{
					view.UpdateView();
					Assert.Equal("False", brands.Cell(1, 3).Text);
					// The brand is ticked on the only account, which has no brand yet, and then
					// saved.
					brands.Cell(1, 3).Text = "True";
					Part004Tests.Field<ToolStripButton>(view, "m_tbAppSave").PerformClick();
					// The closer is set up before the refresh click; it cancels
					// frmRemoteBrandManager when that dialog appears and returns true.
					Timer closer = Part017Tests.Drive<frmRemoteBrandManager>(form =>
					{
						((Button)Part017Tests.Find(form, "m_btnCancel")).PerformClick();
						return true;
					});
					Part004Tests.Field<ToolStripButton>(view, "btnRefreshGridAccountDefBrands").PerformClick();
					closer.Dispose();
					// After the dialog closes, the grid shows the brand as activated.
					Assert.Equal("B007", brands.Cell(1, 7).Text);
					Assert.Equal("True", brands.Cell(1, 3).Text);
				});
				CAccountManager read = Session(port).AccountManager;
				read.Load();
				Assert.Equal("B007", read.GetAccountDefineByCode(shop.AccountCode).GetUserBrandList().Cast<CAccountBrandDefine>().Single().BrandID);
			});
		}

		[Fact]
		public void AccountsView_AnEditedAccountLeftForAnotherRow_IsOfferedForSaving_AndSavedOnYes()
		{
			WithServer(port =>
			{
				CAccountManagerPlatform platform = Session(port);
				CAccountDefine shop = platform.AccountManager.Create();
				shop.LoginName = "shop";
				platform.AccountManager.Create().LoginName = "other";
				platform.AccountManager.BatchSave();

				frmAccountManager view = new frmAccountManager(new Part007App(port));
				FlexCell.Grid accounts = Part004Tests.Field<FlexCell.Grid>(view, "GridAccount");
				// the save prompt is answered Yes
				Timer answer = Part017Tests.Drive<Form>(form =>
				{
					if (form.GetType().Name == "MessageBoxForm" && form.Tag == null)
					{
						form.Tag = true;
						form.BeginInvoke(new MethodInvoker(() => form.DialogResult = DialogResult.Yes));
					}
					return false;
				});
				Part004Tests.Open(view, () =>
				{
					view.UpdateView();
					// Picks the row whose RID is shop's; 3 - row is then the other row, so 1 maps
					// to 2 and 2 to 1.
					int row = accounts.Cell(1, 3).Text == shop.RID.ToString() ? 1 : 2;
					accounts.Cell(row, 21).SetFocus();
					// Column 21 is edited as the Chinese name; moving to the other row next raises
					// the save prompt, which the timer answers Yes.
					accounts.Cell(row, 21).Text = "东方门店";
					accounts.Cell(3 - row, 21).SetFocus();
				});
				// The timer is disposed only after the view is closed, so it answers any prompt
				// that comes up while the view is open.
				answer.Dispose();
				CAccountManager read = Session(port).AccountManager;
				read.Load();
				// A Yes answer must have saved the edited name.
				Assert.Equal("东方门店", read.GetAccountDefineByCode(shop.AccountCode).NameCN);
			});
		}

		[Fact]
		public void AreasView_OpenedAndSaved_LeavesTheAreasAsTheyWere()
		{
			WithServer(port =>
			{
				CAreaManager areas = Session(port).AreaManager;
				areas.Create().Name = "North";
				areas.Create().Name = "South";
				areas.BatchSave();

				frmAreaManager view = new frmAreaManager(new Part007App(port));
				Part004Tests.Open(view, () =>
				{
					view.UpdateView();
					// A save is run with no edits made.
					Part004Tests.Field<ToolStripButton>(view, "m_tbSave").PerformClick();
				});
				CAreaManager read = Session(port).AreaManager;
				// The names are sorted because the order from the server is not checked; both
				// areas must still be there, unchanged.
				Assert.Equal(new[] { "North", "South" }, Enumerable.Range(0, read.Count).Select(i => read[i].Name).OrderBy(n => n));
			});
		}

		/// <summary>
		/// The account service as a client window holds it: what it reports is shown
		/// </summary>
		private class Part007AccountService : CAccountManagerService
		{
			/// <summary>
			/// Collects each error message in place of showing it, so tests can assert on what was
			/// reported.
			/// </summary>
			public readonly List<string> Shown = new List<string>();

			public Part007AccountService(ISysConfigRole ARole) : base(ARole)
			{
			}

			/// <summary>
			/// Captures plain error text.
			/// </summary>
			protected override void ShowErrorMessage(string AErrorMessage)
			{
				Shown.Add(AErrorMessage);
			}

			/// <summary>
			/// Captures the text ErrorManager gives for the error object.
			/// </summary>
			protected override void ShowErrorMessage(IErrorMsg AErrorObj)
			{
				Shown.Add(ErrorManager.GetErrorInfo(AErrorObj));
			}
		}

		[Fact]
		public void MissingService_IsReportedAsNotFound_AndItsCallsThroughIErrorMsg()
		{
			// The config omits IAccountsManager and IAccountsQuery and is registered under its own
			// name, so no other config supplies them. Building the service already reports each
			// missing service by its name.
			Part007AccountService service = new Part007AccountService(new Part007App(ServerStartTests.FreePort(), "AccountManagerTool0", "IAccountsManager", "IAccountsQuery").Role);
			Assert.Contains(service.Shown, m => m.Contains("IAccountsManager"));
			Assert.Contains(service.Shown, m => m.Contains("IAccountsQuery"));
			// The messages from construction are cleared, so what follows counts only the load.
			service.Shown.Clear();
			// Load over the missing service returns null and reports at least one message.
			Assert.Null(service.Load());
			Assert.NotEmpty(service.Shown);
		}
	}
}
