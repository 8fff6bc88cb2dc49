/*
 * Gives read-only, index-based access to IBizPartProperty items over COM, through a Count and an
 * indexer only.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBizPartPropList
    {
        #region 查询属性数量
        int Count { get; }
        #endregion

        #region 按索引查询属性
        IBizPartProperty this[int AIndex] { get; }
        #endregion
    }
}
