/*
 * Contract for one department: identity and code fields, the organ and parent it belongs to, and
 * operations that link roles and department posts and list them.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public interface IDepartmentDefine
    {
        long RID { get;set;}
        long SN { get;set;}
        string DepartmentCode { get;set;}
        string Name { get;set;}
        string OrganCode { get;set;}
        string ParentCode { get;set;}
        string Remark { get;set;}

        /// <summary>
        /// 部门关联角色
        /// </summary>
        IDeptRole AddRole(IRoleDefine ARole);

        /// <summary>
        /// Creates a department post from a post definition; DeleteDeptPost takes such an object
        /// back.
        /// </summary>
        IDeptPostDefine CreateDeptPost(CPostDefine APostDefine);

        bool DeleteDeptPost(CDeptPostDefine ADeptPostDefine);

        /// <summary>
        /// 部门关联的岗位清单
        /// </summary>
        /// <returns></returns>
        CDeptPostList QueryDeptPostList();

        CDeptRoleList QueryRoleList();

        /// <summary>
        /// 部门取消角色
        /// </summary>
        bool RemoveRole(CDeptRole ARole);
    }
}
