/*
 * Fetches a right object definition by its numeric code alone, with no organization code.
 */
namespace TalbeRex
{ 
    //查询权限对象的服务。
    public interface IQueryRightObjectSvc
    {
        CRightObjectDefine QueryRightObject(long ARightObjectCode); 
    }
}
