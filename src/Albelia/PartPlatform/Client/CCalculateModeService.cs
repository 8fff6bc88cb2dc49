/*
 * Client-side access to cost calculation modes for one brand. Writes go through
 * ICalculateModeService and reads through ICalculateModeQueryService, and both services are
 * obtained lazily from the service factory and cached. Every call fetches session data with
 * GetSysData and returns it with TransactSysData in a finally block, so the hand-back also happens
 * when the service throws. Exceptions are not caught here and reach the caller. When a service
 * cannot be obtained, the write methods return false and Load returns an empty table.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using System;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 成本计算模式管理服务
    /// </summary>
    public class CCalculateModeService : CBasePriceManager
    {
        /// <summary>
        /// 管理服务。
        /// </summary>
        private ICalculateModeService m_ManagerSvc;

        /// <summary>
        /// 查询服务。
        /// </summary>
        private ICalculateModeQueryService m_QuerySvc;

        /// <summary>
        /// 管理服务类型。
        /// </summary>
        private Type ManagerObjectType
        {
            // Used as the key for session data on every write call.
            get
            {
                return typeof(ICalculateModeService);
            }
        }

        /// <summary>
        /// 数据查询服务类型。
        /// </summary>
        private Type QueryObjectType
        {
            get
            {
                return typeof(ICalculateModeQueryService);
            }
        }

        /// <summary>
        /// 构建CCalculateModeService类的一个新实例。
        /// </summary>
        public CCalculateModeService(ISysConfigRole ASysConfigRole, String ABrnadID)
            : base(ASysConfigRole, ABrnadID, null)
        {
        }

        #region 数据获取
        /// <summary>
        /// 获得管理类。
        /// </summary>
        /// <returns>返回管理类。</returns>
        private ICalculateModeService FindService()
        {
            // The service is cached on first success. If the factory is null, nothing is cached
            // and the lookup is tried again on the next call.
            if (this.m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory nServiceFactory = this.GetServiceFactory();
                if (nServiceFactory != null)
                {
                    this.m_ManagerSvc = nServiceFactory.FindCalculateModeService();
                }
            }
            return this.m_ManagerSvc;
        }

        /// <summary>
        /// 获得查询类。
        /// </summary>
        /// <returns>返回查询类。</returns>
        private ICalculateModeQueryService FindQueryService()
        {
            // This follows the same lazy pattern as FindService, but caches the query service in
            // its own field.
            if (this.m_QuerySvc == null)
            {
                CComponentPriceServiceFactory nServiceFactory = this.GetServiceFactory();
                if (nServiceFactory != null)
                {
                    this.m_QuerySvc = nServiceFactory.FindCalculateModeQueryService();
                }
            }
            return this.m_QuerySvc;
        }
        #endregion

        #region 数据库服务

        /// <summary>
        /// 添加一个新的成本计算模式。
        /// </summary>
        /// <param name="AData">要添加的成本计算模式数据,AData返回服务器端的新数据</param>
        /// <returns>成功返回True，失败有异常</returns>
        public bool Add(
            ref byte[] AData
            )
        {
            bool nResult = false;
            // The method returns false without calling the server when no management service is
            // available.
            ICalculateModeService nManagerSvc = this.FindService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // AData is passed by ref, so the server's version of the new record replaces
                    // the caller's bytes.
                    nResult = nManagerSvc.Add(ref AData, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 更新成本计算模式
        /// </summary>
        /// <param name="AData">包含修改数据</param>
        /// <returns>成功返回True，失败会产生异常</returns>
        public bool Save(
            byte[] AData
            )
        {
            bool nResult = false;
            ICalculateModeService nManagerSvc = this.FindService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    nResult = nManagerSvc.Save(AData, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        /// <param name="AData"> </param>
        /// <returns>成功返回True，失败会产生异常</returns>
        public bool BatchSave(
            ref byte[] AData
            )
        {
            bool nResult = false;
            ICalculateModeService nManagerSvc = this.FindService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // AData is passed by ref, so the server can return updated data through the
                    // same array.
                    nResult = nManagerSvc.BatchSave(ref AData, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 删除指定的记录
        /// </summary>
        /// <param name="AModeID">模式标识</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool Remove(
            Int64 AModeID
            )
        {
            bool nResult = false;
            ICalculateModeService nManagerSvc = this.FindService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // The brand passed to the constructor is sent with the mode ID, so the removal
                    // is scoped to that brand.
                    nResult = nManagerSvc.Remove(m_BrandID, AModeID, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 查询所有的成本计算模式
        /// </summary>
        /// <returns>返回成本计算模式数据表</returns>
        public ExDataTable Load(
            )
        {
            // The result starts as an empty table, so the caller gets a usable table, never null,
            // when the service is missing or returns no data.
            ExDataTable nResult = new ExDataTable();
            ICalculateModeQueryService nManagerSvc = this.FindQueryService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.QueryObjectType);
                try
                {
                    byte[] nData = nManagerSvc.Load(m_BrandID, ref nSysData);
                    if (nData != null)
                    {
                        // The serialized bytes are loaded into the table through its Vdata
                        // property.
                        nResult.Vdata = nData;
                    }
                }
                finally
                {
                    // The session data is returned under the query type, matching the GetSysData
                    // call above.
                    TransactSysData(QueryObjectType, nSysData);
                }
            }
            return nResult;
        }
        #endregion
    }
}
