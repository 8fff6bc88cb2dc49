using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     收集某品牌的价格数据.
    /// </summary>
    public interface IPriceCollectService : IBasePublishService, IService
    {
        /// <summary>
        /// 获取需要进行收集的数据表的列表.
        /// </summary>
        /// <param name="ABrandID">品牌号</param>
        /// <param name="SysData">日期信息.</param>
        /// <returns>返回表的列表.</returns>
        byte[] GetTableList(string ABrandID, ref byte[] SysData);
    }
}
