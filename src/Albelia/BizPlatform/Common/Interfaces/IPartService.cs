/*
 * Declares the part contracts. IPartService writes parts, part prices and status codes,
 * components, product locations and delete flags, and the design-bill status. IPartQueryService
 * reads parts, components, images, defines and products by document, area or part ID.
 * IOrderProductQueryService repeats eleven of those reads, all but GetPartDocUpdateFlag and
 * QueryDocDataSet, each with an organ code added first. Every call except CheckAuthoreion carries
 * ASysData by reference.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface IPartService : IService
	{
		bool CheckAuthoreion(string AAuthoreion);

		/// <summary>
		/// Add, BatchSave and BatchSaveComponent take AData by reference, so each can hand a
		/// replaced array back; the other writes take it by value.
		/// </summary>
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);

		bool RemoveV1(byte[] AData, ref byte[] ASysData);

		bool RemoveSpecifityBizPart(string ABizPartID, ref byte[] ASysData);

		bool ClearAllPrice(string APartDocID, ref byte[] ASysData);

		bool SaveBizPartPrice(byte[] AData, ref byte[] ASysData);

		bool SavePartStatCode(byte[] AData, ref byte[] ASysData);

		/// <summary>
		/// Unlike Add, AddComponent takes AData by value, so the caller's array reference is never
		/// replaced.
		/// </summary>
		bool AddComponent(byte[] AData, ref byte[] ASysData);

		bool SaveComponent(byte[] AData, ref byte[] ASysData);

		bool BatchSaveComponent(ref byte[] AData, ref byte[] ASysData);

		bool RemoveComponent(string APartDocID, ref byte[] ASysData);

		bool RemoveComponentByPart(string ABizPartID, ref byte[] ASysData);

		bool CommitSave(string ADocID, ref byte[] ASysData);

		/// <summary>
		/// GetProductLocation returns a string and SetProductLocation takes one as AMatrix; both
		/// are keyed by document ID and part ID.
		/// </summary>
		string GetProductLocation(string ADocID, string APartID, ref byte[] ASysData);

		bool SetProductLocation(string ADocID, string APartID, string AMatrix, ref byte[] ASysData);

		/// <summary>
		/// The only member here that returns nothing, unlike its bool-returning neighbours.
		/// </summary>
		void SetProductDeleteFlag(string ADocID, string APartID, bool ADelete, ref byte[] ASysData);

		/// <summary>
		/// Keyed by document ID alone, whereas IPartDocService.SetPartDocStatus also takes an organ
		/// code.
		/// </summary>
		bool SetDesignBillStatus(string ADocID, int AStatus, ref byte[] ASysData);
	}

	public interface IPartQueryService : IService
	{
		/// <summary>
		/// Returns a bool flag rather than packed bytes like the other reads.
		/// </summary>
		bool GetPartDocUpdateFlag(string ADocID, ref byte[] ASysData);

		/// <summary>
		/// Already takes an organ code, so IOrderProductQueryService has no copy of it.
		/// </summary>
		byte[] QueryDocDataSet(string AOrganCode, string ADocID, ref byte[] ASysData);

		byte[] FindExportPart(string ADocID, ref byte[] ASysData);

		byte[] QueryBizPartImage(byte[] AData, ref byte[] ASysData);

		byte[] QueryComponentByArea(string AreaID, ref byte[] ASysData);

		byte[] QueryComponentByDoc(string ADocID, ref byte[] ASysData);

		byte[] QueryPartByAreaID(string APartDocID, string AreaID, ref byte[] ASysData);

		byte[] QueryPartByDocID(string APartDocID, ref byte[] ASysData);

		byte[] QueryPartComponent(string ABizPartID, ref byte[] ASysData);

		byte[] QueryPartComponentByLeaf(string ABizPartID, ref byte[] ASysData);

		byte[] QueryPartDefines(ref byte[] ASysData);

		byte[] QueryProduct(string AProductID, ref byte[] ASysData);

		byte[] ReLoadBizPart(string ABizPartID, ref byte[] ASysData);
	}

	/// <summary>The part queries of IPartQueryService, each within the named organ.</summary>
	public interface IOrderProductQueryService : IService
	{
		byte[] FindExportPart(string AOrganCode, string ADocID, ref byte[] ASysData);

		byte[] QueryBizPartImage(string AOrganCode, byte[] AData, ref byte[] ASysData);

		byte[] QueryComponentByArea(string AOrganCode, string AreaID, ref byte[] ASysData);

		byte[] QueryComponentByDoc(string AOrganCode, string ADocID, ref byte[] ASysData);

		byte[] QueryPartByAreaID(string AOrganCode, string APartDocID, string AreaID, ref byte[] ASysData);

		byte[] QueryPartByDocID(string AOrganCode, string APartDocID, ref byte[] ASysData);

		byte[] QueryPartComponent(string AOrganCode, string ABizPartID, ref byte[] ASysData);

		byte[] QueryPartComponentByLeaf(string AOrganCode, string ABizPartID, ref byte[] ASysData);

		byte[] QueryPartDefines(string AOrganCode, ref byte[] ASysData);

		byte[] QueryProduct(string AOrganCode, string AProductID, ref byte[] ASysData);

		byte[] ReLoadBizPart(string AOrganCode, string ABizPartID, ref byte[] ASysData);
	}
}
