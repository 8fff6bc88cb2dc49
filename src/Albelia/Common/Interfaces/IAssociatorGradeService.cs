using quaveTia.Common;

namespace Albelia.Common.Interfaces
{
	/// <summary>
	/// 会员等级管理服务接口
	/// </summary>
	public interface IAssociatorGradeService : IService
	{
		bool SaveGradeDefine(ref byte[] AVdata, ref byte[] ASysData);
	}
}
