/*
 * Declares a user's details: login and identity data, platform and user type, role, app,
 * organisation, machine and raw UserData bytes. AppName, AppType, AppRole and ClientInfo have only
 * getters, so callers cannot set them through this interface.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 用户信息
	/// </summary>
	public interface IUserInfo
	{
		string AccountCode { get; set; }

		bool IsLogined { get; set; }

		EPlatformType PlatformType { get; set; }

		IRole Role { get; set; }

		ESysUserType UserType { get; set; }
		string AppName { get; }
		string UserID { get; set; }
		string LoginName { get; set; }
		string Password { get; set; }
		ELocalUserKind LocalUserKind { get; set; }
		EAppType AppType { get; }
		IAppRole AppRole { get; }
		object ClientInfo { get; }
		string AppID { get; set; }
		string Verify_Code { get; set; }
		byte[] UserData { get; set; }
		string UserName_EN { get; set; }
		string UserName { get; set; }
		string OrganCode { get; set; }
		string OrganDisplayName { get; set; }
		string Machine_ID { get; set; }
	}
}
