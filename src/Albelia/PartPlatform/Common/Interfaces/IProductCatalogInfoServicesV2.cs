/*
 * Declares the product catalog query contract: each brand query returns a byte array and carries
 * call information in ASysData by reference.
 */
using System;
using quaveTia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述:产品目录服务接口
    /// </summary>
    public interface IProductCatalogInfoServicesV2 : IService
    {
        /// <summary>
        /// 查询产品目录的数据集
        /// </summary>
        byte[] QueryProductCatalogDataSet(String ABrandID, ref byte[] ASysData);

        byte[] QueryProductCatalog(String ABrandID, ref byte[] ASysData);


        byte[] QueryProductCatalogForBelrevia(String ABrandID, ref byte[] ASysData);

        byte[] AESEByte();
    }
}
