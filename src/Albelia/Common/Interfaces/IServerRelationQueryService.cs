using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 主从服务器关系查询服务接口
	/// </summary>
	public interface IServerRelationQueryService : IService
	{
		byte[] QueryByMainServer(int AreaID, int AServerID, ref byte[] ASysData);
	}
}
