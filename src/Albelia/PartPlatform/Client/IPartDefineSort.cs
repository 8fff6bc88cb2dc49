/*
 * Tree of part-define sort nodes. Roots are reached by index, and Load fills the children of a
 * given parent. Nodes can be added by code and caption, or at a position, and saved or removed.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartDefineSort
    {
        bool Load(IPartDefineSortNode AParentNode);
        IPartDefineSortNode Add(String ACode, String ACaption, IPartDefineSortNode AParent);
        IPartDefineSortNode Add(IPartDefineSortNode AParent, int index);
        bool SaveNode(IPartDefineSortNode ANode);
        bool Remove(IPartDefineSortNode ANode);
        int RootCount { get; }
        IPartDefineSortNode RootItems(int I);
        /// <summary>
        /// Moves a part definition from its old sort node to a new one.
        /// </summary>
        bool UpdatePartDefineSort(IPartDefine APartDefine, IPartDefineSortNode AOldNode,
            IPartDefineSortNode ANewSortNode);
    }
}
