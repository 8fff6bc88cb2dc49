/*
 * Plain value structs that pair a role code with a department, or with a whole organization, each
 * carrying display names beside the codes.
 */
using System.Windows.Forms;

namespace TalbeRex
{
    //使用结构定义部门-角色定义信息。
    public struct SDeptRoleDefine
    {
        public string OrganCode;
        public string DepartmentCode;
        public int RoleCode;

        public string DeptName;
        public string RoleName;
    }

    //使用结构定义组织-角色定义信息。
    public struct SOrganRoleDefine
    {
        public string OrganCode;
        public int RoleCode;

        public string OrganName;
        public string RoleName;
    }
}
