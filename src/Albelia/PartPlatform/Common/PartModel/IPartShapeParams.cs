/*
 * COM-visible dual interface for read-only, indexed access to shape parameter items, counted by
 * ParamCount; it has the same members as IPartShapeParamList.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartShapeParams
    {
        int ParamCount { get; }
        IPartShapeParamItem this[int AIndex] { get; }
        IPartShapeParamItem Params(int AIndex);
    }
}
