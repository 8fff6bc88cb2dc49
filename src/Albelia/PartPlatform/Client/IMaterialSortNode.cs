/*
 * Node in the material color sort tree. Child nodes and colors are loaded on demand through
 * LoadChildren and LoadColorList before Children and Colors are used. Level, MajorIndex and
 * MinorIndex give the node's position, which MoveUp, MoveDown, UpLevel and DownLevel change.
 */
using System;
using quaveTia.Client.Common;
using quaveTia.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialSortNode
    {
        string ID { get; }
        string Code { get; set; }
        IMaterialSortNode Children(int Aindex);
        IMaterialColor Colors(int Index);
        int ColorCount { get;}
        bool HasChildren { get;}
        bool LoadChildren();
        bool LoadColorList();
        IMaterialSortNode AddChild(String ACaption, String ACode);
        bool SaveNode();
        bool RemoveChild(IMaterialSortNode  ANode);
        bool AddColor(IMaterialColor AColor);
        bool SaveColor(IMaterialColor AMaterialColor);
        bool RemoveColor(IMaterialColor AColor);
        CMaterialColor CreateMaterialColor();

        string Caption { get; set; }

        int Level { get; }

        int MajorIndex { get; }

        int MinorIndex { get; }
        int ChildCount { get; }
        bool MoveUp();
        bool MoveDown();
        bool UpLevel();
        bool DownLevel();
    }
    
    
}
