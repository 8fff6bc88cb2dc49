/*
 * COM-visible dual interface, read-only throughout, that describes a shape through its program
 * meta info and a counted, indexed set of parameter meta infos.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartShapeMetaInfo
    {
        IProgramMetaInfo ProgramInfo { get; }
        int ParamCount { get; }
        IShapeParamMetaInfo this[int AIndex] { get; }
        IShapeParamMetaInfo Params(int AIndex);
    }
}
