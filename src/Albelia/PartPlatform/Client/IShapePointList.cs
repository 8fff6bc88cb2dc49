using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The points of a shape.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IShapePointList
    {
        int Count { get; }
        void AddPoint(double x, double y, double z);
        IShapePoint GetPoints(int AIndex);
    }
}
