/*
 * Exposes a COM-dual list of quote parts: Add, Count with an index getter, and Contains and
 * IndexOf lookups; the interface declares no removal.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 报价零件列表
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBizPartList
    {
        #region 添加，获取数量，按索引取项
        void Add(IBizPart AExPart);

        int Count { get; }
        IBizPart this[int AIndex] { get; }

        bool Contains(IBizPart ABizPart);
        int IndexOf(IBizPart ABizPart);

        #endregion
    }
}
