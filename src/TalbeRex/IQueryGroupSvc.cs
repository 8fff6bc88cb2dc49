/*
 * Fetches a user group definition by organization code and numeric group code.
 */
namespace TalbeRex
{ 
    //使用接口定义用户组的信息查询服务。
    public interface IQueryGroupSvc
    {
        CUserGroupDefine QueryUserGroup(string AOrganCode, long UserGroupCode);
    }
}
