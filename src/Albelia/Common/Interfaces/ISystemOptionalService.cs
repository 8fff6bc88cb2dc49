using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 系统参数管理服务接口
	/// </summary>
	public interface ISystemOptionalService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Delete(int ACode, ref byte[] ASysData);

		bool Update(byte[] AData, ref byte[] ASysData);
	}
}
