/*
 * Client proxy for remote-service definitions: it uses a manager interface for batch saves and a
 * query interface for lookups, each created on first use and cached. Every call follows the same
 * sequence: get the error object, read the system data for that interface type, call the service
 * with the system data by reference, route any exception to ErrorTransact, and in finally hand the
 * possibly updated system data back through TransactSysData.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 远程服务通讯服务类
    /// </summary>
    public class CRemoteServiceCS : CBaseClientManager
    {
        #region 成员

        private IRemoteServiceManagerSvc m_ManagerSvc;
        private IRemoteServiceQueryService m_QuerySvc;
        /// <summary>
        /// 管理服务接口类型对象
        /// </summary>
        private Type MangerServiceType
        {
            get { return typeof(IRemoteServiceManagerSvc); }
        }
        /// <summary>
        /// 查询服务接口类型对象
        /// </summary>
        private Type QueryServiceType
        {
            get { return typeof(IRemoteServiceQueryService); }
        }
        #endregion
        public CRemoteServiceCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }

        #region 方法

        #region 得到服务

        /// <summary>
        /// 得到管理服务
        /// </summary>
        /// <returns></returns>
        private IRemoteServiceManagerSvc FindManagerService()
        {
            // Only a non-null result is cached, so if GetServiceObject yields null the lookup is
            // retried on the next call and the caller skips the operation.
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IRemoteServiceManagerSvc)GetServiceObject(MangerServiceType);
            }
            return m_ManagerSvc;
        }
        /// <summary>
        /// 得到查询服务
        /// </summary>
        /// <returns></returns>
        private IRemoteServiceQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IRemoteServiceQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }
        #endregion
        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool BatchSave(ref byte[] AData)
        {
            bool isSuccess = false;
            IRemoteServiceManagerSvc vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = GetSysData(MangerServiceType);
                try
                {
                    // AData and vSysData are passed by reference, so the service may replace the
                    // caller's buffer and the system data that finally hands to TransactSysData.
                    isSuccess = vService.BatchSave(ref AData, ref vSysData);
                }
                catch (Exception eError)
                {
                    // The exception is handled, not rethrown, so the method returns false both
                    // when the service is missing and when the call fails.
                    ErrorTransact(eError, ref vErrorMsg);
                }
                finally
                {
                    TransactSysData(MangerServiceType, vSysData);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// 按照条件查询生效的远程服务
        /// </summary>
        /// <param name="AUserTypeID">适用目标用户类型</param>
        /// <param name="APlatformTypeID">目标平台类型</param>
        /// <param name="AppID">注册的应用主键,多个用,分隔</param>
        /// <returns>远程服务</returns>
        public ExDataTable QueryRemoteService(int AUserTypeID,int APlatformTypeID,string AppID)
        {
            ExDataTable vTable=null;
            IRemoteServiceQueryService vService=FindQueryService();
            if (vService != null)
            {
                IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = GetSysData(QueryServiceType);
                try
                {
                    // ExDataTable.SetData turns the result bytes into a table; the return inside
                    // try still runs the finally block first, so system data is handed back on
                    // success too.
                    byte []vData=vService.QueryRemoteService(AUserTypeID,APlatformTypeID,AppID,ref vSysData);
                    vTable = ExDataTable.SetData(vData);
                    return vTable;
                }
                catch (Exception eError)
                {
                    ErrorTransact(eError, ref vErrorMsg);
                }
                finally
                {
                    TransactSysData(QueryServiceType, vSysData);
                }
            }
            // Reached only when no query service is found or the call threw, so null here means
            // failure.
            return vTable;
        }
        #endregion

    }
}
