using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 远程服务管理服务接口
	/// </summary>
	public interface IRemoteServiceManagerSvc : IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}
