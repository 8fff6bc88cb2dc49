/*
 * Declares the part-property contracts, which report errors through a CErrorMsg passed by
 * reference, not through ASysData.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	/// <summary>部件属性 (026 CPartPropService, CBizPartPropManager).</summary>
	public interface IPartPropService : IService
	{
		bool Add(ref byte[] AVdata, ref CErrorMsg AErrorObj);

		byte[] QueryPartProp(string APartID, ref CErrorMsg AErrorObj);

		bool Save(byte[] AVdata, ref CErrorMsg AErrorObj);
	}
}
