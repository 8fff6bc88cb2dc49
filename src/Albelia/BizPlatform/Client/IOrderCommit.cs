/*
 * Declares referring an order by its ID and deleting one by organ code and order ID.
 */
namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 文档保存接口,升级时主要调用保存文档接口
    /// </summary>
    public interface IOrderCommit
    {
        bool ReferOrder(string AOrderID);
        bool DeleteOrder(string AOrganCode, string AOrderID);

    }
}
