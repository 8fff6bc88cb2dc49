/*
 * Read-only name and description metadata for one designer sector.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerSectorMetaInfo
    {
        string Name { get;}

        string  Description{ get;}

    }
}
