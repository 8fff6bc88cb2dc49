/*
 * Empty interface for iterating argument nodes; it declares no members.
 */
namespace Albelia.PartPlatform.Client.ExpertSystem
{
    public interface IArgNodeIterator
    {
    }
}
