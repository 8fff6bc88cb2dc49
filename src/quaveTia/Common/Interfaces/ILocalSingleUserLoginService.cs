/*
 * Declares a local login that takes login bytes and returns a table and several byte arrays.
 */
using System.Data;

namespace quaveTia.Common.Interfaces
{
	public interface ILocalSingleUserLoginService : IService
	{
		bool IsSupportUserManager();

		bool Login(byte[] ALoginInfo, out DataTable ATableDate, out byte[] AServerInfo, out byte[] AErrorData, out byte[] AES);
	}
}
