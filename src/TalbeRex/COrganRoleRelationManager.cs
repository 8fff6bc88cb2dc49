/*
 * Manages organ-to-role relation records in a local data table, answering lookups from cached rows
 * and falling back to a COrganRoleRelationCS service when none match. Each new COrganRole is given
 * the organ and role query services set at that moment, so SetOrganQuerySvc and SetRoleQuerySvc
 * need to be called before items are created. GetRoleList and GetOrganList fill a caller-supplied
 * list in either direction of the relation.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;


namespace TalbeRex
{
    public class COrganRoleRelationManager : CBaseManagerTemplateEx<COrganRole>
    {
        private IQueryOrganSvc m_QueryOrganSvc = null;
        private IQueryRoleSvc m_QueryRoleSvc = null;
        private COrganRoleRelationCS m_Svc = null;

        public COrganRoleRelationManager(ISysConfigRole ASysConfigRole)
            : base(TOrganRoleRelation.TableName, ASysConfigRole)
        {

        }

        public void SetOrganQuerySvc(IQueryOrganSvc AQueryOrganSvc)
        {
            m_QueryOrganSvc = AQueryOrganSvc;
        }

        public void SetRoleQuerySvc(IQueryRoleSvc AQueryRoleSvc)
        {
            m_QueryRoleSvc = AQueryRoleSvc;
        }


        /// <summary>
        /// Creates the service on first use and reuses it afterwards; it is never null once
        /// returned.
        /// </summary>
        private COrganRoleRelationCS FindService()
        {
            if (null == m_Svc)
            {
                m_Svc = new COrganRoleRelationCS(m_SysConfigRole);
            }
            return m_Svc;
        }


        /// <summary>
        /// RID is the primary key. Organ code is text and role code is a long, which is why the two
        /// list filters differ in quoting.
        /// </summary>
        protected override void CreateSchema()
        {
            if (null == m_DataTable)
            {
                m_DataTable = new ExDataTable();
            }
            m_DataTable.Columns.Add(TOrganRoleRelation.RID, typeof(long));
            m_DataTable.Columns.Add(TOrganRoleRelation.SN, typeof(long));
            m_DataTable.Columns.Add(TOrganRoleRelation.OrganCode, typeof(string));
            m_DataTable.Columns.Add(TOrganRoleRelation.RoleCode, typeof(long));
            m_DataTable.Columns.Add(TOrganRoleRelation.OrganName, typeof(string));
            m_DataTable.Columns.Add(TOrganRoleRelation.RoleName, typeof(string));
            SetPrimaryKey(m_DataTable, TOrganRoleRelation.RID);
        }

        /// <summary>
        /// Passes the query services as currently set into the new item, then registers it and
        /// assigns a new RID and SN.
        /// </summary>
        protected override COrganRole CreateCtrlItem()
        {
            COrganRole tmpItem = new COrganRole(m_QueryOrganSvc,m_QueryRoleSvc);
            NewItem(tmpItem);
            tmpItem.RID = GetNewID(TOrganRoleRelation.RID);
            tmpItem.SN = GetSn(TOrganRoleRelation.SN);
            AddItem(tmpItem);
            return tmpItem;
        }

        public COrganRole CreateItem()
        {
            return this.CreateCtrlItem();
        }

        /// <summary>
        /// Only the RID is replaced, from the result row's m_NewRID; the codes are left as they
        /// are.
        /// </summary>
        protected override void UpdateID(COrganRole AObject, DataRow ARow)
        {
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }

        /// <summary>
        /// 根据机构查找机构下有哪些角色
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="AList"></param>
        public void GetRoleList(string AOrganCode, ref COrganRoleList AList)
        {
            // Cached rows are used whenever at least one current row matches the organ; the
            // service is queried only when none match, so an organ with no roles is fetched again
            // on every call. For example, code "12" gives the filter "<organ code column> = '12'",
            // with the value quoted as text.
            if (null == AList)
            {
                AList = new COrganRoleList();
            }
            else
            {
                AList.Clear();
            }
            COrganRole tmpObj = null;
            string tmpFilter = string.Format("{0} = '{1}'", TOrganRoleRelation.OrganCode, AOrganCode);
            DataRow[] tmpRows = this.m_DataTable.Select(tmpFilter, "", DataViewRowState.CurrentRows);
            if (tmpRows.Length == 0)
            {
                COrganRoleRelationCS cs = FindService();
                if (null != cs)
                {
                    ExDataTable tmpTable = cs.QueryRoleByOrgan(AOrganCode);
                    FillData(tmpTable, AList);
                }
            }
            else
            {
                foreach (DataRow tmpDR in tmpRows)
                {
                    tmpObj = GetObject(tmpDR);
                    AList.Add(tmpObj);
                }
            }
        }

        /// <summary>
        /// 根据角色查找角色在哪些机构下存在
        /// </summary>
        /// <param name="ARoleCode"></param>
        /// <param name="AList"></param>
        public void GetOrganList(long ARoleCode, ref COrganRoleList AList)
        {
            if (null == AList)
            {
                AList = new COrganRoleList();
            }
            else
            {
                AList.Clear();
            }
            COrganRole tmpObj = null;
            // The role code is numeric, so it is compared unquoted; as in GetRoleList, the service
            // is asked only when no cached row matches.
            string tmpFilter = string.Format("{0} = {1}", TOrganRoleRelation.RoleCode, ARoleCode);
            DataRow[] tmpRows = this.m_DataTable.Select(tmpFilter, "", DataViewRowState.CurrentRows);
            if (tmpRows.Length == 0)
            {
                COrganRoleRelationCS cs = FindService();
                if (null != cs)
                {
                    ExDataTable tmpTable = cs.QueryOrganByRole(ARoleCode);
                    FillData(tmpTable, AList);
                }
            }
            else
            {
                foreach (DataRow tmpDR in tmpRows)
                {
                    tmpObj = GetObject(tmpDR);
                    AList.Add(tmpObj);
                }
            }
        }
    }
}
