/*
 * Keeps a client-side table of adjust-size modes for one brand, paired with a size-item manager,
 * and saves both sides together. Load fetches mode rows from the service once, sorted by m_code,
 * wraps each in a CAdjustSizeInfo and marks it unchanged; reading Count triggers that load on
 * first use. Create adds a mode with a fresh local RID copied into ID. BatchSave packs the mode
 * and item deltas into one row, sends it, and maps the returned IDs back before accepting changes.
 * Remove deletes on the service first and only then locally, together with the mode's items, while
 * Delete only acts locally.
 */
namespace Albelia.PartPlatform.Client
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Data;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM callers reach this class only
    /// through the interfaces it implements, such as IAdjustSizeManager.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CAdjustSizeManager : CBaseClientTemplate<CAdjustSizeInfo>, IAdjustSizeManager
    {
        /// <summary>
        /// Passed to every CAdjustSizeInfo this manager builds, so all modes record their size
        /// items in this one manager, and BatchSave and Remove act on it.
        /// </summary>
        private CAdjustSizeItemManager m_SizeItemManager;

        /// <summary>
        /// Bound to the brand given at construction and shared with the item manager, so modes and
        /// items go through the same service.
        /// </summary>
        private CAdjustSizeService m_Svc;
        
        private IBrandInfoManager m_BrandInfoManager;

        /// <summary>
        /// 是否已经修改
        /// </summary>
        public override bool IsModified
        {
            get
            {
                // A mode change wins. Otherwise a pending size-item change still reports modified,
                // so edits that touch only items are not treated as unchanged.
                if (base.IsModified)
                {
                    return base.IsModified;
                }

                return m_SizeItemManager.IsModified;
            }
        }

        /// <summary>
        /// The count.
        /// </summary>
        public override int Count
        {
            get
            {
                // First read fetches from the service. FindAdjustSizeInfo loops on Count, so it
                // loads too, while the indexer does not.
                if (!m_IsLoaded)
                {
                    Load();
                }
                return base.Count;
            }
        }

        /// <summary>
        /// 按索引获取调整尺寸信息
        /// </summary>
        /// <param name="AIndex">A index.</param>
        /// <returns></returns>
        public IAdjustSizeInfo this[int AIndex]
        {
            get
            {
                IAdjustSizeInfo result = null;
                // An out-of-range index returns null instead of throwing. For example, with 5
                // rows, index 5 or -1 yields null.
                if (AIndex >= 0 && AIndex < m_DataTable.Rows.Count)
                {
                    result = base[AIndex];
                }

                return result;
            }
        }

        /// <summary>
        /// Leaves the service and the item manager null, so members that use them need the other
        /// constructor.
        /// </summary>
        public CAdjustSizeManager()
        {
        }

        public CAdjustSizeManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID)
            : base("T_AdjustSize_Mode", ASysConfigRole)
        {
            m_BrandInfoManager = ABrandInfoManager;
            m_BrandID = ABrandID;
            
            m_Svc = new CAdjustSizeService(ASysConfigRole, ABrandID);
            m_SizeItemManager = new CAdjustSizeItemManager(ASysConfigRole, m_Svc, ABrandID);
        }

        /// <summary>
        /// Creates the schema.
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = "T_AdjustSize_Mode";
            m_DataTable.Columns.Add("m_rid", typeof(long));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_adjustmode_id", typeof(long));
            m_DataTable.Columns.Add("m_code", typeof(string));
            m_DataTable.Columns.Add("m_name", typeof(string));
            // m_rid is the row key. UpdateID later looks modes up by this local value.
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
        }

        /// <summary>
        /// Creates the CTRL item.
        /// </summary>
        /// <returns></returns>
        protected override CAdjustSizeInfo CreateCtrlItem() 
        {
            CAdjustSizeInfo ctrl = new CAdjustSizeInfo(m_SysConfigRole, m_SizeItemManager, m_BrandID);

            NewItem(ctrl);
            // The RID comes from GetNewID on the m_rid column, and ID mirrors it so a new mode has
            // a usable ID before any save.
            ctrl.RID = GetNewID("m_rid");
            ctrl.BrandID = m_BrandID;
            ctrl.ID = ctrl.RID;
            base.AddItem(ctrl);

            return ctrl;
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns></returns>
        public IAdjustSizeInfo Create()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <returns></returns>
        public bool BatchSave()
        {
            bool result = true;
            ExDataTable data = new ExDataTable();

            // m_1 carries the modes' delta and m_2 the size items' delta, so one service call
            // saves both.
            data.Columns.Add("m_1", typeof(byte[]));
            data.Columns.Add("m_2", typeof(byte[]));
            var vData = data.NewRow();
            vData["m_1"] = Delta;
            vData["m_2"] = m_SizeItemManager.Delta;

            data.Rows.Add(vData);
            data.AcceptChanges();

            var vContent = data.Vdata;
            // vContent goes in and comes back by ref. When it is returned, its first row holds the
            // mode ID map in m_1 and the item ID map in m_2.
            result = m_Svc.BatchSaveAdjustSizeMode(ref vContent);
            if (result && vContent != null)
            {
                ExDataTable vUpdateData = new ExDataTable();
                vUpdateData.Vdata = vContent;
                if (vUpdateData.Rows.Count > 0)
                {
                    var row = vUpdateData.Rows[0];

                    // 加载调整模式的新ID
                    var vModeUpdateData = new ExDataTable();
                    vModeUpdateData.Vdata = ExConvert.ToBytes(row["m_1"]);
                    // Mode IDs are remapped before item IDs.
                    this.UpdateID(vModeUpdateData);

                    // 加载调整数据的新ID
                    var vSizeUpdateData = new ExDataTable();
                    vSizeUpdateData.Vdata = ExConvert.ToBytes(row["m_2"]);
                    m_SizeItemManager.UpdateID(vSizeUpdateData);
                }
            }

            // The accept and reset below run only when the service saved and returned an ID map.
            if (!result || vContent == null)
            {
                return false;
            }

            // Accepting runs after the ID remap, so the new RIDs become the committed values of
            // modes and items alike.
            AcceptChanges();
            m_SizeItemManager.AcceptChanges();

            foreach (CAdjustSizeInfo element in this)
            {
                element.Reset();
            }

            return result;
        }

        /// <summary>
        /// 重置ID
        /// </summary>
        /// <param name="ANewIDTable"></param>
        private void UpdateID(DataTable ANewIDTable)
        {
            CAdjustSizeInfo vInfo = null;
            long vOldID = 0;
            long vNewID = 0;
            long vModeID = 0;
            // Each row maps m_OldRID to m_NewRID and the server mode ID m_ID. Rows whose old RID
            // is not found are skipped. Example: {old 3, new 120, m_ID 45} turns local RID 3 into
            // RID 120 with AdjustModeID 45.
            foreach (DataRow row in ANewIDTable.Rows)
            {
                vOldID = ExConvert.ToInt64(row["m_OldRID"]);
                vNewID = ExConvert.ToInt64(row["m_NewRID"]);

                vModeID = ExConvert.ToInt64(row["m_ID"]);

                vInfo = this.Find(vOldID);
                if (vInfo != null)
                {
                    vInfo.RID = vNewID;
                    vInfo.AdjustModeID = vModeID;

                    AcceptChanges(vInfo);
                }
            }
            
            AcceptChanges();
        }

        /// <summary>
        /// Removes the specified A adjust size info.
        /// </summary>
        /// <param name="AAdjustSizeInfo">A adjust size info.</param>
        /// <returns></returns>
        public bool Remove(IAdjustSizeInfo AAdjustSizeInfo)
        {
            // The server removes first. Local rows and the mode's items go only when it reports
            // success, so a failed call leaves the client as it was.
            var result = m_Svc.RemoveAdjustSizeMode(m_BrandID, AAdjustSizeInfo.ID);
            if (result)
            {
                base.Remove((CAdjustSizeInfo)AAdjustSizeInfo);
                m_SizeItemManager.RemoveRange(AAdjustSizeInfo);
            }

            return result;
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            if (!m_IsLoaded)
            {
                // Even a null buffer sets m_IsLoaded below, so later calls do not retry the fetch.
                var vBuff = m_Svc.Load();
                if (vBuff != null)
                {
                    CAdjustSizeInfo vCtrl = null;

                    ExDataTable vData = new ExDataTable();
                    vData.Vdata = vBuff;
                    // Sorting the view makes modes get added in ascending m_code order.
                    vData.DefaultView.Sort = string.Format("{0} asc", "m_code");
                    foreach (DataRowView rowView in vData.DefaultView)
                    {
                        vCtrl = new CAdjustSizeInfo(m_SysConfigRole, m_SizeItemManager, m_BrandID);
                        NewItem(vCtrl);
                        vCtrl.RowToObject(rowView.Row);
                        AddItem(vCtrl);
                        // Accepted at once, so loaded rows do not count as modifications.
                        this.AcceptChanges(vCtrl);
                    }
                }

                m_IsLoaded = true;
            }

            return m_IsLoaded;
        }

        /// <summary>
        /// Deletes the specified A adjust size info.
        /// </summary>
        /// <param name="AAdjustSizeInfo">A adjust size info.</param>
        /// <returns></returns>
        public bool Delete(IAdjustSizeInfo AAdjustSizeInfo)
        {
            // Unlike Remove, this makes no service call.
            return base.Delete((CAdjustSizeInfo)AAdjustSizeInfo);
        }

        /// <summary>
        /// 按ID查找调整尺寸信息
        /// </summary>
        /// <param name="AAdjustSizeInfoID">A adjust size info ID.</param>
        /// <returns></returns>
        public IAdjustSizeInfo FindAdjustSizeInfo(long AAdjustSizeInfoID)
        {
            // A linear search by ID, not RID. It returns the first match, or null.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == AAdjustSizeInfoID)
                {
                    return this[i];
                }
            }
            return null;
        }

        public override void CancelEdit()
        {
            // Items are cancelled before the modes. Then every row still in the view gets its
            // info's loaded state reset.
            m_SizeItemManager.CancelEdit();
            base.CancelEdit();

            CAdjustSizeInfo vInfo;
            foreach (DataRowView rowView in m_DataTable.DefaultView)
			{
                vInfo = GetObject(rowView.Row);
                vInfo.ReSetLoadedState();
			}
        }
    }
}
