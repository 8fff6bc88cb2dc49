/*
 * Tests a WinForms client application, its role and its dialogs against a config written on first
 * use. The first read of App writes Config/Part017.config with two free ports, then builds one
 * shared Part017App whose constructor initialises the role from that file. Every test reads the
 * same role, so users, rights and servers set by one test stay visible to later tests. Blocking
 * calls such as BeginInit, ShowView and DoExecLogin open modal dialogs, and Drive runs a polling
 * timer on the UI message loop to act on those dialogs so the calls can return. Find and
 * ClickLabel reach controls by name and raise their clicks directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using welmeTra.Client;
using welmeTra.Client.ControlLibrary;
using Albelia.Framework.Client.Common;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The first test expects the role's AppName to equal the AppName given in this attribute once
	/// Init has run.
	/// </summary>
	[CApplication(AppName = "Part017", AppType = EAppType.Client)]
	public class Part017App : CBaseApplication
	{
		/// <summary>
		/// Holds what Init returned, so the first test can assert that the constructor's setup
		/// worked.
		/// </summary>
		public bool IsInit;

		public Part017App()
		{
			// Init runs inside the constructor, so the config file must already exist when the
			// object is built.
			IsInit = Init(GetType());
		}

		/// <summary>
		/// Exposes the base class's role and user fields so the tests can reach them.
		/// </summary>
		public ISysConfigRole SysRole { get { return m_SysConfigRole; } }

		public IUserInfo User { get { return m_UserInfo; } }
	}

	/// <summary>
	/// An init step that records its run and reports itself done to the role's init manager
	/// </summary>
	public class Part017Step : IInitProc
	{
		/// <summary>
		/// The role is cast to IPlatformInitManager in DoExecute, so it must implement that
		/// interface or the cast throws InvalidCastException.
		/// </summary>
		private readonly IAppRole m_Role;
		private readonly string m_Name;
		/// <summary>
		/// The list belongs to the test and is shared by all its steps, so its order is the order
		/// in which the steps ran.
		/// </summary>
		private readonly List<string> m_Log;

		public Part017Step(IAppRole ARole, string AName, List<string> ALog)
		{
			m_Role = ARole;
			m_Name = AName;
			m_Log = ALog;
		}

		/// <summary>
		/// Logs first and then reports Worked, with the name as both the caption and the message.
		/// The log therefore already holds the entry when the progress dialog reacts to the report.
		/// </summary>
		public void DoExecute(byte[] EAS)
		{
			m_Log.Add(m_Name);
			((IPlatformInitManager)m_Role).WorkMsg(this, Status.Worked, m_Name, m_Name);
		}

		public EDialogOPKey GetOPKey() { return EDialogOPKey.Default; }

		public string GetCaption() { return m_Name; }

		public string GetBrandID() { return string.Empty; }

		public byte[] AESEByte() { return null; }

		public IAppRole AppRole { get { return m_Role; } }

		public void Cancel() { }
	}

	/// <summary>
	/// An init step that keeps working on its first run, until it is cancelled, and is done on its second
	/// </summary>
	public class Part017CancelStep : IInitProc
	{
		private readonly IAppRole m_Role;
		/// <summary>
		/// Counts DoExecute calls across both BeginInit calls of the cancel test: 1 after the
		/// cancelled begin, 2 after the second begin.
		/// </summary>
		public int Runs;
		/// <summary>
		/// Only asserted to be non-zero, because how often the init manager calls Cancel is up to
		/// the manager.
		/// </summary>
		public int Cancels;

		public Part017CancelStep(IAppRole ARole)
		{
			m_Role = ARole;
		}

		/// <summary>
		/// The first run reports Working, so the step stays unfinished and the dialog offers its
		/// cancel caption. Every later run reports Worked. Example: Runs 1 gives Working, Runs 2
		/// gives Worked.
		/// </summary>
		public void DoExecute(byte[] EAS)
		{
			Runs++;
			((IPlatformInitManager)m_Role).WorkMsg(this, Runs == 1 ? Status.Working : Status.Worked, "cancel017", "cancel017");
		}

		public EDialogOPKey GetOPKey() { return EDialogOPKey.Default; }

		public string GetCaption() { return "cancel017"; }

		public string GetBrandID() { return string.Empty; }

		public byte[] AESEByte() { return null; }

		public IAppRole AppRole { get { return m_Role; } }

		public void Cancel() { Cancels++; }
	}

	/// <summary>
	/// A view as the 003 tab control shows it: a handle and a work area
	/// </summary>
	public class Part017View : Form, IView
	{
		/// <summary>
		/// A readonly field, so GetWorkArea returns the same panel on every call.
		/// </summary>
		public readonly Panel WorkArea = new Panel();

		public Panel GetWorkArea() { return WorkArea; }
	}

	public class Part017PageView : CBasePropertyPageView
	{
		/// <summary>
		/// Exposes the base view's protected PropertyTab, so the test can compare it with the
		/// control found by name.
		/// </summary>
		public Infragistics.Win.UltraWinTabControl.UltraTabStripControl Tabs { get { return PropertyTab; } }
	}

	[Collection("WinForms")]
	public class Part017Tests
	{
		/// <summary>
		/// Passed as the last argument of every DoExecLogin call in the login test.
		/// </summary>
		internal const string ClientKey = "part017key";
		/// <summary>
		/// Both ports are taken once, when the class is first used, and are written into the
		/// config. Later asserts compare against these same values.
		/// </summary>
		internal static readonly int LocalPort = ServerStartTests.FreePort();
		internal static readonly int RemotePort = ServerStartTests.FreePort();
		/// <summary>
		/// The lock makes the file write and the single construction happen once, even if App is
		/// read from more than one thread.
		/// </summary>
		private static readonly object m_Lock = new object();
		private static Part017App m_App;

		/// <summary>
		/// The client config the role looks up without a registry: &lt;base&gt;/Config/Part017.config
		/// </summary>
		internal static Part017App App
		{
			get
			{
				lock (m_Lock)
				{
					if (m_App == null)
					{
						// Directory.CreateDirectory does nothing if the folder already exists, so
						// later runs reuse it.
						string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
						Directory.CreateDirectory(dir);
						// string.Format puts LocalPort in place of {0} (server 1, named by
						// LocalAccountsServer) and RemotePort in place of {1} (server 2, named by
						// RemoteAccountsServer). The doubled quotes are single quotes inside the
						// verbatim string.
						File.WriteAllText(Path.Combine(dir, "Part017.config"), string.Format(
@"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""AlbeliaAppSettings"" type=""System.Configuration.IgnoreSectionHandler"" />
  </configSections>
  <appSettings>
    <add key=""LocalAccountsServer"" value=""1"" />
    <add key=""RemoteAccountsServer"" value=""2"" />
    <add key=""IsLoginLocalService"" value=""false"" />
  </appSettings>
  <AlbeliaAppSettings>
    <GroupPolicy>
      <AppGroupPolicy>
        <RemoteLogin DisplayActivateCode=""true"" />
      </AppGroupPolicy>
    </GroupPolicy>
    <ServerSettings>
      <Server ID=""1"" BizType=""LocalLogin"" IP=""127.0.0.1"" Protocol=""tcp"" Port=""{0}"" />
      <Server ID=""2"" Type=""MiddleWare"" BizType=""RemoteLogin"" IP=""127.0.0.1"" Protocol=""tcp"" Port=""{1}"" />
    </ServerSettings>
    <DBSettings>
      <Optional>
        <AppType Value=""Client"" DBInfoID=""1"" />
      </Optional>
      <DBInfo ID=""1"" DBMSID=""MSACCESS"" DBName=""Part017"" />
    </DBSettings>
    <RemoteObjectSettings>
      <Object Name=""IAssociatorLoginService"" Type=""Remote"" ServerType=""Remote"" ServiceID=""2"" Uri=""Program@SignIn.CSignInService"" />
      <Object Name=""ILocalSingleUserLoginService"" Type=""Local"" ServerType=""Local"" Uri=""Program@Albelia.Common.Services.CLocalAccountsManager"" />
      <Object Name=""IWebCatalogQueryService"" Type=""Remote"" ServerType=""Remote"" ServiceID=""2"" Uri=""Program@Albelia.Common.Services.CWebCatalogDBManager"" />
    </RemoteObjectSettings>
  </AlbeliaAppSettings>
</configuration>", LocalPort, RemotePort));
						// Built only after the file is written, because its constructor reads the
						// config.
						m_App = new Part017App();
					}
					// Later reads return this same instance, so state changed by one test carries
					// over to the next.
					return m_App;
				}
			}
		}

		[Fact]
		public void Application_InitWin32Client_ReadsItsRoleAndConfig()
		{
			Part017App app = App;
			Assert.True(app.IsInit);
			Assert.Equal("Part017", app.AppRole.AppName);
			Assert.IsType<CClientAppRole>(app.AppRole);
			Assert.NotNull(app.User);
			Assert.NotNull(app.SysRole);
			IAppConfigManager config = app.SysRole.PlatformConfigManager.GetPlatformConfig(app.SysRole, app.User);
			Assert.NotNull(config);
			Assert.Equal("Part017", config.DBInfo.DBName);
			// Port is compared as a string, as the config stores it.
			Assert.Equal(RemotePort.ToString(), config.GetRemoteAccountsServer().Port);
			Assert.Equal("tcp://127.0.0.1:" + LocalPort, app.AppRole.LocalServer);
			Assert.Equal("tcp://127.0.0.1:" + RemotePort, app.AppRole.RemoteServer);
		}

		/// <summary>
		/// Runs AAction on the UI thread's message loop whenever an open form of type T is found,
		/// until it returns true
		/// </summary>
		internal static Timer Drive<T>(Func<T, bool> AAction) where T : Form
		{
			// A Windows Forms timer ticks only while a message loop runs on its thread. The modal
			// dialog opened by the caller's blocking call provides that loop, so AAction runs on
			// the UI thread.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// a copy: an action that closes a form changes the open forms
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					// Only visible forms of type T are passed in. If the action returns false the
					// timer keeps polling, so a form that is not ready yet is tried again on the
					// next tick 100 ms later.
					if (form is T && form.Visible && AAction((T)form))
					{
						// Stopped, not disposed: the caller disposes the timer after its blocking
						// call, or restarts it as the licence test does.
						timer.Stop();
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}

		internal static Control Find(Control AParent, string AName)
		{
			// Searches all descendants. Indexing [0] throws IndexOutOfRangeException if no control
			// has the name.
			return AParent.Controls.Find(AName, true)[0];
		}

		[Fact]
		public void InitSteps_RunInOrderUnderTheProgressDialog()
		{
			IAppRole role = App.AppRole;
			List<string> log = new List<string>();
			IPlatformInitManager init = (IPlatformInitManager)role;
			// "second" is registered first and "first" second with the flag true. The asserted log
			// order of first then second shows that this flag puts a step ahead of the earlier
			// one.
			init.InitProcRegister(new Part017Step(role, "second", log));
			init.InitProcRegister(new Part017Step(role, "first", log), true);
			Timer timer = Drive<frmProgress>(form =>
			{
				Button next = (Button)Find(form, "m_btnClose");
				// Waits until both steps have logged and the button is enabled with the converted
				// next-step caption. Clicking earlier could close the dialog before the second
				// step had run.
				if (log.Count < 2 || !next.Enabled || next.Text != CCommonOperation.LanguageConvert("下一步"))
				{
					return false;
				}
				next.PerformClick();
				return true;
			});
			// BeginInit blocks while the progress dialog is shown, and returns only after the
			// timer's click.
			Assert.True(init.BeginInit());
			timer.Dispose();
			Assert.Equal(new[] { "first", "second" }, log);
		}

		[Fact]
		public void InitSteps_CancelledInTheProgressDialog_StopTheRunningStep_WhichRunsAgainOnTheNextBegin()
		{
			IAppRole role = App.AppRole;
			IPlatformInitManager init = (IPlatformInitManager)role;
			Part017CancelStep step = new Part017CancelStep(role);
			init.InitProcRegister(step);
			Timer timer = Drive<frmProgress>(form =>
			{
				Button close = (Button)Find(form, "m_btnClose");
				// Waits until the work label shows the step's message and the button offers the
				// converted cancel caption, which happens while the step is still Working.
				if (Find(form, "m_lblWorkMsg").Text != "cancel017" || !close.Enabled || close.Text != CCommonOperation.LanguageConvert("取消"))
				{
					return false;
				}
				close.PerformClick();
				return true;
			});
			// The result of this begin is not asserted; only the step's counters are checked.
			init.BeginInit();
			timer.Dispose();
			Assert.Equal(1, step.Runs);
			Assert.NotEqual(0, step.Cancels);

			// A fresh timer for the second begin, which runs the step again. The step now reports
			// Worked, so the dialog moves to its next-step caption.
			timer = Drive<frmProgress>(form =>
			{
				Button next = (Button)Find(form, "m_btnClose");
				if (step.Runs < 2 || !next.Enabled || next.Text != CCommonOperation.LanguageConvert("下一步"))
				{
					return false;
				}
				next.PerformClick();
				return true;
			});
			init.BeginInit();
			timer.Dispose();
			Assert.Equal(2, step.Runs);
		}

		[Fact]
		public void Servers_TheLeastUsedOfTheKindAskedFor_IsHandedOut_WhateverTheOtherKindsCount()
		{
			// The shared role also keeps the server list, so both servers stay registered for
			// later tests.
			IServerList servers = (IServerList)App.AppRole;
			CRemoteServerInfo pack = new CRemoteServerInfo();
			pack.Protocol = "tcp";
			pack.IP = "127.0.0.1";
			pack.Port = "17101";
			pack.PlatformType = EPlatformType.PartPlatform;
			pack.ServerBizType = EServerBizType.PackDataDownLoad;
			CRemoteServerInfo std = new CRemoteServerInfo();
			std.Protocol = "tcp";
			std.IP = "127.0.0.1";
			std.Port = "17102";
			std.PlatformType = EPlatformType.PartPlatform;
			std.ServerBizType = EServerBizType.StdDataDownLoad;
			servers.AddRemoteServer(pack);
			servers.AddRemoteServer(std);
			// the only pack server, handed out once, is still the least used of its kind
			Assert.Same(pack, servers.FindUsableRemoteServer(EPlatformType.PartPlatform, EServerBizType.PackDataDownLoad));
			Assert.Same(pack, servers.FindUsableRemoteServer(EPlatformType.PartPlatform, EServerBizType.PackDataDownLoad));
		}

		[Fact]
		public void Modules_LicensedByTheServerData_PassCheckModule_OthersAreRefused()
		{
			Part017App app = App;
			ExDataSet licences = new ExDataSet();
			ExDataTable user = new ExDataTable("T_UserInfo");
			foreach (string name in new string[] { "m_userid", "m_password", "m_accountcode", "m_appid", "m_loginname", "m_machineid", "m_role", "m_username_cn", "m_username_en", "m_catalog_id", "m_verify_code" })
			{
				user.Columns.Add(name, typeof(string));
			}
			// Values follow the column order above: user id U017, login name part017user, roles
			// "r1;r2", catalog id CAT017.
			user.Rows.Add("U017", "", "A017", "app017", "part017user", "M017", "r1;r2", "", "", "CAT017", "V017");
			ExDataTable modules = new ExDataTable("T_ModuleInfo");
			foreach (string name in new string[] { "m_app_id", "m_module_id", "m_name_cn", "m_name_en", "m_interface", "m_isauthorize", "m_summarize", "m_service_id", "m_uri", "m_object_type", "m_service_type", "m_platform_type" })
			{
				modules.Columns.Add(name, typeof(string));
			}
			// Both modules belong to app017 and are authorised. Report has no interface; Order
			// names IPart017OrderService.
			modules.Rows.Add("app017", "1", "", "Report", "", "1", "", "0", "", "0", "0", "0");
			modules.Rows.Add("app017", "2", "", "Order", "IPart017OrderService", "1", "", "0", "", "0", "0", "0");
			licences.Tables.Add(user);
			licences.Tables.Add(modules);
			IUserInfo login = new CAssociator("part017user", "", app.AppRole, new CHelperContainer());
			// Fills the login from the user row, so UserID becomes U017, and keeps the catalog id
			// under the login name.
			CUserLicensesManager.SetUserLicensesInfo(login, licences);
			Assert.Equal("CAT017", CUserLicensesManager.GetUserCatalogID("part017user"));
			Assert.Equal("U017", login.UserID);

			CPrivateUserManager users = (CPrivateUserManager)app.AppRole.UserManager;
			IUserInfo serviceUser;
			// Report is licensed and needs no service, so it passes without a message box.
			Assert.True(users.CheckModule(app.SysRole, "Report", out serviceUser));
			int refusals = 0;
			// Matches message boxes by type name, counts each one and closes it. Returning true
			// stops the timer after one box.
			Timer timer = Drive<Form>(form =>
			{
				if (form.GetType().Name != "MessageBoxForm")
				{
					return false;
				}
				refusals++;
				form.Close();
				return true;
			});
			// a module whose service the config does not hold, and one the server did not licence
			Assert.False(users.CheckModule(app.SysRole, "Order", out serviceUser));
			// The first refusal stopped the timer, so it is restarted before the second check.
			timer.Start();
			Assert.False(users.CheckModule(app.SysRole, "Stock", out serviceUser));
			timer.Dispose();
			// One message box for each refused module: Order and Stock.
			Assert.Equal(2, refusals);
		}

		[Fact]
		public void Permission_IsGrantedOnlyByTheRightsData()
		{
			Part017App app = App;
			// With no rights data loaded yet, any key is refused.
			Assert.False(app.CheckPermission("r_part", "read"));
			ExDataSet rights = new ExDataSet();
			ExDataTable objects = new ExDataTable("T_Base_RightObject");
			objects.Columns.Add("m_key", typeof(string));
			objects.Columns.Add("m_rightobj_code", typeof(string));
			// The object table maps the key r_part to the code P1. The list table grants the right
			// key read under P1. Example: r_part gives P1, P1 has only read, so write is refused,
			// and r_order has no object row at all.
			objects.Rows.Add("r_part", "P1");
			ExDataTable list = new ExDataTable("T_Base_RightList");
			list.Columns.Add("m_rightobj_code", typeof(string));
			list.Columns.Add("m_key", typeof(string));
			list.Rows.Add("P1", "read");
			rights.Tables.Add(objects);
			rights.Tables.Add(list);
			app.AppRole.SetRightObject(rights);
			Assert.True(app.CheckPermission("r_part", "read"));
			Assert.False(app.CheckPermission("r_part", "write"));
			Assert.False(app.CheckPermission("r_order", "read"));
			// Clears the rights on the shared role, so later tests start with no rights granted.
			app.AppRole.SetRightObject(new ExDataSet());
		}

		[Fact]
		public void Controls003_TabsTreeAndPropertyPageView()
		{
			using (Form host = new Form())
			{
				ExTabControl tabs = new ExTabControl();
				ExTreeView tree = new ExTreeView();
				Panel area = new Panel();
				host.Controls.AddRange(new Control[] { tabs, tree, area });
				host.Show();
				Infragistics.Win.UltraWinTabControl.UltraTabStripControl strip =
					(Infragistics.Win.UltraWinTabControl.UltraTabStripControl)Find(tabs, "m_TabStripControl");
				using (Part017View first = new Part017View())
				using (Part017View second = new Part017View())
				{
					tabs.AddView(first);
					tabs.AddView(second);
					tabs.SelectView(first);
					Assert.Equal(2, strip.Tabs.Count);
					// With two views added and the first one selected, the test expects the
					// selected tab's index to be 1.
					Assert.Equal(1, strip.SelectedTab.Index);
				}

				ITreeView itree = tree;
				// One node is added through the interface's tree, which gives a RootCount of 1.
				itree.UltraTreeView.Nodes.Add(new Infragistics.Win.UltraWinTree.UltraTreeNode());
				Assert.Equal(1, itree.RootCount);
				// Setting Name through the interface is expected to change the control's own Name.
				itree.Name = "parts";
				Assert.Equal("parts", tree.Name);

				using (Part017PageView page = new Part017PageView())
				{
					// ShowView places the page's controls in the area. CloseView is expected to
					// take all of them out again.
					page.ShowView(area);
					Assert.Same(page.Tabs, Find(area, "PropertyTab"));
					Assert.True(Find(area, "m_MainWorkArea").Visible);
					page.CloseView(area);
					Assert.Empty(area.Controls);
				}
			}
		}

		[Fact]
		public void Settings_ServerAddedAndEditedInfrmAppSetting_IsSavedToTheConfig()
		{
			Part017App app = App;
			CClientAppSettingManager settings = new CClientAppSettingManager(app.AppRole);
			// The new server is expected to get the highest existing ID plus one. With the written
			// config's servers 1 and 2 that is 3.
			int newID = settings.GetAppConfig().MaxServerID() + 1;
			using (frmAppSetting form = new frmAppSetting(app.SysRole, settings))
			{
				Timer timer = Drive<frmAppSetting>(f =>
				{
					TreeView tree = (TreeView)Find(f, "m_trvList");
					ToolStrip bar = (ToolStrip)Find(f, "toolStrip1");
					TreeNode root = tree.Nodes[0];
					tree.SelectedNode = root;
					// The new command adds a child under the selected root, so the last child of
					// the root is the new server, which is then selected to edit it.
					bar.Items["m_tbNew"].PerformClick();
					tree.SelectedNode = root.Nodes[root.Nodes.Count - 1];
					TextBox host = (TextBox)Find(f, "m_txtHostName");
					TextBox port = (TextBox)Find(f, "m_txtPort");
					// Focus moves off each box after its text is set, as when a user leaves the
					// field.
					host.Focus();
					host.Text = "localhost";
					port.Focus();
					port.Text = "18019";
					host.Focus();
					// leaving the server node saves it
					tree.SelectedNode = root;
					bar.Items["m_tbExit"].PerformClick();
					return true;
				});
				CRemoteServerInfo chosen;
				// ShowView blocks until the exit click and returns false, since no server was
				// chosen.
				Assert.False(form.ShowView(out chosen, EditType.Server));
				timer.Dispose();
			}
			// A new manager reads the file again from AppConfigPath, so the asserts check what was
			// written to disk.
			CClientAppConfigManager saved = new CClientAppConfigManager(app.AppRole, app.AppRole.AppConfigPath, "AlbeliaAppSettings", "AlbeliaAppSettings\\RemoteObjectSettings\\Object", new CHelperContainer());
			CRemoteServerInfo server = saved.GetServerInfoByID(newID);
			Assert.NotNull(server);
			Assert.Equal("localhost", server.IP);
			Assert.Equal("18019", server.Port);
		}

		[Fact]
		public void Settings_TheServerEditorsTest_AnswersForTheServerTyped()
		{
			// WithServer supplies the port of a running server for the test's duration.
			Part007Tests.WithServer(port =>
			{
				// the settings manager as the login dialog's editor makes it, over the role's application
				CClientAppSettingManager settings = new CClientAppSettingManager(new Part007App(port).Role.AppRole);
				CRemoteServerInfo server = new CRemoteServerInfo();
				server.Protocol = "tcp";
				server.IP = "127.0.0.1";
				server.Port = port.ToString();
				Assert.True(settings.TestServer(server));
				// A newly taken free port has no listener, so the same server data must fail the
				// test.
				server.Port = ServerStartTests.FreePort().ToString();
				Assert.False(settings.TestServer(server));
			});
		}

		[Fact]
		public void Login_IsRefusedAtTheTokenCheck_AWrongPasswordByTheSignInServer_AndAnEmptyNameIsNotSent()
		{
			Part017App app = App;
			IUserInfo user = null;
			byte[] data = null;
			bool cancel = false;
			int shown = 0;
			// the local single user (023 CLocalAccountsManager): the service accepts it, the token
			// check refuses its missing key; a dialog shown again means the login failed before the
			// check, and is cancelled
			Timer timer = Drive<frmBelreviaLogin>(f =>
			{
				// Tag marks a dialog instance as handled, so later ticks skip it. shown counts
				// instances: the first one gets a login click, and any second one is cancelled.
				if (f.Tag == null)
				{
					f.Tag = ++shown;
					ClickLabel(f, shown == 1 ? "m_lblLogin" : "m_lblCancel");
				}
				return false;
			});
			Assert.False(CLoginViewManager.DoExecLogin(app.SysRole, ESysUserType.LocalUser, ref user, true, ref data, ref cancel, ClientKey));
			timer.Dispose();
			// The dialog was shown once, so the login got past the dialog and failed afterwards.
			Assert.Equal(1, shown);
			Assert.False(cancel);
			Assert.Equal("admin", user.LoginName);

			// a remote account through the sign-in stand-in at the server start: the wrong password
			// is refused with the server's text, the dialog comes again, the right one is accepted
			// and refused at the token check
			string dir = Path.Combine(Path.GetTempPath(), "part017login_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), Path.Combine(dir, "Server.config"));
			Server.CServerHost host = new Server.CServerHost();
			// Started on RemotePort, the port of server 2 that the config's remote login service
			// uses.
			host.Start(Path.Combine(dir, "Server.config"), RemotePort);
			try
			{
				AddAccount(RemotePort, "user017", "secret017");

				List<string> passwords = new List<string>();
				List<string> errors = new List<string>();
				// One timer serves three kinds of forms and never returns true, so it keeps
				// polling through the repeated dialogs until DoExecLogin returns.
				timer = Drive<Form>(f =>
				{
					if (f is frmBelreviaLogin && f.Tag == null)
					{
						// The first dialog gets the wrong password and the next one the right
						// password. The password list records their order.
						f.Tag = passwords.Count == 0 ? "wrong017" : "secret017";
						passwords.Add((string)f.Tag);
						((ComboBox)Find(f, "m_cboAccounts")).Text = "user017";
						((TextBox)Find(f, "m_txtPassword")).Text = (string)f.Tag;
						ClickLabel(f, "m_lblLogin");
					}
					else if (f.GetType().Name == "MessageBoxForm" && f.Tag == null)
					{
						f.Tag = errors;
						// The text is read from the message box's private field msgbox_text.
						// BeginInvoke closes the box after this tick handler returns.
						errors.Add(f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f).ToString());
						f.BeginInvoke(new MethodInvoker(f.Close));
					}
					else if (f is frmProgress && ((Button)Find(f, "m_btnClose")).Enabled && ((Button)Find(f, "m_btnClose")).Text != CCommonOperation.LanguageConvert("取消"))
					{
						((Button)Find(f, "m_btnClose")).PerformClick();
					}
					return false;
				});
				Assert.False(CLoginViewManager.DoExecLogin(app.SysRole, ESysUserType.Associator, ref user, true, ref data, ref cancel, ClientKey));
				timer.Dispose();
				Assert.Equal(new[] { "wrong017", "secret017" }, passwords);
				Assert.Equal(new[] { CCommonOperation.LanguageConvert("登录名或密码错误") }, errors);
				Assert.False(cancel);
				// Even though DoExecLogin returned false, the remote user is registered with the
				// user manager and marked as logged in.
				IUserInfo remote = ((CPrivateUserManager)app.AppRole.UserManager).FindRemoteUser(app.SysRole);
				Assert.Equal("user017", remote.LoginName);
				Assert.True(remote.IsLogined);
			}
			finally
			{
				// Runs even if an assert fails, so the server is stopped and the temporary folder
				// removed.
				host.Stop();
				Directory.Delete(dir, true);
			}

			// a remote account with no name: the dialog stays open until it is cancelled
			bool stayedOpen = false;
			timer = Drive<frmBelreviaLogin>(f =>
			{
				((ComboBox)Find(f, "m_cboAccounts")).Text = string.Empty;
				((TextBox)Find(f, "m_txtPassword")).Text = "secret";
				ClickLabel(f, "m_lblLogin");
				// Checked between the two clicks: with an empty name the dialog is still visible
				// and its DialogResult is still None.
				stayedOpen = f.Visible && f.DialogResult == DialogResult.None;
				ClickLabel(f, "m_lblCancel");
				return true;
			});
			Assert.False(CLoginViewManager.DoExecLogin(app.SysRole, ESysUserType.Associator, ref user, true, ref data, ref cancel, ClientKey));
			timer.Dispose();
			Assert.True(stayedOpen);
			Assert.True(cancel);
		}

		[Fact]
		public void Login_TheAppNameDialog_HandsBackTheTypedMemberUser()
		{
			using (frmLogin form = new frmLogin())
			{
				Timer timer = Drive<frmLogin>(f =>
				{
					((ComboBox)Find(f, "m_cboAccounts")).Text = "user017";
					((TextBox)Find(f, "m_txtPassword")).Text = "secret017";
					((Button)Find(f, "m_btnOK")).PerformClick();
					return true;
				});
				IUserInfo user;
				// The dialog returns true and hands back a user carrying the typed login name.
				Assert.True(form.ShowDialog("Part017", App.SysRole, ESysUserType.Associator, out user));
				timer.Dispose();
				Assert.Equal("user017", user.LoginName);
			}
		}

		[Fact]
		public void Login_StoredAccountsWithAnEmptyNameFirst_SelectTheDefaultAndThePickedAccount()
		{
			List<CLoginInfo> accounts = new List<CLoginInfo>();
			foreach (string name in new[] { "", "ann", "bob" })
			{
				CLoginInfo info = new CLoginInfo();
				info.LoginName = name;
				info.VerifyCode = name + "-code";
				accounts.Add(info);
			}
			// bob is marked default, so the form is expected to select him first.
			accounts[2].IsDefault = true;
			using (frmBelreviaLogin form = new frmBelreviaLogin(App.SysRole, ESysUserType.Associator))
			{
				form.SetUserInfo(accounts, true);
				ComboBox names = (ComboBox)Find(form, "m_cboAccounts");
				Assert.Equal("bob", names.SelectedItem);
				// Index 0 holds ann, so the empty-name entry is not offered in the list. ann's
				// verify code then fills the activation box.
				names.SelectedIndex = 0;
				Assert.Equal("ann-code", ((TextBox)Find(form, "m_txtActivateCode")).Text);
			}
		}

		/// <summary>
		/// Adds an account to the user table of the server start at APort, through its user service
		/// </summary>
		internal static void AddAccount(int APort, string ALoginName, string APassword)
		{
			// Columns for the user service's Add: login name, password, account code, user id and
			// a long m_rid.
			ExDataTable account = new ExDataTable("T_Base_UserInfo");
			foreach (string name in new string[] { "m_login_name", "m_password", "m_account_code", "m_user_id" })
			{
				account.Columns.Add(name, typeof(string));
			}
			account.Columns.Add("m_rid", typeof(long));
			// the password as 023 CUserDBManager keeps it
			account.Rows.Add(ALoginName, new CHelperContainer().SecurityManager.EncryStringByMD5(APassword, EncodeMode.UTF8Code), null, null, -1L);
			// The table's Vdata bytes are passed by ref to the service, with no system data.
			byte[] rows = account.Vdata;
			byte[] sys = null;
			// Activator.GetObject makes a .NET Remoting proxy for the tcp URL. The Add call must
			// return true, or the helper fails the calling test.
			Assert.True(((IUserManagerService)Activator.GetObject(typeof(IUserManagerService),
				"tcp://127.0.0.1:" + APort + "/Program/Albelia.Common.Services.CUserDBManager")).Add(ref rows, ref sys));
		}

		internal static void ClickLabel(Form AForm, string AName)
		{
			Control label = Find(AForm, AName);
			// OnClick is protected on Control, so it is called through reflection. This raises
			// Click on labels and check boxes without a mouse.
			typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(label, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void WebList_LoadsTheCatalogFromTheRemoteLoginServer_AndCachesIt()
		{
			Part017App app = App;
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "PartPlatform"));
			// Creating a key under LocalMachine needs write access to that hive. The value points
			// the part platform at the temporary folder.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SoftWare\PridaLin\PartPlatform");
			key.SetValue("Path", Path.Combine(dir, "PartPlatform"));
			// the remote login server of the config (RemotePort): the server start, its catalogue one "ad" entry with one request parameter
			string config = Path.Combine(dir, "Server.config");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), config);
			Server.CServerHost host = new Server.CServerHost();
			// The server's database is then filled directly in its file Server.db, in the same
			// temporary folder.
			host.Start(config, RemotePort);
			CDBInfo info = new CDBInfo();
			info.DBMSID = EDatabaseName.MSACCESS;
			info.FileName = Path.Combine(dir, "Server.db");
			using (AccessDataAccess data = new AccessDataAccess(info, new CHelperContainer()))
			{
				long affected;
				// One catalog entry, c1, with url key AD and a base url, plus one request
				// parameter lang=cn for it.
				data.Execute("insert into T_WebCatalog (m_catalog_id, m_url_key, m_base_url) values ('c1', 'AD', 'http://127.0.0.1/ad')", out affected);
				data.Execute("insert into T_RequestWebParams (m_catalog_id, m_name, m_value) values ('c1', 'lang', 'cn')", out affected);
			}
			// the remote login server as a login's server list names it
			CRemoteServerInfo server = new CRemoteServerInfo();
			server.Protocol = "tcp";
			server.IP = "127.0.0.1";
			server.Port = RemotePort.ToString();
			server.PlatformType = EPlatformType.Application;
			server.ServerBizType = EServerBizType.RemoteLogin;
			((IServerList)app.AppRole).AddRemoteServer(server);
			try
			{
				IWebList web = new CWebList(app.SysRole);
				// Looking up "ad" matches the AD key and gives the base url with its parameter
				// appended.
				Assert.Equal("http://127.0.0.1/ad?lang=cn", web.Find("ad"));
				// The login ad url adds type=login and the app name to the same entry.
				Assert.Equal("http://127.0.0.1/ad?lang=cn&type=login&app=part017", web.GetLoginADURL());
				Assert.Equal(string.Empty, web.Find("news"));
				// The catalog cache is expected under Common in the folder above the one the
				// registry names.
				Assert.True(File.Exists(Path.Combine(dir, "Common", "WebCatalog.ycf")));
			}
			finally
			{
				host.Stop();
				key.DeleteValue("Path");
			}
		}

		[Fact]
		public void Settings_DatabaseAddedAndEditedInfrmDBEdit_ReadsBackFromTheBizPlatformConfig()
		{
			Part017App app = App;
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "sp"));
			// A biz platform config with one database, ID 1, named Biz017, in the sp folder under
			// dir.
			File.WriteAllText(Path.Combine(dir, "sp", "BizPlatform.spf"),
				"<configuration><configSections><section name=\"AlbeliaAppSettings\" type=\"System.Configuration.IgnoreSectionHandler\" /></configSections>" +
				"<appSettings /><AlbeliaAppSettings><DBSettings><Optional><AppType Value=\"Client\" DBInfoID=\"1\" /></Optional><DBInfo ID=\"1\" DBMSID=\"MSACCESS\" DBName=\"Biz017\" Description=\"biz\" /></DBSettings></AlbeliaAppSettings></configuration>");
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SoftWare\PridaLin\BizPlatform");
			key.SetValue("Path", dir);
			try
			{
				using (frmAppSetting form = new frmAppSetting(app.SysRole, new CClientAppSettingManager(app.AppRole)))
				{
					Timer timer = Drive<frmAppSetting>(f =>
					{
						TreeView tree = (TreeView)Find(f, "m_trvList");
						TreeNode root = tree.Nodes[0];
						tree.SelectedNode = root;
						((ToolStrip)Find(f, "toolStrip1")).Items["m_tbNew"].PerformClick();
						// After the new command the root's second child is expected to be the new
						// database entry, after the existing one.
						tree.SelectedNode = root.Nodes[1];
						TextBox catalog = (TextBox)Find(f, "m_txtCatalog");
						catalog.Focus();
						catalog.Text = "Biz017b";
						Find(f, "m_txtHostName").Focus();
						// leaving the database node saves it
						tree.SelectedNode = root;
						((ToolStrip)Find(f, "toolStrip1")).Items["m_tbExit"].PerformClick();
						return true;
					});
					CDBInfo chosen;
					Assert.False(form.ShowView(out chosen, EditType.DB));
					timer.Dispose();
				}
				// Read again from the biz platform file: the new entry sits second with ID 2, the
				// next after the existing ID 1.
				CClientAppConfig saved = new CClientAppSettingManager(app.AppRole).GetBizConfig();
				Assert.Equal(2, saved.DBCount);
				Assert.Equal("Biz017b", saved.GetDBInfoItem(1).DBName);
				Assert.Equal(2, saved.GetDBInfoItem(1).ID);
			}
			finally
			{
				key.DeleteValue("Path");
			}
		}

		[Fact]
		public void Settings_WithNoDatabaseEntryInfrmDBEdit_EditsAndButtonsChangeNothing()
		{
			using (Form host = new Form())
			using (frmDBEdit edit = new frmDBEdit(new CClientAppSettingManager(App.AppRole)))
			{
				Panel area = new Panel();
				host.Controls.Add(area);
				edit.ShowView(area);
				host.Show();
				// as frmAppSetting shows a platform's root node
				edit.ResetUI(null, EPlatformType.BizPlatform);
				TextBox catalog = (TextBox)Find(area, "m_txtCatalog");
				catalog.Focus();
				catalog.Text = "Biz017c";
				Find(area, "m_txtHostName").Focus();
				((ComboBox)Find(area, "m_cboDB")).SelectedIndex = 1;
				// Searches from the host form, which finds the check box inside the area panel.
				ClickLabel(host, "m_chkDefault");
				((Button)Find(area, "m_btnCreate")).PerformClick();
				Assert.Equal(string.Empty, Find(area, "m_txtConnectionStr").Text);
			}
		}

		[Fact]
		public void GroupPolicy_IsReadFromTheAppConfigSection_AnAbsentKeyIsOff()
		{
			IGroupPolicyManager policies = App.AppRole.GroupPolicyManager;
			// The config's RemoteLogin element sets DisplayActivateCode to true. LocalLogin has no
			// element, so its flags are false.
			Assert.True(((AppPolicy_RemoteLogin)policies.FindPolicy(GroupPolicyNameDefine.AppGroupPolicy, AppPolicyNameDefine.RemoteLogin)).DisplayActivateCode);
			AppPolicy_LocalLogin local = (AppPolicy_LocalLogin)policies.FindPolicy(GroupPolicyNameDefine.AppGroupPolicy, AppPolicyNameDefine.LocalLogin);
			Assert.False(local.EnableInputName);
			Assert.False(local.EnableInputPsw);
		}

		[Fact]
		public void Settings_ActivationCodeTypedInfrmPropEditor_GoesToTheLoginInfo()
		{
			CLoginInfo login = new CLoginInfo();
			// The login info is passed by ref. The editor writes values typed into its grid into
			// that object.
			using (frmPropEditor editor = new frmPropEditor(IntPtr.Zero, App.SysRole, ESysUserType.Associator, ref login))
			{
				editor.Show();
				FlexCell.Grid grid = (FlexCell.Grid)Find(editor, "m_PropList");
				// the remote host row shows the config's remote accounts server; the policy adds the activation rows below the server row
				Assert.Equal("127.0.0.1", grid.Cell(2, 3).Text);
				DataGridView view = (DataGridView)grid.Controls[0];
				// The current cell is set before the value, so the edit goes through the grid's
				// handling that updates VerifyCode.
				view.CurrentCell = view.Rows[4].Cells[2];
				view.Rows[4].Cells[2].Value = "ACT017";
				Assert.Equal("ACT017", login.VerifyCode);
			}
		}
	}
}
