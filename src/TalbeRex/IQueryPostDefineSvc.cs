/*
 * Fetches one post definition by organization code and post code.
 */
namespace TalbeRex
{ 
   //使用接口定义查询岗位定义的服务。
    public interface IQueryPostDefineSvc
    {
       CPostDefine QueryPostDefine(string AOrganCode, string APostCode); 
    }
}
