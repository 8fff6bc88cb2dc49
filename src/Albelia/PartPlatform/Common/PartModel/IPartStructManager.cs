/*
 * COM-visible dual interface for keeping part structure items. Add builds an item from a brand,
 * its names and its parent and element defines, and items are read by index and removed by
 * reference or by position. SaveStructItem stores a single item, and GetPartStructModel passes the
 * structure model for a part define back through an out parameter.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartStructManager
    {
        IPartStructItem Add(string ABrandID,
                         string AName,
                        string ADisplayName,
                        string APropName,
                        IPartDefine AParentDefine,
                        IPartDefine AElementDefine);

        int Count { get; }

        void GetPartStructModel(IPartDefine APartDefine, out IPartStructModel AModel);

        bool Remove(IPartStructItem APartStructItem);

        bool RemoveAt(int AIndex);

        bool SaveStructItem(IPartStructItem APartStructItem);

        IPartStructItem this[int AIndex] { get; }
    }
}
