/*
 * Indexed parameter items tied to the designer definition they belong to.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerParamObject
    {
        IDesignerDefine DesignerDefine { get; }

        int Count { get; }

        IDesignerParamItem this[int AIndex] { get; }
    }
}
