/*
 * Lists two message data kinds: UnKnow, with the value 0, and String, with the value 1.
 */
using System;

namespace quaveTia.Common.Net
{
	public enum NetMessageDataType
	{
		UnKnow,
		String
	}
}
