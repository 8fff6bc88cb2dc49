/*
 * Bridges area operations to two remote services obtained in the constructor: a manager service
 * for add, remove and save, and a query service for loading and per-document lookups. Each call
 * fetches the system data blob for the target service type and passes it by ref to the remote
 * call. Any exception goes into the caller's error object, and in finally the possibly updated
 * blob is handed back through TransactSysData. When a service is missing, or for queries when no
 * local user is found, the call returns false or null without a remote call.
 */
using System;
using System.Collections.Generic;
using Albelia.BizPlatform.Client.Services;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Common.Interfaces;
using quaveTia.Client.Common;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// 客户端文档区域服务接口服务
    /// </summary>
    public class CDocAreaService : CBaseClientManager, IDocAreaSvc
    {
        /// <summary>
        /// Manager service for writes; when it is null, Add, Remove and Save return false.
        /// </summary>
        private IDocAreaService m_DocAreaServ;
        /// <summary>
        /// Query service for reads; when it is null, Load and QueryAreaByDocument return null.
        /// </summary>
        private IDocAreaQueryService m_DocAreaQueryServ;

        #region 属性

        /// <summary>
        /// Type key under which system data for the query service is fetched and returned.
        /// </summary>
        private Type QueryObjectType
        {
            get { return typeof(IDocAreaQueryService); }
        }

        private Type ManagerObjectType
        {
            get { return typeof(IDocAreaService); }
        }

        #endregion

        /// <summary>
        /// Private, so instances are built only with a config role and data access.
        /// </summary>
        private CDocAreaService()
        {
        }

        public CDocAreaService(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
            // Services are resolved once here, and later calls only test them for null.
            m_DocAreaServ = (IDocAreaService)GetServiceObject(typeof(IDocAreaService));
            m_DocAreaQueryServ = (IDocAreaQueryService)GetServiceObject(typeof(IDocAreaQueryService));
        }

        #region IDocAreaSvc 成员

        public bool Add(ref byte[] ADocumentArea, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            if (m_DocAreaServ != null)
            {
                // The blob is keyed by the manager type and is returned in finally even when the
                // remote call throws.
                byte[] data = GetSysData(ManagerObjectType);
                try
                {
                    // ADocumentArea is passed by ref, so the service can replace the caller's
                    // array.
                    result = m_DocAreaServ.Add(ref ADocumentArea, ref data);
                }
                catch (Exception E)
                {
                    // Exceptions do not propagate; the error object carries them and the result
                    // stays false.
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, data);
                }
            }

            return result;
        }

        public bool Remove(long ARID, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            if (m_DocAreaServ != null)
            {
                byte[] data = GetSysData(ManagerObjectType);
                try
                {
                    result = m_DocAreaServ.Remove(ARID, ref data);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, data);
                }
            }

            return result;
        }

        public bool Save(byte[] Vdata, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            if (m_DocAreaServ != null)
            {
                byte[] data = GetSysData(ManagerObjectType);
                try
                {
                    result = m_DocAreaServ.Save(Vdata, ref data);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, data);
                }
            }

            return result;
        }

        public byte[] Load(ref IErrorMsg AErrorObj)
        {
            byte[] vdata = null;
            // Reads require a local user; without one the remote query is skipped and null is
            // returned.
            IUserInfo LocalUserInfo = FindLocalUserInfo();
            if (LocalUserInfo != null && m_DocAreaQueryServ != null)
            {
                byte[] data = GetSysData(QueryObjectType);
                try
                {
                    vdata = m_DocAreaQueryServ.Load(ref data);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, data);
                }
            }

            return vdata;
        }

        public byte[] QueryAreaByDocument(string AOrganCode, string ADocumentID, ref IErrorMsg AErrorObj)
        {
            byte[] vdata = null;
            IUserInfo LocalUserInfo = FindLocalUserInfo();
            if (LocalUserInfo != null && m_DocAreaQueryServ != null)
            {
                byte[] data = GetSysData(QueryObjectType);
                try
                {
                    // If the call throws, null is returned and the error is in AErrorObj.
                    vdata = m_DocAreaQueryServ.QueryAreaByDocument(ADocumentID, ref data);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, data);
                }
            }

            return vdata;
        }

        #endregion
    }
}
