using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
	/// <summary>A brand's price data is downloaded (CBrandPriceDownLoadServiceV2 to CBrandInfoManager).</summary>
	public delegate void BrandDownLoadCompletedEvent(string ABrandID);

	/// <summary>A page of a table is downloaded (the price work thread's download).</summary>
	public delegate void DownLoadCompletedEvent(byte[] AResultData, byte[] ARequestData);

	/// <summary>The list of tables that can be sent or fetched is read.</summary>
	public delegate void RequestDataCompletedEvent(ref ExDataTable AEnableTable);
}
