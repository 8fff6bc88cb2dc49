/*
 * List of CAppDefine items with no members beyond those of CBaseListEx.
 */
using quaveTia.Common;

namespace TalbeRex
{
    public class CAppDefineList : CBaseListEx<CAppDefine>
    {
    }
}
