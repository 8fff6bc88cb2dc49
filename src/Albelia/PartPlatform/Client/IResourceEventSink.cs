using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Told by the resource manager when a resource it asked for has arrived.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResourceEventSink
    {
        void ResourceChange(int AHandle, string AResID, string AResPath);
    }
}
