using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 服务器业务类型关系服务 (007 CServerBizTypeRelationClientService): the business types of a
	/// server (T_ServerBizType_Relation), read with each type's key and name
	/// </summary>
	public class CServerBizTypeDBManager : CAccountTableDBManager, IServerBizTypeRelationQueryService
	{
		public CServerBizTypeDBManager()
			: this(null)
		{
		}

		/// <param name="AParentKeyName">the server's or the business type's key, by the batch it is saved in</param>
		public CServerBizTypeDBManager(string AParentKeyName)
			: base(TServerAndBizTypeRelationDefine.TableName, null, 0, AParentKeyName)
		{
		}

		private byte[] QueryBy(string AFieldName, int AValue, ref byte[] ASysData)
		{
			return Query(string.Format("select r.*, b.{0}, b.{1} from {2} r left join {3} b on b.{4} = r.{5} where r.{6} = ? order by r.m_rid",
				TBizTypeDefine.Key, TBizTypeDefine.Name, Name, TBizTypeDefine.TableName, TBizTypeDefine.BizTypeID,
				TServerAndBizTypeRelationDefine.BizTypeID, AFieldName), ref ASysData, AValue);
		}

		public byte[] QueryRelationByBizTypeID(int ABizTypeID, ref byte[] ASysData)
		{
			return QueryBy(TServerAndBizTypeRelationDefine.BizTypeID, ABizTypeID, ref ASysData);
		}

		public byte[] QueryRelationByServerID(int AServerID, ref byte[] ASysData)
		{
			return QueryBy(TServerAndBizTypeRelationDefine.ServeID, AServerID, ref ASysData);
		}
	}
}
