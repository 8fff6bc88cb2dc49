using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.ExpertSystem;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Walks a list of rules.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRuleIterator
    {
        Rule Next();
        bool HasNext();
        void Remove();
        void ReSet();
    }
}
