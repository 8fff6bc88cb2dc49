/*
 * Looks up a policy by group name and policy name and returns an untyped object that callers must
 * cast.
 */
using System;

namespace quaveTia.Common
{
	public interface IGroupPolicyManager
	{
		object FindPolicy(string AGroupPolicyName, string APolicyName);
	}
}
