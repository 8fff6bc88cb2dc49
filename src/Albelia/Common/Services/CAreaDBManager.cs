using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 地区服务 (007 CAreaClientService): the areas (T_Area), saved with their cities and their
	/// servers (with those servers' part servers)
	/// </summary>
	public class CAreaDBManager : CAccountTableDBManager, IAreaManagerService, IAreaQueryService
	{
		public CAreaDBManager()
			: base(TAreaDefine.TableName, TAreaDefine.AreaID, AccountSequenceDefine.AreaID, null)
		{
			AddChild(new CCityDBManager());
			AddChild(new CAreaServerDBManager(TAreaAndServerRelation.AreaID, new CServerStructDBManager(null)));
		}

		public byte[] Load(ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} order by m_rid", Name), ref ASysData);
		}

		public byte[] QueryByID(int AreaID, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ?", Name, TAreaDefine.AreaID), ref ASysData, AreaID);
		}
	}
}
