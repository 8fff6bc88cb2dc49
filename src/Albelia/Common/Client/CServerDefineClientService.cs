/*
 * Wraps the server manager and query services for client callers. Each service is looked up once
 * by interface type. Each call brackets the remote method with GetSysData and TransactSysData, and
 * exceptions go to ErrorTransact. A missing service produces the registered unsupported-service
 * message instead of a call.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;
using Albelia.Common.Interfaces;
using quaveTia.Client.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    ///  CServerDefineClientService
    /// </summary>
    public class CServerDefineClientService : CBaseClientManager
    {
        #region private fields
        /// <summary>
        /// Cached after the first lookup by FindManagerSvc or FindQuerySvc, so later calls skip
        /// GetServiceObject.
        /// </summary>
        private IServerManagerService m_ManagerSvc;
        private IServerQueryService m_QuerySvc;
        /// <summary>
        /// current Manager service interface 
        /// </summary>
        private Type ManagerObjType
        {
            get { return typeof(IServerManagerService); }
        }
        private Type QueryObjType
        {
            get { return typeof(IServerQueryService); }
        }
        private IServerManagerService ManagerSvc
        {
            get { return m_ManagerSvc; }
        }
        private IServerQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }


        #endregion
        #region create
        public CServerDefineClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            Initialize();
        }
        /// <summary>
        /// The message registered here is what both public methods show when GetServiceObject
        /// yields no service.
        /// </summary>
        private void Initialize()
        {
            RegisterMessage(CErrorMessageDefineKey.Error_NoSupportService, CErrorMessageDefineValue.Error_NoSupportService);
        }
        #endregion Create

        #region Find interface service
        private IServerManagerService FindManagerSvc()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IServerManagerService)GetServiceObject(ManagerObjType);
            }
            return m_ManagerSvc;
        }
        private IServerQueryService FindQuerySvc()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IServerQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }

        #endregion Find interface service

        #region implement 
        /// <summary>
        /// The batch in AData is replaced through ref by the service's reply.
        /// </summary>
        public void BatchSave(ref byte[] AData)
        {
            IServerManagerService svc = FindManagerSvc();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                // System data is read before the call and always returned through TransactSysData
                // afterwards, even on error.
                byte[] sysData = GetSysData(ManagerObjType);
                try
                {
                    ManagerSvc.BatchSave(ref AData, ref sysData);
                }
                catch (Exception e)
                {
                    // Exceptions from the service are caught and handed to ErrorTransact with the
                    // error object.
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjType, sysData);
                }

            }
            else
            {
                ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
            }
        }

        /// <summary>
        /// Gives null when no service is found or the call throws; otherwise the service's bytes
        /// become a table via ExDataTable.SetData.
        /// </summary>
        public ExDataTable Load()
        {
            ExDataTable rs = null;
            IServerQueryService svc = FindQuerySvc();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjType);
                try
                {
                    byte[] dsdata = QuerySvc.Load(ref sysdata);
                    rs = ExDataTable.SetData(dsdata);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(QueryObjType, sysdata);
                }
            }
            else
            {
                ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
            }
            return rs;
        }

        #endregion implement
    }
}
