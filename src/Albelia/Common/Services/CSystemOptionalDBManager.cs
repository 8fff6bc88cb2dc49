/*
 * Serves the system option table one row at a time rather than in batches. Add, Update and Delete
 * each touch a single option, keyed by its Code column and sequence. The query side reads all
 * options, or one option by code or by key, and checks whether a key is flagged as a group policy.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 系统参数服务 (007 CSystemOptionalCs): the system options (T_System_Optional), each added,
	/// saved or deleted on its own, read whole, by code or by key
	/// </summary>
	public class CSystemOptionalDBManager : CAccountTableDBManager, ISystemOptionalService, ISystemOptionalQueryService
	{
		public CSystemOptionalDBManager()
			: base(A_SystemOptionalTable.TableName, A_SystemOptionalTable.Code, AccountSequenceDefine.SystemOptionalCode, null)
		{
		}

		#region ISystemOptionalService 成员
		public bool Add(ref byte[] AData, ref byte[] ASysData)
		{
			return AddRow(ref AData, ref ASysData);
		}

		public bool Delete(int ACode, ref byte[] ASysData)
		{
			// Deletes through a parameterised Code condition, so an unknown code matches no row.
			return DeleteRows(string.Format("{0} = ?", A_SystemOptionalTable.Code), ref ASysData, ACode);
		}

		public bool Update(byte[] AData, ref byte[] ASysData)
		{
			return UpdateRow(AData, ref ASysData);
		}
		#endregion

		#region ISystemOptionalQueryService 成员
		/// <summary>
		/// 该键的参数是否组策略
		/// </summary>
		public bool IsGroupPolicy(string AKey, ref byte[] ASysData)
		{
			bool result = false;
			// Count runs inside Call, which supplies the error object. The delegate returns null
			// because the answer goes out through the captured result, which stays false if the
			// delegate never reaches the assignment.
			Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				result = Count(string.Format("{0} = ? and {1} = 1", A_SystemOptionalTable.Key, A_SystemOptionalTable.IsGroupPolicy), ref AErrorObj, AKey) > 0;
				return null;
			});
			return result;
		}

		public byte[] Load(ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} order by m_rid", Name), ref ASysData);
		}

		public byte[] QueryByCode(int ACode, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ?", Name, A_SystemOptionalTable.Code), ref ASysData, ACode);
		}

		public byte[] QueryByKey(string AKey, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ?", Name, A_SystemOptionalTable.Key), ref ASysData, AKey);
		}
		#endregion
	}
}
