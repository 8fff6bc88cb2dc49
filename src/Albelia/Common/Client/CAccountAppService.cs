/*
 * Fetches account data from a remote IAccountProductQueryService and wraps the returned byte
 * buffers as tables. The constructor resolves the service once through GetServiceObject. Each
 * query takes a sys-data buffer for that service type and passes it by ref to the remote call. It
 * then hands the possibly updated buffer back through TransactSysData in a finally block, so the
 * exchange is closed even when the call throws.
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
    public class CAccountAppService : CBaseClientManager
    {
        private IAccountProductQueryService m_QuerySvc;

        private Type QueryObjectType
        {
            get
            {
                return typeof(IAccountProductQueryService);
            }
        }

        private IAccountProductQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }

        public CAccountAppService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            this.m_QuerySvc = (IAccountProductQueryService)base.GetServiceObject(QueryObjectType);
        }


        public ExDataTable Select(string AAccountCode)
        {
            ExDataTable table = null;
            byte[] sysData = this.GetSysData(QueryObjectType);
            try
            {
                // A null buffer leaves table null, so callers get null rather than an empty table
                // when nothing comes back.
                byte[] buffer = m_QuerySvc.Select(AAccountCode, ref sysData);
                if (buffer != null)
                {
                    table = new ExDataTable();
                    table.Vdata = buffer;
                }
            }
            finally
            {
                this.TransactSysData(QueryObjectType, sysData);
            }
            return table;
        }

        /// <summary>
        /// 查询绑定MAC
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="AMachineCode"></param>
        /// <returns></returns>
        public DataTable FindBindMac(string AppID,string AMachineCode)
        {
            ExDataTable table = null;
            byte[] sysData = this.GetSysData(QueryObjectType);
            try
            {
                byte[] buffer = m_QuerySvc.FindBindMac(AppID, AMachineCode, ref sysData);
                if (buffer != null)
                {
                    // Unlike Select, the buffer becomes a table through ExDataTable.SetData rather
                    // than by assigning Vdata.
                    table = ExDataTable.SetData(buffer);
                }
            }
            finally
            {
                this.TransactSysData(QueryObjectType, sysData);
            }
            return table;
        }

    }
}
