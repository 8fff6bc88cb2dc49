/*
 * Keeps post definitions in a local ExDataTable and syncs them with a remote service through
 * CPostCS, which is created lazily from the system config role. A new post gets a local RID, SN
 * and a provisional PostCode. BatchSave sends the table changes, applies the IDs the server
 * returns, then accepts the changes. QueryPostDefine reads one organ's rows from the local table
 * and asks the remote service only when no local row matches.
 */
using System;
using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.Common;
using quaveTia.Common.Interfaces;
using System.Data;

namespace TalbeRex
{
    public class CPostManager : CBaseManagerTemplateEx<CPostDefine>, IQueryPostDefineSvc
    {
        private CPostCS m_Svc = null;

        public CPostManager()
        { }

        public CPostManager(ISysConfigRole ASysConfigRole)
            : base(TPostDefine.TableName, ASysConfigRole)
        { }

        /// <summary>
        /// Creates the CPostCS on first use from m_SysConfigRole and reuses it afterward. The
        /// parameterless constructor leaves the config role unset.
        /// </summary>
        private CPostCS FindService()
        {
            if (m_Svc == null)
            {
                m_Svc = new CPostCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        /// <summary>
        /// RID is made the primary key, so each row needs a unique RID. CreateCtrlItem supplies one
        /// through GetNewID.
        /// </summary>
        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new quaveTia.Common.Data.ExDataTable();
            }
            m_DataTable.Columns.Add(CBaseOrganDefine.RID, typeof(Int64));
            m_DataTable.Columns.Add(CBaseOrganDefine.SN, typeof(Int64));
            m_DataTable.Columns.Add(CBaseOrganDefine.OrganCode, typeof(string));
            m_DataTable.Columns.Add(TPostDefine.PostCode, typeof(string));
            m_DataTable.Columns.Add(TPostDefine.Name, typeof(string));
            m_DataTable.Columns.Add(TPostDefine.IsDefault, typeof(bool));
            m_DataTable.Columns.Add(CBaseOrganDefine.Remark, typeof(string));
            SetPrimaryKey(m_DataTable, new string[] { CBaseOrganDefine.RID });
        }

        #region Create Ctrl
        protected override CPostDefine CreateCtrlItem()
        {
            CPostDefine AObject = new CPostDefine(m_SysConfigRole, this);
            NewItem(AObject);
            AObject.RID = GetNewID(CBaseOrganDefine.RID);
            AObject.SN = GetSn(CBaseOrganDefine.SN);
            // The PostCode starts as the text of the RID, so RID 1001 gives PostCode "1001".
            // UpdateID later replaces it with the server's m_ID.
            AObject.PostCode = AObject.RID.ToString();
            AddItem(AObject);
            return AObject;
        }

        public CPostDefine CreatePost()
        {
            return CreateCtrlItem();
        }

        public bool BatchSave()
        {
            bool tmpResult = false;
            CPostCS tmpSvc = this.FindService();
            if (tmpSvc != null)
            {
                // GetChanges packs the pending changes. The service can rewrite tmpValue through
                // ref, and that returned buffer is what base.UpdateID reads.
                byte[] tmpValue = GetChanges();
                tmpResult = tmpSvc.BatchSave(ref tmpValue);
                if (tmpResult)
                {
                    Object[] tmpObjectListValue = new Object[] { tmpValue };
                    // Server IDs are applied only when CheckMethodParameters accepts the buffer,
                    // but AcceptChanges runs after every successful save.
                    if (base.CheckMethodParameters(tmpObjectListValue))
                    {
                        base.UpdateID(tmpValue);
                    }
                    this.AcceptChanges();
                }
            }

            return tmpResult;
        }
        /// <summary>
        /// Takes a row returned by the server. Its m_ID becomes the PostCode and its m_NewRID
        /// becomes the RID, replacing the provisional values, and then that object's changes are
        /// accepted.
        /// </summary>
        protected override void UpdateID(CPostDefine AObject, DataRow ARow)
        {
            AObject.PostCode = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64((ARow["m_NewRID"]));
            base.AcceptChanges(AObject);
        }
        #endregion
        #region Query
        private void LoadFromRemote(string AOrganCode, ref CPostDefineList AList)
        {
            ExDataTable tmpTable = null;
            CPostCS tmpSvc = this.FindService();
            if (tmpSvc != null)
            {
                tmpTable = tmpSvc.Select(AOrganCode);
                // A null or empty reply leaves AList as the caller passed it.
                if (tmpTable != null && tmpTable.Rows.Count > 0)
                {
                    FillData(tmpTable, AList);
                }
            }
        }

        public void QueryPostDefine(string AOrganCode, ref CPostDefineList AList)
        {
            if (AList == null)
            {
                AList = new CPostDefineList();
            }
            else
            {
                AList.Clear();
            }
            // Builds an exact-match filter on the organ code. For example, organ A01 gives the
            // filter OrganCode = 'A01' with the real column name.
            string tmpWhere = string.Format("{0} = '{1}'", CBaseOrganDefine.OrganCode, AOrganCode);
            // CurrentRows covers unchanged, added and modified rows and skips deleted ones, so
            // posts deleted locally are not returned.
            DataRow[] tmpRows = m_DataTable.Select(tmpWhere, "", DataViewRowState.CurrentRows);
            if (tmpRows.Length > 0)
            {
                CPostDefine tmpObject = null;
                foreach (DataRow tmpRow in tmpRows)
                {
                    tmpObject = base.GetObject(tmpRow);
                    if (tmpObject != null)
                    {
                        AList.Add(tmpObject);
                    }
                }
            }
            else
            {
                // The remote load happens only when no local row matches. One local row for the
                // organ is enough to stop posts held only on the server from loading.
                LoadFromRemote(AOrganCode, ref AList);
            }
        }

        /// <summary>
        /// Loads every post of the organ into a fresh list, either local or remote, then uses
        /// FindObject to pick the one with APostCode. It returns null when nothing matches.
        /// </summary>
        public CPostDefine QueryPostDefine(string AOrganCode, string APostCode)
        {
            CPostDefine tmpResult = null;
            CPostDefineList tmpList = new CPostDefineList();
            QueryPostDefine(AOrganCode, ref tmpList);
            if (tmpList.Count > 0)
            {
                tmpResult = tmpList.FindObject(APostCode);
            }
            return tmpResult;
        }
        #endregion
    }
}
