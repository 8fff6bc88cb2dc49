using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 地区管理服务接口
	/// </summary>
	public interface IAreaManagerService : IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}
