using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 对UDP提供数据访问的接口
    /// </summary>
    public interface IFactoryDataPublishService : quaveTia.Common.IService
    {
        /// <summary>发布本地数据库的记录到UDP数据库里
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ASysData">错误信息</param>
        /// <returns>发布成功返回True,否则返回False</returns>
        bool PublishData(string ABrandID, ref byte[] ASysData);
    }
}
