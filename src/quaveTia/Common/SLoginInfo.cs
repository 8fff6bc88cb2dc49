using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 登录信息 (a row of the login info table)
	/// </summary>
	public struct SLoginInfo
	{
		public string AccountCode;
		public string LoginName;
		public string HostName;
		public string IP;
		public string NetAddress;
		public string AppID;
		public string AppName;
		public string AppName_CN;
		public string MachineCode;
		public string LoginServer;
		public DateTime LoginDate;
	}
}
