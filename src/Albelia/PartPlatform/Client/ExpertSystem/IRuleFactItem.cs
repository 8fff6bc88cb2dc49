/*
 * Empty interface for a rule-fact item; it declares no members.
 */
namespace Albelia.PartPlatform.Client.ExpertSystem
{
    public interface IRuleFactItem
    {
    }
}
