/*
 * Represents one stat sort as a row-backed object whose properties read and write columns of
 * this.Row, and keeps a lazily loaded list of its stat items. Item work goes through the
 * CStatItemManager passed in. GetList fills m_ItemList once and sets m_IsLoaded. Create, Add,
 * Remove and Delete call the manager and then keep the local list in step. Reset clears the flag
 * so the next Count or GetList fetches again, and the owning CStatSortManager calls Reset on every
 * sort after a batch save.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;


namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CStatSort : CBaseControllerEx, IStatSort, IEAI
    {
        private CStatSortManager m_StatSortManager;
        /// <summary>
        /// Shared with the owning manager and every sibling sort; all item creation, loading and
        /// persistence goes through it.
        /// </summary>
        private CStatItemManager m_StatItemManager;
        /// <summary>
        /// Local cache of this sort's items; it is filled by reference in GetList and Delete, so
        /// the manager may replace the instance.
        /// </summary>
        private CStatitemList m_ItemList;

        public int Count
        {
            get
            {
                // Reading Count is what triggers the first load; the indexer below does not, so
                // read Count or call GetList before indexing.
                if (!m_IsLoaded)
                {
                    this.GetList();
                }
                return m_ItemList.Count;
            }
        }

        public IStatItem this[int AIndex]
        {
            get
            {
                IStatItem lResult = null;
                // Out-of-range indices, including any index while nothing is loaded, give null
                // rather than throwing.
                if (AIndex >= 0 && AIndex < m_ItemList.Count)
                {
                    lResult = m_ItemList[AIndex];
                }
                return lResult;
            }
        }

        //,field of database matches the object's property
        public Int64 RID
        {
            get { return ExConvert.ToInt64(this.Row["m_rid"]); }
            set { this.Row["m_rid"] = value; }
        }

        public string BrandID
        {
            get { return this.Row["m_brand_id"].ToString(); }
            set { this.Row["m_brand_id"] = value; }
        }

        public override string ID
        {
            get { return this.Row["m_statsort_id"].ToString(); }
            set { this.Row["m_statsort_id"] = value; }
        }


        //,field of database matches the object's property
        public string Code
        {
            get { return this.Row["m_code"].ToString(); }
            set { this.Row["m_code"] = value; }
        }

        //,field of database matches the object's property
        public string Name
        {
            get { return this.Row["m_name"].ToString(); }
            set { this.Row["m_name"] = value; }
        }

        //,field of database matches the object's property
        public string ReportName
        {
            get { return this.Row["m_report_name"].ToString(); }

            set { this.Row["m_report_name"] = value; }
        }

        public string ReportDisplayName
        {
            get { return this.Row["m_report_displayname"].ToString(); }

            set { this.Row["m_report_displayname"] = value; }
        }

        /// <summary>
        /// Leaves the managers and m_ItemList null, so the item members work only on instances
        /// built with the other constructor.
        /// </summary>
        public CStatSort()
        {
        }

        public CStatSort(ISysConfigRole ASysCondifRole, string ABrandID,
         CStatSortManager ASortManager, CStatItemManager AStatItemManager)
            : base(ASysCondifRole)
        {
            m_BrandID = ABrandID;
            m_StatSortManager = ASortManager;
            m_StatItemManager = AStatItemManager;
            m_ItemList = new CStatitemList();
        }

        public IStatItem Create()
        {
            // The manager builds the item for this sort, and it joins the local list right away,
            // before it is persisted; Add later re-adds it once it is stored.
            IStatItem lResult = m_StatItemManager.Create(this);
            m_ItemList.Add(lResult);
            return lResult;
        }

        public IStatItemList GetList()
        {
            if (!m_IsLoaded)
            {
                m_StatItemManager.GetList(this, ref m_ItemList);
                m_IsLoaded = true;
            }
            return m_ItemList;
        }

        public bool Delete(IStatItem AObject)
        {
            bool lResult = m_StatItemManager.Delete((CStatItem)AObject);
            // After a delete the whole local list is refetched from the manager, whatever the
            // result, instead of dropping just the one item.
            m_StatItemManager.GetList(this, ref m_ItemList);
            return lResult;
        }

        public void RowToObject(DataRow ARow)
        {
            // Copies each column from a loaded row into this object's own row; the sort manager
            // calls this after NewItem and before AddItem.
            RID = ExConvert.ToInt64(ARow["m_rid"]);
            ID = ARow["m_statsort_id"].ToString();
            BrandID = ARow["m_brand_id"].ToString();
            Code = ARow["m_code"].ToString();
            Name = ARow["m_name"].ToString();
            ReportName = ARow["m_report_name"].ToString();
            ReportDisplayName = ARow["m_report_displayname"].ToString();
        }

        public bool Add(IStatItem AItem)
        {
            bool lResult = m_StatItemManager.Add(AItem);
            if (lResult)
            {
                // An item from Create is already in the local list; it is taken out first so it is held once.
                m_ItemList.Remove((CStatItem)AItem);
                m_ItemList.Add((CStatItem)AItem);
            }
            return lResult;
        }

        public bool Save(IStatItem AItem)
        {
            // Only persists; the local list is left as it is.
            return m_StatItemManager.Save(AItem);

        }

        public bool Remove(IStatItem AItem)
        {
            // Removal goes through the CBaseManagerTemplateEx<CStatItem> base of the item manager;
            // the local copy is dropped only when that succeeds.
            bool lResult = ((CBaseManagerTemplateEx<CStatItem>)m_StatItemManager).Remove((CStatItem)AItem);
            if (lResult)
            {
                m_ItemList.Remove((CStatItem)AItem);
            }
            return lResult;
        }

        public IStatItem GetItemByID(string AItemID)
        {
            CStatItem lResult = null;
            // Count loads the list if needed. The loop does not stop at a match, so if several
            // items share an ID the last one wins; no match gives null.
            if (Count > 0)
            {
                foreach (CStatItem Item in m_ItemList)
                {
                    if (CCommonOperation.StringEquals(Item.ID, AItemID))
                    {
                        lResult = Item;
                    }
                }
            }
            return lResult;
        }

        public void Reset()
        {
            // Does not clear m_ItemList; GetList refills it by reference on the next access.
            m_IsLoaded = false;
        }
    }
}
