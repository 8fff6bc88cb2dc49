using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.ExpertSystem;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Walks the fact items of a rule.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRuleFactItemIterator
    {
        RuleFactItem Next();
        bool HasNext();
        void Remove();
        void ReSet();
    }
}
