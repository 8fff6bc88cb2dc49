/*
 * Plain structs for departments, posts, and the pairing of a post with a department, all keyed by
 * organization code. A department's ParentCode names another department, so departments form a
 * tree inside each organization.
 */
namespace TalbeRex
{
    //使用结构定义部门定义信息。
    public struct SDepartmentDefine
    {
        //所属组织代码。
        public string OrganCode;
        //上级部门代码。
        public string ParentCode;
        //部门代码。
        public string DepartmentCode;
        public string Name;
        public string Remark;
    }

    //使用结构定义部门-岗位定义信息。
    public struct SDeptPostDefine
    {
        public string OrganCode;
        public string DepartmentCode;
        public string PostCode;
        /// <summary>
        /// PostName is carried on the pairing itself next to PostCode; nothing here keeps it
        /// aligned with the post definition's Name.
        /// </summary>
        public string PostName;
        public string Remark;
    }

    //使用结构定义岗位定义信息。
    public struct SPostDefine
    {
        public string OrganCode;
        public string PostCode;
        public string Name;
        public string Remark;
    }
}
