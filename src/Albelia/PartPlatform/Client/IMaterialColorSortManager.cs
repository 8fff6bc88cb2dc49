/*
 * Manages material color sorts and their colors, with IErrorMsg reporting on the editing calls.
 * The last five methods serve a brand-data download: they update client sorts, materials and
 * colors from downloaded tables, check the cache for an existing color, and roll cached colors and
 * materials back.
 */
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using System.Runtime.InteropServices;


namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialColorSortManager
    {
        /// <summary>
        /// Sort items and colors have separate add, save and remove calls; colors are attached to a
        /// sort by its ID.
        /// </summary>
        bool Add(IMaterialColorSortItem AMaterialColorSortItem, ref IErrorMsg AErrorObj);

        bool AddColor(string ASortID, IMaterialColor AColor, ref IErrorMsg p_ErrorObj);

        IMaterialColor CreateMaterialColor(ref IErrorMsg p_ErrorObj);

        IMaterialColor[] GetColorList(string ASortID, ref IErrorMsg p_ErrorObj);

        IMaterialColorSortItem[] GetList(string AParentSortID, ref IErrorMsg AErrorObj);

        IMaterialColor GetMaterialColor(string ACode, ref IErrorMsg p_ErrorObj);

        IMaterialColorSortItem GetMaterialColorSortItem(string AID);

        bool Remove(IMaterialSortNode ASortNode, ref IErrorMsg AErrorObj);

        bool RemoveColor(IMaterialColor AColor, ref IErrorMsg p_ErrorObj);

        bool Save(IMaterialColorSortItem AMaterialColorSortItem, ref IErrorMsg p_ErrorObj);

        bool SaveColor(IMaterialColor AMaterialColor, ref IErrorMsg p_ErrorObj);

        // 下载品牌数据的时候与缓存的DataRow关联使用
        bool UpdateClientSortByDataTable(ExDataTable AMateiralColorSortDataTable);

        /// <summary>
        /// Applies downloaded material rows to the client-side cache.
        /// </summary>
        bool UpdateCleintMaterialByDataTable(ExDataTable AMateiralDataTable);

        /// <summary>
        /// Applies downloaded material color rows to the client-side cache.
        /// </summary>
        bool UpdateCleintMaterialColorByDataTable(ExDataTable AMateiralColorDataTable);

        // 下载品牌数据的时候缓存验证该材料颜色是否存在
        bool CheckIsMaterialColorExist(string AMaterialColorCode, long ATimeStamp);

        // 下载品牌数据的时候出现异常，需要回退的处理，清空缓存的材料颜色、材料
        void RollBackMaterailColorTable(List<string> AMaterialColorCodeList);
    }



}
