using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 账户产品主机服务 (007 CAccountAppMacService): the machines registered for a product
	/// (T_User_MachineList)
	/// </summary>
	public class CAccountAppMacDBManager : CAccountTableDBManager, IAccountProductMacQueryService
	{
		public CAccountAppMacDBManager()
			: base(UserAppMachFieldDefine.TableName, null, 0, null)
		{
		}

		public byte[] Select(string AUserAppID, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", Name, UserAppMachFieldDefine.UserAppID), ref ASysData, AUserAppID);
		}
	}
}
