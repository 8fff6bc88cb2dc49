/*
 * Contract for a frame held as six read-write double properties.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface ISpaceFrame
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        double XLen { get; set; }
        double YLen { get; set; }
        double ZLen { get; set; }
    }
}
