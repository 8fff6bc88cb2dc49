using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 工厂价格数据订阅服务: the subscribe side of 029 CFactoryDataPublishController's price sync
	/// (CFactoryPriceSubscribeController).
	/// </summary>
	public interface IFactoryPriceDataSubscribeService : IRemotePartitionSubscribeService, IService
	{
	}
}
