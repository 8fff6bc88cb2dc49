/*
 * Lists three identity lookups, IDENT_CURRENT, IDENTITY and SCOPE_IDENTITY, with the values 0, 1
 * and 2. Every other member is an alias of one of them, so Session, None and REPEATABLE_READ
 * compare equal, and ToString on an alias may print another name for the same value.
 */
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
		AnyScope = IDENTITY,
		Local = SCOPE_IDENTITY,
		local = SCOPE_IDENTITY,
		Identity_Scope_Local = SCOPE_IDENTITY,
		LastInsertInScope = SCOPE_IDENTITY,
		TABLE = IDENT_CURRENT,
		TABLE_SCOPE = IDENT_CURRENT,
		OnlyCurrentIdentity = IDENT_CURRENT,
		Sessoin = IDENTITY,
		Session_Current = IDENTITY,
		LastRecord = IDENTITY,
		ISC_ALL = IDENTITY,
		None = IDENTITY,
		REPEATABLE_READ = IDENTITY
	}
}
