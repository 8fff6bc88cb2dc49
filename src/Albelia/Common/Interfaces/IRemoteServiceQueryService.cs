using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 远程服务查询服务接口
	/// </summary>
	public interface IRemoteServiceQueryService : IService
	{
		byte[] QueryRemoteService(int AUserTypeID, int APlatformTypeID, string AppID, ref byte[] ASysData);
	}
}
