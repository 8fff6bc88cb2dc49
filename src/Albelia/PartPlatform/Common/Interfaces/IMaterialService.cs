using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 材料管理BO层的接口
    /// </summary>
    public interface IMaterialService : quaveTia.Common.IService
    {
        /// <summary>添加材料记录
        /// </summary>
        /// <param name="AColorID">材料颜色标识</param>
        /// <param name="AMaterial">材料值对象</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Add(string AColorID, Albelia.PartPlatform.Common.Entity.CMaterialEntity AMaterial, ref IErrorMsg AErrorObj);
        /// <summary>取材料详细信息
        /// </summary>
        /// <param name="AColor">材料颜色对象</param>
        /// <param name="AID">材料标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>材料记录</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialEntity GetMaterial(Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AColor, string AID, ref IErrorMsg AErrorObj);
        /// <summary>从数据库里删除一条材料记录
        /// </summary>
        /// <param name="AMaterial">材料值对象</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(Albelia.PartPlatform.Common.Entity.CMaterialEntity AMaterial, ref IErrorMsg AErrorObj);
        /// <summary>保存材料记录
        /// </summary>
        /// <param name="AMaterial">材料值对象</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Save(Albelia.PartPlatform.Common.Entity.CMaterialEntity AMaterial, ref IErrorMsg AErrorObj);
        /// <summary>取颜色下所有的材料表
        /// </summary>
        /// <param name="AColor">颜色下所有的材料列表</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>材料列表</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialEntity[] GetMaterialList(Albelia.PartPlatform.Common.Entity.CMaterialColorEntity AColor, ref IErrorMsg AErrorObj);
        /// <summary>由标识取一条材料记录
        /// </summary>
        /// <param name="AID">材料标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>一条材料记录</returns>
        Albelia.PartPlatform.Common.Entity.CMaterialEntity GetMaterialByID(string AID, ref CErrorMsg AErrorObj);
        /// <summary>根据客户端的数据表来更新本地服务器上的数据库
        /// </summary>
        /// <param name="AMateiralDataTable">用于更新的数据Table</param>
        /// <returns>更新成功返回True,否则返回False</returns>
        bool UpdateCleintMaterialByDataTable(ExDataTable AMateiralDataTable);
        
        /// <summary>
        /// The error argument is ref CErrorMsg, not ref IErrorMsg as in Add, Save or Remove.
        /// Because a ref argument must match its type exactly, a variable typed IErrorMsg cannot be
        /// passed here. GetMaterialByID has the same shape.
        /// </summary>
        Albelia.PartPlatform.Common.Entity.CMaterialEntity GetMaterialByCode(string AMaterialCode,ref CErrorMsg AErrorObj );

        /// <summary>
        /// The only member that receives the brand and data access; the material calls take none.
        /// </summary>
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

    }
}
