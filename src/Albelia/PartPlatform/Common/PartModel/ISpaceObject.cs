/*
 * Contract shared by ISpace and ISpaceSplitter. It covers outer and inner bounds and sizes, an
 * untyped Tag and a persisted string tag, orientation and parent, and a set of parts kept under
 * string names. Parts can be added, cleared, fetched as a list or singly by name, and removed one
 * at a time. A caller can query CanDelete before calling Delete.
 */
using System.Collections.Generic;


namespace Albelia.PartPlatform.Common.PartModel
{
    public interface ISpaceObject : IPartPersistent
    {
        double Width { get; }
        double Height { get; }
        double Depth { get; }
        double Left { get; }
        double Right { get; }
        double Top { get; }
        double Bottom { get; }
        double Front { get; }
        double Back{ get; }
        double InnerLeft { get; }
        double InnerTop { get; }
        double InnerRight { get; }
        double InnerBottom { get; }
        double InnerWidth { get; }
        double InnerHeight { get; }
        double InnerDepth { get; }
        double SpaceWidth { get; }
        double SpaceHeight { get; }
        double SpaceDepth { get; }

        object Tag { get; set; }
        string PersistentTag { get; set; }
        eDivideOrientation Orientation { get; }
        Space Parent { get; }

        /// <summary>
        /// AddPart and ClearPart return an int, and GetPart returns a concrete List of IPart, while
        /// PartList exposes only an IList of IPart.
        /// </summary>
        int AddPart(string strPartName, IPart APart);

        int ClearPart(string strPartName);

        System.Collections.Generic.List<IPart> GetPart(string strPartName);

        IPart FirstPart { get; set; }

        IPart GetFirstPartByName(string strPartName);

        System.Collections.Generic.IList<IPart> PartList { get; }

        SpaceSplitter LeftSide { get; }
        SpaceSplitter TopSide { get; }
        SpaceSplitter RightSide { get; }
        SpaceSplitter BottomSide { get; }

        bool CanDelete();
        bool Delete();

        /// <summary>
        /// Takes the parent part that the sub-parts are to be bound to again.
        /// </summary>
        void RestoreBindSubPart(IPart AParentPart);

        bool DelePart(IPart APart);
    }
}
