/*
 * Wraps a remote query service for account product records keyed by a user application ID. The
 * constructor resolves the service object once by interface type. Select sends the ID with a
 * system data block obtained for that type, hands the block back afterwards, and wraps any
 * returned bytes in a table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
	/// <summary>
	/// CAccountAppMacService 的摘要说明。
	/// </summary>
	public class CAccountAppMacService : CBaseClientManager
	{
		private IAccountProductMacQueryService m_QuerySvc;

		#region 设置对象属性
		private Type QueryObjectType
		{
			get
			{
				return typeof(IAccountProductMacQueryService);
			}
		}
		#endregion 设置对象属性

		#region 获取对象属性
		private IAccountProductMacQueryService QuerySvc
		{
			get
			{
				return m_QuerySvc;
			}
		}
		#endregion 获取对象属性

		#region 构造方法
		public CAccountAppMacService(ISysConfigRole ASysConfigRole) : base(ASysConfigRole, null) 
		{
			m_QuerySvc = (IAccountProductMacQueryService)GetServiceObject(QueryObjectType);
		}
		#endregion 构造方法

		#region 基本功能方法
		public ExDataTable Select(string AUserAppID)
		{
			ExDataTable table = null;

			byte[] data = GetSysData(QueryObjectType);
			// Returns null when the service returns no bytes. The finally block passes the block
			// back, as the ref call may have changed it, even when the call throws.
			try
			{
				byte[] vdata = m_QuerySvc.Select(AUserAppID, ref data);
				if (vdata != null)
				{
					table = new ExDataTable();
					table.Vdata = vdata;
				}
			}
			finally
			{
				TransactSysData(QueryObjectType, data);
			}

			return table;
		}
		#endregion 基本功能方法
	}
}
