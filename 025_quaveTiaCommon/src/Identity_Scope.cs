using System;

namespace quaveTia.Common
{
	public enum Identity_Scope
	{
		IDENT_CURRENT,
		IDENTITY,
		SCOPE_IDENTITY,
		isCurrentConnection = IDENTITY
	}
}
