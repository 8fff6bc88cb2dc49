/*
 * Declares a COM-visible dual interface for managing part shape definitions: reading them by
 * index, adding one from a shape's meta info, saving and removing them, and editing their
 * parameter definitions and path points. It can also produce a shape list, and the edit operations
 * report their outcome as a bool.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartShapeDefineManager
    {
        int Count { get; }
        /// <summary>
        /// The indexer and Items share the same int-index signature, so COM clients get a named
        /// method for the same kind of lookup.
        /// </summary>
        IPartShapeDefine this[int AIndex] { get; }
        IPartShapeDefine Items(int AIndex);

        IPartShapeDefine AddShapeDefine(IPartShapeMetaInfo AMetaInfo);
        IPartShapeDefine ShapePath { get; }

        bool RemoveShapeDefines();
        bool SaveShapeDefine(IPartShapeDefine AShapeDefine);
        bool RemoveShapeDefine(IPartShapeDefine AShapeDefine);

        bool SaveShapeParamDefine(IPluginParamDefine AShapeParamDefine);
        bool RemoveShapePathPoint(IPluginParamDefine APointParamDefine);
        /// <summary>
        /// Each coordinate of the new path point is passed as a formula string, not as a number.
        /// </summary>
        bool AddShapePathPoint(string AXFormula, string AYFormula, string AZFormula);
        bool RemoveShapeParamDefine(IPartShapeDefine AShapeDefine, IPluginParamDefine AShapeParamDefine);
        IPartShapeList CreatePartShapes();
    }

}
