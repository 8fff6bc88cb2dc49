namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 本地授权品牌服务接口
	/// </summary>
	public interface ILocalAccountBrandService : IAccountBrandService
	{
	}
}
