using System.Runtime.InteropServices;
using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Answers the size list of a product style.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStyleSizeQuery
    {
        IClientDataTable QueryStyleSize(IProductStyle AProductStyle);
    }
}
