/*
 * Client for the city services: loads all cities or the cities of one area as an ExDataTable. The
 * manager and query interfaces are each found through GetServiceObject by their own Type and
 * cached separately. Each method follows the same sequence: find the query service, get the error
 * object and SysData, call the service, deserialize with ExDataTable.SetData, and hand SysData
 * back in finally. A missing service shows the registered no-support message. A thrown call goes
 * to ErrorTransact. In both cases the result is null, so the return value alone does not tell the
 * two apart.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 对应服务端城市服务的客户端实现
    /// </summary>
    public class CCityClientService : CBaseClientManager
    {
        #region 属性
        /// <summary>
        /// Each cache is filled independently on first successful lookup of its interface type.
        /// </summary>
        private ICityManagerService m_ManagerSvc = null;
        private ICityQueryService m_QuerySvc = null;
        private Type ManagerObjType
        {
            get { return typeof(ICityManagerService); }
        }
        private Type QueryObjType
        {
            get { return typeof(ICityQueryService); }
        }
        private ICityManagerService ManagerSvc
        {
            get { return m_ManagerSvc; }
        }
        private ICityQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }
        #endregion

        #region 初始化方法
        /// <summary>
        /// 本接口提供了城市服务的客户端实现
        /// </summary>
        /// <param name="ASysConfigRole">配置角色</param>
        public CCityClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            Initialize();
        }
        /// <summary>
        /// 初始化操作
        /// </summary>
        private void Initialize()
        {
            RegisterMessage(CErrorMessageDefineKey.Error_NoSupportService, CErrorMessageDefineValue.Error_NoSupportService);
        }
        #endregion

        #region Private Methods
        private ICityManagerService FindManagerSvc()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (ICityManagerService)GetServiceObject(ManagerObjType);
            }
            return m_ManagerSvc;
        }
        /// <summary>
        /// If the lookup fails, null is cached, so later calls repeat it.
        /// </summary>
        private ICityQueryService FindQuerySvc()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (ICityQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 加载城市数据
        /// </summary>
        public ExDataTable Load()
        {
            ExDataTable Result = null;
            ICityQueryService Svc = this.FindQuerySvc();
            if (Svc != null)
            {
                IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
                // Both Load and QueryByArea use the query interface's Type to fetch and return
                // SysData.
                byte[] SysData = this.GetSysData(this.QueryObjType);
                try
                {
                    byte[] Data = QuerySvc.Load(ref SysData);
                    // If the bytes cannot be deserialized, the exception is caught below and
                    // Result stays null.
                    Result = ExDataTable.SetData(Data);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    // SysData is handed back whether or not the call succeeded.
                    this.TransactSysData(this.QueryObjType, SysData);
                }
            }
            else
            {
                this.ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
            }
            return Result;
        }
        /// <summary>
        /// 查询指定大区的城市
        /// </summary>
        public ExDataTable QueryByArea(int AreaID)
        {
            ExDataTable Result = null;
            ICityQueryService Svc = this.FindQuerySvc();
            if (Svc != null)
            {
                IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
                byte[] SysData = this.GetSysData(this.QueryObjType);
                try
                {
                    // AreaID is passed to the service unchanged; no range check happens on the
                    // client.
                    byte[] Data = QuerySvc.QueryByArea(AreaID, ref SysData);
                    Result = ExDataTable.SetData(Data);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.QueryObjType, SysData);
                }
            }
            else
            {
                // The no-support message was registered in Initialize, so GetMessage can resolve
                // its key here.
                this.ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
            }
            return Result;
        }
        #endregion
    }
}
