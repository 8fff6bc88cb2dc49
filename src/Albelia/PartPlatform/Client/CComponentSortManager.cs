/*
 * Manages the component sort records of one brand. Rows live in the inherited m_DataTable and are
 * wrapped as CComponentSort objects, while m_RootList caches those with an empty parent sort ID.
 * Load pulls a table from CComponentSortService ordered by m_code, wraps and registers each row,
 * then accepts changes; the count properties trigger it on first use. Add, Remove and Save
 * serialize an object with GetObjectData and send the bytes to the service. After a successful
 * Add, UpdateID applies the RIDs and IDs that come back in the same buffer. Create and Remove
 * check brand rights unless the app is named "BrandPriceTool".
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Windows.Forms;


using quaveTia.Common;
using quaveTia.Common.Data;

using quaveTia.Client.Common;

using Albelia.PartPlatform.Common;


namespace Albelia.PartPlatform.Client
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CComponentSortManager : CBaseClientTemplate<CComponentSort>, IComponentSortManager
	{
		#region private变量

		/// <summary>
		/// Created only in the parameterized constructor.
		/// </summary>
		private CComponentSortService m_Svc;
		private CComponentPriceManager m_ComponentManager;
		private IBrandInfoManager m_BrandInfoManager;
		/// <summary>
		/// Holds only top-level sorts; it must be cleared together with the base items, as Load,
		/// Refresh and FilterByCalculatePrice all do.
		/// </summary>
		private CComponentSortList m_RootList = new CComponentSortList();

		#endregion

		#region property

		/// <summary>
		/// 列表顶层元素个数
		/// </summary>
		public int RootCount
		{
			get
			{
				if (!this.m_IsLoaded)
				{
					Load();
				}
				return m_RootList.Count;
			}
		}

		/// <summary>
		/// 元素个数，包含子菜单
		/// </summary>
		public override int Count
		{
			get
			{
				if (!this.m_IsLoaded)
				{
					Load();
				}
				return base.Count;
			}
		}

		/// <summary>
		/// 列表元素，包含子菜单，用索引遍历方式方便Excell交互，
		/// </summary>
		public IComponentSort this[int AIndex]
		{
			get
			{
				// 按索引获取对象
				IComponentSort lSort = null;

				// The bound is checked against the table rows, not Count, so this indexer never
				// triggers Load; before loading, every index returns null.
				if (AIndex >= 0 && AIndex < m_DataTable.Rows.Count)
				{
					lSort = base[AIndex];
				}
				return lSort;
			}
		}

		#endregion

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public CComponentSortManager()
			: base()
		{
			Initialize();
		}

		public CComponentSortManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager,
			string ABrandID, CComponentPriceManager AComponentManager) :
			base("T_ComponentSort", ASysConfigRole)
		{
			Initialize();
			m_BrandInfoManager = ABrandInfoManager;
			m_BrandID = ABrandID;
			m_Svc = new CComponentSortService(ASysConfigRole, ABrandID);

			m_ComponentManager = AComponentManager;
		}

		#endregion

		#region 内部接口实现

		public struct SErrorMessageKey
		{
            internal const string CreateFail = "CreateFail";
            internal const string DeleteFail = "DeleteFail";
		}

		private void Initialize()
		{
			// Registers the message texts under the keys that Create and Remove later look up with
			// GetMessage.
			RegisterMessage(SErrorMessageKey.CreateFail, "不能增加新记录");
			RegisterMessage(SErrorMessageKey.DeleteFail, "不能删除受保护的记录");
		}



		/// <summary>
		/// Rebuilds the table from scratch: rows are cleared before columns, and m_rid becomes the
		/// primary key, so each row is identified by its RID.
		/// </summary>
		protected override void CreateSchema()
		{
			m_DataTable.Clear();
			m_DataTable.Columns.Clear();

			m_DataTable.TableName = "T_ComponentSort";
			m_DataTable.Columns.Add("m_rid", typeof(Int64));
			m_DataTable.Columns.Add("m_sort_id", typeof(string));
			m_DataTable.Columns.Add("m_brand_id", typeof(string));
			m_DataTable.Columns.Add("m_parentsort_id", typeof(string));
			m_DataTable.Columns.Add("m_code", typeof(string));
			m_DataTable.Columns.Add("m_caption", typeof(string));


			// set the primary key column
			m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
		}

		protected override CComponentSort CreateCtrlItem()
		{
			CComponentSort lSort = new CComponentSort(m_SysConfigRole,
				this.m_BrandInfoManager, this.m_BrandID, this, m_ComponentManager);
			NewItem(lSort);

			// The RID is only assigned locally; after a successful Add, UpdateID replaces it with
			// the value returned by the service.
			lSort.RID = GetNewID("m_rid");

			lSort.BrandID = this.m_BrandID;
			// New items start at top level; Add sets ParentSortID when a parent is passed.
			lSort.ParentSortID = string.Empty;
			lSort.ParentSort = null;

			AddItem(lSort);

			return lSort;
		} 

		#endregion

		#region 实现接口

		/// <summary>
		/// 增加分类对象
		/// </summary>
		/// <returns>成功返回接口，不成功返回空</returns>
		public IComponentSort Create()
		{
			IComponentSort lSort = null;

			// Returns null when no brand info manager was supplied; Create then returns null
			// without reporting an error.
			IBrandInfoManager BrandInfoSvc = this.FindBrandInfoSvc();
			if (BrandInfoSvc != null)
			{
				// SameText compares the app name; a match skips the rights check entirely.
				if (this.AppRole.AppName.SameText("BrandPriceTool"))
				{
					lSort = CreateCtrlItem();
				}
				else if (BrandInfoSvc.CheckRights(m_BrandID))
				{
					lSort = CreateCtrlItem();
				}
				else
				{
					ErrorTransact(GetMessage(SErrorMessageKey.CreateFail));
				}
			}

			

			return lSort;
		}

        public void Load()
        {
            if (!m_IsLoaded)
            {
                // The base items and m_RootList are both cleared here before reloading.
                base.Clear();
                m_RootList.Clear();
                ExDataTable lDataTable = m_Svc.Load();
                if (lDataTable != null)
                {
                    // Sorting the view by m_code makes both the item order and the m_RootList
                    // order follow ascending code.
                    lDataTable.DefaultView.Sort = string.Format("{0} asc", "m_code");
                    CComponentSort lCtrl;
                    foreach (DataRowView lRowView in lDataTable.DefaultView)
                    {
                        lCtrl = new CComponentSort(m_SysConfigRole,
                            this.m_BrandInfoManager, this.m_BrandID, this, m_ComponentManager);
                        NewItem(lCtrl);
                        lCtrl.RowToObject(lRowView.Row);
                        AddItem(lCtrl);
                        // A null or empty parent ID marks a top-level sort.
                        if (string.IsNullOrEmpty(lCtrl.ParentSortID))
                        {
                            m_RootList.Add(lCtrl);
                        }

                    }
                    // Marks the freshly loaded rows as unchanged, so they do not count as pending
                    // edits.
                    AcceptChanges();
                }
                // Set even when the service returns null, so an empty result is not fetched again
                // until Refresh.
                m_IsLoaded = true;
            }
        }

		public override void Refresh()
		{
			// The flag is cleared first, so the Load at the end really reloads after the base, the
			// root cache and the component manager are refreshed.
			this.m_IsLoaded = false;
			base.Refresh();
			m_RootList.Clear();
			m_ComponentManager.Refresh();
			Load();
		}

        /// <summary>
        /// 获取所有子菜单对象列表
        /// </summary>
        /// <param name="ASort">分类对象</param>
        /// <returns>子菜单对象列表</returns>
		public CComponentSortList GetList(CComponentSort ASort)
		{
			CComponentSortList lList = new CComponentSortList();

			string lID;
			// Scans the whole default view on each call and wraps each matching row through
			// GetObject; the cost grows with the table size.
			foreach (DataRowView lDataRowView in m_DataTable.DefaultView)
			{
				lID = lDataRowView["m_parentsort_id"].ToString();
				if (ASort.ID.StringEquals(lID))
				{
					lList.Add(GetObject(lDataRowView.Row));
				}
			}

			return lList;
		}

		/// <summary>
		/// 过滤一下有计算价的分类
		/// </summary>
		public void FilterByCalculatePrice()
		{
			// m_IsLoaded is left unchanged: if it is still false, the next Count or RootCount
			// calls Load and replaces this filtered set with the full one.
			base.Clear();
			m_RootList.Clear();
			ExDataTable lDataTable = m_Svc.LoadByCalculatePrice();
			if (lDataTable != null)
			{
				lDataTable.DefaultView.Sort = string.Format("{0} asc", "m_code");
				CComponentSort lCtrl;
				foreach (DataRowView lRowView in lDataTable.DefaultView)
				{
					lCtrl = new CComponentSort(m_SysConfigRole,
						this.m_BrandInfoManager, this.m_BrandID, this, m_ComponentManager);
					NewItem(lCtrl);
					lCtrl.RowToObject(lRowView.Row);
					AddItem(lCtrl);
					if (string.IsNullOrEmpty(lCtrl.ParentSortID))
					{
						m_RootList.Add(lCtrl);
					}

				}
				AcceptChanges();

			}
			// The component manager is filtered as well, so sorts and components stay restricted
			// to the same set.
			m_ComponentManager.FilterByCalculatePrice();
		}

		private void UpdateID(byte[] AData)
		{
			ExDataTable lDataTable = new ExDataTable();
			// The buffer decodes into rows of m_OldRID, m_NewRID and m_ID; each row maps a local
			// RID to the values the service assigned.
			lDataTable.Vdata = AData;
			Int64 lOldRID;
			Int64 lNewRID;
			string lID;
			CComponentSort lCtrl;
			foreach (DataRow lRow in lDataTable.Rows)
			{
				lOldRID = ExConvert.ToInt64(lRow["m_OldRID"]);
				lNewRID = ExConvert.ToInt64(lRow["m_NewRID"]);
				lID = lRow["m_ID"].ToString();

				lCtrl = Find(lOldRID);
				// Rows with no local object of that old RID are skipped.
				if (lCtrl != null)
				{
					lCtrl.RID = lNewRID;
					lCtrl.ID = lID;
					AcceptChanges(lCtrl);
				}
			}
		}

		/// <summary>
		/// 顶层根节点个数
		/// </summary>
		/// <returns>顶层根节点个数</returns>
		public int GetRootNodeCount()
		{
			// Counts rows in the table whose parent ID is exactly the empty string, not
			// m_RootList; a DBNull parent does not match this filter. The sort argument does not
			// change the length.
			string lFilter = string.Format("{0} = ''", "m_parentsort_id");
			return this.m_DataTable.Select(lFilter, string.Format("{0} asc", "m_code")).Length;
		}

        /// <summary>
        /// 获取顶层列表元素
        /// </summary>
        /// <param name="AIndex">索引ID</param>
        /// <returns>顶层元素对象</returns>
		public IComponentSort RootItems(int AIndex)
		{
			IComponentSort lSort = null;
			// RootCount loads the data on first use, so this works before an explicit Load.
			if (AIndex >= 0 && AIndex < this.RootCount)
			{
				lSort = m_RootList[AIndex];
			}
			return lSort;
		}

		private IBrandInfoManager FindBrandInfoSvc()
		{
			IBrandInfoManager lBrandInfoManager = null;

			if (m_BrandInfoManager != null)
			{
				lBrandInfoManager = m_BrandInfoManager;
			}
			return lBrandInfoManager;
		}

        /// <summary>
        /// 增加分类对象
        /// </summary>
        /// <param name="AParentSort">父节点分类对象</param>
        /// <param name="ASort">分类对象</param>
        /// <returns>成功返回真，失败返回假</returns>
		public bool Add(IComponentSort AParentSort, IComponentSort ASort)
		{
			bool lFlag = false;
			if (AParentSort != null)
			{
				// The parent's ID is copied before serializing, so the service receives the link.
				ASort.ParentSortID = AParentSort.ID;
			}
			byte[] AData = GetObjectData((CComponentSort)ASort);
			// Passed by reference: on success the service writes the ID mapping back into the
			// buffer, and UpdateID reads it from there.
			lFlag = m_Svc.Add(ref AData);
			if (lFlag)
			{
				UpdateID(AData);
				if (AParentSort == null)
				{
					m_RootList.Add(ASort);
				}
				else
				{
					((CComponentSort)AParentSort).AddChildToCatch(ASort);
				}
			}
			return lFlag;
		}

        /// <summary>
        /// 删除分类对象
        /// </summary>
        /// <param name="ASort">分类对象</param>
        /// <returns>成功返回真，失败返回假</returns>
        public bool Remove(IComponentSort ASort)
		{
			bool lFlag = false;

			CComponentSort lSort = (CComponentSort)ASort;

			IBrandInfoManager BrandInfoSvc = this.FindBrandInfoSvc();

			bool lOk = false;
			if (BrandInfoSvc != null)
			{
				if (this.AppRole.AppName.SameText("BrandPriceTool"))
				{
					lOk = true;
				}
				else if (BrandInfoSvc.CheckRights(m_BrandID))
				{
					lOk = true;
				}
				else
				{
					lOk = false;
					ErrorTransact(GetMessage(SErrorMessageKey.DeleteFail));
				}

				if (lOk)
				{
					// The service removes the sort first; the local row is deleted and accepted,
					// and the parent's or root cache updated, only if that succeeds.
					lFlag = m_Svc.Remove(m_BrandID, ASort.ID);
					if (lFlag)
					{
						Delete(lSort);
						AcceptChanges(lSort);

						if (ASort.ParentSort == null)
						{
							m_RootList.Remove(ASort);
						}
						else
						{
							((CComponentSort)ASort.ParentSort).RemoveChildFormCatch(ASort);
						}

					}
				}
			}

			return lFlag;
		}

        /// <summary>
        /// 保存分类对象
        /// </summary>
        /// <param name="ASort">分类对象</param>
        /// <returns>成功返回真，失败返回假</returns>
		public bool Save(IComponentSort ASort)
		{
			byte[] AData = GetObjectData((CComponentSort)ASort);
			// Only sends the serialized object; it does not change IDs, row state or any cache
			// here.
			return m_Svc.Save(AData);
		}

        /// <summary>
        /// 更新分类对象
        /// </summary>
        /// <param name="AComponentPrice">元素对象</param>
        /// <param name="AOldSort">原分类对象</param>
        /// <param name="ANewSort">新分类对象</param>
        /// <returns>成功返回真，失败返回假</returns>
		public bool UpdateSort(IComponentPrice AComponentPrice, IComponentSort AOldSort,
			IComponentSort ANewSort)
		{
			// The move is made by the component manager first; on success the local SortID is
			// updated and accepted, and the component is moved from the old sort's cache to the
			// new one's.
			bool lFlag = m_ComponentManager.UpdateSort(AComponentPrice.ID, AOldSort.ID, ANewSort.ID);

			if (lFlag)
			{
				((CComponentPrice)AComponentPrice).SortID = ANewSort.ID;
				m_ComponentManager.AcceptChanges((CComponentPrice)AComponentPrice);

				((CComponentSort)AOldSort).RemoveComponentFromCatch(AComponentPrice);
				((CComponentSort)ANewSort).AddComponentToCatch(AComponentPrice);
			}
			return lFlag;
		}

		protected override void ShowErrorMessage(string AErrorMessage)
		{
			m_ErrorManager.ShowErrorMessage(AErrorMessage);
		}

		#endregion

	}

}
