/*
 * Bill and bill list contracts, both empty interfaces without members.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IBill
	{
	}

	public interface IBillList
	{
	}
}
