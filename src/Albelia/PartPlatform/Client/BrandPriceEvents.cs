using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
	/// <summary>A price commit or publish has ended (the price work threads).</summary>
	public delegate void CommitPriceCompletedEvent();

	/// <summary>Hands the price data of the enabled tables of a brand on (CBrandPriceManager.OnGetPriceData).</summary>
	public delegate void GetPricePublishDataEvent(string ABrandID, ExDataTable AEnableTable, out byte[] AData);
}
