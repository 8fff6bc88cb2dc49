/*
 * Declares two per-document audit actions, abandon and submit, each returning a boolean result.
 */
namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 订单生成时，校验接口
    /// </summary>
    public interface IOrderAuditProvider
    {
        bool AbandonToAudit(IPartDocument APartDoc);

        bool ToAuditOrder(IPartDocument APartDoc);
    }
}
