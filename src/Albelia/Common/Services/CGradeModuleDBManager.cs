using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 会员等级模块服务 (007 CGradeModuleManagerService): the modules of a grade
	/// (T_Grade_ModuleList), saved under their grade
	/// </summary>
	public class CGradeModuleDBManager : CAccountTableDBManager, IAssGradeModuleQueryService
	{
		public CGradeModuleDBManager()
			: base(AssociatorGradeModuleFieldDefine.TableName, null, 0, AssociatorGradeModuleFieldDefine.GradeID)
		{
		}

		public byte[] Select(string AGradeID, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", Name, AssociatorGradeModuleFieldDefine.GradeID), ref ASysData, AGradeID);
		}
	}
}
