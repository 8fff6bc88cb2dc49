using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>Installs a brand's published prices into the local database (010 offline subscribe).</summary>
	public interface IPriceInstallService : IBaseSubscribeService
	{
	}

	public interface ICustomPriceSubscribeService : IPriceSubscribeService
	{
	}
}
