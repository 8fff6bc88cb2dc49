using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 工厂分区数据订阅服务: the subscribe side of 029 CFactoryDataPublishController's brand sync
	/// (CRemotePartitionSubscribeController).
	/// </summary>
	public interface IFactoryPartitionSubscribeService : IRemotePartitionSubscribeService, IService
	{
	}
}
