/*
 * Client-side wrapper that forwards role and right-object queries to a service resolved by
 * interface type and turns the returned byte messages into ExDataSet results. The service is
 * looked up through GetServiceObject and cached. Each query fetches the system data for the
 * service type and passes it to the service by ref. A finally block then hands that data back
 * through TransactSysData. Exceptions go to ErrorTransact, and the method then returns null.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace TalbeRex
{
	public class CRoleRightRelationClientService : quaveTia.Client.Common.CBaseClientManager
	{
		#region private property

		quaveTia.Common.Interfaces.IRoleRightRelationQueryService m_QueryService;

		#endregion

		protected Type QueryServiceType
		{
			get { return typeof(quaveTia.Common.Interfaces.IRoleRightRelationQueryService); }
		}

		/// <summary>
		/// Passes a null IDataAccess to the base. The cast gives the null a type, so the compiler
		/// can choose the intended base constructor.
		/// </summary>
		public CRoleRightRelationClientService(ISysConfigRole ASysConfigRole):base(ASysConfigRole,(IDataAccess)null)
		{
		}

        #region FindQueryService 查找查询服务
        /// <summary>
        /// 查找查询服务
        /// </summary>
        /// <returns></returns>
        protected quaveTia.Common.Interfaces.IRoleRightRelationQueryService FindQueryService()
        {
            if (m_QueryService == null)
            {
                // The lookup result is cached. If it returns null, the next call tries again.
                m_QueryService = (quaveTia.Common.Interfaces.IRoleRightRelationQueryService)this.GetServiceObject(QueryServiceType);
            }
            return m_QueryService;
        }
        #endregion FindQueryService

        #region QueryRightObjectByRole 查询权限对象列表
        public ExDataSet QueryRightObjectByRole(long ARoleCode)
        {
            ExDataSet lResult = null;

            // Returns null without calling anything when no query service can be resolved.
            quaveTia.Common.Interfaces.IRoleRightRelationQueryService lQueryService = FindQueryService();
			if(lQueryService != null)
			{
				IErrorMsg lErrorObj = this.GetErrorObj (ref m_ErrorObj);
				byte[] lSysData = this.GetSysData(QueryServiceType);
				try
				{
					byte[] lMessage = lQueryService.QueryRightObjectByRole(ARoleCode,ref lSysData);
					lResult = ExDataSet.SetData(lMessage);
				}
				catch(Exception E)
				{
					this.ErrorTransact(E,ref lErrorObj);
				}
				finally
				{
					// Runs after both success and failure, so the system data, possibly updated by
					// the call, is always handed back.
					this.TransactSysData(QueryServiceType,lSysData);
				}
			}

            return lResult;
        }
        #endregion QueryRightObjectByRole

        #region QueryRoleByRightObject 查询职位列表
		/// <summary>
		/// Same pattern as QueryRightObjectByRole, keyed by right object code instead of role code.
		/// </summary>
		public ExDataSet QueryRoleByRightObject(long ARightObjectCode)
        {
            ExDataSet lResult = null;

            quaveTia.Common.Interfaces.IRoleRightRelationQueryService lQueryService = FindQueryService();
            if (lQueryService != null)
            {
				IErrorMsg lErrorObj = this.GetErrorObj (ref m_ErrorObj);
				byte[] lSysData = this.GetSysData(QueryServiceType);
				try
				{
					byte[] lMessage = lQueryService.QueryRoleByRightObject(ARightObjectCode,ref lSysData);
					lResult = ExDataSet.SetData(lMessage);
				}
				catch(Exception E)
				{
					this.ErrorTransact(E,ref lErrorObj);
				}
				finally
				{
					this.TransactSysData(QueryServiceType,lSysData);
				}
            }

            return lResult;
        }
        #endregion QueryRoleByRightObject
	}
}
