/*
 * Read-only, index-based access to department-role links, with a count.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public interface IDeptRoleList
    {
        int Count { get;}
        /// <summary>
        /// 部门关联角色清单
        /// </summary>
        /// <param name="index"></param>
        IDeptRole this[int index] { get;}
    }
}
