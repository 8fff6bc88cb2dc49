using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：机构定义表
    /// </summary>  
    public class CBaseOrganDefine
    {
        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 机构编码:m_organ_code
        /// </summary>
        public static string OrganCode = "m_organ_code";
        /// <summary>
        /// 备注:m_remark
        /// </summary>
        public static string Remark = "m_remark";
    }

    /// <summary>
    /// 名称：机构定义表
    /// </summary>
    public class TOrganDefine : CBaseOrganDefine
    {
        /// <summary>
        /// 字段名：机构全称
        /// </summary>
        public const string FullName = "m_full_name";
        /// <summary>
        /// 字段名：简称
        /// </summary>
        public const string DisplayName = "m_display_name";
        /// <summary>
        /// 表名:"T_Organ"
        /// </summary>
        public static string TableName = "T_Organ";		
        /// <summary>
        /// 上级机构编码:m_parent_code
        /// </summary>
        public static string ParentCode = "m_parent_code";
        /// <summary>
        /// 机构名称:m_name
        /// </summary>
        public static string Name = "m_name";
        /// <summary>
        /// 机构种类编码:m_kind_code
        /// </summary>
        public static string KindCode = "m_kind_code";
        /// <summary>
        /// 地址:m_address
        /// </summary>
        public static string Address = "m_address";
    }
    /// <summary>
    /// 名称：部门定义
    /// </summary>
    public class TDepartmentDefine : CBaseOrganDefine
    {

        /// <summary>
        /// 表名:"T_Department"
        /// </summary>
        public static string TableName = "T_Department";		
        /// <summary>
        /// 上级部门编码:"m_parent_code"
        /// </summary>
        public static string ParentCode = "m_parent_code";
        /// <summary>
        /// 部门编码:"m_department_code"
        /// </summary>
        public static string DepartmentCode = "m_department_code";
        /// <summary>
        /// 部门名称:m_name
        /// </summary>
        public static string Name = "m_name";
    }
    /// <summary>
    /// 名称：部门岗位定义
    /// </summary>
    public class TDepartmentPostDefine : CBaseOrganDefine
    {

        /// <summary>
        /// 表名:"T_DepartmentPost"
        /// </summary>
        public static string TableName = "T_DepartmentPost";
        /// <summary>
        /// 部门编码:"m_department_code"
        /// </summary>
        public static string DepartmentCode = "m_department_code";
        /// <summary>
        /// 岗位编码:"m_post_code"
        /// </summary>
        public static string PostCode = "m_post_code";
    }

    /// <summary>
    /// 部门员工关系定义
    /// </summary>
    public class TDepartmentEmployeeRelationDefine
    {

        /// <summary>
        /// 表名:"T_DepartmentEmployeeRelation"
        /// </summary>
        public static string TableName = "T_DepartmentEmployeeRelation";
        /// <summary>
        /// 行标识字
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 机构编码
        /// </summary>
        public static string OrganCode = "m_organ_code";
        /// <summary>
        /// 编号
        /// </summary>
        public static string DepartmentPostID = "m_department_post_id";
        /// <summary>
        /// 部门编码
        /// </summary>
        public static string DepartmentCode = "m_department_code";
        /// <summary>
        /// 岗位编码
        /// </summary>
        public static string PostCode = "m_post_code";
        /// <summary>
        /// 员工编码
        /// </summary>
        public static string EmployeeCode = "m_employee_code";
        /// <summary>
        /// 员工姓名
        /// </summary>
        public static string EmployeeName = "m_employee_name";
        /// <summary>
        /// 部门名称
        /// </summary>
        public static string DepartmentName = "m_department_name";
        /// <summary>
        /// 岗位名称
        /// </summary>
        public static string PostName = "m_post_name";
    }

    /// <summary>
    /// 名称：员工定义
    /// </summary>
    public class TEmployeeDefine : CBaseOrganDefine
    {
        /// <summary>
        /// 表名:"T_Employee"
        /// </summary>
        public static string TableName = "T_Employee";		
        /// <summary>
        /// 部门编码:m_department_code
        /// </summary>
        public static string DepartmentCode = "m_department_code";
        /// <summary>
        /// 岗位编码:m_post_code
        /// </summary>
        public static string PostCode = "m_post_code";
        /// <summary>
        /// 员工编码:m_employee_code
        /// </summary>
        public static string EmployeeCode = "m_employee_code";
        /// <summary>
        /// 员工名称:m_name
        /// </summary>
        public static string Name = "m_name";
    }
    /// <summary>
    /// 名称：机构种类定义
    /// </summary>
    public class TOrganKindDefine
    {
        /// <summary>
        /// 表名:"T_OrganKindDefine"
        /// </summary>
        public static string TableName = "T_OrganKindDefine";		
        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 机构种类编码:m_kind_code
        /// </summary>
        public static string KindCode = "m_kind_code";
        /// <summary>
        /// 机构种类名称:m_name
        /// </summary>
        public static string Name = "m_name";
        /// <summary>
        /// 备注:m_remark
        /// </summary>
        public static string Remark = "m_remark";
    }

    /// <summary>
    /// 岗位定义
    /// </summary>
    public class TPostDefine : CBaseOrganDefine
    {
        /// <summary>
        /// 表名:"T_PostDefine"
        /// </summary>
        public static string TableName = "T_PostDefine";		
        /// <summary>
        /// 岗位编码:m_post_code
        /// </summary>
        public static string PostCode = "m_post_code";
        /// <summary>
        /// 岗位名称:m_name
        /// </summary>
        public static string Name = "m_name";
        /// <summary>
        /// 是否默认
        /// </summary>
        public static string IsDefault = "m_is_default";
    }

    /// <summary>
    /// 部门和角色关系表
    /// </summary>
    public class TRoleDeptRelationDefine : CBaseOrganDefine
    {
        /// <summary>
        /// 表名:"T_RoleDeptRelation"
        /// </summary>
        public static string TableName = "T_RoleDeptRelation";
        /// <summary>
        /// 部门编码:m_department_code
        /// </summary>
        public static string DepartmentCode = "m_department_code";
        /// <summary>
        /// 角色编码:m_role_code
        /// </summary>
        public static string RoleCode = "m_role_code";
        /// <summary>
        /// 角色名称:m_role_name
        /// </summary>
        public static string RoleName = "m_role_name";

        /// <summary>
        ///部门名称
        /// </summary>
        public static string DeptName = "m_dept_name";
    }
   

    /// <summary>
    /// 岗位和角色关系表
    /// </summary>
    public class TRolePostRelationDefine : CBaseOrganDefine
    {

        /// <summary>
        /// 表名:"T_RolePostRelation"
        /// </summary>
        public static string TableName = "T_RolePostRelation";
        /// <summary>
        /// 部门编码:m_department_code
        /// </summary>
        public static string DepartmentCode = "m_department_code";
        /// <summary>
        /// 岗位
        /// </summary>
        public static string PostCode = "m_post_code";
        /// <summary>
        /// 角色
        /// </summary>
        public static string RoleCode = "m_role_code";

        /// <summary>
        /// 角色名称:m_role_name
        /// </summary>
        public static string RoleName = "m_role_name";

        /// <summary>
        /// 岗位名称
        /// </summary>
        public static string PostName = "m_post_name";
    }
}
