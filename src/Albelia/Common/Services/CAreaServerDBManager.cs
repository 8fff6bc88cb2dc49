using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 地区服务器关系服务 (007 CAreaServerRelationClientService): the servers of an area
	/// (T_Area_Server_Relation), saved under their area or under their server
	/// </summary>
	public class CAreaServerDBManager : CAccountTableDBManager, IAreaServerRelationQueryService
	{
		public CAreaServerDBManager()
			: this(null, null)
		{
		}

		/// <param name="AParentKeyName">the area's or the server's key, by the batch it is saved in</param>
		/// <param name="AStructManager">the part servers saved with each relation, if any</param>
		public CAreaServerDBManager(string AParentKeyName, CServerStructDBManager AStructManager)
			: base(TAreaAndServerRelation.TableName, null, 0, AParentKeyName)
		{
			if (AStructManager != null)
			{
				AddChild(AStructManager);
			}
		}

		public byte[] QueryByArea(int AreaID, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", Name, TAreaAndServerRelation.AreaID), ref ASysData, AreaID);
		}
	}
}
