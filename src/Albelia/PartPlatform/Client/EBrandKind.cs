namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// A brand's kind (CBrandPrice.BrandKind): the owner's brand, a private brand, or a published
	/// brand priced locally.
	/// </summary>
	public enum EBrandKind
	{
		Owner,
		Priver,
		Publish
	}
}
