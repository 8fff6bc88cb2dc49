/*
 * Typed list of CUserDeviceInfo objects built on CBaseListEx.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
	public class CUserDeviceInfoList : CBaseListEx<CUserDeviceInfo>
	{
		public CUserDeviceInfo FindObject(string ADeptCode)
		{
			return null;
		}
	}
}
