using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The user's own brand ("CustomerBrand"): its styles and material colours.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserBrand
    {
        IProductStyleManager ProductStyles { get; }
        IUsrMaterialColor[] GetMaterialColorList();
        bool SyncMaterialColor();
        IProductStyleList GetStyleList(string ABrandID);
    }
}
