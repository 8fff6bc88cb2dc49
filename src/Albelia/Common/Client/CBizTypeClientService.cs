/*
 * Client-side gateway to the BizType manager and query services, each resolved once from its
 * interface type through GetServiceObject. Every call fetches the system data for the interface it
 * uses and invokes the service inside try/catch, handing exceptions to ErrorTransact. The system
 * data is passed to TransactSysData in finally. When no service object is available, the
 * registered unsupported-service message is shown. Query replies arrive as bytes and are turned
 * into ExDataTable objects.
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
    ///  CBizTypeClientService
    /// </summary>
    public class CBizTypeClientService:CBaseClientManager
    {
        #region private fields
        /// <summary>
        /// Both references are filled by FindManagerSvc and FindQuerySvc on first need and kept for
        /// later calls.
        /// </summary>
        private IBizTypeManagerService m_ManagerSvc;
        private IBizTypeQueryService m_QuerySvc;
        /// <summary>
        /// current Manager service interface 
        /// </summary>
        private Type ManagerObjType
        {
            get { return typeof(IBizTypeManagerService); }
        }
        private Type QueryObjType
        {
            get { return typeof(IBizTypeQueryService); }
        }
        private IBizTypeManagerService ManagerSvc
        {
            get { return m_ManagerSvc; }
        }
        private IBizTypeQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }


        #endregion
        #region create
        public CBizTypeClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            Initialize();
        }
        /// <summary>
        /// Registers the unsupported-service text so the else branches below can fetch it with
        /// GetMessage.
        /// </summary>
        private void Initialize()
        {
            RegisterMessage(CErrorMessageDefineKey.Error_NoSupportService, CErrorMessageDefineValue.Error_NoSupportService);
        }
        #endregion Create

        #region Find interface service
        private IBizTypeManagerService FindManagerSvc()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IBizTypeManagerService)GetServiceObject(ManagerObjType);
            }
            return m_ManagerSvc;
        }
        private IBizTypeQueryService FindQuerySvc()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IBizTypeQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }

        #endregion Find interface service

        #region implement 
        /// <summary>
        /// AData goes out as the batch to save and comes back through ref holding whatever the
        /// service returns.
        /// </summary>
        public void BatchSave(ref byte[] AData)
        {
            IBizTypeManagerService svc = FindManagerSvc();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                // System data is read for the manager interface before the call and handed to
                // TransactSysData in finally, whether the call succeeded or threw.
                byte[] sysData = GetSysData(ManagerObjType);
                try
                {
                    ManagerSvc.BatchSave(ref AData, ref sysData);
                }
                catch (Exception e)
                {
                    // Exceptions are caught here and passed to ErrorTransact with the error
                    // object.
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjType, sysData);
                }

            }
            else
            {
                // With no service object the user sees the registered message and AData is left as
                // passed in.
                ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
            }
        }

        /// <summary>
        /// Returns null when the service is missing or the call throws; otherwise the reply bytes
        /// become a table via ExDataTable.SetData.
        /// </summary>
        public ExDataTable  Load()
        {
            ExDataTable rs = null;
            IBizTypeQueryService svc = FindQuerySvc();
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
        /// <summary>
        /// Same flow as Load, but the service is asked for a single entry by ABizTypeID.
        /// </summary>
        public ExDataTable QueryByID(Int32 ABizTypeID)
        {
            ExDataTable rs = null;
            IBizTypeQueryService svc = FindQuerySvc();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjType);
                try
                {
                    byte[] dsdata = QuerySvc.QueryByID(ABizTypeID,ref sysdata);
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
