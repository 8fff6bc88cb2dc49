using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// The brands whose prices are kept (013 CRemoteBrandInfoManager, the brand price tool's brand
	/// list): CPriceBrandInfoManager.
	/// </summary>
	public interface IPriceBrandInfoService : IService
	{
		byte[] GetBrandList(ref byte[] ASysData);
	}

	/// <summary>
	/// The price grades of a brand's colours in a sort, as the business side holds them (013
	/// CColorService): CColorPriceManager.
	/// </summary>
	public interface IBizColorPriceQueryService : IService
	{
		byte[] GetList(string ABrandID, string ASortID, ref byte[] ASysData);
	}

	/// <summary>
	/// The adjust-size items of a brand (013 CComponentPriceServiceFactory); the items are saved
	/// with their modes (IAdjustSizeModeService.BatchSave) and read through
	/// IAdjustSizeDetailQueryService: CAdjustSizeDetailManager.
	/// </summary>
	public interface IAdjustSizeDetailService : IService
	{
	}

	/// <summary>The local twin, which the local price service set asks for.</summary>
	public interface ILocalAdjustSizeDetailService : IAdjustSizeDetailService
	{
	}
}
