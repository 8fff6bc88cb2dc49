/*
 * COM-visible dual interface giving the read-only name, display name and description of one shape
 * parameter.
 */
using System.Runtime.InteropServices;


namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IShapeParamMetaInfo
    {
        string Name { get; }
        string DisplayName { get; }
        string Description { get; }
    }
}
