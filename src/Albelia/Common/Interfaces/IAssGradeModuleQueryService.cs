using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 会员等级模块查询服务接口
	/// </summary>
	public interface IAssGradeModuleQueryService : IService
	{
		byte[] Select(string AGradeID, ref byte[] ASysData);
	}
}
