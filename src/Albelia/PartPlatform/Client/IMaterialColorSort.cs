/*
 * Tree of material sort nodes. Roots are reached by index, and Load fills the children of a given
 * parent. Nodes can be added by code and caption under a parent, or at a position, and removed
 * again.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialColorSort
    {
        bool Load(IMaterialSortNode AParentNode);
        IMaterialSortNode Add(String ACode, String ACaption, IMaterialSortNode AParent);
        IMaterialSortNode Add(IMaterialSortNode AParent, int AIndex);
        bool SaveNode(IPartDefineSortNode ANode);
        bool Remove(IMaterialSortNode AItem);
        int RootCount { get; }
        IMaterialSortNode RootItems(int index);
    }
}
