/*
 * Wraps the remote department/role relation query service for client code and turns its byte
 * results into ExDataTable objects. Each service proxy is fetched through the base class's
 * GetServiceObject on first use and kept in a field for later calls. Each query method takes the
 * shared error object and the per-service system data from the base class, calls the service with
 * that data passed by ref, and deserializes any returned buffer. Exceptions go to ErrorTransact,
 * and the system data is handed back through TransactSysData in a finally block. A method returns
 * null when no service is found, when the service returns no buffer, or when the call throws.
 */
using System;


using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;


namespace TalbeRex
{
    public class CDeptRoleRelationCS : CBaseClientManager
    {
        /// <summary>
        /// Cached proxies; they stay null until the matching Find method resolves them.
        /// </summary>
        private quaveTia.Common.Interfaces.IDeptRoleRelationManagerService m_ManagerSvc;
        private quaveTia.Common.Interfaces.IDeptRoleRelationQueryService m_QuerySvc;

        public CDeptRoleRelationCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
           
        }
         
        private Type MangerServiceType
        {
            get { return typeof(IDeptRoleRelationManagerService); }
        }
        private Type QueryServiceType
        {
            get { return typeof(IDeptRoleRelationQueryService); }
        }
        /// <summary>
        /// If GetServiceObject yields null, nothing is cached, so the next call tries to resolve
        /// the service again.
        /// </summary>
        private IDeptRoleRelationManagerService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IDeptRoleRelationManagerService)GetServiceObject(MangerServiceType);
            }
            return m_ManagerSvc;
        }
        private IDeptRoleRelationQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IDeptRoleRelationQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }

        /// <summary>
        /// 查询角色对应可用部门
        /// </summary>
        public ExDataTable QueryDeptByRole(String AOrganCode, Int64  ARoleCode)
        {
            ExDataTable pResult = null;
            IDeptRoleRelationQueryService Svc = FindQueryService();
            if (Svc != null)
            {
                IErrorMsg pErrObj = GetErrorObj(ref m_ErrorObj);
                // Read before the call and passed by ref, so the service can replace it; the
                // finally block passes the current value back.
                byte[] pSysData = GetSysData(QueryServiceType);
                try
                {
                    byte[] buffer = null;
                    // A null buffer leaves pResult null, so callers cannot tell "no data" from "no
                    // service" or a caught exception.
                    buffer = Svc.QueryDeptByRole(AOrganCode, ARoleCode, 
                        ref pSysData);
                    if (buffer != null)
                    {
                        pResult = ExDataTable.SetData(buffer);
                    }
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref pErrObj);
                }
                finally
                {
                    // This runs on success and on failure, so the system data is returned to the
                    // base class even when the call throws.
                    TransactSysData(QueryServiceType, pSysData);
                }
            }
            return pResult;
        }

        /// <summary>
        /// 基于机构查角色
        /// </summary>
        /// <param name="ADeptCode">部门</param>
        public ExDataTable QueryRoleByDept(String AOrganCode, String ADeptCode)
        {
            ExDataTable pResult = null;
            IDeptRoleRelationQueryService Svc = FindQueryService();
            if (Svc != null)
            {
                IErrorMsg pErrObj = GetErrorObj(ref m_ErrorObj);
                byte[] pSysData = GetSysData(QueryServiceType);
                try
                {
                    byte[] buffer = null;
                    // Same pattern as QueryDeptByRole, keyed by department code instead of role
                    // code.
                    buffer = Svc.QueryRoleByDept(AOrganCode, ADeptCode, ref pSysData);
                    if (buffer != null)
                    {
                        pResult = ExDataTable.SetData(buffer);
                    }
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref pErrObj);
                }
                finally
                {
                    TransactSysData(QueryServiceType, pSysData);
                }
            }
            return pResult;
        }
    }
}
