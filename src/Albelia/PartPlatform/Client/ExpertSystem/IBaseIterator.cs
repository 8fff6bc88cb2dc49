/*
 * Iterator contract whose Next hands back untyped objects; it can also reset.
 */
namespace Albelia.PartPlatform.Client.ExpertSystem
{
    public interface IBaseIterator
    {
        bool HasNext();
        object Next();
        void Remove();
        void ReSet();
    }
}
