/*
 * Declares an enumerable error list whose IsOK and Count let callers check it without enumerating
 * it.
 */
using System;
using System.Collections;

namespace quaveTia.Common
{
	/// <summary>
	/// 错误信息列表
	/// </summary>
	public interface IErrorMsg : IEnumerable
	{
		bool IsOK { get; }

		int Count { get; }
	}
}
