/*
 * COM-visible dual interface for an indexed collection of structure items, with deletion by item
 * or by index and lookup through both the indexer and Items.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartStructModel
    {
        void Add(IPartStructItem APartStructItem);

        int Count { get; }

        void Delete(IPartStructItem APartStructItem);

        void Delete(int AIndex);

        IPartStructItem this[int AIndex] { get; }

        IPartStructItem Items(int AIndex);
    }
}
