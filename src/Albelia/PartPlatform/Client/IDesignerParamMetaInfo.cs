/*
 * Read-only metadata for one designer parameter: its name, value type and description.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 设计引擎参数元数据
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerParamMetaInfo
    {
        string Name { get; }

        ParamValueType ValueType { get; }

        string Description { get; }

    }
}
