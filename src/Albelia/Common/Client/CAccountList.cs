/*
 * Typed CBaseListEx collection of CAccountDefine items, adding only a parameterless constructor.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
    public class CAccountList : CBaseListEx<CAccountDefine>
    {
        public CAccountList()
            : base()
        {
        }
    }
}
