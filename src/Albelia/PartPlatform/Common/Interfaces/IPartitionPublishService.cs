using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     分割的发布服务
    /// </summary>
    public interface IPartitionPublishService : IBaseBrandPublishService, IBasePublishService, IService, IPagingQueryService
    {
        /// <summary>
        /// 通过IOrganization接口查询数据库中的所有品牌，并构建品牌数据包提供给远程调用者
        /// </summary>
        /// <param name="ASysData">远程调用信息</param>
        byte[] GetBrandList(ref byte[] ASysData);

        // One member for the GetUpdateAmount both bases declare
        new bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData);
    }
}
