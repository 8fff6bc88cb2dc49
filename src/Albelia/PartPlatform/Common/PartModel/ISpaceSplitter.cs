/*
 * Contract for a splitter with an editable position and thickness that exposes two spaces, Space1
 * and Space2.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface ISpaceSplitter : ISpaceObject, IPartPersistent
    {
        double Pos { get; set; }
        double Thickness { get; set; }
        double SpaceSize { get; }
        Space Space1 { get; }
        Space Space2 { get; }
    }
}
