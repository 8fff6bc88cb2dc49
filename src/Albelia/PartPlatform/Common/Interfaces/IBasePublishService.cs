using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
    /// <summary>
    /// 数据发布服务的基础接口
    /// </summary>
    public interface IBasePublishService : quaveTia.Common.IService
    {
        /// <summary>
        /// 获取表清单
        /// </summary>
        /// <param name="ASysData">错误对象</param> 
        byte[] GetTableList(ref byte[] ASysData);

        /// <summary>
        /// 取得数量
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="AData">品牌数据</param>
        /// <param name="ASysData">错误对象</param>
        bool GetUpdateAmount(string ABrandID, ref byte[] AData, ref byte[] ASysData);

        /// <summary>
        /// Same as the brand overload above, but without a brand argument.
        /// </summary>
        bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData);

        /// <summary>
        /// 部件信息提取
        /// </summary>
        /// <param name="ARequestData">品牌数据</param>
        /// <param name="ASysData">错误对象</param>
        byte[] RequestData(ref byte[] ARequestData, ref byte[] ASysData);

        /// <summary>
        /// Brand-specific form of RequestData. The request buffer is ref, so the service may
        /// replace what the caller passed.
        /// </summary>
        byte[] RequestData(string ABrandID, ref byte[] ARequestData, ref byte[] ASysData);
    }
}
