using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 账户主机查询服务接口
	/// </summary>
	public interface IDeviceQueryService : IService
	{
		byte[] Select(string AAccountCode, ref byte[] ASysData);
	}
}
