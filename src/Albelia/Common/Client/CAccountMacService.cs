/*
 * Queries device data for an account through a remote IDeviceQueryService, in the same pattern as
 * the account product client. The service is resolved in the constructor. Select borrows a
 * sys-data buffer, passes it by ref and returns it through TransactSysData in finally, even if the
 * call throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Data;

using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
    public class CAccountMacService : CBaseClientManager
    {
        private IDeviceQueryService m_QuerySvc;

        private Type QueryObjType
        {
            get
            {
                return typeof(IDeviceQueryService);
            }
        }

        private IDeviceQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }

        public CAccountMacService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            this.m_QuerySvc = (IDeviceQueryService)base.GetServiceObject(QueryObjType);
        }


        public ExDataTable Select(string AAccountCode)
        {
            ExDataTable table = null;
            byte[] sysData = this.GetSysData(QueryObjType);
            try
            {
                byte[] buffer = m_QuerySvc.Select(AAccountCode, ref sysData);
                // A null buffer yields a null result rather than an empty table.
                if (buffer != null)
                {
                    table = new ExDataTable();
                    table.Vdata = buffer;
                }
            }
            finally
            {
                this.TransactSysData(QueryObjType, sysData);
            }
            return table;
        }
    }
}
