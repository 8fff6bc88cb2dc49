using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 地区服务器关系查询服务接口
	/// </summary>
	public interface IAreaServerRelationQueryService : IService
	{
		byte[] QueryByArea(int AreaID, ref byte[] ASysData);
	}
}
