/*
 * Declares the platform's language and its config lookups: app config per role and user, remote
 * object config per type, and the config role for an app role.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 平台配置管理
	/// </summary>
	public interface IPlatformConfigManager
	{
		enumConvertFlag LanguageType { get; }

		IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole, IUserInfo AUserInfo);

		CRemoteObjectConfig GetRemoteObjectConfig(ISysConfigRole ASysConfigRole, Type AType);

		ISysConfigRole QueryConfigRole(IAppRole AppRole);
	}
}
