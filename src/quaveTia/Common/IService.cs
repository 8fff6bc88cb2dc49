/*
 * Declares a service's set-up: five InitService overloads take a user, a brand ID, a config role
 * and a data access in different combinations. Nothing returns an int.
 */
using System;

namespace quaveTia.Common
{
	public interface IService
	{
		void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);
		void InitService(IUserInfo AUserInfo, string ABrandID);
		void InitService(IUserInfo AUserInfo);
		void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess);
		void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess);
		int Nothing();
	}
}
