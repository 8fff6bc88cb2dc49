/*
 * The COM dual interface for brand version lookup, editing, edit checks and publishing,
 * implemented by CBrandAppProvider.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBrandAppProvider
    {
        IBrandVersion FindBrandVersion(string ABrandID);
        bool EditBrand(string ABrandID);
        bool IsEnableEdit(string ABrandID);
        bool BrandPublish(string ABrandID);
    }
}
