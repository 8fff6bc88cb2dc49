using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>The factory side of the price publish: tables, amounts and rows of a brand's prices.</summary>
	public interface IFactoryPriceVersionPublishService : IBaseBrandPublishService
	{
		byte[] GetTableList(string ABrandID, ref byte[] ASysData);
	}

	public interface IRemoteFactoryPriceVersionPublishService : IFactoryPriceVersionPublishService
	{
	}
}
