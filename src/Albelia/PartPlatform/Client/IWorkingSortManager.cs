/*
 * Declares a working sort with only a read-only ID, and a manager with no members.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IWorkingSort
	{
		string ID { get; }
	}

	public interface IWorkingSortManager
	{
	}
}
