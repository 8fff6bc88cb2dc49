/*
 * Declares three settable strings: AccountsServerInfo, PartServerInfo and BizServerInfo.
 */
using System;

namespace quaveTia.Common
{
	public interface IServerInfo
	{
		string AccountsServerInfo { get; set; }
		string PartServerInfo { get; set; }
		string BizServerInfo { get; set; }
	}
}
