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

		IRole Role { get; }

		ESysUserType UserType { get; set; }
		string AppName { get; }
		string UserID { get; set; }
		string LoginName { get; set; }
		string Password { get; set; }
		ELocalUserKind LocalUserKind { get; set; }
		EAppType AppType { get; }
		IAppRole AppRole { get; }
		object ClientInfo { get; }
	}
}
