/*
 * Empty interface for a fact argument node; it declares no members.
 */
namespace Albelia.PartPlatform.Client.ExpertSystem
{
    public interface IFactArgNode
    {
    }
}
