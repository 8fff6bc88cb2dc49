/*
 * Declares an empty interface that requires nothing of implementers.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPartPersistentStream
    {
    }
}
