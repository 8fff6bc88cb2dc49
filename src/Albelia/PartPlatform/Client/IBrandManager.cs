using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client.PartService;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 产品品牌管理器
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBrandManager 
    {
        /// <summary>
        /// 制定索引的品牌
        /// </summary>
        /// <param name="AIndex">品牌索引</param>
        /// <returns>成功返回品牌，否则返回空。</returns>
        IBrand Brands(int AIndex);

        /// <summary>
        /// 品牌个数
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 增加品牌
        /// </summary>
        /// <param name="ABrandID">品牌ID，如果无效则自动生成码一个ID</param>
        /// <param name="ABrandName">品牌名称</param>
        /// <returns>增加的品牌</returns>
        IBrand Add(string  ABrandID, string  ABrandName);

        /// <summary>
        /// 保存品牌信息
        /// </summary>
        /// <param name="ABrand">需要保存信息的品牌</param>
        /// <returns>是否成功</returns>
        bool Save(IBrand  ABrand);

        /// <summary>
        /// 根据品牌ID打开品牌
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>存在存在返回品牌，否则返回空</returns>
        IBrand Open(string ABrandID);

        /// <summary>
        /// 根据品牌名称打开品牌
        /// </summary>
        /// <param name="ABrandName">品牌名称</param>
        /// <returns>存在存在返回品牌，否则返回空</returns>
        IBrand OpenByName(string ABrandName);

        /// <summary>
        /// 获取非AExceptBrand品牌名称列表
        /// </summary>
        /// <param name="AExceptBrand">需要排除的品牌</param>
        /// <returns></returns>
        string GetBrandNamesExcept(IBrand AExceptBrand);

        /// <summary>
        /// Gives the names and the IDs of the brands other than AExceptBrand. Both are ref
        /// parameters, so the caller must pass assigned strings and reads the results from them
        /// after the call.
        /// </summary>
        void GetBrandNameAndIDsExcept(IBrand AExceptBrand, ref string ANames, ref string AIDs);
        /// <summary>
        ///  
        /// 根据一品牌ID
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        string GetNameByID(string ABrandID);

        /// <summary>
        /// 检查品牌ID是否存在
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AExceptBrand">排除执行品牌</param>
        /// <returns>存在返回真，否则返回假</returns>
        bool  CheckBrandIDIsExist(string ABrandID, IBrand AExceptBrand);

        /// <summary>
        /// 检查品牌名称是否存在品牌名称
        /// </summary>
        /// <param name="ABrandName">品牌名称</param>
        /// <param name="AExceptBrand">排除执行品牌</param>
        /// <returns>存在关回真，否则返回假</returns>
        bool CheckBrandNameIsExist(string ABrandName, IBrand AExceptBrand);


        /// <summary>
        /// 打开用户品牌管理
        /// </summary>
        IUserBrand OpenUserBrand();

        /// <summary>
        /// 拷贝品牌
        /// </summary>
        /// <param name="ASourceBrandID"></param>
        /// <param name="ATargetBrandID"></param>
        /// <returns></returns>
        bool CopyBrand(string ASourceBrandID, string ATargetBrandID);
    }



   

}
