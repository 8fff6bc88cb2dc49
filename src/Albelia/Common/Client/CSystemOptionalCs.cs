/*
 * Client wrapper for ISystemOptionalService and ISystemOptionalQueryService, covering add, update,
 * delete and several lookups. Each method resolves the service it needs once and fetches that
 * interface's system data. It then calls the service inside try/catch with exceptions handed to
 * ErrorTransact, and returns the system data through TransactSysData in finally; Nothing skips the
 * system data step. Results come back as raw bytes, booleans or an integer, with the default value
 * standing for both a missing service and a failed call.
 */
using System;
using System.Windows.Forms;
using Albelia.Common;
using Albelia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.Common.Client 
{
    /// <summary>
    /// CSystemOptionalCs
    /// </summary>
    public class CSystemOptionalCs : CBaseClientManager
    {
        #region private fields
        /// <summary>
        /// Looked up lazily; Add, Delete and Update use the manager service and the other methods
        /// use the query service.
        /// </summary>
        private ISystemOptionalQueryService m_QuerySvc;
        private ISystemOptionalService m_ManagerSvc;
        /// <summary>
        /// current service interface type
        /// </summary>
        private Type ManagerObjType
        {
            get { return typeof(ISystemOptionalService); }
        }
        private Type QueryObjType
        {
            get { return typeof(ISystemOptionalQueryService); }
        }
        #endregion
        #region Create
        /// <summary>
        /// No error message is registered here, and no method shows one when a service is missing;
        /// each just returns its default value.
        /// </summary>
        public CSystemOptionalCs(ISysConfigRole ASysConfigRole)
			: base(ASysConfigRole,null)
        {
        }
        #endregion Create
        #region Find interface service
        private ISystemOptionalService FindService()
        {
			if (m_ManagerSvc==null)
			{	
				m_ManagerSvc=(ISystemOptionalService)GetServiceObject(ManagerObjType);
			}
			return m_ManagerSvc;
		}
        private ISystemOptionalQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (ISystemOptionalQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }
        #endregion Find interface service

        #region implement public methods

        /// <summary>
        /// AData is passed by ref, so the service's reply replaces it; the result is false when the
        /// service is missing or the call throws.
        /// </summary>
        public bool Add(ref byte[] AData)
        {
            bool rs = false;
            ISystemOptionalService svc = FindService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(ManagerObjType);
                try
                {
                    rs = svc.Add(ref AData, ref sysdata);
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
            return rs;

        }
        /// <summary>
        /// Removes the entry identified by ACode; false covers a missing service and an exception
        /// as well as a false reply from the service.
        /// </summary>
        public bool Delete(int ACode)
        {
            bool rs = false;
            ISystemOptionalService svc = FindService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(ManagerObjType);
                try
                {
                    rs = svc.Delete(ACode, ref sysdata);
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
            return rs;
        }
        /// <summary>
        /// AData is passed by value here, so unlike Add the caller's array reference is never
        /// replaced.
        /// </summary>
        public bool Update(byte[] AData)
        {
            bool rs = false;
            ISystemOptionalService svc = FindService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(ManagerObjType);
                try
                {
                    rs = svc.Update(AData, ref sysdata);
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
            return rs;
        }
        /// <summary>
        /// False stands both for a negative answer and for a failed call, so the result alone
        /// cannot tell them apart.
        /// </summary>
        public bool IsGroupPolicy(string AKey)
        {
            bool rs = false;
            ISystemOptionalQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjType);
                try
                {
                    rs = svc.IsGroupPolicy(AKey, ref sysdata);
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
            return rs;
        }
        /// <summary>
        /// Returns the service's raw bytes rather than a table; null when the service is missing or
        /// the call throws.
        /// </summary>
        public byte[] Load()
        {
            byte[] rs = null;
            ISystemOptionalQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjType);
                try
                {
                    rs = svc.Load(ref sysdata);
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
            return rs;
        }
        /// <summary>
        /// Calls the service without system data, so there is no GetSysData or TransactSysData
        /// round trip; 0 on a missing service or error.
        /// </summary>
        public Int32 Nothing()
        {
            Int32 rs = 0;
            ISystemOptionalQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                try
                {
                    rs = svc.Nothing();
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref err);
                }
            }
            return rs;
        }

        /// <summary>
        /// Looks an entry up by numeric code and returns raw bytes, or null on a missing service or
        /// exception.
        /// </summary>
        public byte[] QueryByCode(Int32 ACode)
        {
            byte[] rs = null;
            ISystemOptionalQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjType);
                try
                {
                    rs = svc.QueryByCode(ACode, ref sysdata);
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
            return rs;
        }
        /// <summary>
        /// Same flow as QueryByCode, with the entry looked up by its string key.
        /// </summary>
        public byte[] QueryByKey(string AKey)
        {
            byte[] rs = null;
            ISystemOptionalQueryService svc = FindQueryService();
            if (svc != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjType);
                try
                {
                    rs = svc.QueryByKey(AKey, ref sysdata);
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
            return rs;
        }

        #endregion implement public methods

    }
    
}
