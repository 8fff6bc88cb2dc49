using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 材料颜色的BO层接口
    /// </summary>
    public interface IMaterialColorService : quaveTia.Common.IService
    {
        /// <summary>取材料颜色的一条记录
        /// </summary>
        /// <param name="ACode">颜色编码</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>材料颜色记录</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialColorEntity GetMaterialColor(string ACode, ref IErrorMsg AErrorObj);
        /// <summary>添加材料颜色到数据库里
        /// </summary>
        /// <param name="ASortID">材料颜色分类</param>
        /// <param name="AMaterialColor">材料颜色</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Add(string ASortID, Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj);
        /// <summary>保存材料颜色记录
        /// </summary>
        /// <param name="AMaterialColor">要保存的材料颜色</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Save(Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj);
        /// <summary>删除一条材料颜色记录
        /// </summary>
        /// <param name="AMaterialColor">被删除的材料颜色</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj);
        /// <summary>取分类下的材料颜色列表
        /// </summary>
        /// <param name="ASortID">材料颜色分类</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>材料颜色列表</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialColorEntity[] GetList(string ASortID, ref IErrorMsg AErrorObj);
        /// <summary>由标识取一条材料颜色信息
        /// </summary>
        /// <param name="AColorID">材料颜色标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>材料颜色信息</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialColorEntity GetMaterialColorByID(string AColorID, ref IErrorMsg AErrorObj);
        /// <summary>将UDP数据表中更新到本地对应的表中
        /// </summary>
        /// <param name="AMateiralColorDataTable">用于更新材料颜色的表</param>
        /// <returns>更新成功,返回True,否则返回False</returns>
        bool UpdateMaterialColorByDataTable(ExDataTable AMateiralColorDataTable);

        /// <summary>
        /// The other members take neither a brand nor a data-access object, so this call is the
        /// only way the interface receives them; the user info arrives the same way. It returns
        /// void and has no error parameter, so a failure can surface only as an exception.
        /// UpdateMaterialColorByDataTable likewise has no error object and reports only true or
        /// false.
        /// </summary>
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);
    }
}
