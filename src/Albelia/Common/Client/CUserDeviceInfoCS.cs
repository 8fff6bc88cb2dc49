/*
 * Client wrapper over IUserDeviceInfoQueryService offering two lookups. The service is resolved
 * once. Each call brackets the remote method with GetSysData and TransactSysData, and exceptions
 * are passed to ErrorTransact, leaving a null result.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
    /// <summary>
    /// CUserDeviceInfoCS
    /// </summary>
    public class CUserDeviceInfoCS : CBaseClientManager
    {
        #region private fields
        /// <summary>
        /// LocalServiceInterface
        /// </summary>
        private IUserDeviceInfoQueryService m_QuerySvc;



        private Type QueryServiceType
        {
            get { return typeof(IUserDeviceInfoQueryService); }
        }


        #endregion
        #region constructors
        public CUserDeviceInfoCS(ISysConfigRole ASysConfigRole) : base(ASysConfigRole, null) { }
        #endregion
        #region implements

        #region LS methos
        /// <summary>
        /// Protected so derived classes can reuse the lookup; the service is resolved once and kept
        /// in m_QuerySvc.
        /// </summary>
        protected IUserDeviceInfoQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IUserDeviceInfoQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }

        /// <summary>
        /// Returns null when the service is missing or the call throws; no message is shown in
        /// either case.
        /// </summary>
        public ExDataTable CollectDeviceInfo()
        {
            ExDataTable rs = null;
            IUserDeviceInfoQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysData = GetSysData(QueryServiceType);
                try
                {
                    // The reply bytes are turned into a single table by ExDataTable.SetData.
                    byte[] rsData = svc.CollectDeviceInfo(ref sysData);
                    rs = ExDataTable.SetData(rsData);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(QueryServiceType, sysData);
                }
            }
            return rs;
        }
        /// <summary>
        /// AccountCode and AUserAppID are passed to the service unchanged, and the reply is read
        /// with ExDataSet.SetData rather than as a single table; null on a missing service or
        /// exception.
        /// </summary>
        public ExDataSet QueryAccountDeviceInfo(string AccountCode, string AUserAppID)
        {
            ExDataSet rs = null;
            IUserDeviceInfoQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysData = GetSysData(QueryServiceType);
                try
                {
                    byte[] rsData = svc.QueryAccountDeviceInfo(AccountCode, AUserAppID, ref sysData);
                    rs = ExDataSet.SetData(rsData);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(QueryServiceType, sysData);
                }
            }
            return rs;
        }
        #endregion

        #endregion
    }
}
