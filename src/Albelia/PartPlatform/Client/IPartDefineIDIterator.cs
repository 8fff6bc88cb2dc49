using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Walks a list of part define IDs.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartDefineIDIterator
    {
        string Next();
        bool HasNext();
        void Remove();
        void ReSet();
    }
}
