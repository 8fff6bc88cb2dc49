/*
 * Component sort contracts forming a tree: each sort names its parent through a settable
 * ParentSortID.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IComponentSort
	{
		string ID { get; }
		string ParentSortID { get; set; }
		IComponentSort ParentSort { get; }
	}

	public interface IComponentSortList
	{
	}

	public interface IComponentSortManager
	{
	}
}
