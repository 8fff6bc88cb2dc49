/*
 * Declares the calculate-mode write and query contracts: writes answer bool and queries return
 * byte arrays, and the ILocal interfaces extend them unchanged. Add and BatchSave take AData by
 * reference, while Save takes it by value.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface ICalculateModeService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Remove(string ABrandID, long AModeID, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);
	}

	public interface ICalculateModeQueryService : IService
	{
		byte[] Load(string ABrandID, ref byte[] ASysData);

		byte[] QueryCalculateModeByID(string ABrandID, string AModeID, ref byte[] ASysData);
	}

	public interface ILocalCalculateModeService : ICalculateModeService
	{
	}

	public interface ILocalCalculateModeQueryService : ICalculateModeQueryService
	{
	}
}
