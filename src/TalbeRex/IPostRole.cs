/*
 * Links a post in a department of an organization to a role, both as a plain struct and as an
 * interface with settable codes, identifiers and display names.
 */
using System.Windows.Forms;  

namespace TalbeRex
{
    //使用结构定义岗位-角色定义信息。
    public struct SPostRoleDefine
    {
        public string OrganCode;
        public string DepartmentCode;
        public string PostCode;
        /// <summary>
        /// RoleCode is long here, while SRoleDefine, SGroupRoleDefine and the department and
        /// organization role structs use int, so copying into those needs a narrowing conversion.
        /// </summary>
        public long RoleCode;

        public string PostName;
        public string RoleName;
    }

    //部门-角色关系接口。
    public interface IPostRole
    {
        /// <summary>
        /// RID and SN are two separate numeric identifiers, apart from the composite key of
        /// organization, department, post and role codes.
        /// </summary>
        long RID
        {
            get;
            set;
        }

        long SN
        {//编号。
            get;
            set;
        }

        string OrganCode
        {//所属组织代码。
            get;
            set;
        }

        string DepartmentCode
        {//所属部门代码。
            get;
            set;
        }

        string PostCode
        {//岗位代码。
            get;
            set;
        }

        long RoleCode
        {//角色代码。
            get;
            set;
        }

        string PostName
        {//岗位名称。
            get;
            set;
        }

        string RoleName
        {//角色名称。
            get;
            set;
        }
    }
}
