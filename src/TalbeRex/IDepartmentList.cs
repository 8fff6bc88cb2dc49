/*
 * Read-only, index-based access to departments, with a count.
 */
using quaveTia.Common;
using Albelia.Common;
namespace TalbeRex
{
    public interface IDepartmentList
    {
        int Count { get;}

        IDepartmentDefine this[int index] { get; }
    }
}
