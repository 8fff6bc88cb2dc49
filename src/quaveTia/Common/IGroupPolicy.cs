/*
 * Declares a named policy group whose policies are looked up by name and returned as untyped
 * objects.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 组策略
	/// </summary>
	public interface IGroupPolicy
	{
		string GroupPolicyName { get; }

		object FindPolicy(string APolicyName);
	}
}
