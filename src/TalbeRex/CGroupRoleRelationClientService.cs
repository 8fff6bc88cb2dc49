/*
 * Runs client-side queries over the link between user groups and roles within one organ code: the
 * roles of a user group, and the user groups that hold a role. Both queries share one query
 * service, resolved on first use, and follow the same order. They get the error object and sys
 * data, call the service with the sys data by reference, and turn the reply bytes into a table
 * with ExDataTable.SetData. Exceptions go to ErrorTransact, and TransactSysData returns the sys
 * data in a finally block.
 */
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using System;

namespace TalbeRex
{
    public class CGroupRoleRelationClientService : CBaseClientManager
    {
        private IGroupRoleRelationQueryService m_QuerySvc = null;

        private Type QueryServiceType
        {
            get { return typeof(IGroupRoleRelationQueryService); }
        }

        public CGroupRoleRelationClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { }

        /// <summary>
        /// Resolves the service on first call and caches it. If GetServiceObject gives null, the
        /// field stays null and the next call tries again.
        /// </summary>
        private IGroupRoleRelationQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IGroupRoleRelationQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }

        public ExDataTable QueryRoleByUserGroup(string AOrganCode, Int64 AGroupCode)
        {
            ExDataTable tmpResult = null;
            IGroupRoleRelationQueryService tmpService = FindQueryService();
            // With no service, the method returns null without touching the error object or the
            // sys data.
            if (tmpService != null)
            {
                IErrorMsg tmpErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] tmpSysData = GetSysData(QueryServiceType);
                // The outer try/finally makes TransactSysData run with whatever the service wrote
                // into tmpSysData, even if ErrorTransact itself throws.
                try
                {
                    try
                    {
                        byte[] tmpData = tmpService.QueryRoleByUserGroup(AOrganCode, AGroupCode, ref tmpSysData);
                        // The reply bytes go straight to SetData, and its return value becomes the
                        // result.
                        tmpResult = ExDataTable.SetData(tmpData);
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
        /// Follows the same steps as QueryRoleByUserGroup, but keyed by a role code instead of a
        /// group code, and it returns user groups.
        /// </summary>
        public ExDataTable QueryUserGroupByRole(string AOrganCode, Int64 ARoleCode)
        {
            ExDataTable tmpResult = null;
            IGroupRoleRelationQueryService tmpService = FindQueryService();
            if (tmpService != null)
            {
                IErrorMsg tmpErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] tmpSysData = GetSysData(QueryServiceType);
                try
                {
                    try
                    {
                        byte[] tmpData = tmpService.QueryUserGroupByRole(AOrganCode, ARoleCode, ref tmpSysData);
                        tmpResult = ExDataTable.SetData(tmpData);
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
