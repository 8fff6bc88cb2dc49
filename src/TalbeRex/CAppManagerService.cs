/*
 * Client-side wrapper for the app-define manager and query services. The constructor fetches both
 * service objects once through GetServiceObject, and each public call then follows the same steps.
 * It takes the error object and the sys data stored for the interface type being called, and
 * passes the sys data by ref to the remote call. A finally block then hands it back with
 * TransactSysData under that same type, so the sys data is returned even when the call throws.
 * Query calls use the query type for this, and the save call uses the manager type.
 */
using System;
using quaveTia;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.Common;
using Albelia.Common.Interfaces;
using quaveTia.Client.Common;

namespace TalbeRex
{
    public class CAppManagerService : CBaseClientManager
    {
        /// <summary>
        /// The lookup type is also the cast type, IAppDefineManagerService; the same type keys the
        /// sys data.
        /// </summary>
        private Type ManagerObjType
        {
            get 
            {
                return typeof(IAppDefineManagerService);
            }
        }

        /// <summary>
        /// Type key for the query interface. It is used both to fetch QuerySvc and to get and
        /// return the sys data of Load and GetModuleDefineList.
        /// </summary>
        private Type QueryObjType
        {
            get 
            {
                return typeof(IAppDefineQueryService);
            }
        }

        /// <summary>
        /// Both are set once in the constructor and never reassigned, and no call checks them for
        /// null. A missing service therefore shows up as an exception inside each call's try block.
        /// </summary>
        private IAppDefineManagerService m_ManagerSvc;
        private IAppDefineQueryService m_QuerySvc;

        private IAppDefineManagerService ManagerSvc
        {
            get
            {
                return m_ManagerSvc;
            }
        }

        private IAppDefineQueryService QuerySvc
        {
            get
            {
                return m_QuerySvc;
            }
        }

        public CAppManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            m_ManagerSvc = (IAppDefineManagerService)GetServiceObject(ManagerObjType);
            m_QuerySvc = (IAppDefineQueryService)GetServiceObject(QueryObjType);
        }

        /// <summary>
        /// Probes the query service. lData stays -1 when Nothing() throws, and otherwise holds what
        /// it returned. Unlike the other calls it uses no sys data, and it passes the exception to
        /// the one-argument ErrorTransact without an error object.
        /// </summary>
        internal int TestServer()
        { 
            int lData = -1;
            try
            {
                lData = QuerySvc.Nothing();
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex);
            }

            return lData;
        }

        public ExDataTable Load()
        {
            ExDataTable lTable = null;

            IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
            // The sys data is read before the try so that the finally block can return it,
            // including any value the service wrote back through ref.
            byte[] lSysData = GetSysData(QueryObjType);

            try
            {
                byte[] lData = QuerySvc.Load(ref lSysData);
                // A null reply leaves lTable null. Any other reply is wrapped by storing the raw
                // bytes in Vdata.
                if (lData != null)
                {
                    lTable = new ExDataTable();
                    lTable.Vdata = lData;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lErrMsg);
            }
            finally
            {
                TransactSysData(QueryObjType, lSysData);
            }

            return lTable;
        }
        /// <summary>
        /// AData goes by ref, so the caller's array may be replaced by what SaveAppDefine writes
        /// back. lRet stays false if the call throws.
        /// </summary>
        public Boolean Save(ref byte[] AData)
        { 
            Boolean lRet = false;
            IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
            // Uses the manager type's sys data, not the query type's, because the call goes to
            // ManagerSvc.
            byte[] lSysData = GetSysData(ManagerObjType);

            try
            {
                lRet = ManagerSvc.SaveAppDefine(ref AData, ref lSysData);
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lErrMsg);
            }
            finally
            {
                TransactSysData(ManagerObjType, lSysData);
            }

            return lRet;
        }

        /// <summary>
        /// Same flow as Load, but asks for the module list of the app define identified by
        /// AAppDefineID. It returns null when the service returns no bytes.
        /// </summary>
        public ExDataTable GetModuleDefineList(string AAppDefineID)
        {
            ExDataTable lTable = null;

            IErrorMsg lErrMsg = GetErrorObj(ref m_ErrorObj);
            byte[] lSysData = GetSysData(QueryObjType);

            try
            {
                byte[] lData = QuerySvc.QueryModuleList(AAppDefineID, ref lSysData);
                if (lData != null)
                {
                    lTable = new ExDataTable();
                    lTable.Vdata = lData;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lErrMsg);
            }
            finally
            {
                TransactSysData(QueryObjType, lSysData);
            }

            return lTable;
        }
    }
}
