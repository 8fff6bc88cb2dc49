using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 账户产品查询服务接口
	/// </summary>
	public interface IAccountProductQueryService : IService
	{
		byte[] Select(string AAccountCode, ref byte[] ASysData);

		byte[] FindBindMac(string AppID, string AMachineCode, ref byte[] ASysData);
	}
}
