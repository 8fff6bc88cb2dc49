using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 服务器业务类型关系查询服务接口
	/// </summary>
	public interface IServerBizTypeRelationQueryService : IService
	{
		byte[] QueryRelationByBizTypeID(int ABizTypeID, ref byte[] ASysData);

		byte[] QueryRelationByServerID(int AServerID, ref byte[] ASysData);
	}
}
