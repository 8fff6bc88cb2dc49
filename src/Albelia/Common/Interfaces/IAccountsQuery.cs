using quaveTia.Common;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 账户查询服务接口；分页查询见 IPagingQueryService
	/// </summary>
	public interface IAccountsQuery : IPagingQueryService, IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] LoadChildAccount(string AParentCode, ref byte[] ASysData);

		byte[] QueryAttachInfo(string AAccountCode, ref byte[] ASysData);

		byte[] ColligateQuery(byte[] AData, ref byte[] ASysData);
	}
}
