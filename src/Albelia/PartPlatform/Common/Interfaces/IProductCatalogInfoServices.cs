using quaveTia.Common.Interfaces;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述:产品目录服务接口
    /// </summary>
    public interface IProductCatalogInfoServices : IService
    {
        /// <summary>
        /// 查询产品目录
        /// </summary>
        byte[] QueryProductCatalogV1(ref byte[] APassport, ref byte[] AEditorData, string ABrandID, out byte[] AErrorObj);

        /// <summary>
        /// 获取产品目录的dataSet
        /// </summary>
        byte[] GetProductCatalogDataSetV1(ref byte[] APassport, string ABrandID, ref byte[] AEditorData, out byte[] AErrorObj);

    }
}
