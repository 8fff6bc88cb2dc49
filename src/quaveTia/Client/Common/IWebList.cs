/*
 * Declares a dual COM interface that returns strings looked up by key, with separate members for
 * raw URLs and for the addresses of specific dialogs.
 */
using System.Runtime.InteropServices;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 网页数据管理器
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWebList
    {
        /// <summary>
        /// 数量
        /// </summary>
        int Count { get; }

        string Find(string AKey);

        string FindRawURL(string AKey);

        string GetLoginADURL();

        string GetBokSearchDlgADURl(string AKey);

        string GetBrandDownloadDlgADURl();
    }
}
