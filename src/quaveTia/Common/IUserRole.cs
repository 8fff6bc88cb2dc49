/*
 * Declares a user role that adds nothing to IRole's Principal.
 */
using System;

namespace quaveTia.Common
{
	public interface IUserRole : IRole
	{
	}
}
