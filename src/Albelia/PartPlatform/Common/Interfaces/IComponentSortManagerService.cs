/*
 * Declares the component sort contracts by brand: add, remove by sort ID and save answer bool, and
 * the queries return byte arrays for a parent's children, all sorts, or LoadByCalculatePrice. The
 * ILocal interfaces extend both unchanged.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IComponentSortManagerService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Remove(string ABrandID, string ASortID, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);
	}

	public interface IComponentSortQueryService : IService
	{
		byte[] GetChildList(string ABrandID, string AParentSortID, ref byte[] ASysData);

		byte[] Load(string ABrandID, ref byte[] ASysData);

		byte[] LoadByCalculatePrice(string ABrandID, ref byte[] ASysData);
	}

	public interface ILocalComponentSortManagerService : IComponentSortManagerService
	{
	}

	public interface ILocalComponentSortQueryService : IComponentSortQueryService
	{
	}
}
