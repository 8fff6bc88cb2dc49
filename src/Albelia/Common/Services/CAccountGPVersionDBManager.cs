/*
 * Group policy version rows are added, updated, deleted by the pair of group code and version
 * code, and listed by group code in RID order. Each added row's version code comes from its own
 * sequence, and that code is reported as the row's new ID.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 组策略纲要版本服务 (007 CAccountGPVersionCS): the versions of a system option's group policy
	/// (T_System_GroupPolicyVersion)
	/// </summary>
	public class CAccountGPVersionDBManager : CAccountTableDBManager, IAccountGPVersionService, IAccountGPVersionQueryService
	{
		/// <summary>
		/// The sequence is above zero, so BatchAddToDB overwrites the version code of each added
		/// row before the insert. No parent field is set, so rows are never re-keyed to a parent.
		/// </summary>
		public CAccountGPVersionDBManager()
			: base(A_GPVersionTable.TableName, A_GPVersionTable.VersionCode, AccountSequenceDefine.GPVersionCode, null)
		{
		}

		public bool Add(ref byte[] AData, ref byte[] ASysData)
		{
			return AddRow(ref AData, ref ASysData);
		}

		public bool Update(byte[] AData, ref byte[] ASysData)
		{
			return UpdateRow(AData, ref ASysData);
		}

		public bool Delete(int AOptionalCode, int AVersionCode, ref byte[] ASysData)
		{
			// Both codes must match. If no row is deleted, the call returns false and "记录不存在！" is
			// set.
			return DeleteRows(string.Format("{0} = ? and {1} = ?", A_GPVersionTable.GroupCode, A_GPVersionTable.VersionCode), ref ASysData, AOptionalCode, AVersionCode);
		}

		public byte[] QueryByOptionalCode(int AOptionalCode, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", Name, A_GPVersionTable.GroupCode), ref ASysData, AOptionalCode);
		}
	}
}
