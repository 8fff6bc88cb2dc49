/*
 * Declares one generic query that takes packed parameter bytes and returns packed bytes; the
 * design-bill variant inherits it and adds nothing.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface IColligateQueryService : IService
	{
		byte[] Query(byte[] AParams, ref byte[] ASysData);
	}

	/// <summary>The colligate query over design bills (026 CBizClientServiceFactory.FindDesignBillColligateQueryService).</summary>
	public interface IDesignBillColligateQueryService : IColligateQueryService
	{
	}
}
