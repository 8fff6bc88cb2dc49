using quaveTia.Common;


namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 品牌下载服务接口
    /// </summary>
    public interface IBrandDownloadService : IBasePublishService, quaveTia.Common.Interfaces.IPagingQueryService 
    {
        /// <summary>
        /// 品牌列表获取
        /// </summary>
        /// <param name="ASysData">处理结果</param>
        /// <returns>处理成功的品牌列表</returns>
        byte[] GetBrandList(ref byte[] ASysData);
    }
}
