/*
 * Keeps statistic item detail rows as CStatItem entities in a local table, each row tied to a
 * statistic sort through m_statsort_id, and sends persistence calls to a CStatItemService created
 * in the constructor. Items can be read three ways. Load fills the table once per manager. GetList
 * serves items from memory and asks the service only when a sort has nothing cached.
 * QueryStatItemList asks the service for one sort filtered by component code. New items get a
 * local RID that also becomes their ID. After Add or BatchSave, the reply is unwrapped and
 * UpdateID replaces the local RID, ID and sort ID with the service's values. A row already held
 * under a given RID is never overwritten by a later fetch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// 统计项明细管理器
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CStatItemManager : CBaseClientTemplate<CStatItem>,IStatItemManager
	{
		#region 变量
		/// <summary>
		/// 访问远程方法的对象
		/// </summary> 
		private CStatItemService m_Svc = null;
		#endregion
        #region 属性
        /// <summary>
        /// 获取统计项明细
        /// </summary>
        /// <param name="AIndex">统计项明细编号</param>
        /// <returns>统计项明细对象</returns>
        public IStatItem this[int AIndex]
        {
            get
            {
                // The check is against this.Count, so an index outside 0 to Count-1 returns null
                // instead of throwing.
                if( AIndex >= 0 && AIndex < this.Count )
                    return (IStatItem)base[AIndex];
                return null;
            }
        }
        #endregion
        #region 构造、初始化、析构
        /// <summary>
        /// 构造方法
        /// </summary>
        public CStatItemManager(): base()
		{
		}
         /// <summary>
         /// 构造方法
         /// </summary>
        public CStatItemManager(ISysConfigRole ASysConfigRole, String ABrandID)
            : base("T_StatDetail", ASysConfigRole)
        {
            m_BrandID = ABrandID;

            m_Svc = new CStatItemService(ASysConfigRole, ABrandID);
        }
        #endregion

        #region CBaseManagerTemplate 成员
        /// <summary>
        /// 创建表结构
        /// </summary>
        protected override void CreateSchema()
		{
			DataTable LTable = m_DataTable;
			LTable.Clear();
			LTable.Columns.Clear();

			// m_statsort_id links each row to its sort and is the column GetList and
			// GetItemListFromMem filter on; m_rid is the primary key that Find looks up.
			LTable.TableName = "T_StatDetail";
			LTable.Columns.Add("m_rid", typeof(Int64));
            LTable.Columns.Add( "m_statsort_id", typeof( String ) );
            LTable.Columns.Add( "m_statdetail_id", typeof( String ) );
            LTable.Columns.Add( "m_name", typeof( String ) );
			LTable.Columns.Add("m_remark", typeof(String));

            LTable.PrimaryKey = new DataColumn[] { LTable.Columns["m_rid"] };
		}
        #endregion

        #region 创建对象
        /// <summary>
        /// 创建子对象
        /// </summary>
        /// <param name="ASort">统计项</param>
        /// <returns>统计项明细对象</returns>
        protected CStatItem CreateCtrlItem(IStatSort ASort)
        {
            // The ID starts as the text of the local RID, so RID 12 gives ID "12". SortID is
            // copied from ASort. UpdateID can replace all three once the service answers.
            CStatItem Result = new CStatItem(m_SysConfigRole, m_BrandID, (CStatSort)ASort);
            NewItem(Result);
            Result.RID = GetNewID("m_rid");
            Result.ID = Result.RID.ToString();
            Result.SortID = ASort.ID;

            AddItem(Result);
            return Result;
        }
        #endregion 

        #region IStatItemManager 成员
        /// <summary>
        /// 创建对象方法
        /// </summary>
        /// <returns>统计项明细对象</returns>
        public IStatItem Create(IStatSort ASort)
        {
            return this.CreateCtrlItem(ASort);
        }

        #region 添加/保存
        /// <summary>
        /// 添加方法
        /// </summary>
        /// <param name="AItem"></param>
        /// <returns></returns>
        public bool Add(IStatItem AItem)
        {
            Byte[] data = this.GetObjectData((CStatItem)AItem);
            // The reply is the mapping table itself (the service's Add hands back its new-ID
            // table), unlike a batch reply, which wraps it in column m_1.
            bool Result = m_Svc.Add(ref data);

            // A failed call or a null reply leaves the local RID, ID and sort ID as they were.
            if (Result && data != null)
                this.UpdateID(ExDataTable.SetData(data));

            return Result;
        }
        /// <summary>
        /// 批量保存
        /// </summary>
        /// <returns></returns>
        public bool BatchSave()
        {
            // Starts true: when CheckModifyData returns false no service call is made, yet the
            // method reports success and still accepts changes.
            bool Result = true;
            if (CheckModifyData())
            {
                Byte[] data = this.Delta;
                // data goes by reference; on success the service's reply replaces it and is passed
                // to the Byte[] overload of UpdateID, which unwraps column m_1 before mapping IDs.
                Result = m_Svc.BatchSave(ref data);
                if (Result && data != null)
                    this.UpdateID(data);
            }

            // Changes are accepted only when the batch save succeeds.
            if (Result)
                AcceptChanges();

            return Result;
        }
        #endregion

        /// <summary>
        /// 保存成功后接受更改
        /// </summary>
        internal void SaveSuccessCallBack()
        {
            // Only accepts the pending changes; nothing is sent to the service.
            AcceptChanges();
        }

        /// <summary>
        /// 移出方法
        /// </summary>
        /// <param name="AObject"></param>
        /// <returns></returns>
        public bool Delete(IStatItem AObject)
        {
            return base.Delete((CStatItem)AObject);
        }

        public void CancelAllEdit()
        {
            // Reverts every row in the table, including rows of other sorts, to its last accepted
            // state; rows added since then are discarded.
            this.m_DataTable.RejectChanges();
        }

        /// <summary>
        /// Reverts only the given item's row; other items keep their unsaved edits.
        /// </summary>
        public void CancelEdit(IStatItem AItem)
        {
            ((CStatItem)AItem).Row.RejectChanges();
        }

        internal Byte[] GetChanges()
        {
            // The Delta bytes become the m_1 cell of a single-row table, the same shape that the
            // Byte[] UpdateID overload unwraps. AcceptChanges on this wrapper marks that row
            // unchanged before it is serialized.
            ExDataTable Table = new ExDataTable();
            Table.Columns.Add("m_1", typeof(Byte[]));
            DataRow LRow = Table.NewRow();
            LRow["m_1"] = this.Delta;
            Table.Rows.Add(LRow);
            Table.AcceptChanges();
            return Table.Vdata;
        }
        /// <summary>
        /// 删除方法
        /// </summary>
        /// <returns></returns>
        public bool Remove()
        {
            // Only rows in the removal state are sent; new or edited rows are not part of this
            // request.
            Byte[] LData = m_DataTable.GetChangeData(EditState.Remove);
            bool Result = m_Svc.Remove(LData);
            if (Result)
                AcceptChanges();
            return Result;
        }

        /// <summary>
        /// 保存方法
        /// </summary>
        /// <param name="AItem">统计项</param>
        /// <returns>是否成功</returns>
        public bool Save(IStatItem AItem)
        {
            Byte[] LData = GetObjectData((CStatItem)AItem);
            // On success only this item's changes are accepted, whereas Remove and BatchSave call
            // AcceptChanges without an argument.
            bool Result = m_Svc.Save(LData);
            if (Result)
                AcceptChanges((CStatItem)AItem);
            return Result;
        }
        /// <summary>
        /// 加载方法
        /// </summary>
        /// <param name="ASort">统计项</param>
        public void Load(IStatSort ASort)
        {
            // Runs once per manager: after the first call, Load with any other sort returns
            // without fetching, while GetList does not check this flag.
            if (!m_IsLoaded)
            {
                Byte[] LData = m_Svc.Load(ASort.ID);
                if (LData != null)
                {
                    CStatItem LItem;
                    ExDataTable LTable = new ExDataTable();
                    LTable.Vdata = LData;
                    Int64 vID = 0;
                    foreach (DataRow LRow in LTable.Rows)
                    {
                        vID = ExConvert.ToInt64(LRow["m_rid"]);
                        LItem = Find(vID);
                        // An RID already in the table keeps its current entity and any unsaved
                        // edits; only unknown RIDs become new entities.
                        if (LItem == null)
                        {
                            LItem = new CStatItem(m_SysConfigRole, m_BrandID, (CStatSort)ASort);
                            NewItem(LItem);
                            LItem.RowToObject(LRow);
                            AddItem(LItem);
                        }
                    }

                    AcceptChanges();
                }

                m_IsLoaded = true;
            }
        }
        /// <summary>
        /// 加载方法
        /// </summary>
        /// <param name="ASort">统计项</param>
        /// <param name="AComponentCode">传入部件编码</param>
        /// <param name="AList">统计项列表</param>
        public void QueryStatItemList(CStatSort ASort, String AComponentCode, ref CStatitemList AList)
        {
            // When CheckMethodParameters rejects the arguments, nothing is fetched and AList is
            // left as it was.
            if (CheckMethodParameters(ASort, AList))
            {
                // AList is not cleared here, so results are appended after what it already held;
                // both new and already cached items are added.
                Byte[] LData = m_Svc.QueryStatItemList(ASort.ID, AComponentCode);
                if (LData != null)
                {
                    CStatItem LItem;
                    ExDataTable LTable = new ExDataTable();
                    LTable.Vdata = LData;

                    Int64 vID = 0;
                    foreach (DataRow LRow in LTable.Rows)
                    {
                        vID = ExConvert.ToInt64(LRow["m_rid"]);
                        LItem = Find(vID);
                        if (LItem == null)
                        {
                            LItem = new CStatItem(m_SysConfigRole, m_BrandID, ASort);
                            NewItem(LItem);
                            LItem.RowToObject(LRow);
                            AddItem(LItem);
                            // Each new item is accepted on its own, leaving other items' pending
                            // edits untouched.
                            AcceptChanges(LItem);
                        }
                        AList.Add(LItem);
                    }
                }
            }
        }

        public void GetList(IStatSort ASort, ref CStatitemList AList)
        {
            // AList is always cleared first. The filter is built as text, so sort ID "7" gives
            // m_statsort_id = '7'.
            AList.Clear();
            String LFormatter = String.Format("{0} = '{1}'", "m_statsort_id", ASort.ID);
            List<CStatItem> Items = FindAll(LFormatter);
            // Any cached item for the sort stops the service call, so rows of that sort that are
            // only on the server are not fetched while at least one is cached.
            if (Items.Count > 0)
            {
                foreach (CStatItem LItem in Items)
                {
                    AList.Add(LItem);
                }
                return;
            }

            Byte[] LData = m_Svc.Load(ASort.ID);
            if (LData != null)
            {
                CStatItem LItem;
                ExDataTable LTable = new ExDataTable();
                LTable.Vdata = LData;

                Int64 vID = 0;
                foreach (DataRow LRow in LTable.Rows)
                {
                    vID = ExConvert.ToInt64(LRow["m_rid"]);
                    LItem = Find(vID);
                    if (LItem == null)
                    {
                        LItem = new CStatItem(m_SysConfigRole, m_BrandID, (CStatSort)ASort);
                        NewItem(LItem);
                        LItem.RowToObject(LRow);
                        AddItem(LItem);
                        AcceptChanges(LItem);
                    }
                    AList.Add(LItem);
                }
            }
        }

        /// <summary>
        /// 内存中的统计项明细
        /// </summary>
        /// <param name="ASort"></param>
        /// <param name="AList"></param>
        public void GetItemListFromMem(IStatSort ASort, ref CStatitemList AList)
        {

            AList.Clear();
            String LFormatter = String.Format("{0} = '{1}'", "m_statsort_id", ASort.ID);
            // Reads only memory and never calls the service; rows marked deleted or detached are
            // skipped, so removed items do not reappear in the list.
            DataRow[] Rows = m_DataTable.Select(LFormatter);
            if (Rows.Length > 0)
            {
                foreach (DataRow Row in Rows)
                {
                    if (Row.RowState == DataRowState.Deleted || Row.RowState == DataRowState.Detached)
                    { }
                    else
                        AList.Add(this.GetObject(Row));
                }
            }
        }
        #endregion

        #region 更新RID
        /// <summary>
        /// 更新RID
        /// </summary>
        /// <param name="AData"></param>
        internal void UpdateID(Byte[] AData)
        {
            ExDataTable Table = new ExDataTable();
            Table.Vdata = AData;
            // Only the first row's m_1 cell is read and deserialized as the mapping table; an
            // empty outer or inner table means nothing is updated.
            if (Table.Rows.Count > 0)
            {
                ExDataTable TempTable = new ExDataTable();
                TempTable.Vdata = ExConvert.ToBytes(Table.Rows[0]["m_1"]);
                if (TempTable.Rows.Count > 0)
                {
                    this.UpdateID(TempTable);
                }
            }
        }

        private void UpdateID(DataTable ATable)
        {
            Int64 vOldRid = 0;
            Int64 vNewRid = 0;
            String vParentID = "";
            String vID = "";
            CStatItem Item = null;
            foreach (DataRow LRow in ATable.Rows)
            {
                // Each mapping row gives the local RID, the service RID, the item ID and the sort
                // ID. For example, 12, 3045, "88", "7" moves the item at RID 12 to RID 3045 with
                // ID "88" under sort "7" and accepts its changes.
                vOldRid = ExConvert.ToInt64(LRow["m_OldRID"]);
                vNewRid = ExConvert.ToInt64(LRow["m_NewRID"]);
                vParentID = LRow["m_ParentID"].ToString();
                vID = LRow["m_ID"].ToString();

                // Items not found under the old RID are skipped without error.
                Item = this.Find(vOldRid);
                if (Item != null)
                {
                    Item.RID = vNewRid;
                    Item.ID = vID;
                    Item.SortID = vParentID;

                    this.AcceptChanges(Item);
                }
            }
        }
        #endregion
    }
}
