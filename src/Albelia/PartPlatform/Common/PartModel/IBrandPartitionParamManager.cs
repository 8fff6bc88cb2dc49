/*
 * Declares an empty interface, so implementers take on no members.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public interface IBrandPartitionParamManager
    {
    }
}
