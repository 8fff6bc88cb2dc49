using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 品牌配置数据订阅服务 (CConfigSubscribeController; 010 CDataSubscribeManager, COnlineDataSyncController).
	/// </summary>
	public interface IConfigSubscribeService : IBaseSubscribeService, IService
	{
	}
}
