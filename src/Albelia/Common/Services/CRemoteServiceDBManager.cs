using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 远程服务定义服务 (007 CRemoteServiceCS): the remote services (T_Base_RemoteService) by user
	/// type, platform and product
	/// </summary>
	public class CRemoteServiceDBManager : CAccountTableDBManager, IRemoteServiceManagerSvc, IRemoteServiceQueryService
	{
		public CRemoteServiceDBManager()
			: base(TRemoteServiceDefine.TableName, TRemoteServiceDefine.ServiceID, AccountSequenceDefine.RemoteServiceID, null)
		{
		}

		/// <summary>
		/// As CRemoteServiceManager selects them: without a product, platform 0 gives the services
		/// of no product (the defaults) and another platform all of that platform's; with a
		/// product, that product's.
		/// </summary>
		public byte[] QueryRemoteService(int AUserTypeID, int APlatformTypeID, string AppID, ref byte[] ASysData)
		{
			string condition = string.Format("{0} = ? and {1} = ?", TRemoteServiceDefine.UserType, TRemoteServiceDefine.PlatformType);
			if (!string.IsNullOrEmpty(AppID))
			{
				return Query(string.Format("select * from {0} where {1} and {2} = ? order by m_rid", Name, condition, TRemoteServiceDefine.AppID),
					ref ASysData, AUserTypeID, APlatformTypeID, AppID);
			}
			if (APlatformTypeID == 0)
			{
				condition += string.Format(" and ({0} is null or {0} = '')", TRemoteServiceDefine.AppID);
			}
			return Query(string.Format("select * from {0} where {1} order by m_rid", Name, condition), ref ASysData, AUserTypeID, APlatformTypeID);
		}
	}
}
