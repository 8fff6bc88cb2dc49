using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 地区查询服务接口
	/// </summary>
	public interface IAreaQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryByID(int AreaID, ref byte[] ASysData);
	}
}
