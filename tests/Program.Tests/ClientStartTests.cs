using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		/// AShown and closed, the progress dialog closed once its task is done. With AServerPort the
		/// first login window's server is first set to that port in its settings (更多>>, the server
		/// entry's 设置..., the server editor).
		/// </summary>
		internal static Timer DriveLogin(string ALoginName, string APassword, List<string> AShown, int[] ADialogs, string AServerPort = null)
		{
			bool[] serverSet = { AServerPort == null };
			return Part017Tests.Drive<Form>(f =>
			{
				if (f is frmBelreviaLogin && f.Tag == null && !serverSet[0])
				{
					// the editor is modal: chosen after this tick, so that the timer answers it
					serverSet[0] = true;
					f.Tag = AServerPort;
					f.BeginInvoke(new MethodInvoker(delegate
					{
						Part017Tests.ClickLabel(f, "m_lblProp");
						FlexCell.Grid grid = (FlexCell.Grid)Part017Tests.Find(f, "m_PropList");
						for (int row = 1; row < grid.Rows; row++)
						{
							if (grid.Cell(row, 2).Text == CCommonOperation.LanguageConvert("伺服器"))
							{
								DataGridView view = (DataGridView)grid.Controls[0];
								view.CurrentCell = view.Rows[row - 1].Cells[2];
								view.BeginEdit(true);
								ComboBox list = grid.Controls.OfType<ComboBox>().Single(c => c.Visible);
								list.SelectedIndex = list.Items.IndexOf(CCommonOperation.LanguageConvert("设置..."));
								typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
							}
						}
						f.Tag = null;
					}));
				}
				else if (f is frmAppSetting && f.Tag == null)
				{
					// the server's port typed in the server editor, saved as its node is left
					f.Tag = f;
					TreeView tree = (TreeView)Part017Tests.Find(f, "m_trvList");
					tree.SelectedNode = tree.Nodes[0].Nodes[0];
					Part017Tests.Find(f, "m_txtPort").Focus();
					Part017Tests.Find(f, "m_txtPort").Text = AServerPort;
					Part017Tests.Find(f, "m_txtHostName").Focus();
					tree.SelectedNode = tree.Nodes[0];
					((ToolStrip)Part017Tests.Find(f, "toolStrip1")).Items["m_tbExit"].PerformClick();
				}
				else if (f is frmBelreviaLogin && f.Tag == null)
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

		public int Run(string AAppName, string ALoginName, string APassword, string AServerPort, out string AOutput, out string[] AShown, out int ADialogs)
		{
			List<string> shown = new List<string>();
			int[] dialogs = new int[1];
			Timer timer = DriveLogin(ALoginName, APassword, shown, dialogs, AServerPort);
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
		/// dialogs and the messages shown (AServerPort: see ClientStartDriver.DriveLogin)
		/// </summary>
		internal static string Start(string AAppName, string ALoginName, string APassword, string AServerPort = null)
		{
			AppDomain domain = AppDomain.CreateDomain("ClientStart", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				ClientStartDriver driver = (ClientStartDriver)domain.CreateInstanceAndUnwrap(typeof(ClientStartDriver).Assembly.FullName, typeof(ClientStartDriver).FullName);
				string output;
				string[] shown;
				int dialogs;
				int code = driver.Run(AAppName, ALoginName, APassword, AServerPort, out output, out shown, out dialogs);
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
		public void Start_TheLoginSettingsServerEntry_OpensTheServerEditor_AndThePortSavedIsTheNextLogins()
		{
			Part007Tests.WithServer(port =>
			{
				// the tool's config names a port where no server is; the user sets the server's port
				string config = Path.Combine(Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")).FullName, "AccountManagerTool.ycf");
				File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Client/Config/common/CommonConfig.ycf"))
					.Replace("Port=\"8085\"", "Port=\"" + ServerStartTests.FreePort() + "\""));
				try
				{
					Part017Tests.AddAccount(port, "user31", "secret31");
					// the login goes to the server set: its sign-in refuses the wrong password
					Assert.Equal("1|" + CLoginMessageKey.MsgFailLogin + "|2|" + CCommonOperation.LanguageConvert("登录名或密码错误"),
						Start("AccountManagerTool", "user31", "wrong31", port.ToString()));
					Assert.Contains("Port=\"" + port + "\"", File.ReadAllText(config));
				}
				finally
				{
					File.Delete(config);
					File.Delete(Path.Combine(Path.GetDirectoryName(config), "Data", "AccountManagerTool_UserData.dat"));
				}
			});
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
