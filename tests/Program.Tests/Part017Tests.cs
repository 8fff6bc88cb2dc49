using System;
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
	}
}
