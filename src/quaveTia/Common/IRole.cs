/*
 * Declares a role that exposes an IPrincipal; ISysConfigRole and IUserRole extend it.
 */
using System;
using System.Security.Principal;

namespace quaveTia.Common
{
	public interface IRole
	{
		IPrincipal Principal { get; }
	}
}
