using System;
using System.IO;
using Client;
using Microsoft.Win32;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// The client start (start/Client CClientStart). No application class of the code is in the build
	/// yet, so the start is driven over the tests' own Part017 application: the base Login, which
	/// needs no login, and no known main window.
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
	}
}
