/*
 * Declares the colour price and colour sort contracts by brand. The only write, BatchSave, answers
 * bool, and the queries return byte arrays, either listed by sort or parent sort or loaded whole.
 * The ILocal interfaces extend them unchanged, and every method takes ASysData by reference.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IColorPriceService : IService
	{
		bool BatchSave(byte[] AData, ref byte[] ASysData);
	}

	public interface IColorPriceQueryService : IService
	{
		byte[] GetList(string ABrandID, string ASortID, ref byte[] ASysData);

		byte[] Load(string ABrandID, ref byte[] ASysData);
	}

	public interface IColorSortQueryService : IService
	{
		byte[] GetList(string ABrandID, string AParentSortID, ref byte[] ASysData);

		byte[] Load(string ABrandID, ref byte[] ASysData);
	}

	/// <summary>The local twins: what implements them answers the colour price and sort services too.</summary>
	public interface ILocalColorPriceService : IColorPriceService
	{
	}

	public interface ILocalColorPriceQueryService : IColorPriceQueryService
	{
	}

	public interface ILocalColorSortQueryService : IColorSortQueryService
	{
	}
}
