using System;

namespace quaveTia.Common
{
	public enum Identity_Scope
	{
		IDENT_CURRENT,
		IDENTITY,
		SCOPE_IDENTITY,
		isCurrentConnection = IDENTITY,
		isTable = IDENT_CURRENT,
		IdentityCurrent = IDENT_CURRENT,
		Session = IDENTITY,
		LastExecute = IDENTITY,
		Scope_Identity = SCOPE_IDENTITY,
		Identity_Scope_Self = SCOPE_IDENTITY,
		LocalScope = SCOPE_IDENTITY,
		lcLocal = SCOPE_IDENTITY,
		isScope = SCOPE_IDENTITY,
		NoScope = IDENTITY,
		AnyScope = IDENTITY
	}
}
