/*
 * Provides the database manager for the server table. The constructor registers child managers for
 * business-type, area and part-server relations, each given the server ID column. Load reads the
 * whole table.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 服务器服务 (007 CServerDefineClientService): the servers (T_Base_ServerDefine), saved with
	/// their business types, areas and part servers
	/// </summary>
	public class CServerDBManager : CAccountTableDBManager, IServerManagerService, IServerQueryService
	{
		public CServerDBManager()
			: base(TServerDefine.TableName, TServerDefine.ServeID, AccountSequenceDefine.ServerDefineID, null)
		{
			AddChild(new CServerBizTypeDBManager(TServerAndBizTypeRelationDefine.ServeID));
			AddChild(new CAreaServerDBManager(TAreaAndServerRelation.ServeID, null));
			AddChild(new CServerStructDBManager(TServerStructDefine.ServeID));
		}

		public byte[] Load(ref byte[] ASysData)
		{
			// The query has no filter, so every row comes back, ordered by m_rid.
			return Query(string.Format("select * from {0} order by m_rid", Name), ref ASysData);
		}
	}
}
