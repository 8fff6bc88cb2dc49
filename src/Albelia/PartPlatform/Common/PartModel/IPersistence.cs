/*
 * Contract for an object that persists itself through an IStream and returns an int.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IPersistence
    {
        int PersistenceObject(IStream CurStream);
    }
}
