using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A material colour of the user's own brand.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUsrMaterialColor
    {
        string Code { get; set; }
        string Name { get; set; }
    }
}
