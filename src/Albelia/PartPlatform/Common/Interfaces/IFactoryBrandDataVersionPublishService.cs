using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 工厂品牌数据版本发布服务: the publish side of 029 CFactoryDataPublishController's brand sync
	/// (CPartitionPublishControllerV2, CRemotePartitionPublishController).
	/// </summary>
	public interface IFactoryBrandDataVersionPublishService : IBaseBrandPublishService, IService
	{
	}
}
