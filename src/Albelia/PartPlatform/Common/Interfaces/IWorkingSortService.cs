/*
 * Declares the working sort contracts by brand: writes answer bool, with Remove taking a sort ID,
 * and the queries return byte arrays for all sorts or one by ID. The ILocal interfaces extend them
 * unchanged.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IWorkingSortService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Remove(string ABrandID, string ASortID, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);
	}

	public interface IWorkingSortQueryService : IService
	{
		byte[] Load(string ABrandID, ref byte[] ASysData);

		byte[] QuerySortByID(string ABrandID, string ASortID, ref byte[] ASysData);
	}

	public interface ILocalWorkingSortService : IWorkingSortService
	{
	}

	public interface ILocalWorkingSortQueryService : IWorkingSortQueryService
	{
	}
}
