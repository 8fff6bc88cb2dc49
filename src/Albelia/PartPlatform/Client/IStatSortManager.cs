/*
 * Declares stat sorts and items, each with a read-only ID and each item with its sort; the list
 * and managers declare no members.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IStatSort
	{
		string ID { get; }
	}

	public interface IStatSortManager
	{
	}

	public interface IStatItem
	{
		string ID { get; }
		IStatSort Sort { get; }
	}

	public interface IStatItemList
	{
	}

	public interface IStatItemManager
	{
	}
}
