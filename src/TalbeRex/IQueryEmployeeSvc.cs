/*
 * Fetches one employee definition by organization code and employee code.
 */
namespace TalbeRex
{
    //查询人员定义信息的接口。
    public interface IQueryEmployeeSvc
    {
        CEmployeeDefine QueryEmployee(string AOrganCode, string AEmployeeCode); 
    }
}
