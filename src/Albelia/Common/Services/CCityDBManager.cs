/*
 * Serves the city table, keyed by CityID. Because its parent key is the AreaID column, it can act
 * as the area manager's child. Load reads every city and QueryByArea one area's cities, both
 * ordered by m_rid.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 城市服务 (007 CCityClientService): the cities (T_City), saved under their area
	/// </summary>
	public class CCityDBManager : CAccountTableDBManager, ICityManagerService, ICityQueryService
	{
		public CCityDBManager()
			: base(TCityDefine.TableName, TCityDefine.CityID, AccountSequenceDefine.CityID, TCityDefine.AreaID)
		{
		}

		public byte[] Load(ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} order by m_rid", Name), ref ASysData);
		}

		public byte[] QueryByArea(int AreaID, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", Name, TCityDefine.AreaID), ref ASysData, AreaID);
		}
	}
}
