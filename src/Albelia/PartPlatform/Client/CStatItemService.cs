/*
 * Client-side access to statistic items for one brand. Writes go through IStatItemService and
 * reads through IStatItemQueryService, and both services are obtained lazily from the service
 * factory and cached in fields. Each call fetches session data with GetSysData and returns it with
 * TransactSysData in a finally block, so the hand-back also happens when the service throws.
 * Exceptions are not caught here. When a service cannot be obtained, the write methods return
 * false and the queries return null, unlike CCalculateModeService.Load, which returns an empty
 * table.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using System;
using System.Collections.Generic;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 统计设定服务
    /// </summary>
    public class CStatItemService : CBasePriceManager
    {
        /// <summary>
        /// 管理服务。
        /// </summary>
        private IStatItemService m_ManagerSvc;

        /// <summary>
        /// 查询服务。
        /// </summary>
        private IStatItemQueryService m_QuerySvc;

        /// <summary>
        /// 管理服务类型。
        /// </summary>
        private Type ManagerObjectType
        {
            get
            {
                return typeof(IStatItemService);
            }
        }

        /// <summary>
        /// 数据查询服务类型。
        /// </summary>
        private Type QueryObjectType
        {
            get
            {
                return typeof(IStatItemQueryService);
            }
        }

        /// <summary>
        /// 构建CStatItemService类的一个新实例。
        /// </summary>
        public CStatItemService(quaveTia.Common.ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
        }

        /// <summary>
        /// 用于单例Schema设计模式，要求所有的子类必需实现。
        /// </summary>
        private CStatItemService() : base() { }
        #region 数据获取
        /// <summary>
        /// 获得管理类。
        /// </summary>
        /// <returns>返回管理类。</returns>
        private IStatItemService FindStatItemService()
        {
            // The service is cached on first success. If the factory is null, nothing is cached
            // and the next call tries again.
            if (m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory nServiceFactory = this.GetServiceFactory();
                if (nServiceFactory != null)
                {
                    this.m_ManagerSvc = nServiceFactory.FindStatItemService();
                }
            }
            return this.m_ManagerSvc;
        }
        /// <summary>
        /// 获得查询类。
        /// </summary>
        /// <returns>返回查询类。</returns>
        private IStatItemQueryService FindStatItemQueryService()
        {
            // This follows the same lazy pattern, with the query service cached in its own field.
            if (m_QuerySvc == null)
            {
                CComponentPriceServiceFactory nServiceFactory = this.GetServiceFactory();
                if (nServiceFactory != null)
                {
                    this.m_QuerySvc = nServiceFactory.FindStatItemQueryService();
                }
            }
            return this.m_QuerySvc;
        }
        #endregion

        #region 数据库服务
        /// <summary>
        /// 对一个待统计计价项目进行添加操作。
        /// </summary>
        /// <param name="AData">Data返回为服务器端新的数据</param>
        /// <returns>操作成功返回True,否则产生异常。</returns>
        public bool Add(ref byte[] AData)
        {
            bool nResult = false;
            IStatItemService nManagerSvc = this.FindStatItemService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // This calls the cached field directly. It holds the same object that
                    // FindStatItemService just returned, because that method stores its result
                    // there.
                    nResult = this.m_ManagerSvc.Add(ref AData, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;

        }

        /// <summary>
        /// 批量保存待统计计价项目。
        /// </summary>
        /// <param name="AData">Data返回为服务器端新的数据</param>
        /// <returns>操作成功返回True,否则产生异常。</returns>
        public bool BatchSave(ref byte[] AData)
        {
            bool nResult = false;
            IStatItemService nManagerSvc = this.FindStatItemService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // AData is passed by ref, so the server's updated rows replace the caller's
                    // bytes.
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
        /// 删除一个待统计计价项目。
        /// </summary>
        /// <param name="AData"> </param>
        /// <returns>操作成功返回True,否则产生异常。</returns>
        public bool Remove(byte[] AData)
        {
            bool nResult = false;
            IStatItemService nManagerSvc = this.FindStatItemService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // As in Add, the cached field is the object the lookup above returned and
                    // checked for null.
                    nResult = this.m_ManagerSvc.Remove(AData, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 更新待统计计价项目资料
        /// </summary>
        /// <param name="AData">输入更新数据和Data返回服务器端更改过的新数据</param> 
        /// <returns>操作成功返回True,否则产生异常。</returns>
        public bool Save(byte[] AData)
        {
            bool nResult = false;
            IStatItemService nManagerSvc = this.FindStatItemService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // AData is passed by value, so data the server changes during the save is not
                    // returned to the caller through this array.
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
        /// 根据统计类别查询统计项目
        /// </summary>
        /// <param name="ASortID">统计类别</param>
        /// <returns>返回指定的查询结果</returns>
        public byte[] Load(String ASortID)
        {
            // The result stays null when the query service is unavailable, so callers must handle
            // null as well as an empty result.
            byte[] nResult = null;
            IStatItemQueryService nQuerySvc = this.FindStatItemQueryService();
            if (nQuerySvc != null)
            {
                byte[] nSysData = GetSysData(this.QueryObjectType);
                try
                {
                    // The brand from the constructor is sent with the category, so results are
                    // limited to that brand.
                    nResult = nQuerySvc.Load(m_BrandID, ASortID, ref nSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 根据统计类别和成分部位编码查询统计项目
        /// </summary>
        /// <param name="ASortID">统计类别</param>
        /// <param name="AComponentCode">成分部位编码</param>
        /// <returns>返回指定的查询结果</returns>
        public byte[] QueryStatItemList(String ASortID, String AComponentCode)
        {
            // The result stays null when no query service is available, as in Load.
            byte[] nResult = null;
            IStatItemQueryService nQuerySvc = this.FindStatItemQueryService();
            if (nQuerySvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // The query is narrowed by brand, statistic category and component code
                    // together.
                    nResult = nQuerySvc.QueryStatItemList(m_BrandID, ASortID, AComponentCode, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;
        }
        #endregion
    }
}
