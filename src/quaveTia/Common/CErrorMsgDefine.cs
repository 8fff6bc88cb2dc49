/*
 * Holds two user messages, and only the first has a {0} slot for string.Format to fill with a
 * service name.
 */
namespace quaveTia.Common
{
	/// <summary>
	/// 常用的错误消息
	/// </summary>
	public static class CErrorMsgDefine
	{
		public const string ErrorMeg_UseService = "在没有登录远程帐号服务器前不能使用\"{0}\"！";
		public const string ErrorMeg_UseService1 = "在没有登录远程帐号服务器前不能使用该服务！";
	}
}
