/*
 * Fetches an application's module definitions from a remote query service, which the constructor
 * looks up once by interface type. GetList sends the application id along with the system context
 * bytes. It unpacks any returned bytes into an ExDataTable. A finally block then hands the context
 * back through TransactSysData whether the call succeeded or failed.
 */
using System;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 应用系统模块定义服务类
    /// </summary>
   public class CAppModuleManagerService:CBaseClientManager
    {
        private  IAppModuleQueryService m_QuerySvc;
        /// <summary>
        /// 查询对象类型
        /// </summary>
        private Type QueryObjType
        {
            get { return typeof(IAppModuleQueryService); }
        }

        /// <summary>
        /// 查询服务对象
        /// </summary>
         private IAppModuleQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统服务配置对象</param>
        public CAppModuleManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            m_QuerySvc = (IAppModuleQueryService)GetServiceObject(QueryObjType);
        }

        /// <summary>
        /// 获取应用系统模块定义集合
        /// </summary>
        /// <param name="AAppDefineID">应用系统对象标识</param>
        /// <returns>应用系统模块定义集合</returns>
        public ExDataTable GetList(string AAppDefineID)
        {
            ExDataTable dDataTable = null;
            IErrorMsg dErrorMsg = GetErrorObj(ref m_ErrorObj);
            byte[] SysData = GetSysData(QueryObjType);
            try
            {
                // SysData is passed by ref so the service can return an updated context. Null data
                // leaves the result null, as does an exception, which ErrorTransact records
                // through dErrorMsg.
                byte[] dVdata = QuerySvc.Select(AAppDefineID, ref SysData);
                if (dVdata != null)
                {
                    dDataTable = new ExDataTable();
                    dDataTable.Vdata = dVdata;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref  dErrorMsg);
            }
            finally
            {
                TransactSysData(QueryObjType, SysData);
            }
            return dDataTable;
        }
    }
}
