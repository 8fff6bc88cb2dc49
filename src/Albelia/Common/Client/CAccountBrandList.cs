/*
 * Typed list holding CAccountBrandDefine objects, with all behaviour inherited from CBaseListEx.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
    public class CAccountBrandList : CBaseListEx<CAccountBrandDefine>
    {
    }

}
