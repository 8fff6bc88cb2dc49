/*
 * Empty interface for iterating fact sort items; it declares no members.
 */
namespace Albelia.PartPlatform.Client.ExpertSystem
{
    public interface IFactSortItemIterator
    {
    }
}
