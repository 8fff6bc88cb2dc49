using System.Collections.Generic;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 部件类型定义BO层的接口
    /// </summary>
    public interface IPartDefineService : quaveTia.Common.IService
    {
        /// <summary>取部件类型详细信息
        /// </summary>
        /// <param name="ACode">部件类型编码</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>部件类型对象</returns>
        Albelia.PartPlatform.Common.Entity.CPartDefineEntity GetDefineByCode(string ACode, ref IErrorMsg AErrorObj);
        /// <summary>添加一条部件类型定义记录
        /// </summary>
        /// <param name="APartDefSortID">部件类型对应的分类</param>
        /// <param name="APartDefine">部件类型</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Add(string APartDefSortID, Albelia.PartPlatform.Common.Entity.CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj);
        /// <summary>取部件类型详细信息
        /// </summary>
        /// <param name="AID">部件类型标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>部件类型对象</returns>
        Albelia.PartPlatform.Common.Entity.CPartDefineEntity GetDefine(string AID, ref IErrorMsg AErrorObj);
        /// <summary>从数据库里删除一条部件类型
        /// </summary>
        /// <param name="APartDefine">部件类型对象</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(Albelia.PartPlatform.Common.Entity.CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj);
        /// <summary>保存部件类型的相关信息
        /// </summary>
        /// <param name="p_PartDefine">部件类型值类</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Save(Albelia.PartPlatform.Common.Entity.CPartDefineEntity p_PartDefine, ref IErrorMsg AErrorObj);
        /// <summary>按部件类型分类取部件类型列表
        /// </summary>
        /// <param name="ASortID">部件类型分类标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>部件类型列表</returns>
        Albelia.PartPlatform.Common.Entity.CPartDefineEntity[] GetList(string ASortID, ref IErrorMsg AErrorObj);
        /// <summary>删除部件类型分类
        /// </summary>
        /// <param name="p_SortID">部件类型分类标识</param>
        /// <param name="AErrorObj">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(string p_SortID, ref IErrorMsg AErrorObj);



        /// <summary>根据给定的部件类型列表,查找对应的信息
        /// </summary>
        /// <param name="ABrandID">当前的品牌ID</param>
        /// <param name="APartDefineIDList">部件类型列表</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>部件类型列表对应的信息</returns>
        byte[] QueryPartDefineInfos(string ABrandID, List<string> APartDefineIDList, ref IErrorMsg AErrorObj);

        /// <summary>更新部件类型参数
        /// </summary>
        /// <param name="APartDefineDataTable">部件类型参数</param>
        /// <returns>成功或失败</returns>
        bool UpdateClientPartDefineByDateTable(ExDataTable APartDefineDataTable);

        /// <summary>更新部件类型与部件构建数据
        /// </summary>
        /// <param name="APartStuctTable">部件构建数据</param>
        /// <returns>成功或失败</returns>
        bool UpdateClientPartStructDataByDataTable(ExDataTable APartStuctTable);

        /// <summary>是否客户端部件类型是否存在
        /// </summary>
        /// <param name="APartDefineID">部件类型标识</param>
        /// <param name="ATimeStamp">时间戳</param>
        /// <returns>成功或失败</returns>
        bool CheckIsClientPartDefineExist(string APartDefineID, long ATimeStamp);

        /// <summary>回滚部件类型数据，连同子表记录一起回滚
        /// </summary>
        /// <param name="APartDefineIDList">要回滚的部件类型标识列表</param>
        void RollBackPartDefineTable(List<string> APartDefineIDList);

        /// <summary>查询部件类型详细信息
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ASourceIDData">部件类型列表</param>
        /// <param name="ASysData">错误信息</param>
        /// <returns>部件类型详细信息</returns>
        byte[] QueryDefineInfos(string ABrandID, byte[] ASourceIDData, ref byte[] ASysData);

        /// <summary>更新部件类型分类
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="APartDefineID">部件类型标识</param>
        /// <param name="AOldSortID">原分类标识</param>
        /// <param name="ANewSortID">新分类标识</param>
        /// <param name="ASysData">错误信息</param>
        /// <returns>成功或失败</returns>
        bool UpdatePartDefineSort(string ABrandID, string APartDefineID, string AOldSortID, string ANewSortID, ref byte[] ASysData);

        /// <summary>保存部件类型的使用频率
        /// </summary>
        /// <param name="AData">部件类型值类</param>
        /// <param name="ASysData">错误对象</param>
        /// <returns>成功或失败</returns>
        bool SaveUseFrequency(byte[] AData, ref byte[] ASysData);

        /// <summary>按部件类型预加载
        /// </summary>
        /// <returns>部件类型列表</returns>
        Albelia.PartPlatform.Common.Entity.CPartDefineEntity[] PreLoad(string ABrandID, ref byte[] ASysData);

        
        /// <summary>
        /// Supplies user, brand and data access for the members that take no brand argument.
        /// QueryPartDefineInfos, QueryDefineInfos, UpdatePartDefineSort and PreLoad take the brand
        /// as an argument instead. Errors come back two ways: the entity-based members fill a ref
        /// IErrorMsg, while the byte[]-based ones fill ASysData. CheckIsClientPartDefineExist and
        /// the update-by-table members take no error object and return only a bool. The two Remove
        /// overloads differ only by argument type. Passing a string removes a part-define sort by
        /// its ID, while passing an entity removes one part define, so a string variable never
        /// reaches the entity overload.
        /// </summary>
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);
    }
}
