/*
 * Declares a batch commit contract whose members return nothing and pass results back only through
 * the request-table and system buffers held by reference.
 */
using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     批量数据提交服务
    /// </summary>
    public interface IPriceCommitService : IService
    {
        void GetServerTableLastTime(String ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData);

        void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData);

    }
}
