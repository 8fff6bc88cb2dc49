namespace Albelia.PartPlatform.Common.ExpertSystem
{
    public interface IBrandFactHelper
    {
    }
}
