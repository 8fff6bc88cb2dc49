using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 服务器管理服务接口
	/// </summary>
	public interface IServerManagerService : IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}
