using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 设计者分区定义的BO层接口
	/// </summary>
	public interface IDesignerSectorService : quaveTia.Common.IService
	{
        /// <summary>添加新的分区
        /// </summary>
        /// <param name="ADesignerSector">设计者分区</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Add(Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj);
        /// <summary>取设计者的定义分区
        /// </summary>
        /// <param name="AProductDesigner">指定的设计者</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>设计者的分区</returns>
        Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity[] Load(Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj);
        /// <summary>移除指定的分区
        /// </summary>
        /// <param name="ADesignerSector">指定的分区</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj);
        /// <summary>保存修改的分区定义
        /// </summary>
        /// <param name="ADesignerSector">指定的分区定义</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Save(Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj);

        /// <summary>
        /// Add, Load, Remove and Save receive no brand or data-access argument, so this is the only
        /// member that takes them, together with the user info. It returns void, so a failed set-up
        /// shows only as an exception.
        /// </summary>
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

	}
}
