/*
 * Definition of one designer engine parameter. The name and description are read-only, while the
 * display name, default value, editor ID, value type and visibility can be edited. Save persists
 * those edits.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 设计引擎参数定义
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerParamDefine
    {
        string Name { get;  }


        string DisplayName { get; set; }


        object DefaultValue { get; set; }

        string EditorID { get; set; }


        ParamValueType ValueType { get; set; }

        string Description { get; }


        bool IsShow { get; set; }

        bool Save();



    }
}
