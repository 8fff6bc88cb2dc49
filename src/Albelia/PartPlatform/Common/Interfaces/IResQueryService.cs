using System;
using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     资源查询服务
    /// </summary>
    public interface IResQueryService : IService
    {
        /// <summary>
        /// 查询匹配部件编码的所有材质
        /// </summary>
        /// <param name="ACode">匹配的部件编码</param>
        byte[] QueryMatchMaterials(String ACode, ref byte[] ASysData);


        /// <summary>
        /// 通过材质编码查询材质色彩和样式列表
        /// </summary>
        byte[] QueryMaterialsByCode(string ACode, ref byte[] ASysData);


    }
}
