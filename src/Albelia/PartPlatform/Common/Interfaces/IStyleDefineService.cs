/*
 * Declares two style contracts, a query side and a maintenance side. Most queries identify the
 * caller with a passport held by reference, return byte arrays and put errors in an out array.
 * QueryStyleSize instead takes brand and style IDs and the ASysData call buffer. Maintenance adds,
 * saves or removes styles with the same passport pattern.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 描述：
    ///     样式服务.
    /// </summary>
    public interface IStyleDefineQueryService : IService
    {
        /// <summary>
        /// 通过品牌ID、产品目录ID、产品设计师ID、样式尺寸获取指定的样式
        /// </summary>
        byte[] SearchCStyleDefine(
            ref byte[] APassport, string ABrandID,
            string AProductCatalogID, string AProductDesignerID,
            int AWidth, int AHeight, out byte[] AErrorData);

        /// <summary>
        /// 获取指定品牌的样式列表.
        /// </summary>
        /// <returns>返回所有的样式</returns>
        byte[] QuerySpecifityBrandUnitStyle(
            ref byte[] APassport, string ABrandID, out byte[] AErrorData);


        /// <summary>
        /// 获取单元样式列表信息
        /// </summary>
        byte[] QueryUnitStyle(
            ref byte[] APassport, string ABrandID,
            string AProductCatalogID, string AProductDesignerID, out byte[] AErrorData);

        /// <summary>
        /// Unlike the other queries in this interface, this carries no passport or out error array;
        /// its call information travels in ASysData.
        /// </summary>
        byte[] QueryStyleSize(String ABrandID, String AProductStyleID, ref byte[] ASysData);
    }

    /// <summary>
    /// 样式定义服务.
    /// </summary>
    public interface IStyleDefineService : IService
    {
        /// <summary>
        /// 增加
        /// </summary>
        bool Add(
            ref byte[] APassport,
            ref byte[] AStyleData, out byte[] AErrorData);

        /// <summary>
        /// 保存：新增或更新
        /// </summary>
        bool Save(ref byte[] APassport, byte[] AStyleData, out byte[] AErrorData);

        /// <summary>
        /// 删除
        /// </summary>
        bool Remove(ref byte[] APassport, string ABrandID,
            string AStyleID, out byte[] AErrorData);
         

    }
}
