/*
 * Wraps the app-module query service for client code: the constructor resolves the service once,
 * and GetList asks it for the modules of one product ID. GetList takes the error object and the
 * per-call sys data, passes the sys data to the service by reference, and puts the returned bytes
 * into a new ExDataTable. The sys data the service left behind is handed back through
 * TransactSysData in a finally block, so it is returned even when the call throws.
 */
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using System;

namespace TalbeRex
{
    public class CAppModuleManagerService : CBaseClientManager
    {
        private IAppModuleQueryService m_QuerySvc = null;

        private Type QueryObjType
        {
            get { return typeof(IAppModuleQueryService); }
        }

        public CAppModuleManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            // The service is resolved eagerly here, not lazily as in the other client wrappers. If
            // this stays null, the call in GetList throws inside its try and goes to
            // ErrorTransact.
            m_QuerySvc = (IAppModuleQueryService)GetServiceObject(QueryObjType);
        }

        private IAppModuleQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }

        /// <summary>
        /// 获取应用模块列表
        /// </summary>
        /// <param name="AAppDefineID">产品ID</param>
        /// <returns>返回数据列表</returns>
        public ExDataTable GetList(string AAppDefineID)
        {
            ExDataTable tmpResult = null;
            IErrorMsg tmpErrorObj = GetErrorObj(ref m_ErrorObj);
            byte[] tmpSysData = GetSysData(QueryObjType);
            try
            {
                byte[] tmpTable = QuerySvc.Select(AAppDefineID, ref tmpSysData);
                // A null reply leaves the result null. Otherwise the raw bytes go into Vdata
                // directly and are not passed through ExDataTable.SetData.
                if (tmpTable != null)
                {
                    tmpResult = new ExDataTable();
                    tmpResult.Vdata = tmpTable;
                }
            }
            catch (Exception E)
            {
                // The exception goes to ErrorTransact with the error object from GetErrorObj, and
                // tmpResult keeps whatever it held before the throw.
                ErrorTransact(E, ref tmpErrorObj);
            }
            finally
            {
                TransactSysData(QueryObjType, tmpSysData);
            }
            return tmpResult;
        }
    }
}
