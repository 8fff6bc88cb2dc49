/*
 * Declares an interface with no members to implement.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IConditionExpression
    {
    }
}
