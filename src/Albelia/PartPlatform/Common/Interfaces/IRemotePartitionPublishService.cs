using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 远程分区数据发布服务: the partition publish service reached by an online subscriber, also read
	/// page by page (CRemotePartitionPublishController; 010 CPartitionDataPublishCS, CPartitionDataSync).
	/// </summary>
	public interface IRemotePartitionPublishService : IPartitionPublishService, IPagingQueryService, IService
	{
	}
}
