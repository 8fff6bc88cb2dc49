/*
 * Client-side collection of color sort items for one brand, cached in a local table. Loading is
 * lazy: the first read of Count runs Load. Load fetches every sort from CColorService, orders the
 * rows by m_sort_code, and builds CColorSort items tied to this manager and to the shared
 * CColorPriceManager. GetList returns the child sorts of a given parent from the cache. It calls
 * the service only when the cache has no such children, and then adds only rows whose m_id is not
 * cached yet. Saving is handed to the price manager.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 颜色分类管理类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CColorSortManager : quaveTia.Client.Common.CBaseClientTemplate<CColorSort>, IColorSortManager
    {
        /// <summary>
        /// Created only by the parameterized constructor; Load and GetList both read data through
        /// it.
        /// </summary>
        private CColorService m_Svc = null;
        private CColorPriceManager m_ColorPriceManager = null;
        private IBrandInfoManager m_BrandInfoManager = null;
        /// <summary>
        /// Reading Count triggers Load the first time, so the indexer and GetList also cause the
        /// initial remote load.
        /// </summary>
        public override int Count
        {
            get
            {
                if (!m_IsLoaded)
                {
                    Load();
                }
                return base.Count;
            }
        }
        /// <summary>
        /// An out-of-range index returns null instead of throwing. For example, with 5 items, index
        /// 5 or -1 gives null.
        /// </summary>
        public IColorSort this[int AIndex]
        {
            get
            {

                if (AIndex >= 0 && AIndex < Count)
                {
                    return base[AIndex];
                }
                else
                {
                    return null;
                }
            }
        }
        public CColorSortManager()
        {
        }
        /// <summary>
        /// The base class gets the table name; the brand ID then limits GetList's filter to this
        /// brand.
        /// </summary>
        public CColorSortManager(ISysConfigRole ASysConfigRole
            , IBrandInfoManager ABrandInfoManager
            , string ABrandID, IPartPlatform APartPlatform
            , CColorPriceManager AColorPriceManager)
            : base("T_Model_MaterialColorSort", ASysConfigRole)
        {
            m_BrandInfoManager = ABrandInfoManager;
            m_BrandID = ABrandID;
            m_Svc = new CColorService(ASysConfigRole, ABrandInfoManager, ABrandID, APartPlatform);
            m_ColorPriceManager = AColorPriceManager;
        }
        /// <summary>
        /// Clears rows before columns so the schema can be rebuilt on a table that already holds
        /// data; m_id becomes the primary key.
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = "T_Model_MaterialColorSort";
            m_DataTable.Columns.Add("m_id", typeof(long));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_sort_id", typeof(string));
            m_DataTable.Columns.Add("m_parentsort_id", typeof(string));
            m_DataTable.Columns.Add("m_sort_code", typeof(string));
            m_DataTable.Columns.Add("m_caption", typeof(string));
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_id"] };
        }
        /// <summary>
        /// Runs at most once: m_IsLoaded is set even when the service returns null, so a null
        /// result is not retried.
        /// </summary>
        public void Load()
        {
            if (!m_IsLoaded)
            {
                byte[] lvData = m_Svc.LoadColorSort();
                if (lvData != null)
                {
                    CColorSort lvItem;

                    ExDataTable lvItemDataTable = new ExDataTable();
                    lvItemDataTable.Vdata = lvData;
                    // Sorting the view by m_sort_code puts items into the collection in ascending
                    // code order, whatever order the service returns.
                    lvItemDataTable.DefaultView.Sort = string.Format("{0} asc", "m_sort_code");
                    foreach (DataRowView lvRowView in lvItemDataTable.DefaultView)
                    {
                        // Each item gets this manager and the shared price manager; NewItem runs
                        // before the row data is copied, and AddItem runs after.
                        lvItem = new CColorSort(m_SysConfigRole,m_BrandID,this,m_ColorPriceManager);
                        this.NewItem(lvItem);
                        lvItem.RowToObject(lvRowView.Row);
                        this.AddItem(lvItem);
                    }
                    // Called once after all items are added, whereas GetList calls it for each new
                    // item.
                    AcceptChanges();
                }
                m_IsLoaded = true;
            }
        }
        /// <summary>
        /// A null parent means root sorts and is matched by an empty m_parentsort_id. For example,
        /// a null parent with brand B1 filters on "(m_brand_id = 'B1') and (m_parentsort_id = '')".
        /// </summary>
        public IColorSortList GetList(IColorSort AParentSort)
        {
            CColorSortList retSorts = new CColorSortList();
            string lvParentid = string.Empty;
            if (AParentSort != null)
            {
                lvParentid = AParentSort.ID;
            }
            // Reading Count here also makes sure the full Load has run before the cache is
            // searched.
            if (Count > 0)
            {
                string lvFilterExp = string.Format("({0} = '{1}') and ({2} = '{3}')"
                    , "m_brand_id", m_BrandID, "m_parentsort_id", lvParentid);
                List<CColorSort> lvSorts = Find(lvFilterExp);
                if (lvSorts.Count > 0)
                {
                    foreach (CColorSort lvColorSort in lvSorts)
                    {
                        retSorts.Add(lvColorSort);
                    }
                }
            }

            // 如果本地没有则去加载，否则就不再加载了
            if (retSorts.Count == 0)
            {
                // Reached only when the cache has no children for this parent, so a parent with no
                // children asks the service again on every call.
                byte[] lvDatas = m_Svc.GetColorSortList(lvParentid);
                if (lvDatas != null)
                {
                    CColorSort lvSort;
                    ExDataTable lvTable = new ExDataTable();
                    lvTable.Vdata = lvDatas;
                    long lvID;
                    foreach (DataRow lvRow in lvTable.Rows)
                    {
                        lvID = ExConvert.ToInt64(lvRow["m_id"]);
                        // Looks up by m_id so a row already cached is reused instead of being
                        // added twice.
                        lvSort = Find(lvID);
                        if (lvSort == null)
                        {
                            lvSort = new CColorSort(m_SysConfigRole, m_BrandID, this, m_ColorPriceManager);
                            this.NewItem(lvSort);
                            lvSort.RowToObject(lvRow);
                            this.AddItem(lvSort);
                            // Only the newly added item is accepted, which leaves other items'
                            // pending changes as they are.
                            AcceptChanges(lvSort);
                        }
                        // Both reused and new items go into the result, in the order of the
                        // service rows.
                        retSorts.Add(lvSort);
                    }
                }
            }
            return retSorts;
        }

        /// <summary>
        /// Saving goes through the color price manager alone; this collection passes its result
        /// straight back.
        /// </summary>
        public bool BatchSave()
        {
            return m_ColorPriceManager.BatchSave();
        }
    }
}
