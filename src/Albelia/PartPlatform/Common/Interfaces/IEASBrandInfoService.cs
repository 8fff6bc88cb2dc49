namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>
	/// 品牌信息服务接口：远程服务器的品牌下载服务
	/// </summary>
	public interface IEASBrandInfoService : IBrandDownloadService
	{
	}
}
