/*
 * Component price contracts: a price carries a numeric ID and component code, and IComponentList
 * holds prices by index.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IComponentPrice
	{
		long ID { get; }
		string ComponentCode { get; }
	}

	public interface IComponentList
	{
		int Count { get; }
		IComponentPrice this[int AIndex] { get; }
		void Add(IComponentPrice APrice);
	}

	public interface IComponentPriceManager
	{
	}
}
