/*
 * Fetches a user definition within an organization, either by account code or by user ID.
 */
namespace TalbeRex
{ 
    //查询个人用户服务接口。
    public interface IQueryUserSvc
    {
        CUserDefine QueryUserDefineByAccount(string AOrganCode, string AccountCode);

        CUserDefine QueryUserDefineByID(string AOrganCode, string AUserID);
    }
}
