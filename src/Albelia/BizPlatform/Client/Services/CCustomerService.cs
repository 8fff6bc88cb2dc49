/*
 * Client-side facade for customer operations. It resolves up to three service interfaces by type
 * through GetServiceObject on first use and caches them in fields. Every operation follows one
 * pattern: fetch the error object, take the system data for the service type, and call the service
 * passing that data by ref. Any exception goes to ErrorTransact, and a finally block hands the
 * data back with TransactSysData. Load and the queries choose the service from the local user's
 * kind. Each method returns false or null when the service or user info is missing or the call
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client.Services
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CCustomerService : quaveTia.Client.Common.CBaseClientManager
    {
        #region CCustomerQueryService
        /// <summary>
        /// Cached service objects: each is fetched once by its Find method and then reused, while a
        /// null result is looked up again on the next call.
        /// </summary>
        ICustomerManagerService m_ManagerSvc;
        ICustomerQueryService m_QuerySvc;
        IOrganCustomerQueryService m_OrganCustomerQuerySvc;

        /// <summary>
        /// Each of these types serves both as the lookup key for GetServiceObject and as the key
        /// passed to GetSysData and TransactSysData.
        /// </summary>
        Type MangerServiceType
        {
            get { return typeof(ICustomerManagerService); }
        }

        Type QueryServiceType
        {
            get { return typeof(ICustomerQueryService); }
        }

        Type OrganCustomerQueryServiceType
        {
            get { return typeof(IOrganCustomerQueryService); }
        }
        public CCustomerService()
        {
        }
        /// <summary>
        /// The config role and data service go to the base class, whose GetServiceObject,
        /// GetSysData, TransactSysData and error helpers this class relies on.
        /// </summary>
        public CCustomerService(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
        }

        /// <summary>
        /// Returns null if GetServiceObject yields null; callers then skip the service call and
        /// return their default result.
        /// </summary>
        ICustomerManagerService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc =  (ICustomerManagerService)this.GetServiceObject(MangerServiceType);
            }

            return m_ManagerSvc;
        }

        ICustomerQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (ICustomerQueryService)this.GetServiceObject(QueryServiceType);
            }

            return m_QuerySvc;
        }

        IOrganCustomerQueryService FindOrganCustomerQueryService()
        {
            if (m_OrganCustomerQuerySvc == null)
            {
                m_OrganCustomerQuerySvc = (IOrganCustomerQueryService)this.GetServiceObject(OrganCustomerQueryServiceType);
            }

            return m_OrganCustomerQuerySvc;
        }
        #endregion

        #region ICustomerSvc 成员

        /// <summary>
        /// Vdata is passed by ref through to the service, so the caller's array may be replaced by
        /// whatever the service assigns to that parameter.
        /// </summary>
        public bool Add(ref byte[] Vdata)
        {
            bool RetVal = false;
            ICustomerManagerService CMSvc = FindManagerService();
            if (CMSvc != null)
            {
                // The error object is fetched before the call so that ErrorTransact has somewhere
                // to record a caught exception.
                IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                byte[] MySysData = GetSysData(MangerServiceType);
                try
                {
                    RetVal = CMSvc.Add(ref Vdata, ref MySysData);
                }
                catch (System.Exception E)
                {
                    ErrorTransact(E, ref ErrMsg);
                }
                finally
                {
                    // Runs on success and failure alike, so the system data, possibly changed by
                    // the service through ref, is always handed back.
                    TransactSysData(MangerServiceType, MySysData);
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Returns false without calling anything when the manager service cannot be obtained.
        /// </summary>
        public bool Remove(string ACustomerID)
        {
            bool RetVal = false;
            ICustomerManagerService CMSvc = FindManagerService();
            if (CMSvc != null)
            {
                IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                byte[] MySysData = GetSysData(MangerServiceType);
                try
                {
                    RetVal = CMSvc.Remove(ACustomerID, ref MySysData);
                }
                catch (System.Exception E)
                {
                    ErrorTransact(E, ref ErrMsg);
                }
                finally
                {
                    TransactSysData(MangerServiceType, MySysData);
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Unlike Add, Vdata is passed by value, so the caller's array reference is never replaced.
        /// </summary>
        public bool Save(byte[] Vdata)
        {
            bool RetVal = false;
            ICustomerManagerService CMSvc = FindManagerService();
            if (CMSvc != null)
            {
                IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                byte[] MySysData = GetSysData(MangerServiceType);
                try
                {
                    RetVal = CMSvc.Save(Vdata, ref MySysData);
                }
                catch (System.Exception E)
                {
                    ErrorTransact(E, ref ErrMsg);
                }
                finally
                {
                    TransactSysData(MangerServiceType, MySysData);
                }
           }
            return RetVal;
        }

        /// <summary>
        /// Returns null when there is no local user info. A SelfUser uses the plain query service;
        /// any other kind uses the organ query service, scoped by the user's OrganCode.
        /// </summary>
        public byte[] Load()
        {
            byte[] RetVal = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                // The user is looked up again on every call, so the service choice follows the
                // current local user's kind.
                if (userInfo.LocalUserKind == ELocalUserKind.SelfUser)
                {
                    ICustomerQueryService CQSvc = FindQueryService();
                    if (CQSvc != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = CQSvc.Load(ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }
                    }
                }
                else
                {
                    IOrganCustomerQueryService OCQSvc = FindOrganCustomerQueryService();
                    if (OCQSvc != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        // The organ branch takes and returns its system data under the
                        // ICustomerQueryService type, the same key as the SelfUser branch, not
                        // under the organ service type.
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = OCQSvc.Load(userInfo.OrganCode, ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }

                    }
                }
            }
            return RetVal;

        }

        /// <summary>
        /// Same branching as Load: a SelfUser looks up the code directly, while other users look it
        /// up within their own OrganCode.
        /// </summary>
        public byte[] QueryCustomerByCode(string ACustomerCode)
        {
             byte[] RetVal = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                if (userInfo.LocalUserKind == ELocalUserKind.SelfUser)
                {
                    ICustomerQueryService CQS = FindQueryService();
                    if (CQS != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = CQS.QueryCustomerByCode(ACustomerCode, ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }

                    }
                }
                else
                {
                    IOrganCustomerQueryService OCQSvc = FindOrganCustomerQueryService();
                    if (OCQSvc != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = OCQSvc.QueryCustomerByCode(userInfo.OrganCode, ACustomerCode, ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }

                    }
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Same user-kind branching as Load, keyed by customer ID; both branches use the
        /// query-service system data.
        /// </summary>
        public byte[] QueryCustomerByID(string ACustomerID)
        {
            byte[] RetVal = null;
             IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                if (userInfo.LocalUserKind == ELocalUserKind.SelfUser)
                {
                    ICustomerQueryService CQS = FindQueryService();
                    if (CQS != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = CQS.QueryCustomerByID(ACustomerID, ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }

                    }
                }
                else
                {
                    IOrganCustomerQueryService OCQSvc = FindOrganCustomerQueryService();
                    if (OCQSvc != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = OCQSvc.QueryCustomerByID(userInfo.OrganCode, ACustomerID, ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }

                    }
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Same pattern again, searching by name; for non-SelfUser users the search is limited to
        /// userInfo.OrganCode.
        /// </summary>
        public byte[] QueryCustomerByName(string ACustomerName)
        {
            byte[] RetVal = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                if (userInfo.LocalUserKind == ELocalUserKind.SelfUser)
                {
                    ICustomerQueryService CQS = FindQueryService();
                    if (CQS != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = CQS.QueryCustomerByName(ACustomerName, ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }

                    }
                }
                else
                {
                    IOrganCustomerQueryService OCQSvc = FindOrganCustomerQueryService();
                    if (OCQSvc != null)
                    {
                        IErrorMsg ErrMsg = this.GetErrorObj(ref this.m_ErrorObj);
                        byte[] MySysData = GetSysData(QueryServiceType);
                        try
                        {
                            RetVal = OCQSvc.QueryCustomerByName(userInfo.OrganCode, ACustomerName, ref MySysData);
                        }
                        catch (System.Exception E)
                        {
                            ErrorTransact(E, ref ErrMsg);
                        }
                        finally
                        {
                            TransactSysData(QueryServiceType, MySysData);
                        }

                    }
                }
            }
            // Null here means no user info, no service, or a caught exception; callers cannot tell
            // these cases apart from the result alone.
            return RetVal;
        }
        #endregion
    }
}
