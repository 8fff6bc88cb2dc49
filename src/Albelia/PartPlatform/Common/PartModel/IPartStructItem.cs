/*
 * COM-visible dual interface for one item of a part structure, which links a parent define to an
 * element define. It carries naming, ordering, condition, display and wildcard settings and holds
 * the property expressions for each property name. ReplaceElementDefine swaps in a new element
 * define and reports the outcome as a bool.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartStructItem
    {
        int Order { get; set; }
        bool IsTempVariable { get; set; }
        string TempVariableName { get; set; }
        IPropExpression AddPropExpression(string APropName);
        string ExistCondtions { get; set; }
        bool IsShow { get; set; }
        IPartDefine ParentDefine { get; }
        IPartDefine ElementDefine { get; }
        IPropertyExpressionList PropExpressions { get; }
        bool IsWildcard { get; set; }
        string Remark { get; set; }
        string Name { get; set; }
        string DisplayName { get; set; }
        string PropName { get; set; }
        bool ReplaceElementDefine(IPartDefine ANewElementDefine);
    }
}
