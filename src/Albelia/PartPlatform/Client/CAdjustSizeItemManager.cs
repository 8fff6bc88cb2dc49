/*
 * Keeps adjust-size items in a DataTable keyed by m_rid and fetches each adjust mode's rows from
 * CAdjustSizeService at most once. Fetched modes are tracked in m_LoadedModes, so later lookups
 * are answered from memory. Rows brought in from the service are accepted at once, so only items
 * created, edited or removed locally count as changes. After a save, UpdateID writes in the IDs
 * given in an ID table and SaveSuccessCallBack clears the modified state. CancelEdit instead rolls
 * every row back to its last accepted values.
 */
using System.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 调整尺寸项数据管理
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CAdjustSizeItemManager : CBaseClientTemplate<CAdjustSizeItem>
    {
        /// <summary>
        /// Source of each mode's stored rows; both query methods call QuerySizeItemByMode on it the
        /// first time a mode is seen.
        /// </summary>
        private CAdjustSizeService m_Svc;
        /// <summary>
        /// Adjust modes whose items have been fetched from the service.
        /// </summary>
        private HashSet<long> m_LoadedModes = new HashSet<long>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public CAdjustSizeItemManager() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ASvc"></param>
        /// <param name="ABrandID"></param>
        public CAdjustSizeItemManager(ISysConfigRole ASysConfigRole, CAdjustSizeService ASvc, string ABrandID) : base("T_AdjustSize_Detail", ASysConfigRole)
        {
            m_Svc = ASvc;
            m_BrandID = ABrandID;
        }
        /// <summary>
        /// 创建表结构
        /// </summary>
        protected override void CreateSchema()
        {
            // Rows are cleared before the columns so the table is empty when its schema is
            // rebuilt; calling this again discards every held item.
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();

            m_DataTable.TableName = "T_AdjustSize_Detail";

            m_DataTable.Columns.Add("m_rid", typeof(long));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_adjustmode_id", typeof(long));
            m_DataTable.Columns.Add("m_size_sn", typeof(int));
            m_DataTable.Columns.Add("m_size_spec", typeof(string));
            m_DataTable.Columns.Add("m_size_value", typeof(double));

            // m_rid is the primary key, so the table rejects a second row with the same RID.
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
        }
        /// <summary>
        /// 创建尺寸键对应
        /// </summary>
        /// <returns></returns>
        protected override CAdjustSizeItem CreateCtrlItem()
        {
            // The item is prepared by NewItem before its RID and brand are set, then added to the
            // table; the RID comes from GetNewID over the m_rid column.
            CAdjustSizeItem AObject = new CAdjustSizeItem(m_SysConfigRole);
            NewItem(AObject);
            AObject.RID = base.GetNewID("m_rid");
            AObject.BrandID = m_BrandID;
            AddItem(AObject);
            return AObject;
        }
        /// <summary>
        /// 创建尺寸项
        /// </summary>
        /// <param name="AdjustSizeInfo"></param>
        /// <param name="ASizeSpec"></param>
        /// <returns></returns>
        public CAdjustSizeItem Create(CAdjustSizeInfo AdjustSizeInfo, string ASizeSpec)
        {
            // The item is already in the table when its spec and mode are set here; the mode link
            // comes from AdjustSizeInfo.ID.
            CAdjustSizeItem AItem = CreateCtrlItem();
            AItem.SizeSpec = ASizeSpec;
            AItem.BrandID = m_BrandID;
            AItem.AdjustModeID = AdjustSizeInfo.ID;
            return AItem;
        }
        /// <summary>
        /// 删除尺寸项
        /// </summary>
        /// <param name="AObject"></param>
        /// <returns></returns>
        public bool Delete(IAdjustSizeItem AObject)
        {
            // The cast throws InvalidCastException for any IAdjustSizeItem that is not a
            // CAdjustSizeItem.
            return Delete((CAdjustSizeItem)AObject);
        }
        /// <summary>
        /// 删除范围内(实现调整尺寸方案删除)
        /// </summary>
        /// <param name="AdjustSizeInfo"></param>
        /// <returns></returns>
        public bool RemoveRange(IAdjustSizeInfo AdjustSizeInfo)
        {
            // The result is the return value of the last Remove call, so it stays false when no
            // item matches and otherwise reflects only the final removal.
            bool AResult = false;
            // For a mode ID of 7 the filter reads m_adjustmode_id = 7, matching every held item of
            // that mode.
            string AFilterCondition = string.Format("{0} = {1}", "m_adjustmode_id", AdjustSizeInfo.ID);
            List<CAdjustSizeItem> ATempItemList = FindAll(AFilterCondition);
            if (ATempItemList != null)
            {
                foreach (CAdjustSizeItem AItem in ATempItemList)
                {
                    AResult = this.Remove(AItem);
                }
            }
            return AResult;
        }
        /// <summary>
        /// 通过Spec查询项
        /// </summary>
        /// <param name="ASizeSpec"></param>
        /// <returns></returns>
        public IAdjustSizeItemList QueryItemBySpec(CAdjustSizeInfo AAdjustSizeInfo, string ASizeSpec)
        {
            // The first call fetches the mode's items from the service and marks them unchanged,
            // so they do not count as edits. The recursive call then filters in memory. It runs
            // only once, because the mode is then marked as loaded. Matches are ordered ascending by
            // m_size_sn.
            CAdjustSizeItemList ATalbe = new CAdjustSizeItemList();
            if (m_LoadedModes.Contains(AAdjustSizeInfo.AdjustModeID))
            {
                string AFilterCondition = string.Format("{0} = '{1}' and {2} = {3}", "m_size_spec", ASizeSpec, "m_adjustmode_id", AAdjustSizeInfo.AdjustModeID);
                // Both spec and mode must match; for spec "M" and mode 3 the filter is m_size_spec
                // = 'M' and m_adjustmode_id = 3.
                List<CAdjustSizeItem> AList = Find(AFilterCondition, string.Format("{0} asc", "m_size_sn"));
                if (AList != null && AList.Count > 0)
                {
                    foreach (CAdjustSizeItem AItem in AList)
                    {
                        ATalbe.Add(AItem);
                    }
                }
            }
            else
            {
                ExDataTable ADataTable = m_Svc.QuerySizeItemByMode( AAdjustSizeInfo.AdjustModeID );
                if (ADataTable != null && ADataTable.Rows.Count > 0)
                {
                    foreach (DataRow ADataRow in ADataTable.Rows)
                    {
                        CAdjustSizeItem AItem = new CAdjustSizeItem(m_SysConfigRole);
                        NewItem(AItem);
                        AItem.RowToObject(ADataRow);
                        AddItem(AItem);
                        AcceptChanges(AItem);
                    }
                }
                m_IsLoaded = true;
                m_LoadedModes.Add(AAdjustSizeInfo.AdjustModeID);
                ATalbe = (CAdjustSizeItemList)QueryItemBySpec(AAdjustSizeInfo, ASizeSpec);
            }
            return ATalbe;
        }
        /// <summary>
        /// 从内存中获取项列表
        /// </summary>
        /// <param name="AdjustmodeID"></param>
        /// <param name="AList"></param>
        private void GetItemListFromMem(long AdjustmodeID, ref CAdjustSizeItemList AList)
        {
            // Matching items are appended to AList without clearing it first, so the caller
            // decides whether the list starts empty.
            string AFilterCondition = string.Format("{0} = {1}", "m_adjustmode_id", AdjustmodeID);
            DataRow[] ARows = m_DataTable.Select(AFilterCondition);
            if (ARows.Length > 0)
            {
                foreach (DataRow ARow in ARows)
                {
                    // Deleted and detached rows are skipped so items removed locally are not
                    // handed back.
                    if (ARow.RowState != DataRowState.Deleted && ARow.RowState != DataRowState.Detached)
                    {
                        AList.Add(GetObject(ARow));
                    }
                }
            }
        }
        /// <summary>
        /// 通过调整方案ID查询
        /// </summary>
        /// <param name="AdjustmodeID"></param>
        /// <returns></returns>
        internal void QueryItemByID(long AdjustmodeID, ref CAdjustSizeItemList AList)
        {
            // The service is queried only once per mode. Rows
            // already held are skipped, so local edits are not overwritten.
            AList.Clear();
            // Memory items come first in AList, so any service rows are appended after them.
            GetItemListFromMem(AdjustmodeID, ref AList);
            if (!m_LoadedModes.Contains(AdjustmodeID))
            {
                // The mode is marked as loaded before the service call, so a call that fails or
                // returns no rows is not repeated by later queries.
                m_IsLoaded = true;
                m_LoadedModes.Add(AdjustmodeID);
                ExDataTable ADataTable = m_Svc.QuerySizeItemByMode(AdjustmodeID);
                if (ADataTable != null && ADataTable.Rows.Count > 0)
                {
                    long ARID;
                    CAdjustSizeItem AItem;
                    foreach (DataRow ADataRow in ADataTable.Rows)
                    {
                        ARID = ExConvert.ToInt64(ADataRow["m_rid"]);
                        AItem = Find(ARID);
                        if (AItem == null)
                        {
                            AItem = new CAdjustSizeItem(m_SysConfigRole);
                            NewItem(AItem);
                            AItem.RowToObject(ADataRow);
                            AddItem(AItem);
                            AcceptChanges(AItem);
                            AList.Add(AItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each held item whose RID equals m_OldRID gets m_NewRID as its RID and m_ParentID as its
        /// mode, then is accepted so the rewrite does not count as an edit; rows for RIDs not held
        /// are ignored.
        /// </summary>
        internal void UpdateID(DataTable AIDTable)
        {
            if (AIDTable != null && AIDTable.Rows.Count > 0)
            {
                long AOldRID;
                long ANewRID;
                long AParentID;
                CAdjustSizeItem AItem;
                foreach (DataRow ARow in AIDTable.Rows)
                {
                    AOldRID = ExConvert.ToInt64(ARow["m_OldRID"]);
                    ANewRID = ExConvert.ToInt64(ARow["m_NewRID"]);
                    AParentID = ExConvert.ToInt64(ARow["m_ParentID"]);
                    AItem = Find(AOldRID);
                    if (AItem != null)
                    {
                        AItem.RID = ANewRID;
                        AItem.AdjustModeID = AParentID;
                        AcceptChanges(AItem);
                    }
                }
            }
        }

        public void CancelEdit()
        {
            // RejectChanges drops rows added since the last accept and restores edited and deleted
            // ones; m_LoadedModes is left as is, and service rows, accepted on load, stay in
            // memory.
            m_DataTable.RejectChanges();
        }

        public void SaveSuccessCallBack()
        {
            // Clears the modified state once a save has succeeded; no rows are accepted here.
            this.ClearModifiedState();
        }
    }
}
