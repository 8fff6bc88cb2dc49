/*
 * Looks up an application product definition by its application ID string.
 */
using Albelia.Common.Client;
namespace TalbeRex
{ 
    //查询应用产品定义的接口。
    public interface IQueryAppProductSvc
    {
        CAppDefine QueryAppProduct(string AppID);    
    }
}
