/*
 * Serves the business type table, keyed by its BizTypeID column and sequence. Load returns all
 * rows ordered by m_rid and QueryByID one type by a parameterised ID.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 业务类型服务 (007 CBizTypeClientService): the business types (T_BizTypeDefine), saved with
	/// their servers
	/// </summary>
	public class CBizTypeDBManager : CAccountTableDBManager, IBizTypeManagerService, IBizTypeQueryService
	{
		public CBizTypeDBManager()
			: base(TBizTypeDefine.TableName, TBizTypeDefine.BizTypeID, AccountSequenceDefine.BizTypeID, null)
		{
			// The relation manager is keyed by the relation's BizTypeID column here, unlike the
			// parameterless relation manager, whose parent key is null.
			AddChild(new CServerBizTypeDBManager(TServerAndBizTypeRelationDefine.BizTypeID));
		}

		public byte[] Load(ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} order by m_rid", Name), ref ASysData);
		}

		public byte[] QueryByID(int ABizTypeID, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ?", Name, TBizTypeDefine.BizTypeID), ref ASysData, ABizTypeID);
		}
	}
}
