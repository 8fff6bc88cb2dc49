using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 品牌数据发布服务的基础接口: a brand sync (029 CBrandDataSync) asks it for the update amount and
    /// reads its data page by page.
    /// </summary>
    public interface IBaseBrandPublishService : IPagingQueryService, IService
    {
        bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData);
    }
}
