using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 组策略纲要版本管理服务接口
	/// </summary>
	public interface IAccountGPVersionService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Update(byte[] AData, ref byte[] ASysData);

		bool Delete(int AOptionalCode, int AVersionCode, ref byte[] ASysData);
	}
}
