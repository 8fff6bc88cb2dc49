/*
 * Declares a subscription service on quaveTia.Common.IService. Each operation comes with and
 * without a brand identifier, and data passes as byte arrays, returned through ref parameters;
 * only Nothing returns a value, an int.
 */
using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IBaseSubscribeService : quaveTia.Common.IService
    {
        void GetPublishTableLastTime(ref byte[] ARequestTableData, ref byte[] ASysData);

        void GetPublishTableLastTime(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData);
        void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData);

        void ExecCommit(string ABrandID, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData);

        int Nothing();

    }
}
