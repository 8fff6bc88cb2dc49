/*
 * Client-side wrapper over the group-policy version services. It resolves a manager service and a
 * query service through GetServiceObject on first use and keeps them. Each public call follows one
 * pattern: find the service, fetch the error object and the system data for that service type,
 * make the call, send any exception to ErrorTransact, and return the system data through
 * TransactSysData in a finally block. When a service cannot be found, a call returns false or null
 * without fetching the error object or system data.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;

using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 组策略纲要版本的客户端服务
    /// </summary>
    public class CAccountGPVersionCS : CBaseClientManager
    {
        /// <summary>
        /// Both stay null until FindQueryService or FindService resolves them.
        /// </summary>
        private IAccountGPVersionQueryService m_QuerySvc = null;
        private IAccountGPVersionService m_ManagerSvc = null;

        /// <summary>
        /// One type serves as the key for both the service lookup and the system data, so each
        /// call's sysdata matches its service.
        /// </summary>
        private Type ManagerObjType
        {
            get { return typeof(IAccountGPVersionService); }
        }

        private Type QueryObjType
        {
            get { return typeof(IAccountGPVersionQueryService); }
        }

        public CAccountGPVersionCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, (IDataAccess)null)
        { }

        private IAccountGPVersionService FindService()
        {
            // A failed lookup leaves the field null, so the next call tries again.
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IAccountGPVersionService)GetServiceObject(ManagerObjType);
            }
            return m_ManagerSvc;
        }

        private IAccountGPVersionQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IAccountGPVersionQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }

        public bool Add(ref byte[] AData)
        {
            bool result = false;
            IAccountGPVersionService svc = FindService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                // sysdata is fetched for each call and passed by reference, so the service may
                // replace it; the finally block hands back that possibly replaced array even when
                // the call throws.
                byte[] sysdata = GetSysData(ManagerObjType);
                try
                {
                    // AData is passed by reference both here and to the service, so the caller
                    // sees whatever array the service leaves in it.
                    result = svc.Add(ref AData, ref sysdata);
                }
                catch (Exception e)
                {
                    // The exception is not rethrown: result stays false, and ErrorTransact
                    // receives the exception together with err.
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjType, sysdata);
                }
            }
            return result;
        }

        public bool Update(byte[] AData)
        {
            bool result = false;
            IAccountGPVersionService svc = FindService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(ManagerObjType);
                try
                {
                    // Same steps as Add, but AData is passed by value, so the caller's array is
                    // never replaced.
                    result = svc.Update(AData, ref sysdata);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjType, sysdata);
                }
            }
            return result;
        }

        public bool Delete(int AOptionalCode, int AVersionCode)
        {
            bool result = false;
            IAccountGPVersionService svc = FindService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(ManagerObjType);
                try
                {
                    // The version is identified by both the optional code and the version code.
                    result = svc.Delete(AOptionalCode, AVersionCode, ref sysdata);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjType, sysdata);
                }
            }
            return result;
        }

        public byte[] QueryByOptionalCode(int AOptionalCode)
        {
            byte[] result = null;
            // Uses the query service, and its own type for the system data, rather than the
            // manager's.
            IAccountGPVersionQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjType);
                try
                {
                    result = svc.QueryByOptionalCode(AOptionalCode, ref sysdata);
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
            // null when the query service is missing or the call throws; otherwise whatever the
            // service returned.
            return result;
        }
    }
}
