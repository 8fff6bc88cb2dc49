/*
 * Fetches a role definition by numeric role code, with no organization argument.
 */
namespace TalbeRex
{ 
    //查询角色定义信息的接口。
    public interface IQueryRoleSvc
    {
        CRoleDefine QueryRole(long ARoleCode); 
    }
}
