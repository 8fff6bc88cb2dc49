/*
 * Declares a sequence reset for an entity ID under a parent ID, returning success as a bool.
 */
using System;

namespace quaveTia.Common
{
	public interface ISequenceManager
	{
		bool ResetSequence(long AEntityID, string AParentID);
	}
}
