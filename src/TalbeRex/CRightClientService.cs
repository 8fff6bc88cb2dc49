/*
 * Client wrapper for the right query service, which is fetched on first use and cached.
 * QueryRightByObject takes the error object and the sys data for the interface type and passes the
 * sys data by ref to the call. A finally block returns the sys data through TransactSysData. The
 * type key and the lookup are protected, so derived classes can use the same service.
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
    public class CRightClientService : CBaseClientManager
    {
        private IRightQueryService m_QueryService;

        protected Type QueryServiceType
        {
            get
            {
                return typeof(IRightQueryService);
            }
        }

        public CRightClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { 
        }

        protected IRightQueryService FindQueryService()
        {
            if (m_QueryService == null)
            { 
                m_QueryService = (IRightQueryService)GetServiceObject(QueryServiceType);
            }

            return m_QueryService;
        }

        /// <summary>
        /// Returns the raw reply bytes for one right object code. The result is null when the
        /// service is missing and stays null if the call throws.
        /// </summary>
        public byte[] QueryRightByObject(long ARightObjectCode)
        {
            byte[] lData = null;

            IRightQueryService lQueryService = FindQueryService();
            if (lQueryService != null)
            {
                IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
                byte[] lSysData = GetSysData(QueryServiceType);

                try
                {
                    lData = lQueryService.QueryRightByObject(ARightObjectCode, ref lSysData);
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
