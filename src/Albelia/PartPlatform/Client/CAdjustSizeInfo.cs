/*
 * Wraps one adjust-mode record as properties that read and write columns of the inherited Row, and
 * lazily loads its size items through the item manager given to the constructor. Count, the
 * indexer and QueryItemBySpec call GetList while m_IsLoaded is false. GetList asks the manager for
 * the items of AdjustModeID and fills m_ItemList by reference. Reset and ReSetLoadedState only
 * clear the flag, so the next read reloads the list. CreateItem appends to the cached list without
 * changing the flag.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

using quaveTia.Common;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CAdjustSizeInfo : CBaseControllerEx, IAdjustSizeInfo
	{


		/// <summary>
		/// Set only by the three-argument constructor; after the parameterless constructor it stays
		/// null, and loading, creating or deleting items would then fail.
		/// </summary>
		private CAdjustSizeItemManager m_AdjustSizeItemManager;
		private CAdjustSizeItemList m_ItemList = new CAdjustSizeItemList();

	    public int Count
		{
			get
			{
				if (!this.m_IsLoaded)
				{
					GetList();
				}
				return this.m_ItemList.Count;
			}
		}

		public IAdjustSizeItem this[int AIndex]
		{
			get
			{
				// Reading Count here loads the list on first use; an index out of range returns
				// null rather than throwing.
				if (AIndex >= 0 && AIndex < this.Count)
				{
					return this.m_ItemList[AIndex];
				}
				else
				{
					return null;
				}
			}
		}

		public string BrandID
		{
			get
			{
				return this.Row["m_brand_id"].ToString();
			}
			set
			{
				// Updates both the inherited brand field and the row column, so the two stay in
				// step.
				this.m_BrandID = value;
				this.Row["m_brand_id"] = value;
			}
		}

		public Int64 ID
		{
			get
			{
				return ExConvert.ToInt64(this.Row["m_adjustmode_id"]);
			}
			set
			{
				this.Row["m_adjustmode_id"] = value;
			}
		}

		public Int64 RID
		{
			get
			{
				return ExConvert.ToInt64(this.Row["m_rid"]);
			}
			set
			{
				this.Row["m_rid"] = value;
			}
		}

		/// <summary>
		/// Shares the column m_adjustmode_id with ID; writing either property changes both.
		/// </summary>
		public Int64 AdjustModeID
		{
			get
			{
				return ExConvert.ToInt32(this.Row["m_adjustmode_id"]);
			}
			set
			{
				this.Row["m_adjustmode_id"] = value;
			}
		}

		public string Code
		{
			get
			{
				return this.Row["m_code"].ToString();
			}
			set
			{
				this.Row["m_code"] = value;
			}
		}

		public string Name
		{
			get
			{
				return this.Row["m_name"].ToString();
			}
			set
			{
				this.Row["m_name"] = value;
			}
		}


		public CAdjustSizeInfo()
		{
		}

		public CAdjustSizeInfo(ISysConfigRole ASysConfigRole, CAdjustSizeItemManager AAdjustSizeItemManager,
			string ABrandID) :
			base(ASysConfigRole)
		{
			this.m_AdjustSizeItemManager = AAdjustSizeItemManager;
			this.m_BrandID = ABrandID;
		}

		public IAdjustSizeItem CreateItem(string ASizeSpec)
		{
			IAdjustSizeItem lItem = m_AdjustSizeItemManager.Create(this, ASizeSpec);
			this.m_ItemList.Add((CAdjustSizeItem)lItem);
			return lItem;
		}

		public void Reset()
		{
			this.m_IsLoaded = false;
		}

		public bool Delete(IAdjustSizeItem AObject)
		{
			bool lFlag = m_AdjustSizeItemManager.Delete(AObject);
			// Forces a reload from the manager so the cached list reflects the deletion, whatever
			// Delete returned.
			this.Reset();
			this.GetList();
			return lFlag;
		}

		public IAdjustSizeItemList QueryItemBySpec(string ASizeSpec)
		{
			CAdjustSizeItemList lList = new CAdjustSizeItemList();
			if (!this.m_IsLoaded)
			{
				this.GetList();
			}
			// Matches with the StringEquals extension and collects into a new list, so changing
			// the result does not change m_ItemList.
			foreach (CAdjustSizeItem AItem in this.m_ItemList)
			{
				if (AItem.SizeSpec.StringEquals(ASizeSpec))
				{
					lList.Add(AItem);
				}
			}
			return lList;
		}

		public void ReSetLoadedState()
		{
			this.m_IsLoaded = false;
		}

        public void GetList()
        {
            if (!this.m_IsLoaded)
            {
                // Passed by reference, so the manager can fill or replace the list instance this
                // object holds.
                this.m_AdjustSizeItemManager.QueryItemByID(this.AdjustModeID, ref this.m_ItemList);
                this.m_IsLoaded = true;
            }
        }

		internal void QueryItemByID(Int64 AdjustmodeID)
		{
			// Unlike GetList, this neither checks nor sets m_IsLoaded.
			m_AdjustSizeItemManager.QueryItemByID(AdjustmodeID, ref this.m_ItemList);
		}

		public override void RowToObject(DataRow AdrCurr)
		{
			// Goes through the property setters, so each value lands in Row, and BrandID also
			// updates the inherited brand field.
			this.RID = ExConvert.ToInt64(AdrCurr["m_rid"]);
			this.BrandID = AdrCurr["m_brand_id"].ToString();
			this.AdjustModeID = ExConvert.ToInt64(AdrCurr["m_adjustmode_id"]);
			this.Code = AdrCurr["m_code"].ToString();
			this.Name = AdrCurr["m_name"].ToString();
		}

 

	}

}
