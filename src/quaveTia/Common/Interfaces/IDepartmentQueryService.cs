/*
 * Declares a department query service that adds no members to its base interfaces.
 */
namespace quaveTia.Common.Interfaces
{
	public interface IDepartmentQueryService : IBaseOrganQueryService, IBaseQueryService, IService
	{
	}
}
