namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IBaseBrandPublishService
    {
    }
}
