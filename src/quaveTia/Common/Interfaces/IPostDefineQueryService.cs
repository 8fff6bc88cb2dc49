/*
 * Declares a post define query service that adds no members to its base interfaces.
 */
namespace quaveTia.Common.Interfaces
{
	public interface IPostDefineQueryService : IBaseOrganQueryService, IBaseQueryService, IService
	{
	}
}
