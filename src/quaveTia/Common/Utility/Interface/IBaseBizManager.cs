/*
 * Declares IBaseBizManager, which has no members, so implementing it only tags a type.
 */
using System;

namespace quaveTia.Common.Utility.Interface
{
	public interface IBaseBizManager
	{
	}
}
