using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The part platform's resources (pictures, models), downloaded from the resource site on demand.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResourceManager
    {
        bool GetResourceFile(int AHandle, string AResID, out string AResFile);
        void SinkResourceEvent(IResourceEventSink ASink);
        void UnSinkResourceEvent(IResourceEventSink ASink);
    }
}
