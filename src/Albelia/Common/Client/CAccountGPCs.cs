/*
 * Exposes account GP operations as client methods over two services: a manager service for writes
 * and a query service for reads. Each service is looked up on first use and cached. Every
 * operation follows the same steps: get the service, get the error object, fetch the per-type sys
 * data, make the call, pass any exception to ErrorTransact, then hand the sys data back. Callers
 * see failures as a false, null or zero return rather than as an exception.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;

using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
    public class CAccountGPCs : CBaseClientManager
    {
        /// <summary>
        /// Cached query service; it stays null until FindQueryService gets a non-null object.
        /// </summary>
        private IAccountGPQueryService m_QuerySvc = null;
        private IAccountGPService m_ManagerSvc = null;

        /// <summary>
        /// This type is the key both for resolving the manager service and for GetSysData and
        /// TransactSysData. The query methods use QueryObjType instead, so each service gets its
        /// own sys data slot.
        /// </summary>
        private Type ManagerObjType
        {
            get
            {
                return typeof(IAccountGPService);
            }
        }

        private Type QueryObjType
        {
            get
            {
                return typeof(IAccountGPQueryService);
            }
        }

        /// <summary>
        /// The base gets a null IDataAccess, and all work here goes through objects returned by
        /// GetServiceObject.
        /// </summary>
        public CAccountGPCs(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, (IDataAccess)null)
        { }

        /// <summary>
        /// If GetServiceObject returns null, the field stays null and the lookup is tried again on
        /// the next call. Meanwhile each operation skips its call and returns its default.
        /// </summary>
        private IAccountGPService FindService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IAccountGPService)GetServiceObject(ManagerObjType);
            }
            return m_ManagerSvc;
        }

        private IAccountGPQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IAccountGPQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }

        /// <summary>
        /// AData is passed by ref so the service can replace the caller's buffer. A false result
        /// can mean a missing service, a thrown exception or a false from the service, so the
        /// result alone does not say which.
        /// </summary>
        public bool Add(ref byte[] AData)
        {
            bool lvRet = false;
            IAccountGPService lvService = this.FindService();
            if (lvService != null)
            {
                // The error object is fetched before the call so that ErrorTransact has it to
                // record an exception into.
                IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
                byte[] lvSysData = GetSysData(ManagerObjType);
                try
                {
                    lvRet = lvService.Add(ref AData, ref lvSysData);
                }
                catch (Exception exp)
                {
                    // The exception is not rethrown, so lvRet keeps its false default.
                    ErrorTransact(exp, ref lvError);
                }
                finally
                {
                    // This runs whether the call succeeds or throws, so the session data in lvSysData
                    // is always handed back, including any the service wrote into it.
                    TransactSysData(ManagerObjType, lvSysData);
                }
            }
            return lvRet;
        }

        /// <summary>
        /// ARID is passed by value; only the sys data comes back by ref.
        /// </summary>
        public bool Delete(long ARID)
        {
            bool lvRet = false;
            IAccountGPService lvService = this.FindService();
            if (lvService != null)
            {
                IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
                byte[] lvSysData = GetSysData(ManagerObjType);
                try
                {
                    lvRet = lvService.Delete(ARID, ref lvSysData);
                }
                catch (Exception exp)
                {
                    ErrorTransact(exp, ref lvError);
                }
                finally
                {
                    TransactSysData(ManagerObjType, lvSysData);
                }
            }
            return lvRet;
        }

        /// <summary>
        /// AData is passed by value here, so the caller does not see any replacement buffer, unlike
        /// Add.
        /// </summary>
        public bool Update(byte[] AData)
        {
            bool lvRet = false;
            IAccountGPService lvService = this.FindService();
            if (lvService != null)
            {
                IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
                byte[] lvSysData = GetSysData(ManagerObjType);
                try
                {
                    lvRet = lvService.Update(AData, ref lvSysData);
                }
                catch (Exception exp)
                {
                    ErrorTransact(exp, ref lvError);
                }
                finally
                {
                    TransactSysData(ManagerObjType, lvSysData);
                }
            }
            return lvRet;
        }

        /// <summary>
        /// This operation fetches no sys data and calls TransactSysData nowhere; it only has the
        /// service lookup and the error routing.
        /// </summary>
        public int Nothing()
        {
            int lvRet = 0;
            IAccountGPQueryService lvService = this.FindQueryService();
            if (lvService != null)
            {
                IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
                try
                {
                    lvRet = lvService.Nothing();
                }
                catch (Exception exp)
                {
                    ErrorTransact(exp, ref lvError);
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Returns null when the query service is missing or the call throws.
        /// </summary>
        public byte[] QueryByVersion(int AVersionCode)
        {
            byte[] lvRet = null;
            IAccountGPQueryService lvService = this.FindQueryService();
            if (lvService != null)
            {
                IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
                byte[] lvSysData = GetSysData(QueryObjType);
                try
                {
                    lvRet = lvService.QueryByVersion(AVersionCode, ref lvSysData);
                }
                catch (Exception exp)
                {
                    ErrorTransact(exp, ref lvError);
                }
                finally
                {
                    TransactSysData(QueryObjType, lvSysData);
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Narrows the query by version code and by ACode; it returns null on the same failures as
        /// QueryByVersion.
        /// </summary>
        public byte[] QuerySpecifityGP(int AVersionCode, int ACode)
        {
            byte[] lvRet = null;
            IAccountGPQueryService lvService = this.FindQueryService();
            if (lvService != null)
            {
                IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
                byte[] lvSysData = GetSysData(QueryObjType);
                try
                {
                    lvRet = lvService.QuerySpecifityGP(AVersionCode, ACode, ref lvSysData);
                }
                catch (Exception exp)
                {
                    ErrorTransact(exp, ref lvError);
                }
                finally
                {
                    TransactSysData(QueryObjType, lvSysData);
                }
            }
            return lvRet;
        }
    }
}
