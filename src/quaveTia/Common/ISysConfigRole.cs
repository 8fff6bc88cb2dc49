/*
 * Declares a role that carries a platform type, an app role and app name, a language, and a
 * platform config manager and user accounts manager.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 系统配置角色
	/// </summary>
	public interface ISysConfigRole : IRole
	{
		EPlatformType PlatformType { get; }

		IAppRole AppRole { get; set; }

		string AppName { get; }

		IPlatformConfigManager PlatformConfigManager { get; }

		IUserAccountsManager UserAccountsManager { get; }

		enumConvertFlag LanguageType { get; }
	}
}
