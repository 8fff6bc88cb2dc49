/*
 * Declares the document-area contracts: writes keyed by an Int64 RID, a reader by document ID, and
 * an organ-scoped reader that takes an organ code first.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface IDocAreaService : IService
	{
		/// <summary>
		/// ADocumentArea is passed by reference here but by value to Save, so only Add can replace
		/// the caller's array.
		/// </summary>
		bool Add(ref byte[] ADocumentArea, ref byte[] ASysData);

		bool Save(byte[] ADocumentArea, ref byte[] ASysData);

		bool Remove(Int64 ARID, ref byte[] ASysData);
	}

	public interface IDocAreaQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryAreaByDocument(string ADocumentID, ref byte[] ASysData);
	}

	public interface IOrderAreaQueryService : IService
	{
		byte[] Load(string AOrganCode, ref byte[] ASysData);

		byte[] QueryAreaByDocumentByOrgan(string AOrganCode, string ADocumentID, ref byte[] ASysData);
	}
}
