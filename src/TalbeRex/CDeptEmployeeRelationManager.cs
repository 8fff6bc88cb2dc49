/*
 * Keeps department-post-employee links in a local ExDataTable and answers queries about them. It
 * calls a CDeptEmployeeRelationCS service only when the local table has no matching row. The query
 * services set through the Set...Svc methods are handed to each new CDeptEmployee at creation and
 * also back the Find helpers, so they must be set before items are created or looked up. Queries
 * build DataTable.Select filters from escaped values and map matching rows to objects through
 * GetObject.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 部门职位关联列表 管理者
    /// </summary>
    public class CDeptEmployeeRelationManager : CBaseManagerTemplateEx<CDeptEmployee>
    {
        /// <summary>
        /// Created lazily by FindService and reused for every server query.
        /// </summary>
        private CDeptEmployeeRelationCS m_Svc = null;

#region 构造方法
        /// <summary>
        /// Binds the manager to the department-employee relation table. The query services start
        /// null and must be set separately.
        /// </summary>
        public CDeptEmployeeRelationManager(ISysConfigRole ASysConfigRole)
            : base(TDepartmentEmployeeRelationDefine.TableName, ASysConfigRole)
        {
        }
#endregion 构造方法

        /// <summary>
        /// The query service fields stay null until the matching setter runs. Until then the
        /// matching Find helper returns null and new items get a null service.
        /// </summary>
        IQueryEmployeeSvc m_QueryEmployeeSvc;

        /// <summary>
        /// 设置部门查询服务
        /// </summary>
        /// <param name="AQueryDeptSvc"></param>
        public void SetDeptQuerySvc(IQueryDeptSvc AQueryDeptSvc)
        {
            // Only affects items created afterwards; existing CDeptEmployee objects keep the
            // service reference they were built with.
            m_QueryDeptSvc = AQueryDeptSvc;
        }

        /// <summary>
        /// 设置人员查询服务
        /// </summary>
        /// <param name="AQueryEmployeeSvc"></param>
        public void SetEmployeeQuerySvc(IQueryEmployeeSvc AQueryEmployeeSvc)
        {
            m_QueryEmployeeSvc = AQueryEmployeeSvc;
        }

        /// <summary>
        /// 设置职位查询服务
        /// </summary>
        /// <param name="AQueryPostDefineSvc"></param>
        public void SetPostQuerySvc(IQueryPostDefineSvc AQueryPostDefineSvc)
        {
            m_QueryPostSvc = AQueryPostDefineSvc;
        }


        /// <summary>
        /// 设置部门职位查询服务
        /// </summary>
        /// <param name="AQueryDeptPostSvc"></param>
        public void SetDeptPostQuerySvc(IQueryDeptPostSvc AQueryDeptPostSvc)
        {
            m_QueryDeptPostSvc = AQueryDeptPostSvc;
        }

        IQueryDeptSvc m_QueryDeptSvc;
        IQueryDeptPostSvc m_QueryDeptPostSvc;
        IQueryPostDefineSvc m_QueryPostSvc;

        private CDeptEmployeeRelationCS FindService()
        {

            // The service is built once from m_SysConfigRole, so this always returns a non-null
            // service and callers' null checks always pass.
            if (m_Svc == null)
            {
                m_Svc = new CDeptEmployeeRelationCS(m_SysConfigRole);
            }

            return m_Svc;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted Select literal, e.g. a'b
        /// becomes a''b. A null value stays null, and string.Format writes it as an empty string,
        /// so the filter compares against ''.
        /// </summary>
        private static string EscapeFilterValue(string AValue)
        {
            return AValue == null ? null : AValue.Replace("'", "''");
        }

        /// <summary>
        /// Adds ten columns, including the name columns, to a table that may already exist, then
        /// makes RID the primary key.
        /// </summary>
        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.RID);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.SN);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.OrganCode);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.DepartmentPostID);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.DepartmentCode);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.PostCode);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.EmployeeCode);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.DepartmentName);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.PostName);
            m_DataTable.Columns.Add(TDepartmentEmployeeRelationDefine.EmployeeName);
            SetPrimaryKey(m_DataTable, TDepartmentEmployeeRelationDefine.RID);
        }

        protected override void UpdateID(CDeptEmployee AObject, DataRow ARow)
        {
            // After a save, the server-assigned id arrives in the row's m_NewRID column. The item
            // takes it as its RID, and its changes are then accepted.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }

        protected override CDeptEmployee CreateCtrlItem()
        {
            // Services are injected at construction. RID and SN are assigned after NewItem and
            // before AddItem, so the item is added already carrying both values.
            CDeptEmployee Result = new CDeptEmployee(m_QueryEmployeeSvc, m_QueryDeptSvc, m_QueryPostSvc);

            NewItem(Result);
            Result.RID = GetNewID(TDepartmentEmployeeRelationDefine.RID);
            Result.SN = GetSn(TDepartmentEmployeeRelationDefine.SN);
            AddItem(Result);

            return Result;
        }

        public CDeptEmployee CreateItem()
        {
            // Public entry point to the protected factory.
            return CreateCtrlItem();
        }

        public CEmployeeDefine FindEmployeeDefine(string AOrganCode, string AEmployeeCode)
        {
            // The Find helpers delegate straight to the injected service and return null when it
            // was not set; the local table is not consulted.
            CEmployeeDefine Result = null;
            if (m_QueryEmployeeSvc != null)
            {
                Result = m_QueryEmployeeSvc.QueryEmployee(AOrganCode, AEmployeeCode);
            }
            return Result;
        }

        public CDepartmentDefine FindDeptDefine(string AOrganCode, string ADeptCode)
        {
            CDepartmentDefine Result = null;
            if (m_QueryDeptSvc != null)
            {
                Result = m_QueryDeptSvc.FindDepartment(AOrganCode, ADeptCode);
            }
            return Result;
        }

        public CPostDefine FindPost(string AOrganCode, string APostCode)
        {
            CPostDefine Result = null;
            if (m_QueryPostSvc != null)
            {
                Result = m_QueryPostSvc.QueryPostDefine(AOrganCode, APostCode);
            }
            return Result;
        }


        public CDeptPostDefine FindDeptPost(string AOrganCode, string ADeptCode, string APostCode)
        {
            CDeptPostDefine Result = null;
            if (m_QueryDeptPostSvc != null)
            {
                Result = m_QueryDeptPostSvc.FindDeptPost(AOrganCode, ADeptCode, APostCode);
            }
            return Result;
        }

        /// <summary>
        /// 查询部门职位人员
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADeptCode"></param>
        /// <param name="APostCode"></param>
        /// <param name="AEmployeeCode"></param>
        /// <returns></returns>
        public CDeptEmployee FindDeptEmployee(string AOrganCode, string ADeptCode, string APostCode, string AEmployeeCode)
        {
            CDeptEmployee Result = null;

            // All four codes must match. The search covers only the local table and, unlike the
            // list queries below, never falls back to the server.
            string _filter = string.Format("({0} = '{1}') and ({2} = '{3}') and ({4} = '{5}') and ({6} = '{7}')",
                            TDepartmentEmployeeRelationDefine.OrganCode, EscapeFilterValue(AOrganCode),
                            TDepartmentEmployeeRelationDefine.DepartmentCode, EscapeFilterValue(ADeptCode),
                            TDepartmentEmployeeRelationDefine.PostCode, EscapeFilterValue(APostCode),
                            TDepartmentEmployeeRelationDefine.EmployeeCode, EscapeFilterValue(AEmployeeCode));


            // CurrentRows leaves out deleted rows, so a removed link is not found again. Only the
            // first matching row is mapped.
            DataRow[] _row = m_DataTable.Select(_filter, "", DataViewRowState.CurrentRows);
            if (_row.Length > 0)
            {
                Result = GetObject(_row[0]);
            }

            return Result;

        }

        /// <summary>
        /// 查询部门下的职位人员列表
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADepartmentCode"></param>
        /// <param name="AList"></param>
        public void GetEmployeeListByDept(string AOrganCode,string ADepartmentCode,ref CDeptEmployeeList AList)
        {
            // The caller's list is cleared and reused, or created when null, so the ref argument
            // ends up holding only this query's results.
            if (AList == null)
            {
                AList = new CDeptEmployeeList();
            }
            else
            {
                AList.Clear();
            }

            CDeptEmployee Result = null;
            // For organisation A01 and department D1, this matches rows whose organisation column
            // equals 'A01' and whose department column equals 'D1', whatever their post or
            // employee.
            string _filter = string.Format("({0} = '{1}') and ({2} = '{3}') ",
                            TDepartmentEmployeeRelationDefine.OrganCode, EscapeFilterValue(AOrganCode),
                            TDepartmentEmployeeRelationDefine.DepartmentCode, EscapeFilterValue(ADepartmentCode));

            DataRow[] _rows = m_DataTable.Select(_filter, "", DataViewRowState.CurrentRows);
            // The server is asked only when no local row matches. If even one local row matches,
            // only the local rows are returned.
            if (_rows.Length == 0)
            {
                CDeptEmployeeRelationCS _svc = FindService();
                if (_svc != null)
                {
                    ExDataTable _data = _svc.QueryEmpByDept(AOrganCode, ADepartmentCode);
                    // Rows returned by the service are turned into items in AList through
                    // FillData.
                    FillData(_data,AList);
                }
            }
            else
            {
                foreach (DataRow _row in _rows)
                {
                    Result = GetObject(_row);
                    AList.Add(Result);
                }
            }
        }

        /// <summary>
        /// 查询部门职位下的人员列表
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADepartmentCode"></param>
        /// <param name="ADeptPostCode"></param>
        /// <param name="AList"></param>
        public void GetEmployeeListByDeptPost(string AOrganCode, string ADepartmentCode, string ADeptPostCode,ref CDeptEmployeeList AList)
        {
            if (AList == null)
            {
                AList = new CDeptEmployeeList();
            }
            else
            {
                AList.Clear();
            }

            CDeptEmployee Result = null;
            // Same local-then-server pattern as GetEmployeeListByDept, narrowed by post;
            // ADeptPostCode is compared with the PostCode column.
            string _filter = string.Format("{0} = '{1}' and {2} = '{3}' and ({4} = '{5}') ",
                            TDepartmentEmployeeRelationDefine.OrganCode, EscapeFilterValue(AOrganCode),
                            TDepartmentEmployeeRelationDefine.DepartmentCode, EscapeFilterValue(ADepartmentCode),
                            TDepartmentEmployeeRelationDefine.PostCode, EscapeFilterValue(ADeptPostCode));

            DataRow[] _rows = m_DataTable.Select(_filter, "", DataViewRowState.CurrentRows);
            if (_rows.Length == 0)
            {
                CDeptEmployeeRelationCS _svc = FindService();
                if (_svc != null)
                {
                    ExDataTable _data = _svc.QueryEmpByDeptPost(AOrganCode, ADepartmentCode, ADeptPostCode);
                    FillData(_data, AList);
                }
            }
            else
            {
                foreach (DataRow _row in _rows)
                {
                    Result = GetObject(_row);
                    AList.Add(Result);
                }
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="AOrganCode">单位代码</param>
        /// <param name="AEmployeeCode">人员代码</param>
        /// <param name="AList">部门职位列表</param>
        public void GetDeptPostList(string AOrganCode, string AEmployeeCode, ref CDeptEmployeeList AList)
        {
            if (AList == null)
            {
                AList = new CDeptEmployeeList();
            }
            else
            {
                AList.Clear();
            }

            CDeptEmployee Result = null;
            // Filters by employee rather than department, so the result lists every department and
            // post link of one employee in the organisation.
            string _filter = string.Format("{0} = '{1}' and {2} = '{3}'",
                            TDepartmentEmployeeRelationDefine.OrganCode, EscapeFilterValue(AOrganCode),
                            TDepartmentEmployeeRelationDefine.EmployeeCode, EscapeFilterValue(AEmployeeCode));

            DataRow[] _rows = m_DataTable.Select(_filter, "", DataViewRowState.CurrentRows);
            if (_rows.Length == 0)
            {
                CDeptEmployeeRelationCS _svc = FindService();
                if (_svc != null)
                {
                    ExDataTable _data = _svc.QueryDeptByEmployee(AOrganCode, AEmployeeCode);
                    FillData(_data, AList);
                }
            }
            else
            {
                foreach (DataRow _row in _rows)
                {
                    Result = GetObject(_row);
                    AList.Add(Result);
                }
            }
        }

        /// <summary>
        /// 移除部门职位人员
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="ADeptCode"></param>
        /// <param name="APostCode"></param>
        /// <param name="AEmployeeCode"></param>
        /// <returns></returns>
        public bool RemoveDept(string AOrganCode, string ADeptCode, string APostCode, string AEmployeeCode)
        {
            bool Result = false;
            // Relies on FindDeptEmployee, so only links present in the local table can be removed.
            // Returns false when none matches, otherwise the result of Delete.
            CDeptEmployee _dept = FindDeptEmployee(AOrganCode, ADeptCode, APostCode, AEmployeeCode);
            if (_dept!= null)
            {
                Result = Delete(_dept);
            }
            return Result;
        }
    }
}
