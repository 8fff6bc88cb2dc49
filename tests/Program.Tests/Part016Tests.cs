using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DesignHostExample;
using quaveTia.Client.Common;
using quaveTia.Common;
using Server;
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
			int dialogs = 0;
			Timer timer = Part017Tests.Drive<Form>(f =>
			{
				if (f is frmBelreviaLogin && f.Tag == null)
				{
					f.Tag = ++dialogs;
					((ComboBox)Part017Tests.Find(f, "m_cboAccounts")).Text = ALoginName;
					((TextBox)Part017Tests.Find(f, "m_txtPassword")).Text = APassword;
					Part017Tests.ClickLabel(f, dialogs == 1 ? "m_lblLogin" : "m_lblCancel");
				}
				else if (f.GetType().Name == "MessageBoxForm" && f.Tag == null)
				{
					f.Tag = shown;
					shown.Add(f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f).ToString());
					f.BeginInvoke(new MethodInvoker(f.Close));
				}
				else if (f is frmProgress && ((Button)Part017Tests.Find(f, "m_btnClose")).Enabled && ((Button)Part017Tests.Find(f, "m_btnClose")).Text != CCommonOperation.LanguageConvert("取消"))
				{
					((Button)Part017Tests.Find(f, "m_btnClose")).PerformClick();
				}
				return false;
			});
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			int code = CDesignHost.Run(string.Empty);
			timer.Dispose();
			return string.Join("|", code, output.ToString().Trim(), dialogs, string.Join(";", shown));
		}
	}

	/// <summary>016: the design program's interface (CDNToYDSInterface) and its host example.</summary>
	[Collection("WinForms")]
	public class Part016Tests
	{
		[Fact]
		public void DesignHost_InitCreatesBelrevia_AndItsLoginStopsAtTheTokenCheck()
		{
			string dir = Path.Combine(Path.GetTempPath(), "part016_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), Path.Combine(dir, "Server.config"));
			int port = ServerStartTests.FreePort();
			CServerHost host = new CServerHost();
			host.Start(Path.Combine(dir, "Server.config"), port);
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
				host.Stop();
				File.Delete(config);
				File.Delete(Path.Combine(Path.GetDirectoryName(config), "Data", "Belrevia_UserData.dat"));
				Directory.Delete(dir, true);
			}
		}
	}
}
