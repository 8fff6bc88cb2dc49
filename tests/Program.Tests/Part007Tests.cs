using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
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
	}
}
