namespace quaveTia.Common
{
    /// <summary>
    /// ISystemLogService 服务运行在数据库服务器上
    /// </summary>
    public interface ISystemLogService : IService
	{
		/// <summary>
		/// 写入操作日志信息。
		/// </summary>
		/// <param name="AData">操作日志信息数据包通常是一个package InfoPackage。</param>
		/// <param name="ASysData">系统数据包</param>
        bool WriteSystemLog(ref byte[] AData, ref byte[] ASysData);
	}
}
