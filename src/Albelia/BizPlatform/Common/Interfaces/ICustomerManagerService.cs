/*
 * Declares the customer contracts: Add, Save and Remove on the writer, and two readers that share
 * Load and lookups by code, name and ID. One reader is global; the other takes an organ code as
 * its first argument on every call.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	public interface ICustomerManagerService : IService
	{
		/// <summary>
		/// Add takes AData by reference and Save takes it by value, so only Add can hand a
		/// different array back to the caller.
		/// </summary>
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);

		bool Remove(string ACustomerID, ref byte[] ASysData);
	}

	public interface ICustomerQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryCustomerByCode(string ACustomerCode, ref byte[] ASysData);

		byte[] QueryCustomerByName(string ACustomerName, ref byte[] ASysData);

		byte[] QueryCustomerByID(string ACustomerID, ref byte[] ASysData);
	}

	public interface IOrganCustomerQueryService : IService
	{
		byte[] Load(string AOrganCode, ref byte[] ASysData);

		byte[] QueryCustomerByCode(string AOrganCode, string ACustomerCode, ref byte[] ASysData);

		byte[] QueryCustomerByName(string AOrganCode, string ACustomerName, ref byte[] ASysData);

		byte[] QueryCustomerByID(string AOrganCode, string ACustomerID, ref byte[] ASysData);
	}
}
