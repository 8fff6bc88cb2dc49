namespace quaveTia.Common
{
    /// <summary>
    /// ISystemLogService 远程服务类
    /// </summary>
    public interface IRemoteSystemLogService : ISystemLogService, IService
    {
        /// <summary>
        /// 写日志之前，设置日志信息
        /// </summary>
        /// <param name="AData">操作日志信息数据包通常是一个package InfoPackage。</param>
        void SetLogInfo(ref byte[] AData, ref byte[] ASysData);
    }
}
