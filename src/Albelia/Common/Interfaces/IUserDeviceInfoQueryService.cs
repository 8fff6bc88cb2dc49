using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 用户设备信息查询服务接口
	/// </summary>
	public interface IUserDeviceInfoQueryService : IService
	{
		byte[] CollectDeviceInfo(ref byte[] ASysData);

		byte[] QueryAccountDeviceInfo(string AccountCode, string AUserAppID, ref byte[] ASysData);
	}
}
