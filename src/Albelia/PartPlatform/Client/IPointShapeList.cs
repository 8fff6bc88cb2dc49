/*
 * Declares a list of point shapes that can be read, added to and removed from.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A list of point shapes.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPointShapeList
    {
        int Count { get; }
        IPointShape this[int AIndex] { get; }
        /// <summary>
        /// Add and Remove take shape objects; RemoveAt takes a position that is valid from 0 to
        /// Count minus 1.
        /// </summary>
        void Add(IPointShape AShape);
        void Clear();
        void Remove(IPointShape AShape);
        void RemoveAt(int AIndex);
    }
}
