using System;
using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     用于发布拆分数据的订阅服务接口
    /// </summary>
    public interface IPartitionSubscribeServiceV2 : IBaseSubscribeService, quaveTia.Common.Interfaces.IDataSubscribeService, IService
    {
        /// <summary>
        /// 通过品牌号获取服务器上这个品牌最新的版本号
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ASysData">远程调用的信息</param>
        long GetBrandVersion(String ABrandID, ref byte[] ASysData);

        /// <summary>
        /// 使用指定的数据通知订阅方发布了新版本的分割数据
        /// </summary>
        bool PublishBrandVersion(byte[] AData, ref byte[] ASysData);
    }
}
