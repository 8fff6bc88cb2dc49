/*
 * Defines employee data: a struct for an employee record, a struct linking an employee to a post
 * in a department of an organization, and an editable employee interface. The interface manages
 * the employee's department-post links: AddDeptPost builds a link from a department-post
 * definition, RemoveDeptPost takes such a link back, and QueryDeptPost lists the current ones.
 */
using System.Windows.Forms;

using quaveTia.Common;

namespace TalbeRex
{
    //使用结构定义人员定义信息。
    public struct SEmployeeDefine
    { 
         //所属组织代码。
        public string OrganCode;
        //人员代码。
        public string EmployeeCode;

        public string Name;
        public string Remark;
    }

   //使用结构定义岗位人员定义信息。
    public struct SDeptEmployeeDefine
    { 
         //所属组织代码。
        public string OrganCode;

        //所属部门代码。
        public string DepartmentCode;

        //岗位代码。
        public string PostCode;

        //人员代码。
        public string EmployeeCode;

        /// <summary>
        /// The name fields are display text for the codes above; the struct neither fills nor
        /// checks them.
        /// </summary>
        public string DepartmentName;
    

        public string PostName;
     

        public string EmployeeName;
    }

    //使用接口定义人员定义信息。
    public interface IEmployeeDefine
    {
        /// <summary>
        /// RID and SN are numeric identifiers kept alongside the string EmployeeCode, so a record
        /// can be found by either kind of key.
        /// </summary>
        long RID
        {
            get;
            set;
        }

        long SN
        {//人员编号。
            get;
            set;
        }
        string EmployeeCode
        {//人员代码。
            get;
            set;
        }
        string Name
        {//人员名称。
            get;
            set;
        }
        string OrganCode
        {//所属组织代码。
            get;
            set;
        }
        string Remark
        {//备注信息。
            get;
            set;
        }

        /// <summary>
        /// Returns the new employee link, which is the same object type that RemoveDeptPost later
        /// accepts.
        /// </summary>
        CDeptEmployee AddDeptPost(CDeptPostDefine ADeptPostDefine);
        //删除人员所属部门岗位信息。
        bool RemoveDeptPost(CDeptEmployee ADeptEmployee);

        //查询人员所属部门岗位信息。
        CDeptEmployeeList QueryDeptPost();

        void Refresh();
        void CancelEdit();
    }
}
