/*
 * Puts the role manager service and the role query service behind two calls, BatchSave and Load.
 * Each service is obtained through GetServiceObject and cached once it is found. Both calls follow
 * the same sequence: get the error object, take sysData for the service type, call the service,
 * pass any exception to ErrorTransact, and hand sysData back through TransactSysData in a finally
 * block. On failure they return false or null.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;
namespace TalbeRex
{
	//*************************************
	//以下是具体职务(角色)数据相关的ClientService，包括：角色基本属性
	public class CRoleClientService:CBaseClientManager
	{
		private IRoleManagerService m_ManagerService = null;
		private IRoleQueryService m_QueryService = null;

		public CRoleClientService(ISysConfigRole ASysConfigRole)
			:base(ASysConfigRole,null)
		{
		}
        /// <summary>
        /// This type both locates the service and keys GetSysData and TransactSysData, so all three
        /// calls must use the same property.
        /// </summary>
        protected System.Type MangerServiceType
        {
            get
            {
                return typeof(IRoleManagerService);
            }
        }
        protected System.Type QueryServiceType
        {
            get
            {
                return typeof(IRoleQueryService);
            }
        }
        /// <summary>
        /// If GetServiceObject yields null, the field stays null and the lookup is tried again on
        /// the next call.
        /// </summary>
        protected IRoleManagerService FindManagerService()
        {
            if (m_ManagerService == null)
            {
                m_ManagerService = (IRoleManagerService)GetServiceObject(MangerServiceType);
            }

            return m_ManagerService;
        }
        protected IRoleQueryService FindQueryService()
        {
            if (m_QueryService == null)
            {
                m_QueryService = (IRoleQueryService)GetServiceObject(QueryServiceType);
            }

            return m_QueryService;
        }

        /// <summary>
        /// AData is replaced with whatever the service returns through ref. The result is false
        /// when there is no service or the call throws.
        /// </summary>
        public bool BatchSave(ref byte[] AData)
        {
            bool result = false;
            IRoleManagerService svc = FindManagerService();
            if (svc != null)
            {
                IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysData = this.GetSysData(this.MangerServiceType);
                try
                {
                     result = svc.BatchSave(ref AData, ref sysData);
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref errorObj);
                }
                finally
                {
                    // Runs after both success and exception, so the sysData taken before the call
                    // is always handed back.
                    this.TransactSysData(MangerServiceType, sysData);
                }

            }
            return result;
        }

        /// <summary>
        /// Builds the table from the service's byte data with ExDataTable.SetData. Returns null
        /// when there is no service or the call throws.
        /// </summary>
        public ExDataTable Load()
        {
            ExDataTable result = null;
            IRoleQueryService svc  = FindQueryService();
            if (svc != null)
            {
                IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
                byte[]sysData=this.GetSysData(this.QueryServiceType);
                try
                {
                    byte[] tableData = svc.Load(ref  sysData);
                    result = ExDataTable.SetData(tableData);
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref errorObj);
                }
                finally
                {
                    this.TransactSysData(QueryServiceType, sysData);
                }

            }
            return result;
        }
    }//	public class CRoleClientService:CBaseClientManager
}
