using System.Collections.Generic;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 材料颜色分类对应的BO的接口
    /// </summary>
    public interface IMaterialColorSortService : quaveTia.Common.IService
    {
        /// <summary>取得颜色列表
        /// </summary>
        /// <param name="ASortID">颜色分类标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>颜色列表</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialColorEntity[] GetColorList(string ASortID, ref IErrorMsg AErrorObj);
        /// <summary>取材颜色分类列表
        /// </summary>
        /// <param name="AParentSortID">颜色分类标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>材料颜色流表</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialColorSortEntity[] GetList(string AParentSortID, ref IErrorMsg AErrorObj);
        /// <summary>取颜色详细信息
        /// </summary>
        /// <param name="ACode">颜色编码</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>颜色详情</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialColorEntity GetMaterialColor(string ACode, ref IErrorMsg AErrorObj);
        /// <summary>添加一条材料颜色分类信息
        /// </summary>
        /// <param name="AMaterialColorSortItem">要添加的材料颜色分类值对象</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Add(Albelia.PartPlatform.Common.Entity.CMaterialColorSortEntity AMaterialColorSortItem, ref IErrorMsg AErrorObj);
        /// <summary>添加颜色到颜色分类里去
        /// </summary>
        /// <param name="ASortID">颜色分类的标识</param>
        /// <param name="AColor">要添加的颜色</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool AddColor(string ASortID, Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AColor, ref IErrorMsg AErrorObj);
        /// <summary>删除颜色分类信息
        /// </summary>
        /// <param name="ASortItem">被删除的颜色分类信息值类</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(Albelia.PartPlatform.Common.Entity.CMaterialColorSortEntity ASortItem, ref IErrorMsg AErrorObj);
        /// <summary>从颜色分类里删除颜色
        /// </summary>
        /// <param name="AColor">要删除的颜色</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>删除成功返回True,否则返回False</returns>
        bool RemoveColor(Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AColor, ref IErrorMsg AErrorObj);
        /// <summary>材料颜色分类信息
        /// </summary>
        /// <param name="AMaterialColorSort">要保存的详细信息</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Save(Albelia.PartPlatform.Common.Entity.CMaterialColorSortEntity AMaterialColorSort, ref IErrorMsg AErrorObj);
        /// <summary>保存颜色修改信息
        /// </summary>
        /// <param name="AMaterialColor">要保存的颜色信息</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool SaveColor(Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj);
        /// <summary>由标识取材料颜色分类详细信息
        /// </summary>
        /// <param name="AID">材料颜色分类标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>材料颜广分类详细</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialColorSortEntity GetMaterialColorSortItem(string AID, ref IErrorMsg AErrorObj);
        /// <summary>根据数据更新本地的颜色分类表,如果颜色分类表中没有当前的数据
        /// ,直接插入到相应的地方
        /// </summary>
        /// <returns>更新成功返回True</returns>
        bool UpdateClientSortByDataTable(ExDataTable AMateiralColorSortDataTable);
        /// <summary>
        /// Returns only a bool and takes no error object, so false cannot tell a missing colour
        /// from a failed check. The timestamp is passed as a long.
        /// </summary>
        bool CheckIsMaterialColorExist(string AMaterialColorCode, long ATimeStamp);
        /// <summary>
        /// Keyed by colour code, not colour ID. It returns void, so a failed rollback reaches the
        /// caller only as an exception.
        /// </summary>
        void RollBackMaterailColorTable(List<string> AMaterialColorCodeList);

        /// <summary>
        /// Unlike the other members, this takes the brand explicitly and returns serialized bytes.
        /// It reports errors through a byte[] buffer instead of IErrorMsg.
        /// </summary>
        byte[] QueryMaterColor(string ABrandID, ref byte[] ASysData);

        /// <summary>
        /// Supplies the user, brand and data access that the other members never receive as
        /// arguments.
        /// </summary>
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);
    }
}
