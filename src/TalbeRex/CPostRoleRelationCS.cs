/*
 * Wraps client calls for the link between a department post and a role: the dept-posts that hold a
 * role, and the roles of a given department and post. It holds two services, a manager service and
 * a query service, and each is resolved and cached on first request. Both queries follow the same
 * steps. They get the error object and sys data, call the query service with the sys data by
 * reference, and convert a non-null reply with ExDataTable.SetData. Exceptions go to
 * ErrorTransact, and TransactSysData returns the sys data in a finally block.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Client.Common;

namespace TalbeRex
{
    public class CPostRoleRelationCS : CBaseClientManager
    {
        private IDeptPostRoleRelationService m_ManagerSvc = null;
        private IDeptPostRoleRelationQueryService m_QuerySvc = null;

        private Type MangerServiceType
        {
            get { return typeof(IDeptPostRoleRelationService); }
        }

        private Type QueryServiceType
        {
            get { return typeof(IDeptPostRoleRelationQueryService); }
        }

        public CPostRoleRelationCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { }

        /// <summary>
        /// Resolves the manager-side service on first call and caches it. A null result is not
        /// cached.
        /// </summary>
        private IDeptPostRoleRelationService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IDeptPostRoleRelationService)GetServiceObject(MangerServiceType);
            }
            return m_ManagerSvc;
        }

        /// <summary>
        /// Resolves the query service on first call and caches it. If GetServiceObject returns
        /// null, the next call tries again.
        /// </summary>
        private IDeptPostRoleRelationQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IDeptPostRoleRelationQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }

        public ExDataTable QueryDeptPostByRole(string AOrganCode, Int64 ARoleCode)
        {
            ExDataTable tmpResult = null;
            IDeptPostRoleRelationQueryService tmpService = FindQueryService();
            // With no query service, the method returns null and skips the error object and sys
            // data steps.
            if (tmpService != null)
            {
                IErrorMsg tmpErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] tmpSysData = GetSysData(QueryServiceType);
                // The finally block returns the sys data even when the service call or
                // ErrorTransact throws.
                try
                {
                    try
                    {
                        byte[] tmpData = null;
                        tmpData = tmpService.QueryDeptPostByRole(AOrganCode, ARoleCode, ref tmpSysData);
                        // A null reply leaves the result null instead of being passed to SetData.
                        if (tmpData != null)
                        {
                            tmpResult = ExDataTable.SetData(tmpData);
                        }
                    }
                    catch (Exception E)
                    {
                        ErrorTransact(E, ref tmpErrorObj);
                    }
                }
                finally
                {
                    TransactSysData(QueryServiceType, tmpSysData);
                }
            }
            return tmpResult;
        }

        /// <summary>
        /// The lookup key has three parts: organ code, department code and post code.
        /// </summary>
        public ExDataTable QueryRoleByDeptPost(string AOrganCode, string ADeptCode, string APostCode)
        {
            ExDataTable tmpResult = null;
            IDeptPostRoleRelationQueryService tmpService = FindQueryService();
            if (tmpService != null)
            {
                IErrorMsg tmpErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] tmpSysData = GetSysData(QueryServiceType);
                try
                {
                    try
                    {
                        byte[] tmpData = null;
                        tmpData = tmpService.QueryRoleByDeptPost(AOrganCode, ADeptCode,APostCode, ref tmpSysData);
                        if (tmpData != null)
                        {
                            tmpResult = ExDataTable.SetData(tmpData);
                        }
                    }
                    catch (Exception E)
                    {
                        ErrorTransact(E, ref tmpErrorObj);
                    }
                }
                finally
                {
                    TransactSysData(QueryServiceType, tmpSysData);
                }
            }
            return tmpResult;
        }
    }
}
