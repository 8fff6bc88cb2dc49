/*
 * Declares an organ kind query service that adds no members to its base interfaces.
 */
namespace quaveTia.Common.Interfaces
{
	public interface IOrganKindQueryService : IBaseQueryService, IService
	{
	}
}
