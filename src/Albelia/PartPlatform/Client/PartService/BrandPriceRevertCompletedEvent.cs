namespace Albelia.PartPlatform.Client.PartService
{
	/// <summary>A brand's component prices are read back from the server (the price work thread's revert).</summary>
	public delegate void BrandPriceRevertCompletedEvent(byte[] AData);
}
