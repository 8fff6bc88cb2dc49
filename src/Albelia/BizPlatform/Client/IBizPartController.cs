/*
 * Declares creating a concrete CBizPart for a document area and saving a quote part.
 */
namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 报价零件控制器接口
    /// </summary>
    public interface IBizPartController
    {
        CBizPart CreateBizPart(IDocumentArea Area);
        bool SaveBizPart(IBizPart ABizPart);
    }
}
