/*
 * Declares a single lookup that returns one customer for a given ID.
 */
namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 客户查询接口
    /// </summary>
    public interface IQueryCustomerSvc
    {
        ICustomer QueryCustomerByID(string ACumstomerID);
    }
}
