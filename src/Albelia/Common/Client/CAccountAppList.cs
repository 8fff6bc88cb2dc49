using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// AccountApp对象的列表
    /// </summary>
    public class CAccountAppList : CBaseListEx<CAccountApp>
    {
    }
}
