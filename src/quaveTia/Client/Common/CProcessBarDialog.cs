/*
 * Declares internal callback signatures for login completion, catalog loading, login-mode
 * adjustment and a parameterless web page event.
 */
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using System.Data;
using System.Web;
using System.Web.UI;

namespace quaveTia.Client.Common
{
    internal delegate void LoginCompletedEvent(bool IsOk, byte[] AServerInfo, byte[] AErrorData, DataTable ATable);

    internal delegate void LoadCatalogCompletedEvent(bool IsOk,byte[] AServerInfo);

    internal delegate void OnAdjustLoginModeEvent(ESysUserType AUserType, bool AIsLocalLogin);

    internal delegate void WebPageEvent();
}
