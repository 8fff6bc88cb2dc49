/*
 * Read-only view of one parameter together with its indexed property-editor value items; only
 * Defvalue and IsShow can be set. CDesignerParamItem implements it and returns null for
 * out-of-range indexes.
 */
using Albelia.PartPlatform.Common;

using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 参数最小单元样式
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerParamItem
    {
        int Count { get; }


        IPropEditorValueItem this[int AIndex] { get; }

 

        string Name { get;}

        string DisplayName { get; }

        ParamValueType ValueType { get; }

        object Defvalue { get; set; }

        string Description { get; }

        bool IsShow { get; set; }
    }
}
