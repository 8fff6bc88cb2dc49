using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// An object that reads and writes itself through an IStreamEx.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPersistenceEx
    {
        void ReadStream(IStreamEx AStream);
        void WriteStream(IStreamEx AStream);
    }
}
