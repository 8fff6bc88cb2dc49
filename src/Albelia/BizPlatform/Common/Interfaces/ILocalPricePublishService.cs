/*
 * Declares one call that returns publish data for a brand ID, given enable data.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface ILocalPricePublishService : IService
	{
		byte[] GetPublishData(string ABrandID, byte[] AEnableData, ref byte[] ASysData);
	}
}
