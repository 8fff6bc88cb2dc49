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
		EAppType AppType { get; }
	}
}
