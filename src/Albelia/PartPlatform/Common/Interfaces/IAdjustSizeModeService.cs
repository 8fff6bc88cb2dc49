/*
 * Declares the adjust-size contracts: mode writes answer bool, and the query services return byte
 * arrays for a brand's modes, one mode or a mode's detail list. Each ILocal interface extends its
 * base unchanged. Mode IDs pass as long to Remove and QueryList but as a string to
 * QuerySpecifityMode.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IAdjustSizeModeService : IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Remove(string ABrandID, long AModeID, ref byte[] ASysData);

		bool RemoveRange(byte[] AData, ref byte[] ASysData);
	}

	public interface IAdjustSizeModeQueryService : IService
	{
		byte[] Load(string ABrandID, ref byte[] ASysData);

		byte[] QuerySpecifityMode(string ABrandID, string AModeID, ref byte[] ASysData);
	}

	public interface IAdjustSizeDetailQueryService : IService
	{
		byte[] QueryList(string ABrandID, Int64 AModeID, ref byte[] ASysData);
	}

	public interface ILocalAdjustSizeModeService : IAdjustSizeModeService
	{
	}

	public interface ILocalAdjustSizeModeQueryService : IAdjustSizeModeQueryService
	{
	}

	/// <summary>The local twin: what implements it answers IAdjustSizeDetailQueryService too.</summary>
	public interface ILocalAdjustSizeDetailQueryService : IAdjustSizeDetailQueryService
	{
	}
}
