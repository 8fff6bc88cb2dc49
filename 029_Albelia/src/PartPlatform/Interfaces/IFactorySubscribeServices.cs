using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	// The factory-side subscribe and brand publish contracts that 015 implements
	// (CRemotePartitionSubscribeController, CFactoryPriceSubscribeController, CPartitionPublishControllerV2);
	// 029 CFactoryDataPublishController looks them up.
	public interface IFactoryPartitionSubscribeService : IRemotePartitionSubscribeService
	{
	}

	public interface IFactoryPriceDataSubscribeService : IRemotePartitionSubscribeService
	{
	}

	public interface IFactoryBrandDataVersionPublishService : IBaseBrandPublishService
	{
	}
}
