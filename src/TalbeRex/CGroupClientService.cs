/*
 * Client wrapper for the group manager and query services. Each service object is fetched through
 * GetServiceObject on first use and cached. If the fetch yields null, it is tried again on the
 * next call, and the public method returns null or false without touching the error object or sys
 * data. When a service is present, every call takes the error object and the sys data for that
 * service's interface type and passes the sys data by ref. It then returns the sys data through
 * TransactSysData in a finally block.
 */
using System;
using System.Data;

using Albelia.Common;
using quaveTia;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;

namespace TalbeRex
{
    public class CGroupClientService : CBaseClientManager
    {
        /// <summary>
        /// Both stay null until first requested through FindManagerService or FindQueryService.
        /// </summary>
        private IGroupManagerService m_ManagerSvc;
        private IGroupQueryService m_QuerySvc;

        /// <summary>
        /// Key for the manager service, used both to fetch it and for the sys data of BatchSave.
        /// </summary>
        private Type MangerServiceType
        {
            get
            {
                return typeof(IGroupManagerService);
            }
        }

        private Type QueryServiceType
        {
            get
            {
                return typeof(IGroupQueryService);
            }
        }

        public CGroupClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole,null)
        { 
        }

        /// <summary>
        /// A null from GetServiceObject is not remembered, so each later call asks again.
        /// </summary>
        private IGroupManagerService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IGroupManagerService)GetServiceObject(MangerServiceType);
            }

            return m_ManagerSvc;
        }

        private IGroupQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IGroupQueryService)GetServiceObject(QueryServiceType);
            }

            return m_QuerySvc;
        }

        /// <summary>
        /// AData goes by ref, so the service can replace the caller's array. The result is false
        /// when the service is missing or the call throws.
        /// </summary>
        public bool BatchSave(ref byte[] AData)
        {
            bool lRet = false;

            IGroupManagerService lManager = FindManagerService();
            if (lManager != null)
            {
                IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
                byte[] lSysData = GetSysData(MangerServiceType);
                try
                {
                    lRet = lManager.BatchSave(ref AData, ref lSysData);
                }
                catch (Exception ex)
                {
                    ErrorTransact(ex, ref lErrMsg);
                }
                finally
                {
                    TransactSysData(MangerServiceType, lSysData);
                }
            }

            return lRet;
        }

        public ExDataTable Select(string AOrganCode)
        {
            ExDataTable lTable = null;

            IGroupQueryService lQueryService = FindQueryService();
            if (lQueryService != null)
            {
                IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
                byte[] lSysData = GetSysData(QueryServiceType);

                try
                {
                    // The organ code is passed through unchanged, and ExDataTable.SetData builds
                    // the table from the returned bytes. lTable stays null if the call throws.
                    byte[] lData = lQueryService.Select(AOrganCode, ref lSysData);

                    lTable = ExDataTable.SetData(lData); ;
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

            return lTable;
        }

        /// <summary>
        /// Returns the groups linked to one role in one organ, using the same flow as Select.
        /// </summary>
        public ExDataTable QueryGroupByRole(string AOrganCode, long ARoleCode)
        {
            ExDataTable lTable = null;

            IGroupQueryService lQueryService = FindQueryService();
            if (lQueryService != null)
            {
                IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
                byte[] lSysData = GetSysData(QueryServiceType);

                try
                {
                    byte[] lData = lQueryService.QueryGroupByRole(AOrganCode, ARoleCode, ref lSysData);

                    lTable = ExDataTable.SetData(lData); ;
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

            return lTable;
        }

        /// <summary>
        /// Unlike the other queries, the raw bytes are returned without building a table, so the
        /// caller does any conversion.
        /// </summary>
        public byte[] QueryGroupByUser(string AOrganCode, string AUserCode)
        {
            byte[] lData = null;

            IGroupQueryService lQueryService = FindQueryService();
            if (lQueryService != null)
            {
                IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
                byte[] lSysData = GetSysData(QueryServiceType);

                try
                {
                    lData = lQueryService.QueryGroupByUser(AOrganCode, AUserCode, ref lSysData);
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

        /// <summary>
        /// Load takes no filter argument, only the sys data. The reply is converted with
        /// ExDataTable.SetData as in Select.
        /// </summary>
        public ExDataTable Load()
        {
            ExDataTable lTable = null;

            IGroupQueryService lQueryService = FindQueryService();
            if (lQueryService != null)
            {
                IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
                byte[] lSysData = GetSysData(QueryServiceType);

                try
                {
                    byte[] lData = lQueryService.Load(ref lSysData);

                    lTable = ExDataTable.SetData(lData); ;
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

            return lTable;
        }
 
    }
}
