using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A point of a shape.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IShapePoint
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }
}
