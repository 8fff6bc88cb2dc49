/*
 * Declares three property keyword interfaces, none of which has members.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IPropKeyword
	{
	}

	public interface IPropKeywordList
	{
	}

	public interface IPropKeywordManager
	{
	}
}
