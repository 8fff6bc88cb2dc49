/*
 * Serves the member grade table: SaveGradeDefine hands the whole delta to the base class's
 * BatchSave, and Load reads every grade ordered by m_rid.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 会员等级服务 (007 CAssociatorGradeManagerService): the member grades (T_Associator_Grade),
	/// saved with their modules
	/// </summary>
	public class CAssociatorGradeDBManager : CAccountTableDBManager, IAssociatorGradeService, IAssociatorGradeQueryService
	{
		public CAssociatorGradeDBManager()
			: base(AssociatorGradeFieldDefine.TableName, AssociatorGradeFieldDefine.GradeID, AccountSequenceDefine.GradeID, null)
		{
			// Registered as a child; its parent key is the grade ID column, which the module
			// manager sets in its own constructor.
			AddChild(new CGradeModuleDBManager());
		}

		public bool SaveGradeDefine(ref byte[] AVdata, ref byte[] ASysData)
		{
			return BatchSave(ref AVdata, ref ASysData);
		}

		public byte[] Load(ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} order by m_rid", Name), ref ASysData);
		}
	}
}
