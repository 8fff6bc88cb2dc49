using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 品牌数据同步服务
    /// </summary>
    public interface IBrandDataService :  IDataSubscribeService
    {
        /// <summary>
        /// 获取本地数据库版本
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ARequestTableData">需要更新的表</param>
        /// <param name="ASysData">错误对象</param> 
        void GetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData);

        /// <summary>
        /// 更新本地品牌数据
        /// </summary>
        /// <param name="AData">需要更新的品牌数据</param>
        /// <param name="ARequestTableData">需要更新的表</param>
        /// <param name="ASysData">错误对象</param> 
        void UpdateLocalBrand(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData);

        /// <summary>
        /// 同步数据库DB Schema.
        /// </summary>
        /// <param name="ARequestTableData">需要更新的表</param>
        /// <param name="ASysData">错误对象</param> 
        void SyncDBSchema(ref byte[] ARequestTableData, ref byte[] ASysData);

        /// <summary>
        /// 取得品牌的版本.
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ASysData">错误对象</param>
        long GetBrandVersion(string ABrandID, ref byte[] ASysData);
    }
}
