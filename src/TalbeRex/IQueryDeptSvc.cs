/*
 * Lists an organization's child departments under a parent, or finds one department by code.
 */
namespace TalbeRex
{ 
    //使用接口定义部门的信息查询服务。
    public interface IQueryDeptSvc
    {
        CDepartmentList GetChildList(string AOrganCode, string AParentDeptCode); 

        CDepartmentDefine FindDepartment(string AOrganCode, string ADeptCode);
    }
}
