using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 品牌配置数据发布服务 (CConfigPublishController; 010 CDataPublishManager, COnlineDataSyncController).
	/// </summary>
	public interface IConfigPublishService : IBasePublishService, IService
	{
	}
}
