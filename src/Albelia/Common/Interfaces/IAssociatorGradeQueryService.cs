using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 会员等级查询服务接口
	/// </summary>
	public interface IAssociatorGradeQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);
	}
}
