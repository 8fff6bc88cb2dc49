using System;
using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     价格数据的发布服务
    /// </summary>
    public interface IPricePublishService : IBasePublishService, IService, IPagingQueryService
    {
        /// <summary>
        /// 收集价格分等数据信息
        /// </summary>
        byte[] RequestPriceGradeData(String ABrandID, ref byte[] ASysData);

        /// <summary>
        /// 将部件价格格式转换到部件零件结构上
        /// </summary>
        byte[] RevertComponentPrice(String ABrandID, byte[] AComponentIDData, ref byte[] ASysData);
    }
}
