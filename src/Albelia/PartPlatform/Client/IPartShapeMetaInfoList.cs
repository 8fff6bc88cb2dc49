using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The shape plugins found in an assembly.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartShapeMetaInfoList
    {
        int Count { get; }
        IPartShapeMetaInfo this[int AIndex] { get; }
    }
}
