using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 服务器查询服务接口
	/// </summary>
	public interface IServerQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);
	}
}
