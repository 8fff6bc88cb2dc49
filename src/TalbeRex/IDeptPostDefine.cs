/*
 * Contract for a post placed in a department of an organ: identity and code fields, plus
 * operations that add or remove employees and roles, list them, and refresh or cancel edits.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public interface IDeptPostDefine
    {
        long RID { get; set;}

        long SN { get; set;}

        string DepartmentCode { get;set;}
        string OrganCode { get;set;}
        string PostCode { get; set;}
        string Remark { get; set;}

        // 机构员工
        /// <summary>
        /// 增加一个员工
        /// </summary>
        /// <param name="AEmployeeDefine">员工定义</param>
        CDeptEmployee AddEmployee(CEmployeeDefine AEmployeeDefine);

        /// <summary>
        /// 移除一个员工
        /// </summary>
        /// <param name="ADeptEmployee">员工对象</param>
        /// <returns></returns>
        bool RemoveEmployee(CDeptEmployee ADeptEmployee);

        /// <summary>
        /// Role links here are post roles, and QueryRoleList returns them as a CRolePostList.
        /// </summary>
        CPostRole AddRole(CRoleDefine ARole);

        bool RemoveRole(CPostRole ARole);

        CDeptEmployeeList QueryDeptEmployee();

        /// <summary>
        /// 查找部门中当前岗位可以访问的角色关联
        /// </summary>
        CRolePostList QueryRoleList();

        void Refresh();

        void CancelEdit();
    }
}
