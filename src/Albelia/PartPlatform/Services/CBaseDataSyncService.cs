/*
 * Declares OnNextPublishEvent, a parameterless callback visible only inside this assembly, and
 * SDataSyncService, which pairs a brand publish service with a remote partition subscribe service.
 */
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    internal delegate void OnNextPublishEvent();

    /// <summary>
    /// 数据同步服务器端集合
    /// </summary>
    public struct SDataSyncService
    {
        /// <summary>
        /// 品牌发布服务
        /// </summary>
        public IBaseBrandPublishService PublishSvc;

        /// <summary>
        /// 订阅操作服务
        /// </summary>
        public IRemotePartitionSubscribeService SubscribeSvc;
    }
}
