/*
 * A read-only list of part documents over COM: a Count and an index getter only.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartDocList
    {
        #region 属性
        int Count { get; }
        IPartDocument this[int AIndex] { get; }
        #endregion
    }
}
