/*
 * A read-only list of document areas over COM, exposing only a Count and an index getter.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 区域文档列表接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocAreaList
    {
        #region 属性

        int Count { get; }
        IDocumentArea this[int AIndex] { get; }
        #endregion
    }
}
