/*
 * Client-side cache of group-role links, each row tying a user group to a role within an organ.
 * GetRoleList and GetGroupList answer from the local table when it already holds matching current
 * rows. Otherwise they fetch from CGroupRoleRelationClientService and pass the result to FillData
 * with the caller's list. New links get their RID and SN from the table and carry the group and
 * role query services given to the two setters. After a save, UpdateID copies the ids returned by
 * the server into the object.
 */
using System.Data;
using quaveTia;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;

namespace TalbeRex
{
    public class CGroupRoleRelationManager : CBaseManagerTemplateEx<CGroupRoleRelationDefine>
    {
        /// <summary>
        /// Null after the parameterless constructor, since only the other constructor creates it.
        /// </summary>
        private CGroupRoleRelationClientService m_GroupRoleSvc;
        private IQueryGroupSvc m_QueryUserGroupSvc;
        private IQueryRoleSvc m_QueryRoleSvc;        
        public CGroupRoleRelationManager()
        { 
        }

        public CGroupRoleRelationManager(ISysConfigRole ASysConfigRole)
            : base(TGroupRoleRelation.TableName, ASysConfigRole)
        {
            m_GroupRoleSvc = new CGroupRoleRelationClientService(ASysConfigRole);
        }

        public void SetUserGroupQuerySvc(IQueryGroupSvc AQueryUserGroupSvc)
        {
            m_QueryUserGroupSvc = AQueryUserGroupSvc;
        }

        public void SetRoleQuerySvc(IQueryRoleSvc AQueryRoleSvc)
        {
            m_QueryRoleSvc = AQueryRoleSvc;
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            m_DataTable.Columns.Add(TGroupRoleRelation.RID, typeof(long));
            m_DataTable.Columns.Add(TGroupRoleRelation.SN, typeof(long));
            m_DataTable.Columns.Add(TGroupRoleRelation.OrganCode, typeof(string));
            m_DataTable.Columns.Add(TGroupRoleRelation.GroupRoleID, typeof(long));
            m_DataTable.Columns.Add(TGroupRoleRelation.UserGroupCode, typeof(long));
            m_DataTable.Columns.Add(TGroupRoleRelation.RoleCode, typeof(long));

            // RID is the primary key. GroupRoleID is a separate column, set from the server id in
            // UpdateID.
            SetPrimaryKey(m_DataTable, TGroupRoleRelation.RID);
        }

        protected override CGroupRoleRelationDefine CreateCtrlItem()
        {
            // The query services are passed as they are at this moment, which is null if the
            // setters have not run yet.
            CGroupRoleRelationDefine lItem = new CGroupRoleRelationDefine(m_QueryUserGroupSvc, m_QueryRoleSvc);
            base.NewItem(lItem);

            lItem.RID = GetNewID(TGroupRoleRelation.RID);
            lItem.SN = GetSn(TGroupRoleRelation.SN);

            AddItem(lItem);

            return lItem;
        }

        public CGroupRoleRelationDefine CreateGroupRole()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// AList is reused and cleared first when given, or created when null. Because it goes by
        /// ref, the caller sees the new list.
        /// </summary>
        public void GetRoleList(string AOrganCode, long AGroupCode, ref CGroupRoleList AList)
        {
            if (AList == null)
            {
                AList = new CGroupRoleList();
            }
            else
            {
                AList.Clear();
            }

            CGroupRoleRelationDefine lObj = null;
            string lStr = null;
            // For organ A01 and group 5 this gives the organ column = 'A01' and (the user group
            // column = 5). The group code is numeric, so it is not quoted.
            lStr = string.Format("{0} = '{1}' and ({2} = {3})", TGroupRoleRelation.OrganCode, AOrganCode
                , TGroupRoleRelation.UserGroupCode, AGroupCode);
            DataRow[] lRows = m_DataTable.Select(lStr, "", DataViewRowState.CurrentRows);
            // The server is asked only when no current local row matches. Any local match means
            // the server is not queried.
            if (lRows.Length == 0)
            {
                ExDataTable lTable = m_GroupRoleSvc.QueryRoleByUserGroup(AOrganCode, AGroupCode);
                FillData(lTable, AList);
            }
            else
            {
                foreach (DataRow lRow in lRows)
                {
                    lObj = GetObject(lRow);
                    AList.Add(lObj);
                }
            }
        }

        /// <summary>
        /// Mirror of GetRoleList keyed by role: it finds the user groups linked to ARoleCode in the
        /// organ, first locally and then through QueryUserGroupByRole.
        /// </summary>
        public void GetGroupList(string AOrganCode, long ARoleCode, ref CGroupRoleList AList)
        {
            if (AList == null)
            {
                AList = new CGroupRoleList();
            }
            else
            {
                AList.Clear();
            }

            CGroupRoleRelationDefine lObj = null;
            string lStr = null;
            lStr = string.Format("{0} = '{1}' and ({2} = {3})", TGroupRoleRelation.OrganCode, AOrganCode
                , TGroupRoleRelation.RoleCode, ARoleCode);
            DataRow[] lRows = m_DataTable.Select(lStr, "", DataViewRowState.CurrentRows);
            if (lRows.Length == 0)
            {
                ExDataTable lTable = m_GroupRoleSvc.QueryUserGroupByRole(AOrganCode, ARoleCode);
                FillData(lTable, AList);
            }
            else
            {
                foreach (DataRow lRow in lRows)
                {
                    lObj = GetObject(lRow);
                    AList.Add(lObj);
                }
            }
        }

        protected override void UpdateID(CGroupRoleRelationDefine AObject, DataRow ARow)
        {
            // The row returned after saving carries the new RID in m_NewRID and the server id in
            // m_ID. Both are set before AcceptChanges.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.GroupRoleID = ExConvert.ToInt64(ARow["m_ID"]);

            AcceptChanges(AObject);
        }
    }
}
