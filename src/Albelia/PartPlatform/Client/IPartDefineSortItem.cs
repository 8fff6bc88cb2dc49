/*
 * Flat record of one part-define sort: caption, code, ID, parent ID and minor index. It holds an
 * indexed set of part definitions that can be searched by ID, added to and removed from.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartDefineSortItem
    {
        string Caption { get; set; }

        string Code { get; set; }

        int Count { get; }

        bool HasChildren { get; set; }

        string ID { get; set; }

        int MinorIndex { get; set; }

        IPartDefine this[int AIndex] { get; }

        string ParentID { get; set; }

        bool FindPartDefine(string id, out IPartDefine define);

        void AddPartDefine(IPartDefine APartDefine);

          void RemovePartDefine(IPartDefine APartDefine);

    }
}
