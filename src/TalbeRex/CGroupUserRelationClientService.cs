/*
 * Runs client-side queries over the link between user groups and users within one organ code: the
 * users in a group, and the groups a user belongs to. Both methods share one query service,
 * resolved lazily, and follow the same sequence. They get the error object and sys data, call the
 * service with the sys data by reference, and convert the reply bytes with ExDataTable.SetData.
 * ErrorTransact receives any exception, and TransactSysData always runs in a finally block to
 * return the sys data.
 */
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using System;

namespace TalbeRex
{
    public class CGroupUserRelationClientService : CBaseClientManager
    {
        private IGroupUserRelationQueryService m_QuerySvc = null;

        private Type QueryServiceType
        {
            get { return typeof(IGroupUserRelationQueryService); }
        }

        public CGroupUserRelationClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { }

        /// <summary>
        /// Resolves and caches the service on first use. A null result is not cached, so each later
        /// call retries GetServiceObject.
        /// </summary>
        private IGroupUserRelationQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IGroupUserRelationQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }

        public ExDataTable QueryUserByUserGroup(string AOrganCode, Int64 AUserGroupCode)
        {
            ExDataTable tmpResult = null;
            IGroupUserRelationQueryService tmpService = FindQueryService();
            // If no service is found, the method returns null and neither the error object nor the
            // sys data is fetched.
            if (tmpService != null)
            {
                IErrorMsg tmpErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] tmpSysData = GetSysData(QueryServiceType);
                // The nested try places the finally outside the catch, so the sys data is handed
                // back whether the call succeeds, throws, or ErrorTransact throws.
                try
                {
                    try
                    {
                        byte[] tmpData = tmpService.QueryUserByUserGroup(AOrganCode, AUserGroupCode, ref tmpSysData);
                        // The bytes go to SetData without a local null check, and its return value
                        // becomes the result.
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
        /// This is the reverse lookup: the user is identified by a string code, while groups above
        /// use an Int64 code.
        /// </summary>
        public ExDataTable QueryUserGroupByUser(string AOrganCode, string AUserCode)
        {
            ExDataTable tmpResult = null;
            IGroupUserRelationQueryService tmpService = FindQueryService();
            if (tmpService != null)
            {
                IErrorMsg tmpErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] tmpSysData = GetSysData(QueryServiceType);
                try
                {
                    try
                    {
                        byte[] tmpData = tmpService.QueryUserGroupByUser(AOrganCode, AUserCode, ref tmpSysData);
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
