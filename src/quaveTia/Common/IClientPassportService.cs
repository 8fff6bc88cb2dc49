/*
 * Declares a per-user passport kept as raw bytes, which callers can set, read and free by
 * IUserInfo.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 客户端票据服务
	/// </summary>
	public interface IClientPassportService
	{
		byte[] GetPassport(IUserInfo AUserInfo);

		void SetPassport(IUserInfo AUserInfo, byte[] AData);

		void FreePassport(IUserInfo AUserInfo);
	}
}
