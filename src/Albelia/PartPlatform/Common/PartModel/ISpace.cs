/*
 * Contract for a space that can be split into child spaces separated by splitters along an
 * eDivideOrientation. The split can be given by a count, by string scales or by a CSplitFactors
 * set. The space also exposes its inner size and position, two bounding splitters, back and front
 * sub-root spaces, a scale string, and an inner thickness for each side.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface ISpace : ISpaceObject, IPartPersistent
    {
        int SubSpaceCount { get; }
        int SplitterCount { get; }
        double InnerSize { get; }
        double InnerPos { get; }
        double Size { get; }
        SpaceSplitter Side1 { get; }
        SpaceSplitter Side2 { get; }
        ISubRootSpace BackSpace { get; }
        ISubRootSpace FrontSpace { get; }

        void Clear();
        /// <summary>
        /// Every Split overload takes the splitter thickness, the orientation and a flag for
        /// merging into the parent when the orientation matches; the overloads differ only in how
        /// the division is given.
        /// </summary>
        void Split(int ACount, double ASplitterThickness,
                   eDivideOrientation AOrientation, bool AMergeToParentWhenSameOrientation);
        void Split(string[] ASacles,
                   double ASplitterThickness,
                   eDivideOrientation AOrientation,
                   bool AMergeToParentWhenSameOrientation);
        void Split(CSplitFactors AScaleFactors,
                   double ASplitterThickness,
                   eDivideOrientation AOrientation,
                   bool AMergeToParentWhenSameOrientation);
        int IndexOfChild(Space ASpaceObj);
        void SplitVert(int ACount, double ASplitterThickness, bool ASplitParentWhenSameOrientation);
        void SplitHorz(int ACount, double ASplitterThickness, bool ASplitParentWhenSameOrientation);
        /// <summary>
        /// Child spaces and splitters are read by index, and SubSpaceCount and SplitterCount give
        /// how many of each there are.
        /// </summary>
        Space GetChildSpaces(int AIndex);
        SpaceSplitter GetSplitters(int AIndex);

        string ScaleStr { get; set; }
        void AdjustChildSpaceSize();
        void SetInnerSideThickness(eSpaceSide ASide, double AValue);
        double GetInnerSideThickness(eSpaceSide ASide);
    }
}
