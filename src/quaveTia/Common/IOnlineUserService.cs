/*
 * Declares the online-user service. Each call takes login info as bytes, or a row version, and
 * exchanges system data both ways through a ref byte array.
 */
namespace quaveTia.Common
{
	/// <summary>
	/// 在线用户控制服务 (COnlineUserDBManager here, COnlineUserManager in Albelia.Common)
	/// </summary>
	public interface IOnlineUserService : IService
	{
		bool RegistOnlineUser(byte[] ALoginInfoData, ref byte[] ASysData);
		bool UnRegisterOnlineUser(byte[] ALoginInfoData, ref byte[] ASysData);
		bool IsUserOnline(byte[] ALoginInfoData, ref byte[] ASysData);
		byte[] GetOnlineUser(long ARowVersion, ref byte[] ASysData);
		bool TrimData(ref byte[] ASysData);
	}
}
