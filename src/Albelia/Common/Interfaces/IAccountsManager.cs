using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 账户管理服务接口
	/// </summary>
	public interface IAccountsManager : IService
	{
		bool SaveAccountDefine(ref byte[] AData, ref byte[] ASysData);

		bool AddAccountMachine(ref byte[] AData, ref byte[] ASysData);

		bool AddChildAccount(ref byte[] AData, ref byte[] ASysData);
	}
}
