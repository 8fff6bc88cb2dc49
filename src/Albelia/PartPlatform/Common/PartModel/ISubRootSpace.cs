/*
 * Extends the space contract with deleting a splitter or a child space, hit tests at a point that
 * pass any found object back by ref, and three overloads for collecting sub-parts.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface ISubRootSpace : ISpace
    {
        bool DeleteSplitter(SpaceSplitter ASplitterObj);
        bool DeleteSpace(Space ASpaceObj);

        bool HitBorder(double X, double Y);
        bool FindSpace(double X, double Y, ref Space ASpaceObj);
        bool FindSplitter(double X, double Y, ref SpaceSplitter ASplitterObj);

        void GetSubParts(IPart APart);//子空间类取子板件
        void GetSubParts(AddPart addpart);//子空间类取子板件
        void GetSubParts(ISpace ASpace, AddPart addpart);//子空间类取子板件
    }
}
