namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// The part platform (028 CPartPlatform) a brand's colour services are handed; 013 calls none of
	/// its members. 028 declares it in full.
	/// </summary>
	public interface IPartPlatform
	{
	}
}
