/*
 * Pairs a user group with a role inside one organization.
 */
using System.Windows.Forms;  

namespace TalbeRex
{
    //使用结构定义用户组-角色定义信息。
    public struct SGroupRoleDefine
    {
        public string OrganCode;
        public long UserGroupCode;
        public int RoleCode;
    }
}
