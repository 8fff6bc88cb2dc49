/*
 * Client wrapper for the role-right query service, which it fetches through GetServiceObject on
 * first use and caches. A null fetch is retried on the next call. QueryRoleRight passes the sys
 * data for the interface type by ref and returns it through TransactSysData in a finally block,
 * even when the call throws.
 */
using System;

using Albelia.Common;
using quaveTia;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;

namespace TalbeRex
{
    public class CRoleRightClientService : CBaseClientManager
    {
        private IRoleRightQueryService m_QueryService;

        protected Type QueryServiceType
        {
            get
            {
                return typeof(IRoleRightQueryService);
            }
        }

        public CRoleRightClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { 
        }

        protected IRoleRightQueryService FindQueryService()
        {
            if (m_QueryService == null)
            { 
                m_QueryService = (IRoleRightQueryService)GetServiceObject(QueryServiceType);
            }

            return m_QueryService;
        }

        /// <summary>
        /// Asks for the rights of one role on one right object and returns the raw bytes. The
        /// result is null when the service is missing or the call throws.
        /// </summary>
        public byte[] QueryRoleRight(long ARightObjectCode, long ARoleCode)
        {
            byte[] lData = null;

            IRoleRightQueryService lQueryService = FindQueryService();
            if (lQueryService != null)
            {
                IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
                byte[] lSysData = GetSysData(QueryServiceType);

                try
                {
                    lData = lQueryService.QueryRoleRight(ARightObjectCode, ARoleCode, ref lSysData);
                }
                catch (Exception ex)
                {
                    ErrorTransact(ex, ref lErrMsg);
                }
                finally
                {
                    TransactSysData(QueryServiceType, lSysData);
                }
            }

            return lData;
        }
 
    }
}
