/*
 * Finds a department-post definition from organization, department and post codes.
 */
namespace TalbeRex
{
    //使用接口定义查询部门-岗位的服务。
    public interface IQueryDeptPostSvc
    {
        CDeptPostDefine FindDeptPost(string AOrganCode, string ADeptCode, string APostCode);
    }
}
