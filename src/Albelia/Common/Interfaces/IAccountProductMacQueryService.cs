using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 账户产品主机查询服务接口
	/// </summary>
	public interface IAccountProductMacQueryService : IService
	{
		byte[] Select(string AUserAppID, ref byte[] ASysData);
	}
}
