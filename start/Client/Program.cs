using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Attribute;

namespace Client
{
	/// <summary>
	/// The client start: mono Client.exe &lt;Application&gt;. It creates the application class of
	/// the Program assembly whose CApplication attribute carries that name (its constructor sets up
	/// role, config and remoting), logs in through the class's own Login as its host would, and runs
	/// the main window the start knows for it: a Form of the start, or of the application's own
	/// assembly, whose constructor takes the application class.
	/// </summary>
	public static class CClientStart
	{
		[STAThread]
		public static int Main(string[] AArgs)
		{
			// It runs in its own folder, where the build puts the outside programs' stand-ins (026's
			// YRSDBManager.exe): the code starts them by their bare names from the Bin path, and Mono, as
			// an empty Bin path does, looks for them in the current folder.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			return Run(typeof(CBaseApplication).Assembly, AArgs.Length > 0 ? AArgs[0] : string.Empty,
				AArgs.Length > 3 && AArgs[1] == "report" ? AArgs.Skip(2).ToArray() : null);
		}

		/// <summary>
		/// Starts the application class of AAssembly named AAppName; the exit code tells where it
		/// stopped: 0 its main window closed, 1 the login refused, 2 no such class, 3 no main window.
		/// With AReport (018's report example, CReportExample: &lt;ReportType&gt; &lt;ReportID&gt;
		/// [&lt;name&gt;=&lt;value&gt; ...]) it reads that report in place of the main window.
		/// </summary>
		public static int Run(Assembly AAssembly, string AAppName, string[] AReport = null)
		{
			Type vType = FindApplication(AAssembly, AAppName);
			if (vType == null)
			{
				Console.WriteLine("No application class is named \"{0}\".", AAppName);
				return 2;
			}
			// The application folder (its <App>.ycf and Data\<App>_UserData.dat) is the Config folder
			// shipped beside the start, under the registry value the class names (Mono's registry).
			CApplicationAttribute vAttribute = (CApplicationAttribute)Attribute.GetCustomAttribute(vType, typeof(CApplicationAttribute));
			string vValueName;
			string vKeyPath = new CRegKeyHelper().GetAppKeyPath(vAttribute.AppName, vAttribute.RegisterKey, out vValueName);
			Registry.SetValue(vKeyPath, string.IsNullOrEmpty(vAttribute.AppConfigKeyPath) ? vValueName : vAttribute.AppConfigKeyPath,
				System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config"));
			// The part platform's folder (its sp\*.spf, the price tool's part config) is Config\PartPlatform,
			// unless an installation has named one.
			string vPartKeyPath = new CRegKeyHelper().GetPartPlatKeyPath(out vValueName);
			if (Registry.GetValue(vPartKeyPath, vValueName, null) == null)
			{
				Registry.SetValue(vPartKeyPath, vValueName, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "PartPlatform"));
			}

			ConstructorInfo vCtor = vType.GetConstructor(Type.EmptyTypes) ?? vType.GetConstructors()[0];
			CBaseApplication vApp = (CBaseApplication)vCtor.Invoke(new object[vCtor.GetParameters().Length]);
			// The host's key: the start holds none, so the login token check refuses
			if (!vApp.Login(string.Empty))
			{
				Console.WriteLine(CLoginMessageKey.MsgFailLogin);
				return 1;
			}
			if (AReport != null)
			{
				return CReportExample.Run(vApp.AppRole, AReport);
			}
			Type vWindow = FindMainWindow(vType);
			if (vWindow == null)
			{
				Console.WriteLine("No main window is known for \"{0}\".", AAppName);
				return 3;
			}
			Application.Run((Form)Activator.CreateInstance(vWindow, vApp));
			return 0;
		}

		private static Type FindApplication(Assembly AAssembly, string AAppName)
		{
			foreach (Type vType in AAssembly.GetTypes())
			{
				CApplicationAttribute vAttribute = (CApplicationAttribute)Attribute.GetCustomAttribute(vType, typeof(CApplicationAttribute), false);
				if (vAttribute != null && typeof(CBaseApplication).IsAssignableFrom(vType) && !vType.IsAbstract && vAttribute.AppName == AAppName)
				{
					return vType;
				}
			}
			return null;
		}

		private static Type FindMainWindow(Type AAppType)
		{
			foreach (Assembly vAssembly in new Assembly[] { typeof(CClientStart).Assembly, AAppType.Assembly })
			{
				foreach (Type vType in vAssembly.GetTypes())
				{
					if (typeof(Form).IsAssignableFrom(vType) && vType.GetConstructor(new Type[] { AAppType }) != null)
					{
						return vType;
					}
				}
			}
			return null;
		}
	}
}
