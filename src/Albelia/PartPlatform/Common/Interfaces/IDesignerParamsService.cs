using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 组件参数的BO层接口
	/// </summary>
	public interface IDesignerParamsService : IService
    {
        /// <summary>加载参数
        /// </summary>
        /// <param name="ADesignerID">设计者标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>设计者对应的参数集</returns>
        Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity[] Load(string ADesignerID, ref IErrorMsg AErrorObj);
        /// <summary>增加新的参数
        /// </summary>
        /// <param name="ADesignerID">设计者标识</param>
        /// <param name="ADesignerParam">要添加的参数</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Add(string ADesignerID, ref CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj);
        /// <summary>移除参数
        /// </summary>
        /// <param name="ADesignerParam">要移除的参数</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj);
        /// <summary>保存修改的参数值
        /// </summary>
        /// <param name="ADesignerParam">要保存的参数</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Save(Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj);

        /// <summary>
        /// The other members take only a designer ID or an entity, so brand, user and data access
        /// reach the service only through this call. Add passes its entity by ref, so the service
        /// may hand back a replaced object.
        /// </summary>
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

	}
}
