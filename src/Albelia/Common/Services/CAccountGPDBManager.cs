/*
 * Group policy rows are added, updated, deleted by RID and read by version code, alone or with a
 * policy code, through the shared table service helpers. The table has no key field, sequence or
 * parent field, so an added row's returned ID is its new RID.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 组策略服务 (007 CAccountGPCs): the policies of a group policy version
	/// (T_System_GroupPolicyDefine)
	/// </summary>
	public class CAccountGPDBManager : CAccountTableDBManager, IAccountGPService, IAccountGPQueryService
	{
		/// <summary>
		/// A zero sequence and a null key make BatchAddToDB report each new row's ID as its new
		/// RID, with no coded key written.
		/// </summary>
		public CAccountGPDBManager()
			: base(A_GPDefineTable.TableName, null, 0, null)
		{
		}

		public bool Add(ref byte[] AData, ref byte[] ASysData)
		{
			return AddRow(ref AData, ref ASysData);
		}

		public bool Delete(long ARID, ref byte[] ASysData)
		{
			// Returns false, with "记录不存在！" in the error data, when no row has this RID.
			return DeleteRows("m_rid = ?", ref ASysData, ARID);
		}

		public bool Update(byte[] AData, ref byte[] ASysData)
		{
			return UpdateRow(AData, ref ASysData);
		}

		public byte[] QueryByVersion(int AVersionCode, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", Name, A_GPDefineTable.VersionCode), ref ASysData, AVersionCode);
		}

		public byte[] QuerySpecifityGP(int AVersionCode, int ACode, ref byte[] ASysData)
		{
			// The result has no ORDER BY, unlike QueryByVersion, so row order is whatever the
			// database returns.
			return Query(string.Format("select * from {0} where {1} = ? and {2} = ?", Name, A_GPDefineTable.VersionCode, A_GPDefineTable.Code), ref ASysData, AVersionCode, ACode);
		}
	}
}
