using System;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     价格数据订阅服务
    /// </summary>
    public interface IPriceSubscribeService : IBaseSubscribeService, quaveTia.Common.Interfaces.IDataSubscribeService, IService
    {
        /// <summary>
        /// Returns nothing and takes no brand, so any output comes back by replacing the two ref
        /// arrays.
        /// </summary>
        void SyncDBSchema(ref byte[] ARequestTableData, ref byte[] ASysData);

        /// <summary>
        /// 获取本地指定品牌价格数据的版本号
        /// </summary>
        /// <param name="ABrandID">品牌</param>
        /// <param name="ASysData">远程服务调用信息</param>
        long GetBrandVersion(String ABrandID, ref byte[] ASysData);

        /// <summary>
        /// 恢复价格数据.
        /// </summary>
        bool RevertBrandPrice(byte[] AData, ref byte[] ASysData);

        /// <summary>
        /// 使用指定的品牌和版本号来设置指定品牌的数据基准版本号
        /// </summary>
        /// <param name="ABrandID">指定品牌号</param>
        /// <param name="AVersion">版本号</param>
        bool UpdateLocalBrandVersion(String ABrandID, long AVersion, ref byte[] ASysData);
    }
}
