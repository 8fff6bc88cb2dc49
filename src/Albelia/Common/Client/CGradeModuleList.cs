/****
 * 权限列表类
 ****/

using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// Typed CBaseListEx of CGradeModule items; adds no members.
    /// </summary>
    public class CGradeModuleList : CBaseListEx<CGradeModule>
    {
        public CGradeModuleList()
            : base()
        { }

    }
}
