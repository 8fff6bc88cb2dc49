/*
 * A material record over COM with a settable code and name and nothing else.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterials
    {
        #region 属性
        string Code { get; set; }
        string Name { get; set; }
        #endregion
    }
}
