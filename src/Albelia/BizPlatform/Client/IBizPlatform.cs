/*
 * Gathers the project, order and customer managers and the part platform behind one COM-dual
 * object. It also exposes a read-only connection string, settable bin and platform paths, and the
 * current user name.
 */
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBizPlatform
    {
        IProjectManager ProjectManager { get;}
        IOrderManager OrderManager { get;}
        ICustomerManager CustomerManager { get;}
        Albelia.PartPlatform.Client.IPartPlatform PartPlatform { get;}

        string DBConnectionString { get; }

        string BinPath { set; get; }
        string BizPlatformPath { set; get; }
        string PartPlatformPath { set; get; }
        /// <summary>
        /// 当前操作用户名称
        /// </summary>
        string UserName { get; }
    }
}
