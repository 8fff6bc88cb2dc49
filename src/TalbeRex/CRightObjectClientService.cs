/*
 * Client proxy for right-object services, with one interface for saving and one for querying. Each
 * interface is resolved by type on first use and cached. Every public call follows the same steps:
 * get the error object, get the system data, call the service with that data by ref, pass
 * exceptions to ErrorTransact, and hand the system data back in finally. When no service is found
 * or the call throws, the methods return false or null.
 */
namespace TalbeRex
{
    using System;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using quaveTia.Common.Interfaces;
    using quaveTia.Client.Common;

    public class CRightObjectClientService : CBaseClientManager
    {
        private IRightObjectManagerService m_ManagerService;
        private IRightObjectQueryService m_QueryService;

        /// <summary>
        /// RightObjectMangerClientService
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public CRightObjectClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { 

        }

        protected Type MangerServiceType
        {
            get
            {
                return typeof(IRightObjectManagerService);
            }
        }

        protected Type QueryServiceType 
        {
            get
            {
                return typeof(IRightObjectQueryService);
            }
        }

        protected IRightObjectManagerService FindManagerService()
        {
            // The cache fills only with a non-null result, so a failed lookup is retried on later
            // calls.
            if (this.m_ManagerService == null)
            {
                this.m_ManagerService = (IRightObjectManagerService)this.GetServiceObject(this.MangerServiceType);
            }
            return this.m_ManagerService;
        }

        protected IRightObjectQueryService FindQueryService()
        {
            if (this.m_QueryService == null)
            {
                this.m_QueryService = (IRightObjectQueryService)this.GetServiceObject(this.QueryServiceType);
            }
            return this.m_QueryService;
        }

        /// <summary>
        /// AData is passed by ref, so the service can put a new array in it, and the caller then
        /// sees the service's reply.
        /// </summary>
        public bool BatchSave(ref Byte[] AData)
        {
            bool result_value = false;
            IRightObjectManagerService service = this.FindManagerService();
            if (service != null)
            {
                IErrorMsg errorObj = this.GetErrorObj(ref this.m_ErrorObj);
                Byte[] sysData = this.GetSysData(this.MangerServiceType);
                try
                {
                    result_value = service.BatchSave(ref AData, ref sysData);
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref errorObj);
                }
                finally
                {
                    // Runs whether the save succeeded, failed or threw, so the system data is
                    // always handed back.
                    this.TransactSysData(this.MangerServiceType, sysData);
                }
            }
            return result_value;
        }

        public ExDataSet Load()
        {
            ExDataSet result_value = null;
            IRightObjectQueryService service = this.FindQueryService();
            if (service != null)
            {
                IErrorMsg errorObj = this.GetErrorObj(ref this.m_ErrorObj);
                Byte[] sysData = this.GetSysData(this.MangerServiceType);
                try
                {
                    Byte[] buffer = service.Load(ref sysData);
                    // The reply bytes are turned into an ExDataSet, which may hold several tables.
                    result_value = ExDataSet.SetData(buffer);
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref errorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, sysData);
                }
            }
            return result_value;
        }

        #region IRightObjectQueryService 成员

        /// <summary>
        /// The platform type and app ID are passed to the query service unchanged, and the reply is
        /// turned into an ExDataSet as in Load.
        /// </summary>
        public ExDataSet QueryRightObject(int APlatformTypeID, string AppID)
        {
            ExDataSet result_value = null;
            IRightObjectQueryService service = this.FindQueryService();
            if (service != null)
            {
                IErrorMsg errorObj = this.GetErrorObj(ref this.m_ErrorObj);
                Byte[] sysData = this.GetSysData(this.MangerServiceType);
                try
                {
                    Byte[] buffer = service.QueryRightObject(APlatformTypeID, AppID, ref sysData);
                    result_value = ExDataSet.SetData(buffer);
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref errorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, sysData);
                }
            }
            return result_value;
        }

        #endregion

    }
}
