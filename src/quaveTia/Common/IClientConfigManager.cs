/*
 * Declares how a client gets configuration keyed by a system config role: the platform's app
 * config, a remote object's config for a given type, and the set-up of a remote object with that
 * config. Errors go into a ref IErrorMsg that the caller keeps, and two members also return a user
 * through an out parameter.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 客户端配置管理
	/// </summary>
	public interface IClientConfigManager
	{
		IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole);

		IAppConfigManager GetPlatformConfig(ISysConfigRole AConfigRole, IUserInfo AUserInfo);

		CRemoteObjectConfig GetRemoteObjectConfig(ISysConfigRole ASysConfigRole, Type AType);

		CRemoteObjectConfig GetRemoteObjectConfig(ISysConfigRole ASysConfigRole, Type AType, DoExecLogin ALoginEvent, out IUserInfo AUserInfo);

		bool CheckServcie(ISysConfigRole ASysConfigRole, string AServiceName, out IUserInfo AUserInfo);

		bool RegisterPrivatePlatformConfig(IUserInfo AUserInfo, byte[] AData);

		void InitRemoteObject(ISysConfigRole ASysConfigRole, IService ARemoteObject, CRemoteObjectConfig ARemoteObjConfig, Type AType, string ADBCatalog, ref IErrorMsg AErrorObj);
	}
}
