/*
 * Keeps the brand table on the client and answers brand queries from it. The table is filled
 * lazily from CBrandManagerCS the first time Count is read, and QueryBrand reads Count first, so a
 * lookup triggers the load. The constructor registers this manager with the organ-brand relation
 * manager as its brand query service. New brands get their RID and SN from the table before being
 * added.
 */
using System.Data;
using quaveTia;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;

namespace TalbeRex
{
    public class CBrandManager : CBaseManagerTemplateEx<CBrandDefine>, IQueryBrandSvc
    {
        private CBrandManagerCS m_Svc;
        private COrganBrandRelationManager m_OrganBrandSvc;
        /// <summary>
        /// Every read calls Load. After the first successful load Load does nothing, so only the
        /// reads up to that point reach the server.
        /// </summary>
        public override int Count
        {
            get
            {
                Load();
                return base.Count; 
            }
        }
        public CBrandManager()
        {

        }

        public CBrandManager(ISysConfigRole ASysConfigRole
            , COrganBrandRelationManager AOrganBrandSvc)
            : base("T_BrandList", ASysConfigRole)
        {
            m_OrganBrandSvc = AOrganBrandSvc;

            // Hands this manager to the relation manager. AOrganBrandSvc must not be null, or this
            // line throws.
            m_OrganBrandSvc.SetBrandQuerySvc(this);
        }

        private CBrandManagerCS FindService()
        { 
            // The service is created on first use and cached, so once this returns the null check
            // in Load always passes.
            if (m_Svc == null)
            {
                m_Svc = new CBrandManagerCS(m_SysConfigRole);
            }

            return m_Svc;
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            m_DataTable.Columns.Add("m_rid", typeof(long));
            m_DataTable.Columns.Add("m_sn", typeof(long));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_brand_name", typeof(string));
            m_DataTable.Columns.Add("m_name_en", typeof(string));
            m_DataTable.Columns.Add("m_order", typeof(int));
            m_DataTable.Columns.Add("m_brand_product_type", typeof(string));
            m_DataTable.Columns.Add("m_is_beforehandload", typeof(bool));
            m_DataTable.Columns.Add("m_is_display", typeof(bool));

            // m_rid is the primary key, and CreateCtrlItem fills it from GetNewID.
            SetPrimaryKey(m_DataTable, "m_rid");
        }

        protected override CBrandDefine CreateCtrlItem()
        {
            CBrandDefine lItem = new CBrandDefine(m_SysConfigRole);
            // NewItem runs before RID and SN are set, and AddItem runs only after them, so the
            // item is added with its ids already filled.
            base.NewItem(lItem);

            lItem.RID = GetNewID("m_rid");
            lItem.SN = GetSn("m_sn");

            AddItem(lItem);

            return lItem;
        }

        public CBrandDefine CreateBrand()
        {
            return CreateCtrlItem();
        }

        #region IQueryBrandSvc 成员

        private void Load()
        {
            ExDataTable lMasters = null;
            if (!m_IsLoaded)
            {
                CBrandManagerCS lSvc = FindService();
                if (lSvc != null)
                {
                    lMasters = lSvc.Load();
                    if (lMasters != null && lMasters.Rows.Count > 0)
                    {
                        FillData(lMasters, null);
                    }

                    // Only a non-null reply marks the table loaded. A null reply leaves m_IsLoaded
                    // false, so the next Count read retries. An empty table counts as loaded
                    // without calling FillData.
                    m_IsLoaded = lMasters != null;
                }
            }
        }



        public CBrandDefine QueryBrand(string ABrandID)
        {
            CBrandDefine lObj = null;
            if (Count > 0)
            {
                // For brand B01 the filter is m_brand_id = 'B01'. CurrentRows skips deleted rows,
                // and only the first match is returned.
                string lStr = string.Format("{0} = '{1}'", "m_brand_id", ABrandID);
                DataRow[] lRows = m_DataTable.Select(lStr, "", DataViewRowState.CurrentRows);
                if (lRows.Length > 0)
                {
                    lObj = GetObject(lRows[0]);
                }
            }

            return lObj;
        }

        #endregion
    }
}
