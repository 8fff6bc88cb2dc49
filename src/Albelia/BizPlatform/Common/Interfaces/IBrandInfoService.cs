/*
 * Declares the brand-info contracts: a writer that saves brand info or creates private brand info,
 * a reader that loads all brands or queries them per account, and local variants that add no
 * members of their own. Every call passes ASysData by reference, so the service can hand back a
 * replaced array to the caller.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface IBrandInfoService : IService
	{
		bool SaveBrandInfo(ref byte[] AData, ref byte[] ASysData);

		bool CreatePrivateBrandInfo(ref byte[] AData, ref byte[] ASysData);
	}

	public interface IBrandInfoQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryBrandInfo(string AccountCode, ref byte[] ASysData);

		byte[] QueryOwnerBrandInfo(string AccountCode, ref byte[] ASysData);

		byte[] QueryPrivateBrandInfo(ref byte[] ASysData);
	}

	/// <summary>The local twin: what implements it answers IBrandInfoService too.</summary>
	public interface ILocalBrandInfoService : IBrandInfoService
	{
	}

	public interface ILocalBrandInfoQueryService : IBrandInfoQueryService
	{
	}
}
