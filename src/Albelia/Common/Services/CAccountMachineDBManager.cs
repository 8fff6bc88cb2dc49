using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 账户主机服务 (007 CAccountMacService): the machines bound to an account
	/// (T_User_MachineDefine), added one by one (IAccountsManager.AddAccountMachine) or saved
	/// under their account
	/// </summary>
	public class CAccountMachineDBManager : CAccountTableDBManager, IDeviceQueryService
	{
		public CAccountMachineDBManager()
			: base("T_User_MachineDefine", UserAppMachFieldDefine.Machine_id, AccountSequenceDefine.Machine_id, UserAccountFieldDefine.AccountCode)
		{
		}

		public byte[] Select(string AAccountCode, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", Name, UserAccountFieldDefine.AccountCode), ref ASysData, AAccountCode);
		}
	}
}
