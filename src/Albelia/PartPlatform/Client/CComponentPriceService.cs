/*
 * Forwards component price operations to two remote services, a manager service for changes and a
 * query service for reads, each fetched once from the inherited service factory and cached. Every
 * call follows one pattern: get the service, and if none is available return false or null without
 * contacting anything. It then fetches the session data kept for that service's interface type and
 * passes it by ref so the service can replace it. In a finally block it hands the resulting buffer
 * back through TransactSysData, even when the call throws. Most operations scope themselves to the
 * inherited m_BrandID, and results come back either as raw bytes or unpacked into ExDataTable
 * instances.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// ComponentPrice 的摘要说明。
	/// </summary>
	public class CComponentPriceService : CBasePriceManager
	{
        /// <summary>
        /// Kept after the first successful lookup. While the factory or its lookup yields nothing
        /// it stays null and is looked up again on the next call.
        /// </summary>
        private IComponentPriceService m_ManagerSvc = null;
        private IComponentPriceQueryService m_QuerySvc = null;

        /// <summary>
        /// The interface type selects which session data GetSysData fetches and TransactSysData
        /// receives; each method passes the same type to both, pairing the fetch with the hand-back
        /// for one service.
        /// </summary>
        private Type ManagerObjectType
        {
            get { return typeof(IComponentPriceService); }
        }

        private Type QueryObjectType
        {
            get { return typeof(IComponentPriceQueryService); }
        }

		public CComponentPriceService()
		{
		}

        public CComponentPriceService(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
		{
		}

        #region 私有函数

        /// <summary>
        /// Returns null when the factory is unavailable or yields no service; every caller then
        /// skips the remote call and returns its default.
        /// </summary>
        private IComponentPriceService FindPriceService()
        {
            if (m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory LSvrFactory = this.GetServiceFactory();
                if (LSvrFactory != null)
                {
                    m_ManagerSvc = LSvrFactory.FindComponentPriceService();
                }
            }
            return m_ManagerSvc;
        }

        /// <summary>
        /// Unlike FindPriceService this lookup is virtual, so a subclass can supply another query
        /// service; every query method in this class goes through it.
        /// </summary>
        protected virtual IComponentPriceQueryService FindPriceQueryService()
        {
            if (m_QuerySvc == null)
            {
                CComponentPriceServiceFactory LSvrFactory = this.GetServiceFactory();
                if (LSvrFactory != null)
                {
                    m_QuerySvc = LSvrFactory.FindComponentPriceQueryService();
                }
            }
            return m_QuerySvc;
        }

        #endregion 私有函数

        #region IComponentPriceQueryService

        /// <summary>
        /// Packs the parameter list into bytes, sends it, and unpacks the reply with
        /// ExDataTable.SetData. Any exception from packing (including a null AParams), the call or
        /// unpacking is passed to ErrorTransact with the error object; if that returns, the method
        /// returns null.
        /// </summary>
        public ExDataTable ColligateQuery(IDataParameterList AParams)
        {
            ExDataTable Table = null;
            Type LObjType = typeof(IComponentPriceQueryService);
            // LObjType equals QueryObjectType, so this uses the same session data as the other
            // query calls.
            IComponentPriceQueryService LSvr = this.FindPriceQueryService();
            if (LSvr != null)
            {
                // Fetched before the try so the catch block can report into it.
                IErrorMsg LErrorObj = this.GetErrorObj(ref m_ErrorObj);
                byte[] LSysData = this.GetSysData(LObjType);
                try
                {
                    byte[] LParams = AParams.GetDataPacker();
                    // LSysData is passed by ref, so the finally block hands back whatever buffer
                    // the service left in it.
                    byte[] LData = LSvr.ColligateQuery(LParams, ref LSysData);
                    Table = ExDataTable.SetData(LData);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref LErrorObj);
                }
                finally
                {
                    TransactSysData(LObjType, LSysData);
                }
            }
            return Table;
        }
        #endregion IComponentPriceQueryService

        #region IComponentPriceService 成员

        /// <summary>
        /// 新增劳务(成品)
        /// </summary>
        /// <param name="AData">传递进来的数据，如果是类型多次序列化指定</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool Add(ref byte[] AData)
        {
            bool Result = false; ;
            IComponentPriceService LSvr = this.FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // The payload is passed by ref, so the service can replace the caller's
                    // buffer. No exception is caught here, so failures propagate after the finally
                    // block runs.
                    Result = LSvr.Add(ref AData, ref LSysData);
                }
                finally
                {
                    // Runs whether or not the call succeeded, so the session data is handed back
                    // even when an exception escapes.
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
        }

        /// <summary>
        /// 批量保存劳务(成品)
        /// </summary>
        /// <param name="AData">传递进来的数据，如果是类型多次序列化指定</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool BatchSave(ref byte[] AData)
        {
            bool Result = false; ;
            IComponentPriceService LSvr = this.FindPriceService();
            if (LSvr != null)
            {
				byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // Same ref semantics as Add: the service may replace the caller's buffer.
                    Result = LSvr.BatchSave(ref AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
        }

        /// <summary>
		/// 移除劳务
		/// </summary>
		/// <param name="ACode">代码</param>
		/// <returns>成功返回true，失败返回false</returns>
		public bool Remove(string ACode)
		{
            bool Result = false; ;
            IComponentPriceService LSvr = this.FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // The instance's brand is sent along with the code; only the code comes from
                    // the caller.
                    Result = LSvr.Remove(m_BrandID, ACode, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
		}

        /// <summary>
		/// 移除劳务
		/// </summary>
		/// <param name="AData">代码数据</param>
		/// <returns>成功返回true，失败返回false</returns>
		public bool RemoveRange(byte[] AData)
		{
            bool Result = false; ;
            IComponentPriceService LSvr = this.FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // AData carries the codes to remove in one call, paired with the instance's
                    // brand.
                    Result = LSvr.RemoveRange(m_BrandID, AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
		}

		/// <summary>
		/// 保存劳务
		/// </summary>
		/// <param name="AData">劳务DataSet</param>
		/// <returns>成功返回true，失败返回false</returns>
		public bool Save(byte[] AData)
		{
            bool Result = false; ;
            IComponentPriceService LSvr = this.FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // Unlike Add and BatchSave, AData is passed by value here, so nothing the
                    // service does reaches the caller's reference.
                    Result = LSvr.Save(AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
		}

		public ExDataTable Load()
		{
			ExDataTable LTable = null;
            IComponentPriceQueryService LSvr = this.FindPriceQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(QueryObjectType);
                try
                {
                    // A null reply leaves LTable null. Otherwise the bytes are assigned to Vdata,
                    // unlike ColligateQuery, which uses ExDataTable.SetData.
                    byte[] LData = LSvr.Load(m_BrandID, ref LSysData);
                    if (LData != null)
                    {
                        LTable = new ExDataTable();
                        LTable.Vdata = LData;
                    }
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
			return LTable;
		}

        public ExDataTable QueryPriceBySort(string ASortID)
        {
            ExDataTable LTable = null;
            IComponentPriceQueryService LSvr = this.FindPriceQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(QueryObjectType);
                try
                {
                    // Same handling as Load, narrowed by the sort ID.
                    byte[] LData = LSvr.QueryPriceBySort(m_BrandID, ASortID, ref LSysData);
                    if (LData != null)
                    {
                        LTable = new ExDataTable();
                        LTable.Vdata = LData;
                    }
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return LTable;
        }
        #endregion

        #region

        /// <summary>
        /// Fills m_workingsort_code and m_rawmaterial_code on each price row from the T_LocalTable
        /// row with the same m_component_id. For component 42 the filter is "m_component_id = 42";
        /// the value is numeric, so no quoting is needed. Rows with no match keep their values.
        /// Both named tables must exist in Ads, since a missing one leaves a null table that the
        /// loop dereferences.
        /// </summary>
        private ExDataTable GetMergeTable(DataSet Ads)
        {
            ExDataTable LTable = (ExDataTable)Ads.Tables["T_Price_ComponentPrice"];
            ExDataTable LJoinTable = (ExDataTable)Ads.Tables["T_LocalTable"];
            DataRelation Relation = Ads.Relations["Rel"];

            foreach (DataRow LRow in LTable.Rows)
            {
                long LComponentID = ExConvert.ToInt64(LRow["m_component_id"]);
                string LFilter = string.Format("{0} = {1}", "m_component_id", LComponentID);
                DataRow[] DRows = LJoinTable.Select(LFilter);
                if (DRows.Length > 0)
                {
                    // Only the first match is used; further rows with the same component ID are
                    // ignored.
                    DataRow LNewRow = DRows[0];
                    LRow["m_workingsort_code"] = LNewRow["m_workingsort_code"];
                    LRow["m_rawmaterial_code"] = LNewRow["m_rawmaterial_code"];
                }
            }
            // Accepting changes marks the copied codes as original values, so they are not
            // reported as pending modifications.
            LTable.AcceptChanges();
            return LTable;
        }

        #endregion

        #region 排序需要维护劳务

        public bool UpdateSort(long AComponentID, string AOldSortID, string ANewSortID)
        {
            bool Result = false;
            IComponentPriceService LSvr = this.FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // The previous and the new sort ID travel together with the component ID and
                    // the instance's brand.
                    Result = LSvr.UpdateSort(m_BrandID,
                        AComponentID, AOldSortID, ANewSortID, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
        }

        #endregion 排序需要维护劳务

        #region 查询介质附属描述

        public byte[] QueryDescriptionData(long ARid)
        {
            byte[] LData = null;
            IComponentPriceQueryService LSvr = this.FindPriceQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(QueryObjectType);
                try
                {
                    // Looks up by record ID alone; no brand is sent.
                    LData = LSvr.QueryDescriptionData(ARid, ref LSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return LData;
        }

        #endregion 查询介质附属描述

        #region 关联材质

        /// <summary>
        /// Uses the brand passed in rather than m_BrandID. Unlike most methods here, it reports
        /// exceptions through ErrorTransact and returns null instead of letting them escape.
        /// </summary>
        public byte[] QueryMatchMaterials(string ABrandID, string ACode)
        {
            byte[] LData = null;
            IComponentPriceQueryService LSvr = this.FindPriceQueryService();
            if (LSvr != null)
            {
                IErrorMsg LErrorObj = this.GetErrorObj(ref m_ErrorObj);
                byte[] LSysData = this.GetSysData(QueryObjectType);
                try
                {
                    LData = LSvr.QueryMatchMaterials(ABrandID, ACode, ref LSysData);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref LErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return LData;
        }

        #endregion

        #region IComponentPriceQueryService 成员

        /// <summary>
        /// Same brand and error handling as QueryMatchMaterials, but calls a different query on the
        /// service.
        /// </summary>
        public byte[] QueryMaterialsByCode(string ABrandID, string ACode)
        {
            byte[] LData = null;
            IComponentPriceQueryService LSvr = this.FindPriceQueryService();
            if (LSvr != null)
            {
                IErrorMsg LErrorObj = this.GetErrorObj(ref m_ErrorObj);
                byte[] LSysData = this.GetSysData(QueryObjectType);
                try
                {
                    LData = LSvr.QueryMaterialsByCode(ABrandID, ACode, ref LSysData);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref LErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return LData;
        }

        #endregion

        #region 统计码处理

        public bool AddStatItem(string AComponentCode, string ASortID, string AStatDetailID)
        {
            bool lResult = false;
            IComponentPriceService LSvr = FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // The component code, sort ID and statistic detail ID are all sent with the
                    // instance's brand.
                    lResult = LSvr.AddStatItem(m_BrandID, AComponentCode, ASortID, AStatDetailID, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return lResult;
        }

        public bool UpdateStatRelationCode(byte[] AData)
        {
            bool lResult = false;
            IComponentPriceService LSvr = FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    // Forwards to the service's UpdateStatItem; the payload is passed by value.
                    lResult = LSvr.UpdateStatItem(m_BrandID, AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return lResult;
        }

        public bool RemoveStatItem(string AComponentCode, string AStatDetailID)
        {
            bool lResult = false;
            IComponentPriceService LSvr = FindPriceService();
            if (LSvr != null)
            {
                byte[] LSysData = GetSysData(this.ManagerObjectType);
                try
                {
                    lResult = LSvr.RemoveStatItem(m_BrandID, AComponentCode, AStatDetailID, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return lResult;
        }

        public byte[] QueryStatItemList(string AComponentCode)
        {
            byte[] lData = null;
            IComponentPriceQueryService LSvr = FindPriceQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(this.QueryObjectType);
                try
                {
                    // Lists the statistic items linked to one component code within the instance's
                    // brand.
                    lData = LSvr.QueryStatItemList(m_BrandID, AComponentCode, ref LSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return lData;
        }

        #endregion

        #region IComponentPriceQueryService

        public byte[] QueryComponentByCalculatePrice(string ASortID)
        {
            byte[] lData = null;
            IComponentPriceQueryService LSvr = FindPriceQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(this.QueryObjectType);
                try
                {
                    // Forwards to the service's LoadByCalculatePrice and returns its raw bytes.
                    lData = LSvr.LoadByCalculatePrice(m_BrandID, ASortID, ref LSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return lData;
        }

        /// <summary>
        /// Builds three named parameters: the condition's brand and sort ID, and one more whose
        /// name is the string form of Key and whose value is Value. For a Key printing as Code with
        /// Value A1, that gives m_brand_id, m_sort_id and Code=A1. The instance's m_BrandID is sent
        /// separately beside them. A null reply gives null; otherwise the table is unpacked with
        /// SetData.
        /// </summary>
        public DataTable GetPageInfo(SSearchCondition ASearchCondition)
        {
            ExDataTable lTable = null;
            byte[] lData = null;
            IComponentPriceQueryService LSvr = FindPriceQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(this.QueryObjectType);
                try
                {
                    CDataWrapHelper lParams = new CDataWrapHelper();
                    lParams.Add("m_brand_id", ASearchCondition.BrandID);
                    lParams.Add("m_sort_id", ASearchCondition.SortID);
                    lParams.Add(ASearchCondition.Key.ToString(), ASearchCondition.Value);
                    lData = LSvr.GetPageInfo(m_BrandID, lParams.UserData, ref LSysData);
                    if (lData != null)
                    {
                        lTable = ExDataTable.SetData(lData);
                    }
                }
                finally
                {
                    TransactSysData(this.QueryObjectType, LSysData);
                }
            }
            return lTable;
        }

        /// <summary>
        /// Sends the same three parameters as GetPageInfo plus StartRID and EndRID, which bound the
        /// record-ID range passed to the service.
        /// </summary>
        public DataTable SearchComponent(SSearchCondition ASearchCondition, long AStartRID, long AEndRID)
        {
            DataTable lTable = null;
            byte[] lData = null;
            IComponentPriceQueryService LSvr = FindPriceQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(this.QueryObjectType);
                try
                {
                    CDataWrapHelper lParams = new CDataWrapHelper();
                    lParams.Add("m_brand_id", ASearchCondition.BrandID);
                    lParams.Add("m_sort_id", ASearchCondition.SortID);
                    lParams.Add(ASearchCondition.Key.ToString(), ASearchCondition.Value);

                    // The range bounds are added after the search key, as extra named entries in
                    // the same parameter packet.
                    lParams.Add("StartRID", AStartRID);
                    lParams.Add("EndRID", AEndRID);

                    lData = LSvr.SearchComponent(m_BrandID, lParams.UserData, ref LSysData);
                    if (lData != null)
                    {
                        lTable = ExDataTable.SetData(lData);
                    }
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return lTable;
        }

        #endregion
    }
}
