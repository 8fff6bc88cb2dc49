/*
 * Queries area-server relations from a remote service and returns them as an ExDataTable. The
 * service object is found on first use and cached. Each call fetches SysData for the interface
 * type, passes it by ref to the service, and hands it back in a finally block. When no service is
 * found, an error message is shown and null is returned; when the call throws, ErrorTransact
 * handles the error and the result is also null.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

using Albelia.Common.Interfaces;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 对应服务端大区服务器对应关系服务的客户端实现
    /// </summary>
    public class CAreaServerRelationClientService : CBaseClientManager
    {
        #region 属性
        private IAreaServerRelationQueryService m_QuerySvc = null;
        private Type QueryObjType
        {
            get { return typeof(IAreaServerRelationQueryService); }
        }
        private IAreaServerRelationQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }
        #endregion

        #region 初始化方法
        /// <summary>
        /// 本接口提供了大区服务器对应关系服务的客户端实现
        /// </summary>
        /// <param name="ASysConfigRole">配置角色</param>
        public CAreaServerRelationClientService(ISysConfigRole ASysConfigRole)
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
        private IAreaServerRelationQueryService FindQuerySvc()
        {
            if (m_QuerySvc == null)
            {
                // If GetServiceObject yields null, the cache stays empty and the next call tries
                // again.
                m_QuerySvc = (IAreaServerRelationQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 查询指定大区的大区服务器对应关系
        /// </summary>
        public ExDataTable QueryByArea(int AreaID)
        {
            ExDataTable Result = null;
            IAreaServerRelationQueryService Svc = this.FindQuerySvc();
            if (Svc != null)
            {
                // The error object is obtained before the call so ErrorTransact can fill it if the
                // call throws.
                IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
                byte[] SysData = this.GetSysData(this.QueryObjType);
                try
                {
                    byte[] Data = QuerySvc.QueryByArea(AreaID, ref SysData);
                    Result = ExDataTable.SetData(Data);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    // This runs even after an exception, returning any SysData the service wrote
                    // through ref.
                    this.TransactSysData(this.QueryObjType, SysData);
                }
            }
            else
            {
                // No service object was found: a message is shown and null is returned.
                this.ShowErrorMessage(GetMessage(CErrorMessageDefineKey.Error_NoSupportService));
            }
            return Result;
        }
        #endregion
    }
}
