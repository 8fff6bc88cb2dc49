/*
 * Adds a GetBrandVersion overload that returns nothing and passes its answer through ARequestData,
 * beside the inherited one returning a long.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     使用远程过程调用的订阅者订阅发布者的数据的接口
    /// </summary>
    public interface IRemotePartitionSubscribeService : Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2
    {
        void GetBrandVersion(String ABrandID, ref byte[] ARequestData, ref byte[] ASysData);
    }
}
