/*
 * Declares the raw material contracts by brand: writes answer bool, with Remove taking a raw
 * material ID, and queries return byte arrays, loading all raw materials or one by code. The
 * ILocal interfaces extend them unchanged.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IRawMaterialService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Remove(string ABrandID, string ARawMaterialID, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);
	}

	public interface IRawMaterialQueryServer : IService
	{
		byte[] Load(string ABrandID, ref byte[] ASysData);

		byte[] QueryRawMaterialByCode(string ABrandID, string ACode, ref byte[] ASysData);
	}

	public interface ILocalRawMaterialService : IRawMaterialService
	{
	}

	public interface ILocalRawMaterialQueryServer : IRawMaterialQueryServer
	{
	}
}
