using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 业务类型查询服务接口
	/// </summary>
	public interface IBizTypeQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryByID(int ABizTypeID, ref byte[] ASysData);
	}
}
