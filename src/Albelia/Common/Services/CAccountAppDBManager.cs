using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 账户产品服务 (007 CAccountAppService): an account's products (T_User_Application), saved under
	/// their account with their devices, read with the code of the machine each is bound to, and
	/// the accounts whose product of an application is bound to a machine.
	/// </summary>
	public class CAccountAppDBManager : CAccountTableDBManager, IAccountProductQueryService
	{
		public CAccountAppDBManager()
			: base("T_User_Application", TUserAppProductTable.ID, AccountSequenceDefine.UserAppID, UserAccountFieldDefine.AccountCode)
		{
			AddChild(new CUserDeviceInfoDBManager());
		}

		#region IAccountProductQueryService 成员
		public byte[] Select(string AAccountCode, ref byte[] ASysData)
		{
			return Query(string.Format("select p.*, m.m_machine_code from {0} p left join T_User_MachineDefine m on m.m_machine_id = p.m_machine_id"
				+ " where p.m_account_code = ? order by p.m_rid", Name), ref ASysData, AAccountCode);
		}

		public byte[] FindBindMac(string AppID, string AMachineCode, ref byte[] ASysData)
		{
			return Query(string.Format("select a.* from {0} a inner join {1} p on p.m_account_code = a.m_account_code"
				+ " inner join T_User_MachineDefine m on m.m_machine_id = p.m_machine_id"
				+ " where p.m_app_id = ? and p.m_isbindmac = 1 and m.m_machine_code = ? order by a.m_rid", UserAccountFieldDefine.TableName, Name),
				ref ASysData, AppID, AMachineCode);
		}
		#endregion
	}
}
