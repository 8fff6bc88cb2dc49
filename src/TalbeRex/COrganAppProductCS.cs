/*
 * Fetches organization–app-product relations from a remote query service and turns the returned
 * bytes into ExDataTable results. Each query resolves the service lazily and reads the system data
 * for the service type. It passes that data by ref into the call and sends any exception to
 * ErrorTransact. In finally it hands the possibly updated system data back through
 * TransactSysData.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Attribute ;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Client.Common;


namespace TalbeRex
{
	/// <summary>
	/// 组织和应用产品关系
	/// </summary>
	public class COrganAppProductCS : CBaseClientManager
	{
		#region 服务提供者
		/// <summary>
		/// Cached service proxy. It stays null until FindQueryService first resolves it, and each
		/// call tries again while it is still null.
		/// </summary>
		private IOrganAppProductRelationQueryService m_QuerySvc =null;
		private Type QueryServiceType
		{
			get {return typeof(IOrganAppProductRelationQueryService);}
		}
		#endregion

		#region 构造函数
		public COrganAppProductCS(ISysConfigRole ASysConfigRole):base(ASysConfigRole,null)
		{}
		#endregion

		#region 查询服务
		private IOrganAppProductRelationQueryService FindQueryService()
		{
			if (m_QuerySvc==null)
			{
				m_QuerySvc = (IOrganAppProductRelationQueryService)GetServiceObject(QueryServiceType);
			}
			return m_QuerySvc;
		}
		#endregion

		#region 对外接口
		public ExDataTable QueryOrganByAppProduct(string AppID)
		{
			ExDataTable lvRes = null ;
			IOrganAppProductRelationQueryService lvSvc = FindQueryService();
			if (lvSvc !=null)
			{
				IErrorMsg lvError = GetErrorObj(ref m_ErrorObj)  ;
				// System data is read on every call for this service type and passed by ref, so
				// the service can replace it.
				byte [] lvSysData = GetSysData(QueryServiceType);
				try
				{
					byte[] lvData = null ;
				
					lvData = lvSvc.QueryOrganByAppProduct(AppID ,ref lvSysData);
					if (lvData!=null)
					lvRes = ExDataTable.SetData(lvData);
				}
				catch (Exception e)
				{
					this.ErrorTransact(e ,ref lvError);
				}
				finally
				{
					// Runs even when the call throws, so the system data, updated or original, is
					// always handed back.
					this.TransactSysData(QueryServiceType ,  lvSysData);
				}


			}

			// Null when the service could not be resolved, when the call threw, or when the
			// service returned no bytes.
			return lvRes ;
		}
		public ExDataTable QueryAppProductByOrgan(string AOrganCode)
		{
			ExDataTable lvRes = null ;
			IOrganAppProductRelationQueryService lvSvc = FindQueryService();
			if (lvSvc !=null)
			{
				IErrorMsg lvError = GetErrorObj(ref m_ErrorObj)  ;
				byte [] lvSysData = GetSysData(QueryServiceType);
				try
				{
					byte[] lvData = null ;
				
					lvData = lvSvc.QueryAppProductByOrgan(AOrganCode ,ref lvSysData);
					if (lvData!=null)
						lvRes = ExDataTable.SetData(lvData);
				}
				catch (Exception e)
				{
					this.ErrorTransact(e ,ref lvError);
				}
				finally
				{
					this.TransactSysData(QueryServiceType ,  lvSysData);
				}


			}

			return lvRes ;
		}
		#endregion
	}
}
