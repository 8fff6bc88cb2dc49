/*
 * Represents one colour sort of a brand as a row-backed object: its properties read and write
 * named columns of the inherited Row, and RowToObject copies those same columns in from another
 * row. It lazily loads two collections on first access. The colour prices of this sort come
 * through the price manager, and Count, the indexer and GetList share the inherited m_IsLoaded
 * flag for them. The child sorts come through the sort manager, tracked by m_IsLoadedSort. Both
 * managers are set only by the four-argument constructor, so the loading and saving members need
 * an instance built that way.
 */
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// CColorSort 的摘要说明。
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CColorSort : CBaseControllerEx, IColorSort
	{
		private CColorSortManager m_SortManager = null;
        private CColorPriceManager m_ColorPriceManager = null;
        private CColorPriceList	   m_PriceList  = null;
        private CColorSortList     m_SortList   = null;
        /// <summary>
        /// Tracks child-sort loading separately from the inherited m_IsLoaded, which only the price
        /// list uses.
        /// </summary>
        private bool		 	   m_IsLoadedSort = false;

        #region 属性
        public int Count
        {
            get
            {
                if (!m_IsLoaded)
                    GetList();
                return m_PriceList.Count;
            }
        }

        /// <summary>
        /// Checking against Count triggers the price-list load first. An index outside 0..Count-1
        /// yields null rather than throwing; for example, with three prices, index 3 returns null.
        /// </summary>
        public new IColorPrice this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return m_PriceList[AIndex];
                }
                return null;
            }
        }

        public long RID
        {
            get { return ExConvert.ToInt64(Row["m_id"]); }
            set { Row["m_id"] = value; }
        }

        public string BrandID
        {
            get
            {
                return Row["m_brand_id"].ToString();
            }
            set
            {
                Row["m_brand_id"] = value;
            }
        }

        public override string ID
        {
            get
            {
                return Row["m_sort_id"].ToString();
            }
            set
            {
                Row["m_sort_id"] = value;
            }
        }

        public string Code
        {
            get
            {
                return Row["m_sort_code"].ToString();
            }
            set
            {
                Row["m_sort_code"] = value;
            }
        }

        public string Caption
        {
            get
            {
                return Row["m_caption"].ToString();
            }
            set
            {
                Row["m_caption"] = value;
            }
        }
        #endregion 属性

        public CColorSort()
		{

        }

        public CColorSort(ISysConfigRole ASysConfigRole, string ABrandID, CColorSortManager ASortManager, CColorPriceManager AColorPriceManager)
            : base(ASysConfigRole)
		{
            m_SortManager = ASortManager;
            m_BrandID = ABrandID;
            m_ColorPriceManager = AColorPriceManager;
        }

        #region 子分类操作
        /// <summary>
        /// On the first call the flag is set before GetSortList runs, so the recursive call takes
        /// the loaded branch and returns m_SortList.Count, or 0 if the manager gave back null. If
        /// GetSortList throws, the flag stays set and later calls do not load again.
        /// </summary>
        public int ChildSortCount()
        {
            int result = 0;
            if (m_IsLoadedSort)
            {
                if (m_SortList != null)
                {
                    result = m_SortList.Count;
                }
            }
            else
            {
                m_IsLoadedSort = true;
                GetSortList();
                result = ChildSortCount();
            }
            return result;
        }

        public IColorSort ChildSort(int AIndex)
        {
            if ((AIndex >= 0) && (AIndex < ChildSortCount()))
            {
                return m_SortList[AIndex];
            }
            return null;
        }
        #endregion 子分类操作

        #region SortManager
        public void GetSortList()
        {
            m_SortList = (CColorSortList)m_SortManager.GetList(this);
        }
        #endregion 

        #region ColorPriceManager

        /// <summary>
        /// Delegates straight to the price manager without passing this sort, so what gets saved is
        /// decided by that manager.
        /// </summary>
        public bool BatchSave()
        {
            return m_ColorPriceManager.BatchSave();
        }

        /// <summary>
        /// The manager receives this sort as context. A result of any concrete type other than
        /// CColorPriceList makes the cast throw, and m_IsLoaded then stays false.
        /// </summary>
        public IColorPriceList GetList()
        {
            if (!m_IsLoaded)
            {
                m_PriceList = (CColorPriceList)m_ColorPriceManager.GetList(this);
                m_IsLoaded = true;
            }
            return m_PriceList;
        }
        #endregion

        #region IEAI 成员

        public void RowToObject(System.Data.DataRow ARow)
        {
            this.RID = ExConvert.ToInt64(ARow["m_id"]);
            this.ID = ARow["m_sort_id"].ToString();
            this.BrandID = ARow["m_brand_id"].ToString();
            this.Code = ARow["m_sort_code"].ToString();
            this.Caption = ARow["m_caption"].ToString();
        }

        #endregion
    }
}
