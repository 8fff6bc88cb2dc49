using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 主从服务器关系服务 (007 CServerRelationClientService): the part servers of a main server in
	/// an area (T_Base_PartServerDefine)
	/// </summary>
	public class CServerStructDBManager : CAccountTableDBManager, IServerRelationQueryService
	{
		public CServerStructDBManager()
			: this(null)
		{
		}

		/// <param name="AParentKeyName">the main server's key when saved under its server</param>
		public CServerStructDBManager(string AParentKeyName)
			: base(TServerStructDefine.TableName, null, 0, AParentKeyName)
		{
		}

		public byte[] QueryByMainServer(int AreaID, int AServerID, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? and {2} = ? order by m_rid", Name, TServerStructDefine.AreaID, TServerStructDefine.ServeID),
				ref ASysData, AreaID, AServerID);
		}
	}
}
