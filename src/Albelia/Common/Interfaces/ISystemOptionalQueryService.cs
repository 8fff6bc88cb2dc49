using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 系统参数查询服务接口
	/// </summary>
	public interface ISystemOptionalQueryService : IService
	{
		bool IsGroupPolicy(string AKey, ref byte[] ASysData);

		byte[] Load(ref byte[] ASysData);

		byte[] QueryByCode(int ACode, ref byte[] ASysData);

		byte[] QueryByKey(string AKey, ref byte[] ASysData);
	}
}
