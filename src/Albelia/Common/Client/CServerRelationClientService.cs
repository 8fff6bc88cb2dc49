/*
 * Client wrapper for a remote service that lists the servers related to a main server. The service
 * object is looked up lazily by interface type. If none is found, the query shows a registered
 * error message and returns null.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
	/// <summary>
	/// CServerRelationClientService 的摘要说明。
	/// </summary>
	public class CServerRelationClientService : CBaseClientManager
	{
		private IServerRelationQueryService m_QuerySvc;

		#region 设置对象属性
		private Type QueryObjType
		{
			get
			{
				return typeof(IServerRelationQueryService);
			}
		}
		#endregion 设置对象属性

		#region 获取对象属性
		private IServerRelationQueryService QuerySvc
		{
			get
			{
				return m_QuerySvc;
			}
		}
		#endregion 获取对象属性

		#region 构造方法
		public CServerRelationClientService(ISysConfigRole ASysConfigRole) : base(ASysConfigRole, null)
		{
			Initialize();
		}

		private void Initialize()
		{
			// Registers the text shown when the service object cannot be resolved.
			RegisterMessage(CErrorMessageDefineKey.Error_NoSupportService, CErrorMessageDefineValue.Error_NoSupportService);
		}
		#endregion 构造方法

		#region 对象映射方法
		private IServerRelationQueryService FindQuerySvc()
		{
			// The as cast leaves null when the object does not implement the interface, and the
			// lookup is then tried again on the next call.
			if (m_QuerySvc == null) m_QuerySvc = GetServiceObject(QueryObjType) as IServerRelationQueryService;
			return m_QuerySvc;
		}
		#endregion 对象映射方法

		#region 基本功能方法
		/// <summary>
		/// 按主服务器查询子服务器，其内容包括从服务器和掉线备份服务器
		/// </summary>
		/// <param name="AreaID">地域编号</param>
		/// <param name="AServerID">主服务器编号</param>
		/// <returns></returns>
		public ExDataTable QueryByMainServer(int AreaID, int AServerID)
		{
			ExDataTable result = null;

			IServerRelationQueryService querySvc = FindQuerySvc();
			if (querySvc != null)
			{
				// Exceptions from the remote call go to ErrorTransact and the method returns null;
				// the finally block hands the system data back in every case.
				IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
				byte[] sysData = GetSysData(QueryObjType);
				try
				{
					byte[] vdata = QuerySvc.QueryByMainServer(AreaID, AServerID, ref sysData);
					result = ExDataTable.SetData(vdata);
				}
				catch(Exception err)
				{
					ErrorTransact(err, ref errMsg);
				}
				finally
				{
					TransactSysData(QueryObjType, sysData);
				}
			}
			else
			{
				ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
			}

			return result;
		}
		#endregion 基本功能方法
	}
}
