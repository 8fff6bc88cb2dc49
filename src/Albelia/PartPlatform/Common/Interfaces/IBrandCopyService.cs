namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 品牌拷贝服务
    /// </summary>
    public interface IBrandCopyService : quaveTia.Common.IService
    {
        /// <summary>
        /// 拷贝品牌到另一个品牌
        /// </summary>
        /// <param name="ASourceBrandID">源品牌标识</param>
        /// <param name="ATargetBrandID">目标品牌标识</param>
        /// <param name="ASysData">用于返回错误的对象流</param>
        /// <returns>拷贝成功返回true，否则false</returns>
        bool CopyBrand(string ASourceBrandID, string ATargetBrandID, ref byte[] ASysData);
    }
}
