/*
 * Color price and color sort contracts: sorts carry string IDs, and IColorQueryService finds a
 * color price by its color code string.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IColorPrice
	{
		string Name { get; }
	}

	public interface IColorPriceList
	{
	}

	public interface IColorSort
	{
		string ID { get; }
	}

	public interface IColorSortList
	{
	}

	public interface IColorSortManager
	{
	}

	public interface IColorQueryService
	{
		IColorPrice FindColor(string AColorCode);
	}
}
