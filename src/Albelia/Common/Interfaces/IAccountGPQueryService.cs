using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 组策略查询服务接口
	/// </summary>
	public interface IAccountGPQueryService : IService
	{
		byte[] QueryByVersion(int AVersionCode, ref byte[] ASysData);

		byte[] QuerySpecifityGP(int AVersionCode, int ACode, ref byte[] ASysData);
	}
}
