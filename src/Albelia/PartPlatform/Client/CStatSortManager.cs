/*
 * Client-side manager for the stat sorts of one brand. It loads them from CStatSortService into a
 * table keyed by m_rid and hands out CStatSort objects that all share one CStatItemManager. It
 * writes changes back either one sort at a time or in a combined batch together with the item
 * changes. Locally created rows carry temporary RIDs from GetNewID; after Add or BatchSave the
 * service returns old-to-new RID mappings that UpdateID applies. Count, the indexer and
 * GetSortByID load lazily on first use, and a fixed list of report bills is built in the
 * constructor.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// stat sort manager
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CStatSortManager:CBaseClientTemplate<CStatSort>,IStatSortManager,IEAI
	{
		private CStatSortService m_Svc;

        /// <summary>
        /// One item manager for the whole brand, created in the constructor and passed to every
        /// CStatSort, so the item changes of all sorts are collected in one place for BatchSave.
        /// </summary>
        private CStatItemManager m_ItemManager;

        private IBrandInfoManager m_BrandInfoManager;

        public override bool IsModified
        {
            get
            {
                // Reports modified when either the sort table or the shared item manager has
                // pending changes.
                if(base.IsModified)
                {
                    return base.IsModified;
                }
                return m_ItemManager.IsModified;
            }
        }

        public override int Count
        {
            get
            {
                if (!m_IsLoaded)
                {
                    this.Load();
                }
                return base.Count;
            }
        }

		public IStatSort this[int AIndex]
		{
			get
			{
                // Uses Count rather than base.Count, so indexing also triggers the first load.
                if (AIndex >= 0 && AIndex < Count)
				{
					return base[AIndex];
				}
				return null;
			}
		}

        /// <summary>
        /// Built once by InitBillList in the constructor; BillList exposes it.
        /// </summary>
        private CBillList m_BillList = new CBillList();

        public IBillList BillList
        {
            get { return this.m_BillList; }
        }

		/// <summary>
        /// Initializes a new instance of the CStatSortManager class.
		/// </summary>
		public CStatSortManager()
		{
		}

		/// <summary>
        /// Initializes a new instance of the CStatSortManager class.
		/// </summary>
        public CStatSortManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID)
            : base("T_StatSort", ASysConfigRole)
		{
            m_BrandInfoManager = ABrandInfoManager;
            m_BrandID = ABrandID;
            m_ItemManager = new CStatItemManager(ASysConfigRole, ABrandID);
            m_Svc = new CStatSortService(ASysConfigRole, ABrandID);

            InitBillList();
		}

        private void InitBillList()
        {
            // Adds six fixed entries, each pairing the report name used in code with its display
            // text.
            CBill lvBill = new CBill();
            lvBill.BillName = "RawMaterialStatReport";
            lvBill.BillDisplayName = "料品汇总表";
            m_BillList.Add(lvBill);

            lvBill = new CBill();
            lvBill.BillName = "BoardStatReport";
            lvBill.BillDisplayName = "板材汇总表";
            m_BillList.Add(lvBill);

            lvBill = new CBill();
            lvBill.BillName = "HardwareStatReport";
            lvBill.BillDisplayName = "五金备料单";
            m_BillList.Add(lvBill);

            lvBill = new CBill();
            lvBill.BillName = "BoardWorkingReport";
            lvBill.BillDisplayName = "板材加工单";
            m_BillList.Add(lvBill);

            lvBill = new CBill();
            lvBill.BillName = "QuotationBillReport";
            lvBill.BillDisplayName = "报价单";
            m_BillList.Add(lvBill);

            lvBill = new CBill();
            lvBill.BillName = "OrderBillReport";
            lvBill.BillDisplayName = "订单";
            m_BillList.Add(lvBill);
        }

		#region IChangedFlagObject
        protected override void CreateSchema()
		{
			// Clears rows and columns before rebuilding, so repeated calls give the same empty
			// table.
			m_DataTable.Clear();
			m_DataTable.Columns.Clear();
			m_DataTable.TableName = "T_StatSort";
			m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
			m_DataTable.Columns.Add("m_statsort_id",typeof(string));
            m_DataTable.Columns.Add("m_code", typeof(string));
            m_DataTable.Columns.Add("m_name", typeof(string));
            m_DataTable.Columns.Add("m_report_name", typeof(string));
            m_DataTable.Columns.Add("m_report_displayname", typeof(string));
			// Rows are keyed by m_rid; UpdateID finds sorts by their old RID.
			DataColumn[] dcs = new DataColumn[1]; 
			dcs[0]=m_DataTable.Columns["m_rid"];
			m_DataTable.PrimaryKey=dcs;
		}
		
        protected override CStatSort CreateCtrlItem()
		{
            CStatSort lvObject = new CStatSort(m_SysConfigRole, m_BrandID, this, m_ItemManager);
            // NewItem runs before any property is set, since every CStatSort property reads or
            // writes its Row.
            this.NewItem(lvObject);
			lvObject.RID= GetNewID("m_rid");
            lvObject.BrandID = m_BrandID;
			// The ID starts as the temporary RID in text form (RID 7 gives ID "7") until a save
			// maps in the values the service assigns.
			lvObject.ID=lvObject.RID.ToString();
			AddItem(lvObject);
            return lvObject;
		}
        public IStatSort Create()
        {
            return CreateCtrlItem();
        }
        /// <summary>
        /// save a new stat sort to db and update its id
        /// </summary>
        /// <param name="ASort"></param>
        /// <returns></returns>
        public bool Add(IStatSort ASort)
        {
            // The service may replace ldata by reference; on success it holds the RID mapping
            // table read by UpdateID.
            byte[] ldata = GetObjectData((CStatSort)ASort);
            bool Result = m_Svc.Add(ref ldata);
            if (Result)
            {
                UpdateID(ldata);
            }
            return Result;
        }

        /// <summary>
        /// Each returned row maps a local m_OldRID to a stored m_NewRID and m_ID. For example, a
        /// row with m_OldRID 7 and m_NewRID 120 finds the sort held under RID 7, sets RID 120 and
        /// the returned ID, and marks it unchanged. Rows whose old RID is no longer held are
        /// skipped.
        /// </summary>
        private void UpdateID(byte[] AData)
        {
            ExDataTable ltb = new ExDataTable();
            ltb.Vdata = AData;
            foreach (DataRow ldr in ltb.Rows)
            {
                long lOldRID = ExConvert.ToInt64(ldr["m_OldRID"]);
                long lNewRID = ExConvert.ToInt64(ldr["m_NewRID"]);
                string lNewID = ldr["m_ID"].ToString();
                CStatSort lObject = this.Find(lOldRID);
                if (lObject != null)
                {
                    lObject.RID = lNewRID;
                    lObject.ID = lNewID;
                    base.AcceptChanges(lObject);
                }
            }
        }
		
        /// <summary>
        /// update stat sort to db
        /// </summary>
        /// <param name="ASort"></param>
        /// <returns></returns>
        public bool Save(IStatSort ASort)
        {
            byte[] ldata = GetObjectData((CStatSort)ASort);
            bool lResult = m_Svc.Save(ldata);
            if (lResult)
            {
                // Local changes are accepted only once the service confirms, so a failed save
                // leaves them pending.
                base.AcceptChanges((CStatSort)ASort);
            }
            return lResult;
        }

        /// <summary>
        /// use service remove stat sort by id from db
        /// </summary>
        /// <param name="ASort"></param>
        /// <returns></returns>
        public bool Remove(IStatSort ASort)
        {
            // The service deletes by sort ID; the local object is removed only after that
            // succeeds.
            bool lResult = m_Svc.Remove(ASort.ID);
            if (lResult)
            {
                base.Remove((CStatSort)ASort);
            }
            return lResult;
        }
		
        /// <summary>
        /// load stat sort from db
        /// </summary>
		public void Load()
		{
            if (!m_IsLoaded)
            {
                // A null result still sets m_IsLoaded below, so later lazy calls do not ask the
                // service again.
                byte[] ldata = m_Svc.Load();
                if (ldata != null)
                {
                    CStatSort lSort;
                    ExDataTable ltb = new ExDataTable();
                    ltb.Vdata = ldata;
                    // Reading through a view sorted by m_code adds the sorts in ascending code
                    // order.
                    ltb.DefaultView.Sort = string.Format("{0} asc", "m_code");
                    foreach (DataRowView ldr in ltb.DefaultView)
                    {
                        lSort = new CStatSort(m_SysConfigRole, m_BrandID, this, m_ItemManager);
                        base.NewItem(lSort);
                        lSort.RowToObject(ldr.Row);
                        base.AddItem(lSort);
                    }
                    // Loaded rows are accepted so they count as unchanged and only later edits are
                    // pending.
                    this.AcceptChanges();
                }
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// use sort id query 
        /// </summary>
        /// <param name="ASortID"></param>
        /// <param name="AComponentCode"></param>
        /// <param name="AList"></param>
        public void QueryStatItemList(string ASortID, string AComponentCode, ref CStatitemList AList)
        {
            // GetSortByID returns null for an unknown ID, and that null is passed on to the item
            // manager as is.
            CStatSort lSort = (CStatSort)GetSortByID(ASortID);
            m_ItemManager.QueryStatItemList(lSort,AComponentCode, ref AList);
        }

        public bool Delete(IStatSort ASort)
        {
            // Only the base Delete runs; the service is not called here.
            return base.Delete((CStatSort)ASort);
        }

        public bool BatchSave()
        {
            bool lResult = true;
            // Sends sort and item changes in one call: a one-row table whose m_1 holds this
            // manager's Delta and whose m_2 holds the item manager's changes, serialized through
            // Vdata.
            ExDataTable ltb = new ExDataTable();
            ltb.Columns.Add("m_1", typeof(byte[]));
            ltb.Columns.Add("m_2", typeof(byte[]));
            DataRow ldr = ltb.NewRow();
            ldr["m_1"] = this.Delta;
            ldr["m_2"] = m_ItemManager.GetChanges();
            ltb.Rows.Add(ldr);
            ltb.AcceptChanges();
            byte[] ldata = ltb.Vdata;

                lResult = m_Svc.BatchSave(ref ldata);
            // The reply uses the same two-column shape; each non-null part is a RID mapping
            // applied to its own manager.
            if (lResult && ldata != null)
            {
                ltb.Vdata = ldata;
                if (ltb.Rows.Count > 0)
                {
                    ldr = ltb.Rows[0];
                    byte[] ldata1 = ExConvert.ToBytes(ldr["m_1"]);
                    byte[] ldata2 = ExConvert.ToBytes(ldr["m_2"]);
                    if (ldata1 != null)
                    {
                        UpdateID(ldata1);
                    }
                    if (ldata2 != null)
                    {
                        m_ItemManager.UpdateID(ldata2);
                    }
                }
            }
            if (lResult)
            {
                // On success the pending changes of both managers are settled.
                AcceptChanges();
                m_ItemManager.SaveSuccessCallBack();
            }
            // Every sort is reset whatever the result, so each item list is reloaded from the
            // service on its next access.
            foreach (CStatSort item in this)
            {
                item.Reset();
            }
            return lResult;
        }

        public IStatSort GetSortByID(string ASortID)
        {
            CStatSort Result = null;
            // Count triggers the first load. The ID is placed inside quotes in a row filter, and
            // the first matching sort is returned, or null when none matches.
            if (this.Count > 0)
            {
                string lFilter = string.Format("{0} = '{1}'", "m_statsort_id", ASortID);
                List<CStatSort> ltb = Find(lFilter);
                if (ltb != null && ltb.Count > 0)
                {
                    Result = ltb[0];
                }
            }
            return Result;
        }
        #endregion

        #region IBill
        public string ReportList
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        #endregion
	}
}
