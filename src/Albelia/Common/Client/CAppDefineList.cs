/*
 * Typed lists for CAppMac and CAppDefine objects, relying wholly on CBaseListEx.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
	public class CAppMacList : CBaseListEx<CAppMac>
	{
	}

	public class CAppDefineList : CBaseListEx<CAppDefine>
	{
	}
}
