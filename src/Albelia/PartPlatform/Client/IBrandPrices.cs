/*
 * Brand price contracts; only IBrandPrice exposes a member, a string brand ID.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IBrandPriceApp
	{
	}

	public interface IBrandPrices
	{
	}

	public interface IBrandPrice
	{
		string BrandID { get; }
	}
}
