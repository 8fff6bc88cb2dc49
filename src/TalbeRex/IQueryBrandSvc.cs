/*
 * Looks up a brand definition by its ID string, returning a CBrandDefine.
 */
namespace TalbeRex
{ 
    //查询解决方案定义信息的接口。
    public interface IQueryBrandSvc
    {
        CBrandDefine QueryBrand(string ABrandID); 
    }
}
