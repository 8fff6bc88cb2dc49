namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 本地授权品牌查询服务接口
	/// </summary>
	public interface ILocalAccountBrandQueryService : IAccountBrandQueryService
	{
	}
}
