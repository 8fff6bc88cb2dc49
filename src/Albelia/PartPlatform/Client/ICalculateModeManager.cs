/*
 * Calculate mode contracts; a calculate mode exposes only a read-only numeric ID.
 */
namespace Albelia.PartPlatform.Client
{
	public interface ICalculateMode
	{
		long ID { get; }
	}

	public interface ICalculateModeManager
	{
	}
}
