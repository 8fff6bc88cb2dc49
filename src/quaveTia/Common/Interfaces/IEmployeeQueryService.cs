/*
 * Declares an employee query service that adds no members to its base interfaces.
 */
namespace quaveTia.Common.Interfaces
{
	public interface IEmployeeQueryService : IBaseOrganQueryService, IBaseQueryService, IService
	{
	}
}
