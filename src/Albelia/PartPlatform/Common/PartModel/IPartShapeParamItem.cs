/*
 * COM-visible dual interface exposing a read-only name and double value for one shape parameter.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartShapeParamItem
    {
        string Name { get; }
        double Value { get; }
    }
}
