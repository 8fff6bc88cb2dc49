/*
 * Represents one post within a department of an organisation, reading and writing its codes
 * through the inherited Row, and manages two child collections for that post: the employees
 * assigned to it and the roles granted to it. Each collection is a local list filled from its
 * relation manager on the first Query call and then kept in step by the Add and Delete methods.
 * Add methods get a new relation item from the manager, stamp it with this post's organisation,
 * department and post codes, and append it to the list. CancelEdit and Refresh clear the load
 * flags so the next Query reads from the managers again.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{        
    /// <summary>
    /// 部门岗位定义
    /// </summary>
    public class CDeptPostDefine : CBaseControllerEx
    {
        /// <summary>
        /// Relation manager that creates, finds, deletes and lists the department-post-employee
        /// items; when it is null, the null-checked methods below return null or false.
        /// </summary>
        private CDeptEmployeeRelationManager m_DeptPostSvc;
        private CRolePostRelationManager m_RolePostSvc;
        /// <summary>
        /// Local cache of this post's employee relations; the full constructor creates it so Add
        /// can append before any Query.
        /// </summary>
        private CDeptEmployeeList m_EmployeeList;
        private CRolePostList m_RolePostList;
        /// <summary>
        /// Set once QueryDeptEmployee has run, even when no manager was there, so later calls
        /// return the cached list without loading again.
        /// </summary>
        private bool m_IsLoadedEmployee = false;
        private bool m_IsLoadedRole = false;

        /// <summary>
        /// 机构编码
        /// </summary>
        public string OrganCode
        {
            // ToString on the cell means a DBNull value reads back as an empty string.
            get { return Row[CBaseOrganDefine.OrganCode].ToString(); }
            set { Row[CBaseOrganDefine.OrganCode] = value; }
        }

        /// <summary>
        /// RID
        /// </summary>
        public Int64 RID
        {
            get { return ExConvert.ToInt64(Row[CBaseOrganDefine.RID]); }
            set { Row[CBaseOrganDefine.RID] = value; }
        }

        /// <summary>
        /// SN
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row[CBaseOrganDefine.SN]); }
            set { Row[CBaseOrganDefine.SN] = value; }
        }

        /// <summary>
        /// 部门编码
        /// </summary>
        public string DepartmentCode
        {
            get { return Row[TDepartmentPostDefine.DepartmentCode].ToString(); }
            set { Row[TDepartmentPostDefine.DepartmentCode] = value; }
        }
        /// <summary>
        /// 岗位编码
        /// </summary>
        public string PostCode
        {
            get { return Row[TDepartmentPostDefine.PostCode].ToString(); }
            set { Row[TDepartmentPostDefine.PostCode] = value; }
        }

        public string Remark
        {
            get { return Row[CBaseOrganDefine.Remark].ToString(); }
            set { Row[CBaseOrganDefine.Remark] = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CDeptPostDefine()
            : base()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CDeptPostDefine(ISysConfigRole ASysConfigRole
            , CDeptEmployeeRelationManager ADeptPostSvc
            , CRolePostRelationManager APostRoleRelationService)
            : base()
        {
            m_DeptPostSvc = ADeptPostSvc;
            m_RolePostSvc = APostRoleRelationService;
            m_RolePostList = new CRolePostList();
            m_EmployeeList = new CDeptEmployeeList();
        }

        /// <summary>
        /// 添加员工定义
        /// </summary>
        /// <param name="AEmployeeDefine">员工定义实例</param>
        /// <returns>部门员工实例</returns>
        public CDeptEmployee AddEmployee(CEmployeeDefine AEmployeeDefine)
        {
            // Returns null when there is no relation manager or it yields no item; otherwise
            // AEmployeeDefine must be non-null, since its EmployeeCode is read.
            CDeptEmployee loRet = null;
            if (m_DeptPostSvc != null)
            {
                loRet = m_DeptPostSvc.CreateItem();
                if (loRet != null)
                {
                    // The new item takes this post's three codes, so it points back at the post
                    // that created it.
                    loRet.OrganCode = OrganCode;
                    loRet.DepartmentCode = DepartmentCode;
                    loRet.PostCode = PostCode;
                    loRet.EmployeeCode = AEmployeeDefine.EmployeeCode;
                    // Appended to the cached list that QueryDeptEmployee returns.
                    m_EmployeeList.Add(loRet);
                }
            }
            return loRet;
        }

        /// <summary>
        /// 添加员工定义
        /// </summary>
        /// <param name="AEmployeeCode">员工定义编码</param>
        /// <returns>部门员工实例</returns>
        public CDeptEmployee AddEmployee(string AEmployeeCode)
        {
            CDeptEmployee loRet = null;
            // The employee is looked up by OrganCode only, not by department or post, so any
            // employee of the organisation can be assigned; returns null when none is found.
            CEmployeeDefine loEmployeeDefine = FindEmployee(AEmployeeCode);
            if (loEmployeeDefine != null)
            {
                loRet = AddEmployee(loEmployeeDefine);
            }
            return loRet;
        }

        /// <summary>
        /// 删除部门岗位下的员工定义
        /// </summary>
        /// <param name="ADeptEmployee">员工定义实例</param>
        /// <returns>true表示成功,否则记录引发的异常</returns>
        public bool DeleteEmployee(CDeptEmployee ADeptEmployee)
        {
            bool lbRet = false;
            if (m_DeptPostSvc != null)
            {
                // The cache entry is removed only after the manager reports a successful delete;
                // on false the list is left unchanged.
                lbRet = m_DeptPostSvc.Delete(ADeptEmployee);
                if (lbRet)
                {
                    m_EmployeeList.Remove(ADeptEmployee);
                }
            }
            return lbRet;
        }

        /// <summary>
        /// 删除部门岗位下的员工定义
        /// </summary>
        /// <param name="AEmployeeCode">员工定义编码</param>
        /// <returns>true表示成功,否则记录引发的异常</returns>
        public bool DeleteEmployee(string AEmployeeCode)
        {
            bool lbRet = false;
            // The relation is found by organisation, department, post and employee code; when
            // there is no such relation, nothing is deleted and false is returned.
            CDeptEmployee loDeptPost = FindDeptEmployee(AEmployeeCode);
            if (loDeptPost != null)
            {
                lbRet = DeleteEmployee(loDeptPost);
            }
            return lbRet;
        }

        /// <summary>
        /// 查找员工定义
        /// </summary>
        /// <param name="AEmployeeCode">员工定义编码</param>
        /// <returns>员工定义实例</returns>
        public CEmployeeDefine FindEmployee(string AEmployeeCode)
        {
            CEmployeeDefine loRet = null;
            if (m_DeptPostSvc != null)
            {
                loRet = m_DeptPostSvc.FindEmployeeDefine(OrganCode, AEmployeeCode);
            }
            return loRet;
        }

        /// <summary>
        /// 查找部门员工
        /// </summary>
        /// <param name="AEmployeeCode">员工定义编码</param>
        /// <returns>部门员工实例</returns>
        public CDeptEmployee FindDeptEmployee(string AEmployeeCode)
        {
            CDeptEmployee loRet = null;
            if (m_DeptPostSvc != null)
            {
                loRet = m_DeptPostSvc.FindDeptEmployee(OrganCode, DepartmentCode, 
                    PostCode, AEmployeeCode);
            }
            return loRet;
        }

        /// <summary>
        /// 查询员工列表
        /// </summary>
        public CDeptEmployeeList QueryDeptEmployee()
        {
            // The manager fills m_EmployeeList through ref on the first call only; later calls
            // return the same cached list, including items added or removed since.
            if (!m_IsLoadedEmployee)
            {
                if (m_DeptPostSvc != null)
                {
                    m_DeptPostSvc.GetEmployeeListByDeptPost(OrganCode, DepartmentCode
                        , PostCode, ref m_EmployeeList);
                }
                m_IsLoadedEmployee = true;
            }
            return m_EmployeeList;
        }

        /// <summary>
        /// 添加角色定义
        /// </summary>
        /// <param name="ARole">角色定义实例</param>
        /// <returns>角色实例</returns>
        public CPostRole AddRole(CRoleDefine ARole)
        {
            // Same pattern as AddEmployee: null when there is no role manager or no item, and
            // otherwise ARole must be non-null, since its Code is read.
            CPostRole loRet = null;
            if (m_RolePostSvc != null)
            {
                loRet = m_RolePostSvc.CreateItem();
                if (loRet != null)
                {
                    loRet.OrganCode = OrganCode;
                    loRet.DepartmentCode = DepartmentCode;
                    loRet.PostCode = PostCode;
                    loRet.RoleCode = ARole.Code;
                    m_RolePostList.Add(loRet);
                }
            }
            return loRet;
        }

        /// <summary>
        /// 添加角色定义
        /// </summary>
        /// <param name="ARoleCode">角色编码</param>
        /// <returns>角色实例</returns>
        public CPostRole AddRole(Int64 ARoleCode)
        {
            CPostRole loRet = null;
            // Requires m_RolePostSvc from the full constructor; the role definition is looked up
            // by role code alone, without the organisation.
            CRoleDefine loRoleDefine = m_RolePostSvc.FineRoleDefine(ARoleCode);
            if (loRoleDefine != null)
            {
                loRet = AddRole(loRoleDefine);
            }
            return loRet;
        }

        /// <summary>
        /// 删除角色定义
        /// </summary>
        /// <param name="ARole">角色实例</param>
        /// <returns>true表示成功,否则记录引发的异常</returns>
        public bool DeleteRole(CPostRole ARole)
        {
            bool lbRet = false;
            if (m_RolePostSvc != null)
            {
                // As with employees, the role leaves the cache only after the manager reports a
                // successful delete.
                lbRet = m_RolePostSvc.Delete(ARole);
                if (lbRet)
                {
                    m_RolePostList.Remove(ARole);
                }
            }
            return lbRet;
        }

        /// <summary>
        /// 删除角色定义
        /// </summary>
        /// <param name="ARoleCode">角色编码</param>
        /// <returns>true表示成功,否则记录引发的异常</returns>
        public bool DeleteRole(Int64 ARoleCode)
        {
            bool lbRet = false;
            // Returns false when this post has no relation to the given role code.
            CPostRole loPostRole = FindPostRole(ARoleCode);
            if (loPostRole != null)
            {
                lbRet = DeleteRole(loPostRole);
            }
            return lbRet;
        }

        /// <summary>
        /// 查找角色定义
        /// </summary>
        /// <param name="ARoleCode">角色编码</param>
        /// <returns>角色实例</returns>
        public CPostRole FindPostRole(Int64 ARoleCode)
        {
            CPostRole loRet = null;
            if (m_RolePostSvc != null)
            {
                loRet = m_RolePostSvc.FindPostRole(OrganCode, DepartmentCode, PostCode, ARoleCode);
            }
            return loRet;
        }

        /// <summary>
        /// 查询角色列表
        /// </summary>
        public CRolePostList QueryRoleList()
        {
            // Same one-time load as QueryDeptEmployee, using the role manager and m_IsLoadedRole.
            if (!m_IsLoadedRole)
            {
                if (m_RolePostSvc != null)
                {
                    m_RolePostSvc.GetRoleList(OrganCode, DepartmentCode, PostCode
                        , ref m_RolePostList);
                }
                m_IsLoadedRole = true;
            }
            return m_RolePostList;
        }

        /// <summary>
        /// The base edit is cancelled first, then both child managers are cancelled and their load
        /// flags cleared, so the next Query calls reload instead of returning the cached lists.
        /// </summary>
        public override void CancelEdit()
        {
            base.CancelEdit();
            m_IsLoaded = false;
            CancelEmployeeEdit();
            CancelRoleEdit();
        }

        public void CancelEmployeeEdit()
        {
            // Clearing the flag makes the next QueryDeptEmployee reload; the manager is called
            // directly, so it must have been supplied.
            m_IsLoadedEmployee = false;
            m_DeptPostSvc.CancelEdit();
        }

        public void CancelRoleEdit()
        {
            // Clearing the flag makes the next QueryRoleList reload; the role manager must have
            // been supplied.
            m_IsLoadedRole = false;
            m_RolePostSvc.CancelEdit();
        }

        /// <summary>
        /// Mirrors CancelEdit: base refresh first, then both child collections are refreshed and
        /// marked for reload.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            m_IsLoaded = false;
            RefreshEmployee();
            RefreshRole();
        }

        public void RefreshEmployee()
        {
            m_IsLoadedEmployee = false;
            m_DeptPostSvc.Refresh();
        }

        public void RefreshRole()
        {
            m_IsLoadedRole = false;
            m_RolePostSvc.Refresh();
        }

        /// <summary>
        /// Copies only PostCode and Remark from the source; the organisation, department, RID and
        /// SN keep their current values.
        /// </summary>
        public void ConvertDataToObject(SDeptPostDefine ASource)
        {
            PostCode = ASource.PostCode;
            Remark = ASource.Remark;
        }
    }
}
