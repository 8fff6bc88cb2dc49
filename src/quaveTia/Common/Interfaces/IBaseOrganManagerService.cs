/*
 * Declares an organ manager service that adds no members to its base interfaces.
 */
using System;

namespace quaveTia.Common.Interfaces
{
	public interface IBaseOrganManagerService : IBaseManagerService, IService
	{
	}
}
