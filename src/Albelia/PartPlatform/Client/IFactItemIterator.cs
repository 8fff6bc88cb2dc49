/*
 * Iterator over FactItem entries: HasNext and Next step through them, Remove drops an entry, and
 * ReSet restarts the walk.
 */
using Albelia.PartPlatform.Client.ExpertSystem;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 根事实项迭代器
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFactItemIterator
    {
        FactItem Next();

        bool HasNext();

        void Remove();

        void ReSet();
    }
}
