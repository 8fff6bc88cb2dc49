/*
 * Manages associator grade records on the client, caching them in a DataTable keyed by m_rid and
 * saving them through CAssociatorGradeManagerService. Every grade shares one grade-module manager,
 * which is a registered child and counts toward IsModified. It is also accepted, cleared and
 * rolled back together with the grades. Load fetches once and afterwards serves the cached items,
 * QueryAssGrade searches through Load, and BatchSave sends the changes and copies server IDs back
 * before accepting them.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// CAssociatorGradeManager
    /// </summary>
    public class CAssociatorGradeManager : CBaseManagerTemplateEx<CAssociatorGrade>
    {
        #region private fields
        private CAssociatorGradeManagerService m_Svc;
        private CGradeModuleManager m_GradeModuleManager;
        private CAppModuleManager m_AppModuleManager;
        /// <summary>
        /// True when the grades themselves changed or, failing that, when the grade-module manager
        /// did, so edits made only to modules still count.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                bool rs = false;
                if (base.IsModified)
                {
                    rs = true;
                }
                else
                {
                    rs = m_GradeModuleManager.IsModified;
                }
                return rs;
            }
        }
        #endregion private fields
        #region Create
        public CAssociatorGradeManager()
        {
        }
        public CAssociatorGradeManager(ISysConfigRole ASysConfigRole, CAppModuleManager AppModuleManager)
            : base("T_Associator_Grade", ASysConfigRole)
        {
            m_AppModuleManager = AppModuleManager;
            m_Svc = new CAssociatorGradeManagerService(ASysConfigRole);
            // The grade-module manager is built here with the app module manager and registered as
            // a child; every grade item receives this same instance.
            m_GradeModuleManager = new CGradeModuleManager(ASysConfigRole, m_AppModuleManager);
            AppendChildManager(m_GradeModuleManager);
        }
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_sn", typeof(Int64));
            m_DataTable.Columns.Add("m_grade_id", typeof(string));
            m_DataTable.Columns.Add("m_code", typeof(Int32));
            m_DataTable.Columns.Add("m_name", typeof(string));
            m_DataTable.Columns.Add("m_isgeneral", typeof(bool));

            //设定主键
            DataColumn[] pks = new DataColumn[1];
            pks[0] = m_DataTable.Columns["m_rid"];
            m_DataTable.PrimaryKey = pks;
        }
        #endregion // Create
        #region Create and Delete
        /// <summary>
        /// RID and SN both come from GetNewID, and GradeID starts as the RID text, so RID 15 gives
        /// GradeID "15" until a save replaces it.
        /// </summary>
        protected override CAssociatorGrade CreateCtrlItem()
        {
            CAssociatorGrade rs = new CAssociatorGrade(m_SysConfigRole, m_GradeModuleManager);
            NewItem(rs);
            rs.RID = GetNewID("m_rid");
            rs.SN = GetNewID("m_sn");
            rs.GradeID = rs.RID.ToString();
            rs.Code = 0;
            rs.IsGeneral = false;
            AddItem(rs);
            return rs;
        }
        public CAssociatorGrade Create()
        {
            return CreateCtrlItem();
        }
        public bool DeleteGrade(CAssociatorGrade AGrade)
        {
            return Delete(AGrade);
        }
        #endregion Create and Delete
        #region Load Save delete refresh
        /// <summary>
        /// If SaveGradeDefine returns false the method returns at once, so no IDs are copied and
        /// nothing is accepted.
        /// </summary>
        public void BatchSave()
        {
            byte[] data = GetChanges();
            if (!m_Svc.SaveGradeDefine(ref data)) return;
            UpdateID(data);
            // Accepting both this manager and the module manager clears both parts that IsModified
            // checks.
            AcceptChanges();
            m_GradeModuleManager.AcceptChanges();
        }
        /// <summary>
        /// Maps a reply row onto its grade: m_NewRID becomes RID and m_ID, taken as text, becomes
        /// GradeID.
        /// </summary>
        protected override void UpdateID(CAssociatorGrade AObject, DataRow ARow)
        {
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.GradeID = ARow["m_ID"].ToString();
            AcceptChanges(AObject);
        }
        public void SetReLoad()
        {
            m_IsLoaded = false;
            m_DataTable.Clear();
            m_GradeModuleManager.Clear();
        }
        /// <summary>
        /// Returns a new list on each call, filled from the cached items once loaded or from a
        /// service fetch otherwise.
        /// </summary>
        public CAssGradeList Load()
        {
            CAssGradeList rsc = new CAssGradeList();
            if (m_IsLoaded)
            {
                foreach (CAssociatorGrade grade in this)
                {
                    rsc.Add(grade);
                }
            }
            else
            {
                ExDataTable dt = m_Svc.Load();
                if (dt != null && dt.Rows.Count > 0)
                {
                    CAssociatorGrade item = null;
                    foreach (DataRow row in dt.Rows)
                    {
                        item = new CAssociatorGrade(m_SysConfigRole, m_GradeModuleManager);
                        NewItem(item);
                        item.RowToObject(row);
                        // The SN read from the row is replaced with a new value from GetNewID.
                        item.SN=GetNewID("m_sn");
                        AddItem(item);
                        AcceptChanges(item);
                        rsc.Add(item);
                    }
                    AcceptChanges();
                }
                // Set even when the service returned null or no rows, so only SetReLoad allows a
                // new fetch.
                m_IsLoaded = true;
            }
            return rsc;
        }
        /// <summary>
        /// Loads on first use, then returns the first grade whose GradeID equals AGradeID by
        /// ordinal string comparison, or null.
        /// </summary>
        public CAssociatorGrade QueryAssGrade(string AGradeID)
        {
            CAssociatorGrade rs = null;
            CAssGradeList list = Load();
            if (list.Count > 0)
            {
                foreach (CAssociatorGrade group in list)
                {
                    if (group.GradeID == AGradeID)
                    {
                        rs = group;
                        break;
                    }
                }
            }
            return rs;

        }
        /// <summary>
        /// Rolls back each grade first, then the manager's own state, then the grade-module child.
        /// </summary>
        public override void CancelEdit()
        {
            foreach (CAssociatorGrade grade in this)
            {
                grade.CancelEdit();
            }
            base.CancelEdit();
            m_GradeModuleManager.CancelEdit();
        }
        #endregion // Load Save delete refresh

    }

}
