/*
 * Describes organizations: a struct for an organization kind, a struct for an organization node
 * that names its parent by code, and an editable organization interface that owns departments and
 * posts. Departments and posts follow a create-then-save order. CreateDepartment or
 * CreatePostDefine hands back a new object. SaveDepartment or SavePostDefine takes no argument, so
 * it acts on the object created just before it. Deletion takes the object itself, and the Query
 * methods return the current lists.
 */
using System.Windows.Forms;

using quaveTia.Common;

namespace TalbeRex
{
    public struct SOrganKind
    {
        public string KindCode;
        public string Name;
        public string Remark;
    }

    //组织机构的结构类型。
    public struct SOrganDefine
    {
        public string KindCode;
        public string Name;//组织结构的名称。
        public string OrganCode;
        /// <summary>
        /// ParentCode holds another organization's OrganCode, so these records form a tree.
        /// </summary>
        public string ParentCode;
        public string Remark;
    }

    //组织机构的定义接口。
    public interface IOrganDefine
    {
        long SN
        {//组织结构的编号。
            get;
            set;
        }
        string KindCode
        {//组织结构的类型。
            get;
            set;
        }
        string Name
        {//组织结构的名称。
            get;
            set;
        }
        string OrganCode
        {//组织结构的组织代码。
            get;
            set;
        }
        string ParentCode
        {//上级组织代码。
            get;
            set;
        }
        string Remark
        {//备注信息。
            get;
            set;
        }
        //新建部门。
        CDepartmentDefine CreateDepartment(string AParentDeptCode);
        //保存当前新建部门。
        bool SaveDepartment();
        //删除部门。
        bool DeleteDepartment(CDepartmentDefine ADepartment);

        //创建岗位定义信息。 
        CPostDefine CreatePostDefine();
        //保存当前创建的岗位定义信息。 
        bool SavePostDefine();
        //删除岗位定义信息。 
        bool DeletePostDefine(CPostDefine APostDefine);

        //部门定义信息列表。
        CDepartmentList QueryDepartmentList();

        //岗位定义信息列表。
        CPostDefineList QueryPostDefineList();

        /// <summary>
        /// Refresh and CancelEdit take no arguments and return nothing, so any result shows only
        /// through the object's properties.
        /// </summary>
        void Refresh();
        void CancelEdit();
    }

}
