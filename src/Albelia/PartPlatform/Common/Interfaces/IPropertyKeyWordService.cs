/*
 * Declares the property keyword contracts, which carry no brand ID: writes answer bool, IsKeyWord
 * answers bool for one keyword, and Load returns a byte array. Of the two ILocal interfaces, only
 * the query one adds a member, QueryByGroup.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	public interface IPropertyKeyWordService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool Remove(string AKeyWord, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);
	}

	public interface IPropertyKeyWordQueryService : IService
	{
		bool IsKeyWord(string AKeyWord, ref byte[] ASysData);

		byte[] Load(ref byte[] ASysData);
	}

	public interface ILocalPropertyKeyWordService : IPropertyKeyWordService
	{
	}

	public interface ILocalPropertyKeyWordQueryService : IPropertyKeyWordQueryService
	{
		byte[] QueryByGroup(string AGroupID, ref byte[] ASysData);
	}
}
