/*
 * Receives parts together with a quantity; IDesignerPlugin.SetProductList is given one of these.
 */
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 产品添加器
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartAdder
    {
        void AddPart(IPart APart, int Amount);
    }
}
