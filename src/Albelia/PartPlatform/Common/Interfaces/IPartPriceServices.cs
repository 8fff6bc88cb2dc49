/*
 * Declares the remote contract for part pricing: price grades, size adjustments, part prices,
 * material prices and lookups of sorts and of part defines by sort. Record data crosses the
 * boundary as byte arrays both ways, while brand, part and sort keys are plain strings. Each call
 * carries the caller's IUserInfo and fills a CErrorMsg passed by reference.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IPartPriceServices : IService
    {
        #region 价格分等相关服务

        /// <summary>
        /// AVdata is passed by reference, so an add may hand back a changed buffer in place of the
        /// one sent; UpdatePriceGrade takes the same kind of buffer by value.
        /// </summary>
        bool AddPriceGrade(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        /// <summary>
        /// 更新指定部件的价格等级数据.
        /// </summary>
        bool UpdatePriceGrade(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        byte[] QueryPriceGrade(String ABrandID, string APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        /// <summary>
        /// 删除指定部件指定等级的价格数据.
        /// </summary>
        bool DeletePriceGrade(String ABrandID, String APartID, Byte AGrade, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        /// <summary>
        /// 删除指定部件对应的所有价格数据。
        /// </summary>
        bool DeleteAllPriceGrade(String ABrandID, String APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        #endregion

        #region 尺寸调整相关服务

        /// <summary>
        /// 新增部件的尺寸调整价格数据
        /// </summary>
        bool AddAdjustSize(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        /// <summary>
        /// 更新指定部件的尺寸调整价格数据.
        /// </summary>
        bool UpdateAdjustSize(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        byte[] QueryAdjustSize(String ABrandID, string APartID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        /// <summary>
        /// 删除指定部件的尺寸调整价格数据.
        /// </summary>
        bool DeleteAdjustSize(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        #endregion

        #region 部件价格维护相关服务

        /// <summary>
        /// Part prices are queried by brand and sort, but they are added, updated and deleted with
        /// only a byte buffer, so any key of a change has to travel inside AVdata.
        /// </summary>
        byte[] QueryPricePartList(String ABrandID, string ASortId, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        bool AddPricePart(ref byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        bool UpdatePricePart(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        bool DeletePricePart(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        #endregion

        #region 部件分类相关服务

        byte[] QueryPartDefineSort(String ABrandID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        #endregion


        #region 材质价格相关服务
        /// <summary>
        /// 查询系列部件的材质价格
        /// </summary>
        byte[] QueryModelMaterial(String ABrandID, string AMaterialColorID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        /// <summary>
        /// Unlike the other add methods here, this takes AVdata by value, so nothing comes back
        /// through the buffer; deletion is keyed by brand and material ID instead of a buffer.
        /// </summary>
        bool AddMaterialPrice(byte[] AVdata, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        bool DeleteModelMaterial(String ABrandID, string AMaterialId, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);

        #endregion

        #region 部件分类相关的服务
        /// <summary>
        /// 查询系列部件分类
        /// </summary>
        byte[] QueryPartDefineBySort(string ABrandID, string ASortID, IUserInfo AUserInfo, ref CErrorMsg AErrorObj);
        #endregion

    }
}
