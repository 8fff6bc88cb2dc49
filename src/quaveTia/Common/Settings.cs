/*
 * Exposes a single user-scoped string setting, testSetting, whose default is "Form1", through one
 * shared Settings.Default instance built on ApplicationSettingsBase.
 */
using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Permissions;
namespace quaveTia.Common
{
	[CompilerGenerated(), GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
        
		/// <summary>
		/// Synchronized wraps the instance so that reads and writes of settings from several
		/// threads go through one synchronized object.
		/// </summary>
		private static Settings defaultInstance = (Settings) Synchronized(new Settings());
        
		public static Settings Default
		{
			[DebuggerNonUserCode()]
			get
			{
				return defaultInstance;
			}
		}
        
		[UserScopedSetting(), DebuggerNonUserCode(), DefaultSettingValue("Form1")]
		public string testSetting
		{
			get
			{
				return (string) this["testSetting"];
			}
			[DebuggerNonUserCode()]
			set
			{
				this["testSetting"] = value;
			}
		}
	}
}
