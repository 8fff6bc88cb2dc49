/*
 * Declares the component price contracts: IComponentPriceService changes prices, their sort and
 * their stat items and answers bool, while IComponentPriceQueryService returns byte arrays. The
 * two ILocal interfaces extend these unchanged. Most methods are scoped by a brand ID, and all
 * take ASysData by reference.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IComponentPriceService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Remove(string ABrandID, string ACode, ref byte[] ASysData);

		bool RemoveRange(string ABrandID, byte[] AData, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);

		/// <summary>
		/// Names the component by a numeric ID, where the stat item methods use its code, and takes
		/// both the old and the new sort ID.
		/// </summary>
		bool UpdateSort(string ABrandID, Int64 AComponentID, string AOldSortID, string ANewSortID, ref byte[] ASysData);

		bool AddStatItem(string ABrandID, string AComponentCode, string ASortID, string AStatDetailID, ref byte[] ASysData);

		bool RemoveStatItem(string ABrandID, string AComponentCode, string AStatDetailID, ref byte[] ASysData);

		bool UpdateStatItem(string ABrandID, byte[] AData, ref byte[] ASysData);
	}

	public interface IComponentPriceQueryService : IService
	{
		byte[] Load(string ABrandID, ref byte[] ASysData);

		byte[] QueryPriceByCode(string ABrandID, string ACode, ref byte[] ASysData);

		byte[] QueryPriceBySort(string ABrandID, string ASortID, ref byte[] ASysData);

		byte[] LoadByCalculatePrice(string ABrandID, string ASortID, ref byte[] ASysData);

		/// <summary>
		/// Takes a row ID alone, with no brand ID, unlike the other lookups here.
		/// </summary>
		byte[] QueryDescriptionData(Int64 ARid, ref byte[] ASysData);

		byte[] QueryMatchMaterials(string ABrandID, string ACode, ref byte[] ASysData);

		byte[] QueryMaterialsByCode(string ABrandID, string ACode, ref byte[] ASysData);

		byte[] QueryStatItemList(string ABrandID, string AComponentCode, ref byte[] ASysData);

		/// <summary>
		/// GetPageInfo and SearchComponent take the same brand ID and byte-array search condition.
		/// </summary>
		byte[] GetPageInfo(string ABrandID, byte[] ASearchCondition, ref byte[] ASysData);

		byte[] SearchComponent(string ABrandID, byte[] ASearchCondition, ref byte[] ASysData);

		byte[] ColligateQuery(byte[] AParamData, ref byte[] ASysData);
	}

	public interface ILocalComponentPriceService : IComponentPriceService
	{
	}

	public interface ILocalComponentPriceQueryService : IComponentPriceQueryService
	{
	}
}
