using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The plugins found in an assembly.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProgramMetaInfoList
    {
        int Count { get; }
        IProgramMetaInfo this[int AIndex] { get; }
    }
}
