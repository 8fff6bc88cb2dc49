/*
 * Declares the part-document contracts: writes that include a document token and an integer status
 * per organ and document, reads by project or by organ and document, and a remote call that
 * returns a design-bill ID string for an organ.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface IPartDocService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);

		bool Remove(string APartDocID, ref byte[] ASysData);

		bool SaveDocToken(string ADocID, string ADocToken, ref byte[] ASysData);

		/// <summary>
		/// AStatus is a plain int, so nothing in this signature limits which values a caller
		/// passes.
		/// </summary>
		bool SetPartDocStatus(string AOrganCode, string ADocID, int AStatus, ref byte[] ASysData);
	}

	public interface IPartDocQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryPartDocByProject(string AProjectID, ref byte[] ASysData);

		byte[] QuerySpecifityDocument(string AOrganCode, string APartDocumentID, ref byte[] ASysData);
	}

	public interface IRemotePartDocService : IService
	{
		string GetDesignBillID(string AOrganCode, ref byte[] ASysData);
	}
}
