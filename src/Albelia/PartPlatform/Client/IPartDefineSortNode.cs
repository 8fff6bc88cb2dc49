/*
 * Contract for one node of a part define sort tree. Child nodes are reached by index through
 * Children, and the node's own part defines through PartDefines. Both kinds have explicit load
 * calls and counts. A node reports its level and major and minor indexes, and can be moved up,
 * down or across levels.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A node of a brand's part define sort tree, with the part defines filed under it.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartDefineSortNode
    {
        string ID { get; }
        string Code { get; set; }
        string Caption { get; set; }
        bool HasChildren { get; }
        int ChildCount { get; }
        int Level { get; }
        int MajorIndex { get; }
        int MinorIndex { get; }
        IPartDefineSortNode Children(int AIndex);
        bool LoadChildren();
        /// <summary>
        /// Takes the new child's code, caption and insertion index and returns the created child
        /// node.
        /// </summary>
        IPartDefineSortNode AddChild(string ACode, string ACaption, int AIndex);
        bool SaveNode();
        bool RemoveChild(IPartDefineSortNode ANode);
        int PartDefineCount { get; }
        bool LoadPartDefine();
        IPartDefine PartDefines(int AIndex);
        IPartDefine CreatePartDefine();
        bool AddPartDefine(IPartDefine APartDefine);
        bool SavePartDefine(IPartDefine APartDefine);
        bool RemovePartDefine(IPartDefine APartDefine);
        bool MoveUp();
        bool MoveDown();
        bool UpLevel();
        bool DownLevel();
    }
}
