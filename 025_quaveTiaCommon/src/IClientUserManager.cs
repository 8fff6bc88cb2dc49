using System;
using System.Collections.Generic;

namespace quaveTia.Common
{
	/// <summary>
	/// 客户端用户管理
	/// </summary>
	public interface IClientUserManager
	{
		IUserInfo FindLocalUserInfo();

		List<IUserInfo> FindUserInfo(EPlatformType APlatformType);

		IUserInfo FindRemoteUser(ISysConfigRole ASysConfigRole);

		IUserInfo GetRemoteUser(ISysConfigRole ASysConfigRole, Type AType);

		byte[] GetLoginInfo(IUserInfo AUserInfo, IAppRole AAppRole);
	}
}
