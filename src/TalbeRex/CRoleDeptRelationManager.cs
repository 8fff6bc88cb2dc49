/*
 * Manages department-role relation rows in a local table and answers lookups by department or by
 * role. Each lookup first selects current rows from the local table; only when none match does it
 * ask the server-side service, which is created lazily on first use, and fill the caller's list
 * from the returned table. New items receive the department and role query services set through
 * the two setters, so those setters should run before CreateItem.
 */
using System;
using System.Data;
using quaveTia.Common;
using Albelia.Common;
using quaveTia.Common.Data;

namespace TalbeRex
{
    public class CRoleDeptRelationManager : CBaseManagerTemplateEx<CDeptRole>
    {
        /// <summary>
        /// Created lazily by FindService and reused for every later server query.
        /// </summary>
        private CDeptRoleRelationCS m_Svc;
        private IQueryDeptSvc m_QueryDeptSvc;
        private IQueryRoleSvc m_QueryRoleSvc;
        public CRoleDeptRelationManager(ISysConfigRole ASysConfigRole) : base(TRoleDeptRelationDefine.TableName,  ASysConfigRole)
	    {
        }
        public void SetDeptQuerySvc(IQueryDeptSvc AQueryDeptSvc)
        {
            m_QueryDeptSvc = AQueryDeptSvc;
        }
        public void SetRolqQuerySvc(IQueryRoleSvc AQueryRoleSvc)
        {
            m_QueryRoleSvc = AQueryRoleSvc;
        }
        private CDeptRoleRelationCS FindService()
        {
            if (m_Svc == null)
            {
                m_Svc = new CDeptRoleRelationCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        private static String EscapeFilterValue(String AValue)
        {
            // Doubles single quotes so a value can sit inside a quoted DataTable.Select literal;
            // for example A'B becomes A''B. Null is returned unchanged.
            return AValue == null ? null : AValue.Replace("'", "''");
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }
            // Seven columns; RID is the primary key, so each relation row needs a distinct RID.
            m_DataTable.Columns.Add(CBaseOrganDefine.RID, typeof(Int64));
            m_DataTable.Columns.Add(CBaseOrganDefine.SN, typeof(Int64));
            m_DataTable.Columns.Add(CBaseOrganDefine.OrganCode, typeof(String));
            m_DataTable.Columns.Add(TRoleDeptRelationDefine.DepartmentCode, typeof(String));
            m_DataTable.Columns.Add(TRoleDeptRelationDefine.RoleCode, typeof(Int64));
            m_DataTable.Columns.Add(TRoleDeptRelationDefine.DeptName, typeof(String));
            m_DataTable.Columns.Add(TRoleDeptRelationDefine.RoleName, typeof(String));                        

            SetPrimaryKey(m_DataTable, new string[] { CBaseOrganDefine.RID });
        }
        protected override CDeptRole CreateCtrlItem()
        {
            // The item receives whatever query services are set at this moment, null if the
            // setters were not called.
            CDeptRole vObject = new CDeptRole(m_QueryDeptSvc, m_QueryRoleSvc);
            NewItem(vObject);
            // The ID and serial number are assigned after NewItem and before AddItem, so the item
            // has both when it is added.
            vObject.RID = GetNewID(CBaseOrganDefine.RID);
            vObject.SN = GetSn(CBaseOrganDefine.SN);
            AddItem(vObject);
            return vObject;
        }
        /// <summary>
        /// 创建一个对象
        /// </summary>
        /// <returns></returns>
        public CDeptRole CreateItem()
        {
            return CreateCtrlItem();
        }

        protected override void UpdateID(CDeptRole AObject, DataRow ARow)
        {
            // The server reports the assigned ID in an m_NewRID column; it replaces the local RID,
            // and the object's changes are then accepted.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }

       

        public void GetRoleList(String AOrganCode, String ADeptCode, ref CDeptRoleList AList)
        {
            // A null list is replaced with a new one that reaches the caller through ref; an
            // existing list is cleared, so results never build up across calls.
            if (AList == null)
            {
                AList = new CDeptRoleList();
            }
            else
            {
                AList.Clear();
            }            
            CDeptRole vObject = null;
            // With organ code 01 and department code D'1 the filter reads OrganCode = '01' and
            // DepartmentCode = 'D''1', with the column-name constants in place of those names.
            String vFilter = string.Format("{0} = '{1}' and {2} = '{3}'", CBaseOrganDefine.OrganCode, EscapeFilterValue(AOrganCode), TRoleDeptRelationDefine.DepartmentCode, EscapeFilterValue(ADeptCode));
            DataRow[] vRows = m_DataTable.Select(vFilter, "", DataViewRowState.CurrentRows);
            // Local rows count as the full answer: if even one row matches, the server is not
            // queried.
            if (vRows.Length == 0)
            {
                CDeptRoleRelationCS vSvc = FindService();
                if (vSvc != null)
                {
                    ExDataTable vDataTable = vSvc.QueryRoleByDept(AOrganCode, ADeptCode);
                    FillData(vDataTable, AList);
                } 
            }
            else
            {
                foreach (DataRow vRow in vRows)
                {
                    vObject = GetObject(vRow);
                    AList.Add(vObject);
                }
            }
        }
        public void GetDeptList(String AOrganCode, Int64 ARoleCode, ref CDeptRoleList AList)
        {
            if (AList == null)
            {
                AList = new CDeptRoleList();
            }
            else
            {
                AList.Clear();
            }
            CDeptRole vObject = null;
            // The role code is numeric and left unquoted, so role 5 gives RoleCode = 5 in the
            // filter.
            String vFilter = string.Format("{0} = '{1}' and {2} = {3}", CBaseOrganDefine.OrganCode, EscapeFilterValue(AOrganCode), TRoleDeptRelationDefine.RoleCode, ARoleCode);
            DataRow[] vRows = m_DataTable.Select(vFilter, "", DataViewRowState.CurrentRows);
            if (vRows.Length == 0)
            {
                CDeptRoleRelationCS vSvc = FindService();
                if (vSvc != null)
                {
                    ExDataTable vDataTable = vSvc.QueryDeptByRole(AOrganCode, ARoleCode);
                    FillData(vDataTable, AList);
                }
            }
            else
            {
                foreach (DataRow vRow in vRows)
                {
                    vObject = GetObject(vRow);
                    AList.Add(vObject);
                }
            }
        }
        
        public CRoleDefine FindRoleDefine(Int64 ARoleCode)
        {
            CRoleDefine vResult = null;
            if (m_QueryRoleSvc != null)
            {
                // Returns null when no role query service has been set.
                vResult = m_QueryRoleSvc.QueryRole(ARoleCode);
            }
            return vResult;
        }

    }
}
