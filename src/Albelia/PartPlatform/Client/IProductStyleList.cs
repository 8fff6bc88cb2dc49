using System.Runtime.InteropServices;
using System.Collections;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A list of product styles, read through a cursor (RecNo) or by index.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProductStyleList
    {
        int Count { get; }
        IProductStyle this[int AIndex] { get; }
        int RecNo { get; set; }
        void GetStyleAndMove(out IProductStyle AStyleDefine);
        void EOF(out bool AEof);
        void Clear();
    }
}
