using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Client;
using Microsoft.Win32;
using quaveTia.Client.Common;
using quaveTia.Common;
using Server;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Runs the client start in the AppDomain it is made in (a fresh one: the login keeps static
	/// state, and the process its first client role's config paths), driving the login dialog:
	/// the name and password, then Cancel when the dialog comes again; message boxes are recorded
	/// and closed
	/// </summary>
	public class ClientStartDriver : MarshalByRefObject
	{
		/// <summary>
		/// Answers the start's windows as a user does: the login window filled with the name and
		/// password (a second one cancelled; ADialogs[0] counts them), each message box read into
		/// AShown and closed, the progress dialog closed once its task is done.
		/// </summary>
		internal static Timer DriveLogin(string ALoginName, string APassword, List<string> AShown, int[] ADialogs)
		{
			return Part017Tests.Drive<Form>(f =>
			{
				if (f is frmBelreviaLogin && f.Tag == null)
				{
					f.Tag = ++ADialogs[0];
					((ComboBox)Part017Tests.Find(f, "m_cboAccounts")).Text = ALoginName;
					((TextBox)Part017Tests.Find(f, "m_txtPassword")).Text = APassword;
					Part017Tests.ClickLabel(f, ADialogs[0] == 1 ? "m_lblLogin" : "m_lblCancel");
				}
				else if (f.GetType().Name == "MessageBoxForm" && f.Tag == null)
				{
					f.Tag = AShown;
					AShown.Add(f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f).ToString());
					f.BeginInvoke(new MethodInvoker(f.Close));
				}
				else if (f is frmProgress && ((Button)Part017Tests.Find(f, "m_btnClose")).Enabled && ((Button)Part017Tests.Find(f, "m_btnClose")).Text != CCommonOperation.LanguageConvert("取消"))
				{
					((Button)Part017Tests.Find(f, "m_btnClose")).PerformClick();
				}
				return false;
			});
		}

		public int Run(string AAppName, string ALoginName, string APassword, out string AOutput, out string[] AShown, out int ADialogs)
		{
			List<string> shown = new List<string>();
			int[] dialogs = new int[1];
			Timer timer = DriveLogin(ALoginName, APassword, shown, dialogs);
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			int code = CClientStart.Run(typeof(CBaseApplication).Assembly, AAppName);
			timer.Dispose();
			AOutput = output.ToString().Trim();
			AShown = shown.ToArray();
			ADialogs = dialogs[0];
			return code;
		}
	}

	/// <summary>
	/// The client start (start/Client CClientStart) and the account manager tool's shell
	/// (CToolShell); the start's login runs in an AppDomain of its own (ClientStartDriver)
	/// </summary>
	[Collection("WinForms")]
	public class ClientStartTests
	{
		[Fact]
		public void Start_CreatesTheNamedApplication_AndStopsWhereNoMainWindowIsKnown()
		{
			Assert.True(Part017Tests.App.IsInit);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Assert.Equal(2, CClientStart.Run(typeof(Part017App).Assembly, "NoSuchApplication"));
				Assert.Equal(3, CClientStart.Run(typeof(Part017App).Assembly, "Part017"));
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.Equal(new[] { "No application class is named \"NoSuchApplication\".", "No main window is known for \"Part017\"." },
				output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
			// the application's folder, where its config and stored accounts are looked up
			Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config"), Registry.GetValue(@"HKEY_LOCAL_MACHINE\SoftWare\PridaLin\Part017", "Path", null));
		}

		/// <summary>
		/// Client.exe AAppName in a new AppDomain; its exit code, what it printed, the number of login
		/// dialogs and the messages shown
		/// </summary>
		internal static string Start(string AAppName, string ALoginName, string APassword)
		{
			AppDomain domain = AppDomain.CreateDomain("ClientStart", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				ClientStartDriver driver = (ClientStartDriver)domain.CreateInstanceAndUnwrap(typeof(ClientStartDriver).Assembly.FullName, typeof(ClientStartDriver).FullName);
				string output;
				string[] shown;
				int dialogs;
				int code = driver.Run(AAppName, ALoginName, APassword, out output, out shown, out dialogs);
				return string.Join("|", code, output, dialogs, string.Join(";", shown));
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void Start_AccountManagerTool_AWrongPasswordIsRefusedByTheSignIn_ARightOneAtTheTokenCheck()
		{
			string dir = Path.Combine(Path.GetTempPath(), "clientstart_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.config"), Path.Combine(dir, "Server.config"));
			int port = ServerStartTests.FreePort();
			CServerHost host = new CServerHost();
			host.Start(Path.Combine(dir, "Server.config"), port);
			// the tool's own config in its folder, which the start points at Config beside it
			string config = Path.Combine(Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")).FullName, "AccountManagerTool.ycf");
			File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
				.Replace("Port=\"8085\"", "Port=\"" + port + "\""));
			try
			{
				Part017Tests.AddAccount(port, "user13", "secret13");
				string failed = CLoginMessageKey.MsgFailLogin;
				// refused by the sign-in server with its text, the dialog comes again and is cancelled
				Assert.Equal("1|" + failed + "|2|" + CCommonOperation.LanguageConvert("登录名或密码错误"), Start("AccountManagerTool", "user13", "wrong13"));
				// accepted, and refused at the token check: no message, no second dialog
				Assert.Equal("1|" + failed + "|1|", Start("AccountManagerTool", "user13", "secret13"));
			}
			finally
			{
				host.Stop();
				File.Delete(config);
				// the accounts the login stored there
				File.Delete(Path.Combine(Path.GetDirectoryName(config), "Data", "AccountManagerTool_UserData.dat"));
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Shell_ShowsEachViewFromItsMenuEntry_InPlaceOfTheShownOne()
		{
			Part007Tests.WithServer(APort =>
			{
				Part007App app = new Part007App(APort);
				// a box a view reports an error in, or a dialog it opens (the organisation manager's brand tab), is closed
				Timer timer = Part017Tests.Drive<Form>(f =>
				{
					if ((f.Modal || f.GetType().Name == "MessageBoxForm") && f.Tag == null)
					{
						f.Tag = f;
						f.BeginInvoke(new MethodInvoker(f.Close));
					}
					return false;
				});
				using (CToolShell shell = new CToolShell(app))
				{
					shell.Show();
					Panel area = (Panel)shell.Controls[0];
					List<Control> shown = new List<Control>();
					foreach (ToolStripItem entry in shell.MainMenuStrip.Items)
					{
						entry.PerformClick();
						Application.DoEvents();
						Assert.Equal(1, area.Controls.Count);
						Assert.DoesNotContain(area.Controls[0], shown);
						shown.Add(area.Controls[0]);
					}
					Assert.Equal(8, shown.Count);
					// shown again: the view made at its first show
					shell.MainMenuStrip.Items[0].PerformClick();
					Assert.Same(shown[0], area.Controls[0]);
				}
				timer.Dispose();
			});
		}
	}
}
