using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 组策略纲要版本查询服务接口
	/// </summary>
	public interface IAccountGPVersionQueryService : IService
	{
		byte[] QueryByOptionalCode(int AOptionalCode, ref byte[] ASysData);
	}
}
