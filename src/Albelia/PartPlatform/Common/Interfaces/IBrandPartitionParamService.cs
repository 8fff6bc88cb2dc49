using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 品牌划区参数操作的BO层接口
    /// </summary>
    public interface IBrandPartitionParamService : quaveTia.Common.IService
    {
        /// <summary>添加划区参数
        /// </summary>
        /// <param name="AData">划区参数</param>
        /// <param name="ASysData">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Add(ref byte[] AData, ref byte[] ASysData);
        /// <summary>保存修改的划区参数
        /// </summary>
        /// <param name="AData">修改的划区参数</param>
        /// <param name="ASysData">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Save(byte[] AData, ref byte[] ASysData);
        /// <summary>移除划区参数
        /// </summary>
        /// <param name="APropDefine">要移除的划区参数</param>
        /// <param name="ASysData">错误对象</param>
        /// <returns>成功或失败</returns>
        bool Remove(byte[] APropDefine, ref byte[] ASysData);
        /// <summary>取划区参数列表
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ASysData">错误对象</param>
        /// <returns>划区参数列表</returns>
        byte[] GetParamList(string ABrandID, ref byte[] ASysData);
    }
}
