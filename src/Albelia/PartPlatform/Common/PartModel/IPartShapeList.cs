/*
 * COM-visible dual interface for a list of part shapes, with indexed reads, Add and Clear, plus a
 * Path shape that can be set separately.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartShapeList
    {
        int Count { get; }
        IPartShape this[int AIndex] { get; }
        IPartShape Shapes(int AIndex);
        IPartShape Path { get; set; }

        void Add(IPartShape AShape);
        void Clear();
    }
}
