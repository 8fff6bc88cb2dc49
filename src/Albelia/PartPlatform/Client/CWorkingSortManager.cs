/*
 * Client-side manager for the working sorts of one brand. It follows the stat sort manager's
 * pattern but has no child items. It loads sorts from CWorkingSortService once, ordered by code,
 * into a table keyed by m_rid, and creates new sorts with temporary RIDs. It sends single changes
 * or a batched Delta to the service, and after Add or BatchSave, UpdateID swaps temporary RIDs for
 * the values the service returns. Count, QuerySortByCode and QuerySortByID each load on first use.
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
    /// boards working sort manager
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CWorkingSortManager : CBaseClientTemplate<CWorkingSort>, IWorkingSortManager, IEAI
    {
        private CWorkingSortService m_Svc;

        private IBrandInfoManager m_BrandInfoManager;

        public override int Count
        {
            get
            {
                // Reading Count is one of the lazy-load triggers.
                if (!m_IsLoaded)
                {
                    this.Load();
                }
                return base.Count;
            }
        }

        public IWorkingSort this[int AIndex]
        {
            get
            {
                IWorkingSort lResult = null;
                // Bounds are checked against the raw table row count, which still holds rows
                // marked deleted until changes are accepted.
                if (AIndex >= 0 && AIndex < m_DataTable.Rows.Count)
                {
                    // A deleted or detached entry is skipped by moving to the next index
                    // recursively. If index 2 is deleted and 3 is not, this[2] returns the sort at
                    // 3; running past the last row gives null.
                    if (base[AIndex].Row.RowState == DataRowState.Deleted ||
                        base[AIndex].Row.RowState == DataRowState.Detached)
                    {
                        AIndex += 1;
                        lResult = this[AIndex];
                    }
                    else
                    {
                        lResult = base[AIndex];
                    }
                }
                return lResult;
            }
        }
        
        public CWorkingSortManager()
        {
        }

        public CWorkingSortManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID)
            : base("T_WorkingSort", ASysConfigRole)
        {
            m_BrandInfoManager = ABrandInfoManager;
            m_BrandID = ABrandID;
            // The service is bound to the brand given here.
            m_Svc = new CWorkingSortService(ASysConfigRole, ABrandID);
        }


        #region
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = "T_WorkingSort";
            m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_brand_id", typeof(string));
            m_DataTable.Columns.Add("m_sort_id", typeof(string));
            m_DataTable.Columns.Add("m_code", typeof(string));
            m_DataTable.Columns.Add("m_name", typeof(string));
            // m_rid is the key UpdateID uses to find a sort by its temporary RID.
            DataColumn[] dcs = new DataColumn[1];
            dcs[0] = m_DataTable.Columns["m_rid"];
            m_DataTable.PrimaryKey = dcs;
        }

        protected override CWorkingSort CreateCtrlItem()
        {
            CWorkingSort lObject = new CWorkingSort(m_SysConfigRole, m_BrandID);
            // NewItem comes first because every CWorkingSort property works on its Row.
            this.NewItem(lObject);
            lObject.RID = GetNewID("m_rid");
            lObject.BrandID = m_BrandID;
            // The ID starts as the temporary RID's text until UpdateID replaces it.
            lObject.ID = lObject.RID.ToString();
            AddItem(lObject);
            return lObject;
        }

        public IWorkingSort Create()
        {
            return CreateCtrlItem();
        }
        /// <summary>
        /// add new sort to db and update its id
        /// </summary>
        /// <param name="ASort"></param>
        /// <returns></returns>
        public bool Add(IWorkingSort ASort)
        {
            byte[] ldata = GetObjectData((CWorkingSort)ASort);
            bool Result = m_Svc.Add(ref ldata);
            // Only a non-null reply is parsed as a RID mapping.
            if (Result && ldata != null)
            {
                UpdateID(ldata);
            }
            return Result;
        }

        public bool Save(IWorkingSort ASort)
        {
            byte[] ldata = GetObjectData((CWorkingSort)ASort);
            bool lResult = m_Svc.Save(ldata);
            if (lResult)
            {
                AcceptChanges((CWorkingSort)ASort);
            }
            return lResult;
        }

        public bool BatchSave()
        {
            bool lResult = true;
            // With nothing modified the service is skipped, lResult stays true, and AcceptChanges
            // still runs.
            if (this.CheckModifyData())
            {
                byte[] ldata = this.Delta;

                lResult = m_Svc.BatchSave(ref ldata);
                if (lResult && ldata != null)
                {
                    UpdateID(ldata);
                }
            }
            if (lResult)
            {
                this.AcceptChanges();
            }
            return lResult;
        }

        /// <summary>
        /// Each reply row maps m_OldRID to m_NewRID and m_ID. For example, a row with m_OldRID 3
        /// and m_NewRID 58 moves the sort held under 3 to RID 58 with the returned ID and accepts
        /// it. Old RIDs that are not found are ignored.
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
                CWorkingSort lObject = this.Find(lOldRID);
                if (lObject != null)
                {
                    lObject.RID = lNewRID;
                    lObject.ID = lNewID;
                    base.AcceptChanges(lObject);
                }
            }
        }

        public bool Remove(IWorkingSort ASort)
        {
            // The service removes the sort by its ID; the local object is touched only when that
            // succeeds.
            bool lResult = m_Svc.Remove(ASort.ID);
            if (lResult)
            {
                base.AcceptChanges((CWorkingSort)ASort);
            }
            return lResult;
        }

        public void Load()
        {
            if (!m_IsLoaded)
            {
                // m_IsLoaded is set even when the service returns null, so a failed load is not
                // repeated by later lazy calls.
                byte[] ldata = m_Svc.Load();
                if (ldata != null)
                {
                    CWorkingSort lSort;
                    ExDataTable ltb = new ExDataTable();
                    ltb.Vdata = ldata;
                    // The m_code sort on the view fixes the order in which sorts are added.
                    ltb.DefaultView.Sort = string.Format("{0} asc", "m_code");
                    foreach (DataRowView ldr in ltb.DefaultView)
                    {
                        lSort = new CWorkingSort(m_SysConfigRole, m_BrandID);
                        base.NewItem(lSort);
                        lSort.RowToObject(ldr.Row);
                        base.AddItem(lSort);
                    }
                    // Accepting the loaded rows leaves only later edits pending.
                    this.AcceptChanges();
                }
                m_IsLoaded = true;
            }
        }

        public IWorkingSort QuerySortByCode(string ACode)
        {
            CWorkingSort lResult = null;
            if (!m_IsLoaded)
            {
                Load();
            }
            // The code is matched exactly through a row filter; the first match is returned, or
            // null.
            string lFilter = string.Format("{0} = '{1}'", "m_code", ACode);
            List<CWorkingSort> ltb = Find(lFilter);
            if (ltb != null && ltb.Count > 0)
            {
                lResult = ltb[0];
            }
            return lResult;
        }

        public IWorkingSort QuerySortByID(string ASortID)
        {
            CWorkingSort lResult = null;
            if (!m_IsLoaded)
            {
                Load();
            }
            // Same lookup as QuerySortByCode, but on m_sort_id.
            string lFilter = string.Format("{0} = '{1}'", "m_sort_id", ASortID);
            List<CWorkingSort> ltb = Find(lFilter);
            if (ltb != null && ltb.Count > 0)
            {
                lResult = ltb[0];
            }
            return lResult;
        }

        public bool Delete(IWorkingSort ASort)
        {
            // Only the base Delete runs; the service is not called here.
            return base.Delete((CWorkingSort)ASort);
        }
        #endregion
    }
}
