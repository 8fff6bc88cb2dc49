/*
 * Client-side proxy for the server-to-business-type relation queries. Each query resolves the
 * remote service, passes an ID along with the per-call system data, and turns the returned bytes
 * into an ExDataTable. Both queries return null when the service is unavailable or the call
 * throws.
 */
using System;

using Albelia.Common.Interfaces;


using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
	public class CServerBizTypeRelationClientService : CBaseClientManager
	{
		#region 数据成员

		IServerBizTypeRelationQueryService  m_QuerySvc;

		#endregion

		#region 私有方法

		private Type QueryObjType
		{
			get { return typeof (IServerBizTypeRelationQueryService) ; }
		}

		private IServerBizTypeRelationQueryService QuerySvc
		{
			get { return m_QuerySvc;}
		}
		#endregion


		#region 构造
		public CServerBizTypeRelationClientService(ISysConfigRole ASysConfigRole) : base(ASysConfigRole , null)
		{
			Initialize();
		}


		private void Initialize()
		{
			// Registers the message shown when the remote service cannot be resolved.
			RegisterMessage( CErrorMessageDefineKey.Error_NoSupportService , CErrorMessageDefineValue.Error_NoSupportService);
		}
		#endregion

		#region 服务代理

		private IServerBizTypeRelationQueryService FindQuerySvc()
		{
			// The service object is looked up once and then reused. A failed lookup leaves the
			// field null, so the lookup is tried again on the next query.
			if (m_QuerySvc == null)
			{
				m_QuerySvc = GetServiceObject(QueryObjType)
					as IServerBizTypeRelationQueryService;
			}

			return m_QuerySvc;
		}


		public ExDataTable QueryRelationByBizTypeID(int ABizTypeID)
		{
			ExDataTable AResult = null;

			// 访问服务
			IServerBizTypeRelationQueryService AService = FindQuerySvc();
			if (AService != null)
			{

				IErrorMsg AErrors = GetErrorObj(ref m_ErrorObj);
				byte[] ASysData = GetSysData(QueryObjType);

				try
				{
					// 进行远程调用
					byte[] AData = QuerySvc.QueryRelationByBizTypeID(ABizTypeID, ref ASysData);
					AResult = ExDataTable.SetData(AData);
				}
				catch (Exception AException)
				{
					ErrorTransact(AException, ref AErrors);
				}
				finally
				{
					// System data is handed back after every call, on success or failure, because
					// the remote call may have replaced it through the ref parameter.
					TransactSysData(QueryObjType, ASysData);
				}
			}
			else
			{
				ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
			}
			return AResult;
		}


		public ExDataTable QueryRelationByServerID(int AServerID)
		{
			ExDataTable AResult = null;


			// 访问服务
			IServerBizTypeRelationQueryService AService = FindQuerySvc();
			if (AService != null)
			{

				IErrorMsg AErrors = GetErrorObj(ref m_ErrorObj);
				byte[] ASysData = GetSysData(QueryObjType);

				try
				{
					// 进行远程调用
					byte[] AData = QuerySvc.QueryRelationByServerID(AServerID, ref ASysData);
					AResult = ExDataTable.SetData(AData);
				}
				catch (Exception AException)
				{
					ErrorTransact(AException, ref AErrors);
				}
				finally
				{
					TransactSysData(QueryObjType, ASysData);
				}
			}
			else
			{
				ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
			}
			return AResult;
		}
		#endregion
	}
}
