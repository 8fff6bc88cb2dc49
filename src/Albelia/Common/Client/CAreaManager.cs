/*
 * Keeps a client-side cache of area records in a DataTable, fetching them from CAreaClientService
 * on first use and sending pending changes back in one batch. On first initialization the city
 * manager and the area-server relation manager are registered as children. Every area item
 * receives the relation manager and a table holding the city manager. Count and QueryAreaDefine
 * force the lazy Load, while GetAreaByAreaID searches only what is already cached. SetReLoad
 * empties the cache so the next access fetches again, and BatchSave writes server-assigned IDs
 * back onto the items.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Collections;

namespace Albelia.Common.Client
{
    /// <summary>
    /// CAreaManager
    /// </summary>
    public class CAreaManager : CBaseManagerTemplateEx<CAreaDefine>,IQueryAeraSvc
    {
        /// <summary>
        /// Created by FindSvc on the first Load or BatchSave, using the role held by the base
        /// class, and reused afterwards.
        /// </summary>
        private CAreaClientService m_Svc;
        private CCityManager m_CityManager;
        private CAreaServerRelationManager m_AreaServerSvc;
        /// <summary>
        /// Guards Initialize so the children are wired only once; a second Hashtable.Add with the
        /// same city table key would throw.
        /// </summary>
        private bool m_IsInit = false;
        /// <summary>
        /// Reading Count calls Load first, so an unloaded manager reports the number of fetched
        /// areas instead of zero.
        /// </summary>
        public override int Count
        {
            get
            {
                Load();
                return base.Count;
            }
        }
        /// <summary>
        /// Keyed by the city table name and handed to every CAreaDefine, so each area can reach the
        /// city manager.
        /// </summary>
        private Hashtable m_ChildManager = new Hashtable();


        public CAreaManager()
        {
        }
        public CAreaManager(ISysConfigRole ASysConfigRole, CCityManager ACityManager, CAreaServerRelationManager AAreaServerSvc)
            : base(TAreaDefine.TableName, ASysConfigRole)
        {
            m_AreaServerSvc = AAreaServerSvc;
            m_CityManager = ACityManager;
            Initialize();
        }
        /// <summary>
        /// Runs from the constructor and again at the start of CreateCtrlItem, BatchSave and Load;
        /// after the first run it does nothing.
        /// </summary>
        private void Initialize()
        {
            if (!m_IsInit)
            {
                // Passes this manager to the relation manager before both children are registered.
                m_AreaServerSvc.SetAreaService(this);
                AppendChildManager(m_CityManager);
                AppendChildManager(m_AreaServerSvc);
                m_ChildManager.Add(TCityDefine.TableName, m_CityManager);
                m_IsInit = true;
            }
        }
        private CAreaClientService FindSvc()
        {
            if (m_Svc == null)
            {
                m_Svc = new CAreaClientService(m_SysConfigRole);
            }
            return m_Svc;
        }
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = TAreaDefine.TableName;
            m_DataTable.Columns.Add(TAreaDefine.RID, typeof(long));
            m_DataTable.Columns.Add(TAreaDefine.SN, typeof(long));
            m_DataTable.Columns.Add(TAreaDefine.CountryID, typeof(Int32));
            m_DataTable.Columns.Add(TAreaDefine.AreaID, typeof(Int32));
            m_DataTable.Columns.Add(TAreaDefine.Name, typeof(string));
            m_DataTable.Columns.Add(TAreaDefine.Remark, typeof(string));
            SetPrimaryKey(m_DataTable, TAreaDefine.RID);

        }
        protected override CAreaDefine CreateCtrlItem()
        {
            Initialize();
            // Built with the same shared arguments that Load uses, so new and loaded areas see the
            // same child managers.
            CAreaDefine item = new CAreaDefine(m_SysConfigRole,m_AreaServerSvc,m_ChildManager);
            NewItem(item);
            // RID and AreaID come from GetNewID on their own columns and SN from GetSn; AreaID is
            // cast to Int32 to match its column type.
            item.RID = GetNewID(TAreaDefine.RID);
            item.SN= GetSn(TAreaDefine.SN);
            item.AreaID = (Int32)GetNewID(TAreaDefine.AreaID);
            AddItem(item);
            return item;
        }
        public CAreaDefine Create()
        {
            return CreateCtrlItem();
        }
        /// <summary>
        /// Resetting m_IsLoaded and clearing the table and city manager makes the next Load or
        /// Count fetch from the service again.
        /// </summary>
        public void SetReLoad()
        {
            m_IsLoaded = false;
            m_DataTable.Clear();
            m_CityManager.Clear();
        }
    
        public bool BatchSave()
        {
            Initialize();
            bool rs=false;
            CAreaClientService svc = FindSvc();
            if (svc != null)
            {
                // GetChanges serializes pending edits; the service replaces data through ref with
                // its reply, which is checked before any IDs are copied back.
                byte[] data = GetChanges();
                svc.BatchSave(ref data);
                if (CheckMethodParameters(data))
                {
                    UpdateID(data);
                    rs = true;
                }
            }
            // False when the reply fails CheckMethodParameters; IDs are then left as they were.
            return rs;
        }


        /// <summary>
        /// Copies server-assigned keys from a reply row, m_NewRID into RID and m_ID into AreaID,
        /// then accepts the item so it starts as unchanged.
        /// </summary>
        protected override void UpdateID(CAreaDefine AObject, DataRow ARow)
        {
	        AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.AreaID = ExConvert.ToInt32(ARow["m_ID"]);
	        AcceptChanges(AObject);
        }
        public void Load()
        {
            Initialize();
            if (!m_IsLoaded)
            {
                CAreaClientService svc = FindSvc();
                if (svc != null)
                {
                    ExDataTable dataRows = svc.Load();
                    if (dataRows != null && dataRows.Rows.Count > 0)
                    {
                        CAreaDefine item = null;
                        foreach (DataRowView row in dataRows.DefaultView)
                        {
                            item = new CAreaDefine(m_SysConfigRole, m_AreaServerSvc, m_ChildManager);

                            NewItem(item);
                            item.RowToObject(row.Row);
                            AddItem(item);
                            // Accepting each fetched item means loaded data starts in an unchanged
                            // state.
                            AcceptChanges(item);
                        }
                    }
                }
                // Set even when the service returned null or no rows, so no second fetch happens
                // until SetReLoad.
                m_IsLoaded = true;
            }
        }
        public CAreaDefine GetAreaByID(long ARID)
        {
            return Find(ARID);
        }
        /// <summary>
        /// Does not call Load; for AAreaID 12 the filter becomes "&lt;AreaID column&gt; = 12" and
        /// the first matching row wins, or null if none.
        /// </summary>
        public CAreaDefine GetAreaByAreaID(long AAreaID)
        {
            CAreaDefine rs = null;
            string condition = string.Format("{0} = {1}",
                TAreaDefine.AreaID, AAreaID.ToString());
            DataRow[] rows = m_DataTable.Select(condition);
            if (rows.Length > 0)
            {
                rs = GetObject(rows[0]);
            }
            return rs;
        }

        public CAreaDefine QueryAreaDefine(int AAreaID)
        {
            CAreaDefine rs = null;
            // Reading Count triggers Load, so this lookup also works on a manager not yet loaded;
            // CurrentRows leaves out rows marked deleted.
            if (Count > 0)
            {
                string condition = string.Format("{0} = {1}",
                   TAreaDefine.AreaID, AAreaID);
                DataRow[] rows = m_DataTable.Select(condition, "", DataViewRowState.CurrentRows);
                if (rows.Length > 0)
                {
                    rs = GetObject(rows[0]);
                }
            }
            return rs;

        }


    }
}
