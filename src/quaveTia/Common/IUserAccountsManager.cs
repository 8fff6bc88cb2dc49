/*
 * Declares a lookup of the local user for an app name.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 用户账户管理
	/// </summary>
	public interface IUserAccountsManager
	{
		IUserInfo FindLocalUserInfo(string AppName);
	}
}
