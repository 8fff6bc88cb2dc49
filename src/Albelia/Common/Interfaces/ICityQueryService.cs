using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 城市查询服务接口
	/// </summary>
	public interface ICityQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryByArea(int AreaID, ref byte[] ASysData);
	}
}
