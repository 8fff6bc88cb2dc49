/*
 * Combines IBasePublishService and paged querying into one contract without adding members.
 */
namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IBaseBrandPublishService : IBasePublishService, quaveTia.Common.Interfaces.IPagingQueryService
    {
    }
}
