using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 用户权限信息 (returned by GetPermission; no caller reads a member of it)
	/// </summary>
	public interface IPermissionInfo
	{
	}
}
