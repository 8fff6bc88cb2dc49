/*
 * Contract for creating a part from a class name, with the part passed out and the outcome
 * returned as a bool.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartStreamReader
    {
        bool CheckAndCreatePart(string AClassName, out IPart APart);
    }
}
