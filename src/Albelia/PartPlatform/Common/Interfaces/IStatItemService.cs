/*
 * Declares the stat item contracts: writes answer bool, with Remove taking a byte array rather
 * than IDs. The queries return byte arrays for a brand and sort, and QueryStatItemList adds a
 * component code. The ILocal interfaces extend them unchanged.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IStatItemService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Remove(byte[] AData, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);
	}

	public interface IStatItemQueryService : IService
	{
		byte[] Load(string ABrandID, string ASortID, ref byte[] ASysData);

		byte[] QueryStatItemList(string ABrandID, string ASortID, string AComponentCode, ref byte[] ASysData);
	}

	/// <summary>The local twin: what implements it answers IStatItemService too.</summary>
	public interface ILocalStatItemService : IStatItemService
	{
	}

	public interface ILocalStatItemQueryService : IStatItemQueryService
	{
	}
}
