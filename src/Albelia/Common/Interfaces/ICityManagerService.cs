using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 城市管理服务接口
	/// </summary>
	public interface ICityManagerService : IService
	{
	}
}
