using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 业务类型管理服务接口
	/// </summary>
	public interface IBizTypeManagerService : IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}
