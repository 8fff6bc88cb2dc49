using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using Xunit;

namespace Program.Tests
{
	[CApplication(AppName = "Part017", AppType = EAppType.Client)]
	public class Part017App : CBaseApplication
	{
		public bool IsInit;

		public Part017App()
		{
			IsInit = Init(GetType());
		}

		public ISysConfigRole SysRole { get { return m_SysConfigRole; } }

		public IUserInfo User { get { return m_UserInfo; } }
	}

	/// <summary>
	/// An init step that records its run and reports itself done to the role's init manager
	/// </summary>
	public class Part017Step : IInitProc
	{
		private readonly IAppRole m_Role;
		private readonly string m_Name;
		private readonly List<string> m_Log;

		public Part017Step(IAppRole ARole, string AName, List<string> ALog)
		{
			m_Role = ARole;
			m_Name = AName;
			m_Log = ALog;
		}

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

	public class Part017Tests
	{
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
						string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
						Directory.CreateDirectory(dir);
						File.WriteAllText(Path.Combine(dir, "Part017.config"),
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
    <ServerSettings>
      <Server ID=""1"" BizType=""LocalLogin"" IP=""127.0.0.1"" Protocol=""tcp"" Port=""18017"" />
      <Server ID=""2"" BizType=""RemoteLogin"" IP=""127.0.0.1"" Protocol=""tcp"" Port=""18018"" />
    </ServerSettings>
    <DBSettings>
      <Optional>
        <AppType Value=""Client"" DBInfoID=""1"" />
      </Optional>
      <DBInfo ID=""1"" DBMSID=""MSACCESS"" DBName=""Part017"" />
    </DBSettings>
    <RemoteObjectSettings>
      <Object Name=""IAssociatorLoginService"" Type=""Remote"" ServerType=""Remote"" ServiceID=""2"" Uri=""Part017@quaveTia.Common.Interfaces.IAssociatorLoginService"" />
    </RemoteObjectSettings>
  </AlbeliaAppSettings>
</configuration>");
						m_App = new Part017App();
					}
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
			Assert.Equal("18018", config.GetRemoteAccountsServer().Port);
			Assert.Equal("tcp://127.0.0.1:18017", app.AppRole.LocalServer);
			Assert.Equal("tcp://127.0.0.1:18018", app.AppRole.RemoteServer);
		}

		/// <summary>
		/// Runs AAction on the UI thread's message loop whenever an open form of type T is found,
		/// until it returns true
		/// </summary>
		internal static Timer Drive<T>(Func<T, bool> AAction) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible && AAction((T)form))
					{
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
			return AParent.Controls.Find(AName, true)[0];
		}

		[Fact]
		public void InitSteps_RunInOrderUnderTheProgressDialog()
		{
			IAppRole role = App.AppRole;
			List<string> log = new List<string>();
			IPlatformInitManager init = (IPlatformInitManager)role;
			init.InitProcRegister(new Part017Step(role, "second", log));
			init.InitProcRegister(new Part017Step(role, "first", log), true);
			Timer timer = Drive<frmProgress>(form =>
			{
				Button next = (Button)Find(form, "m_btnClose");
				if (log.Count < 2 || !next.Enabled || next.Text != CCommonOperation.LanguageConvert("下一步"))
				{
					return false;
				}
				next.PerformClick();
				return true;
			});
			Assert.True(init.BeginInit());
			timer.Dispose();
			Assert.Equal(new[] { "first", "second" }, log);
		}
	}
}
