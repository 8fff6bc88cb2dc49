using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 组策略管理服务接口
	/// </summary>
	public interface IAccountGPService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Delete(long ARID, ref byte[] ASysData);

		bool Update(byte[] AData, ref byte[] ASysData);
	}
}
