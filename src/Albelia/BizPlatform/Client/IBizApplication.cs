/*
 * Declares the application entry point as a COM-dual interface: read-only server info strings, a
 * key-based Login with Logout, and access to the business platform and web list objects.
 */
using System.Runtime.InteropServices;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Client.Services;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBizApplication
    {
        string AccountsServerInfo { get; }
        string PartServerInfo { get;}
        string BizServerInfo { get;}

        bool Login(string sKey);
        bool Logout();

        IBizPlatform BizPlatform { get; }
        IWebList WebList { get; }
    }
}
