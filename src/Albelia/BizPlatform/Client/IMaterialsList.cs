/*
 * A read-only list of materials over COM: a Count and an index getter only.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialsList
    {
        #region 属性
        int Count { get; }
        IMaterials this[int AIndex] { get; }
        #endregion
    }
}
