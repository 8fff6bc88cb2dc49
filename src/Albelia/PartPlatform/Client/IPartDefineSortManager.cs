/*
 * Contract for a brand's part define sort tree and the part defines filed under its sorts. Most
 * members take an IErrorMsg by reference and report through a bool or returned object.
 */
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The part define sorts of a brand and the part defines filed under them.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartDefineSortManager
    {
        bool Add(IPartDefineSortItem APartDefineSortItem, ref IErrorMsg AErrorObj);
        /// <summary>
        /// Removal takes a tree node, while Add and Save take a sort item.
        /// </summary>
        bool Remove(IPartDefineSortNode ASortNode, ref IErrorMsg AErrorObj);
        bool Save(IPartDefineSortItem APartDefineSortItem, ref IErrorMsg AErrorObj);
        IPartDefineSortItem GetPartDefineSortItem(string ASortID, ref IErrorMsg AErrorObj);
        IPartDefineSortItem[] GetList(string AParentSortID, ref IErrorMsg AErrorObj);
        IPartDefine[] GetPartDefineList(string ASortID, ref IErrorMsg AErrorObj);
        bool AddPartDefine(string ASortID, IPartDefine APartDefine, ref IErrorMsg AErrorObj);
        bool UpdatePartDefine(IPartDefine APartDefine, ref IErrorMsg AErrorObj);
        bool RemovePartDefine(IPartDefine APartDefine, ref IErrorMsg AErrorObj);
        IPartDefine CreatePartDefine();
        /// <summary>
        /// Moves a part define from one sort to another given both sort IDs; unlike most members
        /// here, it takes no error object.
        /// </summary>
        bool UpdatePartDefineSort(IPartDefine APartDefine, string AOldSortID, string ANewSortID);
    }
}
