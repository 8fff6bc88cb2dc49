/*
 * Client-side wrapper that forwards brand information calls to two remote services: one for saving
 * and creating records and one for queries. Each service is looked up once through
 * GetServiceObject and kept in a field. Every public call follows the same steps: get the system
 * data for that service type with GetSysData, pass it by ref into the call, and hand the possibly
 * updated array to TransactSysData in a finally block. If no service object is found, the method
 * returns false or null and makes no call.
 */
using System;
using System.Windows.Forms;
using Albelia.BizPlatform.Common.Interfaces;
using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 品牌信息服务
    /// </summary>
    public class CBrandInfoClientService : CBasePriceManager
    {
        /// <summary>
        /// Cached service for saving and creating brand info; it stays null until
        /// FindManagerService gets a non-null object.
        /// </summary>
        private IBrandInfoService m_ManagerSvc =null;
        private IBrandInfoQueryService m_QuerySvc = null;

        
        /// <summary>
        /// Used both to look up the service object and to choose which system data GetSysData and
        /// TransactSysData work on, so each call site must use the type that matches its service.
        /// </summary>
        private Type ManagerObjectType
        {
            get { return typeof(IBrandInfoService); }
        }

        private Type QueryObjectType
        {
            get { return typeof(IBrandInfoQueryService); }
        }
        /// <summary>
        /// Being private, this constructor means outside code must supply an ISysConfigRole.
        /// </summary>
        private CBrandInfoClientService()
        {
        }
        public CBrandInfoClientService(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }
        /// <summary>
        /// Lazy lookup: if GetServiceObject returns null, the field stays null and the lookup is
        /// tried again on the next call.
        /// </summary>
        private IBrandInfoService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IBrandInfoService)GetServiceObject(ManagerObjectType);
            }

            return m_ManagerSvc;
        }
        private IBrandInfoQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IBrandInfoQueryService)GetServiceObject(QueryObjectType);
            }
            return m_QuerySvc;
        }
        public bool SaveBrandInfo(ref byte[] AData)
        {
            bool ret = false;
            IBrandInfoService Svc = FindManagerService();
            if (Svc != null)
            {
                // System data is fetched fresh for each call, keyed by the manager service type.
                byte[] lvSysData = GetSysData(ManagerObjectType);
                try
                {
                    // Both arrays go by ref, so the caller's AData reference can come back
                    // replaced by whatever the service writes into it.
                    ret = Svc.SaveBrandInfo(ref AData,ref lvSysData);
                }
                finally
                {
                    // Runs in finally, so the system data is passed back even when the service
                    // call throws; the exception still reaches the caller afterwards.
                    TransactSysData(ManagerObjectType, lvSysData);
                }
            }
            // Stays false when no manager service could be found.
            return ret;
        }

        /// <summary>
        /// Same steps as SaveBrandInfo, but calls CreatePrivateBrandInfo on the service.
        /// </summary>
        public bool CreatePrivateBrandInfo(ref byte[] AData)
        {
            bool ret = false;
            IBrandInfoService Svc = FindManagerService();
            if (Svc != null)
            {
                byte[] lvSysData = GetSysData(ManagerObjectType);
                try
                {
                    ret = Svc.CreatePrivateBrandInfo(ref AData ,ref lvSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, lvSysData);
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns null when no query service is found; otherwise it returns what the service gives
        /// back.
        /// </summary>
        public byte[] Load()
        {
            byte[] ret = null;
            IBrandInfoQueryService Svc = FindQueryService();
            if (Svc != null)
            {
                byte[] lvSysData = GetSysData(QueryObjectType);
                try
                {
                    ret = Svc.Load(ref lvSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, lvSysData);
                }
            }
            return ret;
        }
        /// <summary>
        /// AccountCode is passed to the service unchanged, with no check for null or empty.
        /// </summary>
        public byte[] QueryBrandInfo(string AccountCode)
        {
            byte[] ret = null;
            IBrandInfoQueryService Svc = FindQueryService();
            if (Svc != null)
            {
                byte[] lvSysData = GetSysData(QueryObjectType);
                try
                {
                    ret = Svc.QueryBrandInfo(AccountCode, ref lvSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, lvSysData);
                }
            }
            return ret;
        }

        public byte[] QueryOwnerBrandInfo(string AccountCode)
        {
            byte[] ret = null;
            IBrandInfoQueryService Svc = FindQueryService();
            if (Svc != null)
            {
                byte[] lvSysData = GetSysData(QueryObjectType);
                try
                {
                    ret = Svc.QueryOwnerBrandInfo(AccountCode, ref lvSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, lvSysData);
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes no account code and passes only the system data to the query service.
        /// </summary>
        public byte[] QueryPrivateBrandInfo()
        {
            byte[] ret = null;
            IBrandInfoQueryService Svc = FindQueryService();
            if (Svc != null)
            {
                byte[] lvSysData = GetSysData(QueryObjectType);
                try
                {
                    ret = Svc.QueryPrivateBrandInfo(ref lvSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, lvSysData);
                }
            }
            return ret;
        }
    }
}
