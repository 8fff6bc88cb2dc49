/*
 * Adjust-size contracts; only the size info exposes anything, a read-only numeric ID.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IAdjustSizeInfo
	{
		long ID { get; }
	}

	public interface IAdjustSizeItem
	{
	}

	public interface IAdjustSizeItemList
	{
	}

	public interface IAdjustSizeManager
	{
	}
}
