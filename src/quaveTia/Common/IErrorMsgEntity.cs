/*
 * Declares IErrorMsgEntity, which has no members, so implementing it only tags a type.
 */
using System;

namespace quaveTia.Common
{
	public interface IErrorMsgEntity
	{
	}
}
