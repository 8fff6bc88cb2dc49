using System;
using Microsoft.Win32;
using quaveTia.Client.Common;
using TalbeRex;

namespace DesignHostExample
{
	/// <summary>
	/// Plays the outside design program that hosts 016's COM class: mono DesignHostExample.exe [key].
	/// It names Belrevia's folder (HKLM\SoftWare\BelreviaSoft Path, Mono's registry) as the Config
	/// folder beside the exe, as an installation would, creates CDNToYDSInterface, calls Init (which
	/// creates 022's CBelreviaApplicationV2) and Login with the key it was given, and then reads the
	/// menus. The example holds no key, so the login token check refuses: exit code 1 and the code's
	/// 登录失败 (login failed); past the check it prints the menu XML and ends with 0.
	/// </summary>
	public static class CDesignHost
	{
		[STAThread]
		public static int Main(string[] AArgs)
		{
			return Run(AArgs.Length > 0 ? AArgs[0] : string.Empty);
		}

		public static int Run(string AKey)
		{
			Registry.SetValue(@"HKEY_LOCAL_MACHINE\SoftWare\BelreviaSoft", "Path",
				System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config"));
			IDNToYDSInterface vDesign = new CDNToYDSInterface();
			vDesign.Init(null);
			if (!vDesign.Login(AKey))
			{
				Console.WriteLine(CLoginMessageKey.MsgFailLogin);
				return 1;
			}
			Console.WriteLine(vDesign.GetMenuInfo());
			vDesign.Logout();
			return 0;
		}
	}
}
