namespace Albelia.PartPlatform.Common
{
}
