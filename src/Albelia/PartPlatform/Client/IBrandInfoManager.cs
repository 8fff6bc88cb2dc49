/*
 * Answers brand questions keyed by a brand ID string, including returning SBrandInfo.
 */
namespace Albelia.PartPlatform.Client
{
	public interface IBrandInfoManager
	{
		bool CheckRights(string ABrandID);
		Albelia.PartPlatform.Common.SBrandInfo FindBrandInfo(string ABrandID);
		bool IsPrivateBrand(string ABrandID);
	}
}
