namespace quaveTia.Common
{
	/// <summary>
	/// ISystemLogService 本地服务类 (CSystemLogDBManager)
	/// </summary>
	public interface ILocalSystemLogService : ISystemLogService, IService
	{
	}
}
