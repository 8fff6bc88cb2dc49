/*
 * Gives a brand's client access to its adjust-size modes and their size items. Three service
 * references are looked up lazily from the factory the base class provides and cached in fields:
 * one for changes, one for mode queries and one for item queries. Every call fetches the system
 * data for its service type, passes it by reference to the service, and returns it to
 * TransactSysData in a finally block, so it is handed back even when the call throws. When no
 * service can be found, each method returns its default: false, null or an empty table.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using System;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 调整尺寸方案管理服务: the adjust-size modes of a brand with their items (CAdjustSizeManager,
    /// CAdjustSizeItemManager), through the service set the factory chooses.
    /// </summary>
    public class CAdjustSizeService : CBasePriceManager
    {
        /// <summary>
        /// Cached by FindService; it stays null until a factory yields a service, so the lookup is
        /// retried on later calls.
        /// </summary>
        private IAdjustSizeModeService m_ManagerSvc;

        private IAdjustSizeModeQueryService m_QuerySvc;

        private IAdjustSizeDetailQueryService m_DetailQuerySvc;

        /// <summary>
        /// The service type whose system data the save and remove calls fetch and settle; the two
        /// properties below do the same for the query services.
        /// </summary>
        private Type ManagerObjectType
        {
            get
            {
                return typeof(IAdjustSizeModeService);
            }
        }

        private Type QueryObjectType
        {
            get
            {
                return typeof(IAdjustSizeModeQueryService);
            }
        }

        private Type DetailQueryObjectType
        {
            get
            {
                return typeof(IAdjustSizeDetailQueryService);
            }
        }

        public CAdjustSizeService(ISysConfigRole ASysConfigRole, String ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
        }

        #region 数据获取
        /// <summary>
        /// Asks the factory only while nothing is cached; a null factory or a null result leaves
        /// the field null, and the caller then does nothing.
        /// </summary>
        private IAdjustSizeModeService FindService()
        {
            if (this.m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory nServiceFactory = this.GetServiceFactory();
                if (nServiceFactory != null)
                {
                    this.m_ManagerSvc = nServiceFactory.FindAdjustSizeModeService();
                }
            }
            return this.m_ManagerSvc;
        }

        private IAdjustSizeModeQueryService FindQueryService()
        {
            if (this.m_QuerySvc == null)
            {
                CComponentPriceServiceFactory nServiceFactory = this.GetServiceFactory();
                if (nServiceFactory != null)
                {
                    this.m_QuerySvc = nServiceFactory.FindAdjustSizeQueryService();
                }
            }
            return this.m_QuerySvc;
        }

        private IAdjustSizeDetailQueryService FindDetailQueryService()
        {
            if (this.m_DetailQuerySvc == null)
            {
                CComponentPriceServiceFactory nServiceFactory = this.GetServiceFactory();
                if (nServiceFactory != null)
                {
                    this.m_DetailQuerySvc = nServiceFactory.FindAdjustSizeDetailQueryService();
                }
            }
            return this.m_DetailQuerySvc;
        }
        #endregion

        #region 数据库服务
        /// <summary>
        /// 批量保存调整方案及其尺寸项: one row, m_1 the modes' delta and m_2 the items' delta; on
        /// success AData holds their new-ID tables under the same columns.
        /// </summary>
        public bool BatchSaveAdjustSizeMode(ref byte[] AData)
        {
            bool nResult = false;
            IAdjustSizeModeService nManagerSvc = this.FindService();
            if (nManagerSvc != null)
            {
                // Fetched on every call and passed by reference, so the service can change it
                // before TransactSysData settles it.
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // nResult stays false if the service throws; the exception still propagates
                    // after the finally block.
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
        /// 删除调整方案及其尺寸项
        /// </summary>
        public bool RemoveAdjustSizeMode(string ABrandID, long AModeID)
        {
            bool nResult = false;
            IAdjustSizeModeService nManagerSvc = this.FindService();
            if (nManagerSvc != null)
            {
                byte[] nSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // ABrandID is passed through as given rather than taken from the brand this
                    // object was created for.
                    nResult = nManagerSvc.Remove(ABrandID, AModeID, ref nSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 查询品牌的全部调整方案; null when there is no service or no mode.
        /// </summary>
        public byte[] Load()
        {
            byte[] nResult = null;
            IAdjustSizeModeQueryService nQuerySvc = this.FindQueryService();
            if (nQuerySvc != null)
            {
                byte[] nSysData = GetSysData(this.QueryObjectType);
                try
                {
                    // Uses the brand given to the constructor, held in the inherited m_BrandID.
                    nResult = nQuerySvc.Load(m_BrandID, ref nSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, nSysData);
                }
            }
            return nResult;
        }

        /// <summary>
        /// 查询调整方案的尺寸项; an empty table when there is no service or no item.
        /// </summary>
        public ExDataTable QuerySizeItemByMode(long AModeID)
        {
            // Created up front so callers never get null; a null reply leaves it empty instead of
            // assigning Vdata.
            ExDataTable nResult = new ExDataTable();
            IAdjustSizeDetailQueryService nQuerySvc = this.FindDetailQueryService();
            if (nQuerySvc != null)
            {
                byte[] nSysData = GetSysData(this.DetailQueryObjectType);
                try
                {
                    byte[] nData = nQuerySvc.QueryList(m_BrandID, AModeID, ref nSysData);
                    if (nData != null)
                    {
                        nResult.Vdata = nData;
                    }
                }
                finally
                {
                    // Settled under the detail query type, matching the type the data was fetched
                    // with.
                    TransactSysData(DetailQueryObjectType, nSysData);
                }
            }
            return nResult;
        }
        #endregion
    }
}
