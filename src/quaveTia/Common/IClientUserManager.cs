/*
 * Declares the client's user handling: finding local or remote users by platform type or config
 * role, registering a user, logging in and out, and requesting or freeing a server passport. The
 * login calls return much of their result through out parameters as well as the bool: user data,
 * bytes in AES and either a table or a new user with an error list.
 */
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

		IUserInfo RegisterUser(string ALoginName, string APassword, IAppRole AppRole, ESysUserType AUserType, EPlatformType APlatformType, string ALicensesFilePath);

		/// <summary>
		/// The two Login overloads differ in their outputs: this one returns a DataTable, and the
		/// next returns a new IUserInfo and an IErrorMsg.
		/// </summary>
		bool Login(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, quaveTia.Client.Common.LoginCallBack ACallBack, out System.Data.DataTable ATableDate, out byte[] AUserData, out byte[] AES);

		bool Login(IUserInfo AUserInfo, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo ANewUserInfo, quaveTia.Client.Common.LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj, out byte[] AES);

		bool Logout(IUserInfo AUserInfo);

		byte[] RequestServerPassport();

		void FreeServerPassport();

		bool WebLogin(string ALoginName, string APassword, ESysUserType AUserType, ISysConfigRole ASysConfigRole, out IUserInfo AUserInfo, quaveTia.Client.Common.LoginCallBack ACallBack, out byte[] AUserData, out IErrorMsg AErrorObj);
	}
}
