/*
 * Declares the dual COM interface for brand tool clients, adding the brand provider and part
 * platform accessors and login and logout to IPartApplication.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBrandApplication : IPartApplication
    {
        IBrandAppProvider BrandAppProvider
        {
            get;
        }

        IPartPlatform PartPlatform
        {
            get;
        }

        bool Login(string sKey);

        bool Logout();
    }
}
