using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 客户端信息：调用者的地址 (IUserInfo.ClientInfo; the server lets a caller without the
	/// config privilege through only when this IP is 127.0.0.1)
	/// </summary>
	[Serializable]
	public class CClientInfo
	{
		private string m_IP = string.Empty;

		/// <summary>
		/// 客户端IP
		/// </summary>
		public string IP
		{
			get { return m_IP; }
			set { m_IP = value; }
		}
	}
}
